/*
 * Holds a quoted text literal of a rule without its quotes and renders it quoted again.
 */
using System;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    internal class TextValueNode : SimpleAttrPredicateElementNode
    {
        public TextValueNode(RuleNode parent,string value) : base(parent)
        {
            // Quotes of the opening kind are trimmed from both ends, so 'abc' gives abc.
            if (value.Length > 0 && value[0] == '\'')
            {
                Value = value.Trim(new char[]{'\''});
            }
            else if (value.Length > 0 && value[0] == '\"')
            {
                Value = value.Trim(new char[]{'\"'});
            }
        }

        public override string GetFormula(bool internalFormat)
        {
            // Single quotes are used unless the value contains one; for example, it's renders as
            // "it's".
            if(Value.IndexOf('\'') < 0)
                return "'" + Value + "'";
            else
                return "\"" + Value + "\"";
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }

        public string Value { get; private set; }
    }
}
