/*
 * Syntax-tree node for one attribute reference. The constructor splits the text into a prefix
 * type, a name and a brace flag, and GetFormula joins them back, so '@{A B}' rebuilds as '@{A B}'.
 */
using System;
using System.Text;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    class AttributeNameNode : SimpleAttrPredicateElementNode
    {
        public AttributeOperand.EAttributeType Type
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public bool Braces
        {
            get;
            private set;
        }

        /// <summary>
        /// Text of one character or less leaves Name null, Braces false and Type at its default. A
        /// first character other than @ or $ is still stripped, with Type left at its default.
        /// Example: '${Height}' gives DirectAndParent, Braces true and Name 'Height'.
        /// </summary>
        public AttributeNameNode(RuleNode parent, string fullAttributeName)
            : base(parent)
        {
            if(fullAttributeName.Length > 1)
            {
                if(fullAttributeName[0] == '@')
                   Type = AttributeOperand.EAttributeType.Direct;
                else if (fullAttributeName[0] == '$')
                    Type = AttributeOperand.EAttributeType.DirectAndParent;

                Name = fullAttributeName.Substring(1);

                if (Name.StartsWith("{") && Name.EndsWith("}"))
                {
                    Braces = true;
                    Name = Name.Substring(1, Name.Length - 2);
                }
                else
                {
                    Braces = false;
                }
            }
        }
#region Implementation of RuleNode

        public override string GetFormula(bool internalFormat)
        {
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();

            // Any Type other than Direct is written as '$'; internalFormat has no effect here.
            if(Type == AttributeOperand.EAttributeType.Direct)
            {
                retVal.Append("@");
            }
            else
            {
                retVal.Append("$");
            }

            if(Braces)
            {
                retVal.Append("{");   
            }

            retVal.Append(Name);

            if (Braces)
            {
                retVal.Append("}");
            }

            return retVal.ToString();
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
#endregion
    }
}
