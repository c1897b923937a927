/*
 * Renders a binary arithmetic node as text: the first operand, the operator symbol, then the
 * second operand, all read from the node's children in order. An operand is either one child
 * optionally followed by a UnitNode, or a bracket child plus everything through its matching
 * close. If the two operands do not consume exactly all children, "<Error>" is appended.
 */
using System.Text;
using System;


namespace CALBETO.Visual.Components.Util.RuleParser
{
    internal class FormulaAttrPredicateElementNode : AttrPredicateElementNode
    {
        public FormulaAttrPredicateElementNode(RuleNode parent, RulePredicate.MathOperatorType mathOperator) : base (parent)
        {
            this.MathOperator = mathOperator;
        }

        public RulePredicate.MathOperatorType MathOperator { get; private set; }

        public override string GetFormula(bool internalFormat)
        {
            StringBuilder sb = new StringBuilder();

            int index = 0;
            index = this.OutputFormulaAtom(sb, index, internalFormat);

            // An operator outside these four adds no text between the operands.
            switch (this.MathOperator)
            {
                case RulePredicate.MathOperatorType.Multiply:
                    sb.Append(" * ");
                    break;
                case RulePredicate.MathOperatorType.Divide:
                    sb.Append(" / ");
                    break;
                case RulePredicate.MathOperatorType.Plus:
                    sb.Append(" + ");
                    break;
                case RulePredicate.MathOperatorType.Minus:
                    sb.Append(" - ");
                    break;
            }

            index = this.OutputFormulaAtom(sb, index, internalFormat);

            // Example: children [attribute, unit, attribute] end at index 3, equal to Count, so no
            // marker; children [attribute] send the second atom past the end, which returns Count
            // + 1.
            if (index != Children.Count)
                sb.Append("<Error>");

            return sb.ToString();
        }

        private int OutputFormulaAtom(StringBuilder sb, int index, bool internalFormat)
        {
            // Count + 1 never equals Count, so a missing operand always ends in the error marker,
            // also when the first atom has already failed.
            if (index >= Children.Count)
                return Children.Count + 1;                

            sb.Append(Children[index].GetFormula(internalFormat));
            if (Children[index] is BracketNode)
            {
                ++index;
                // A bracket node opens a group that runs through its matching closing bracket;
                // nested brackets are counted and everything in between is copied verbatim.
                int brackets = 1;
                while (index < Children.Count && brackets > 0)
                {
                    BracketNode bracketNode = Children[index] as BracketNode;
                    if (bracketNode != null)
                    {
                        brackets += bracketNode.OpenBracket ? 1 : -1;
                    }
                    sb.Append(Children[index].GetFormula(internalFormat));
                    ++index;
                }

                if (brackets > 0)
                {
                    // An unclosed group returns the same Count + 1 sentinel.
                    return Children.Count + 1;
                }
            }
            else
            {
                ++index;
                if (index < Children.Count && Children[index] is UnitNode)
                {
                    sb.Append(Children[index].GetFormula(internalFormat));
                    ++index;
                }
            }
            return index;
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            // Double dispatch: the visitor's Visit overload for this node type is chosen.
            visitor.Visit(this);
        }
    }
}
