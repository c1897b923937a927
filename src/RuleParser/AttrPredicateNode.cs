/*
 * Represents one attribute comparison in a parsed rule tree and turns it back into formula text.
 * The text is a left element, the comparison operator, then a right element, read in order from
 * the child nodes. An element is one child, optionally followed by a unit child, or a run of
 * children enclosed by two curly bracket nodes. Predicate type, ID and the all-associations flag
 * are taken from the nearest enclosing PredicateNode. Objects matched for the comparison are kept
 * in MatchingObjects and merged into the caller's set when objects are collected.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    internal class AttrPredicateNode : RuleNode
    {
        public AttrPredicateNode(RuleNode parent,RulePredicate.ComparisonOperatorType comparisonOperator) : base(parent)
        {
            ComparisonOperator = comparisonOperator;
        }

        public override string GetFormula(bool internalFormat)
        {
            StringBuilder sb = new StringBuilder();

            int actualIndex;
            // The left element starts at child 0, and the returned index is where the right
            // element starts.
            actualIndex = OutputPredicateElement(sb, 0, internalFormat);

            switch(ComparisonOperator)
            {
                case RulePredicate.ComparisonOperatorType.Equal: sb.Append(" == "); break;
                case RulePredicate.ComparisonOperatorType.Less: sb.Append(" < "); break;
                case RulePredicate.ComparisonOperatorType.LessEqual: sb.Append(" <= "); break;
                case RulePredicate.ComparisonOperatorType.Greater: sb.Append(" > "); break;
                case RulePredicate.ComparisonOperatorType.GreaterEqual: sb.Append(" >= "); break;
                case RulePredicate.ComparisonOperatorType.NotEqual: sb.Append(" != "); break;
            }

            actualIndex = OutputPredicateElement(sb, actualIndex, internalFormat);

            // Both elements together must use up exactly all children. A missing element returns
            // Count+1, and leftover children leave a smaller index; both cases append an error
            // marker. For example, children [name, unit, number] give a left element 0–1 and a
            // right element 2, so the index is 3, which equals Count.
            if (actualIndex != Children.Count)
                sb.Append("<Error>");

            return sb.ToString();
        }

        private int OutputPredicateElement(StringBuilder sb, int index, bool internalFormat)
        {
            // Count+1 rather than Count lets the final check tell a missing element apart from a
            // complete one.
            if (index >= Children.Count)
                return Children.Count + 1;

            sb.Append(Children[index].GetFormula(internalFormat));
            // A curly bracket child opens a grouped element. All children up to the next curly
            // bracket node are appended, then that closing bracket is appended and consumed.
            if(Children[index] is CurlyBracketNode)
            {
                index++;
                for (; index < Children.Count && !(Children[index] is CurlyBracketNode); index++)
                    sb.Append(Children[index].GetFormula(internalFormat));

                // Without a closing curly bracket the element is incomplete, which is reported as
                // Count+1.
                if (index < Children.Count)
                {
                    sb.Append(Children[index].GetFormula(internalFormat));
                    index++;
                }
                else
                    return Children.Count + 1;
            }
            else
            {
                index++;
                if (index < Children.Count)
                {
                    // A unit node right after a plain element belongs to it and is consumed with
                    // it. Any other node is left for the next element.
                    if(Children[index] is UnitNode)
                    {
                        sb.Append(Children[index].GetFormula(internalFormat));
                        index++;
                    }
                }
            }

            return index;
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Walks up the parents to the nearest PredicateNode and returns its type, or Object when
        /// there is none.
        /// </summary>
        public RuleObjectType GetPredicateType()
        {
            for(RuleNode node = Parent; node != null; node = node.Parent)
            {
                PredicateNode predicateNode = node as PredicateNode;
                if(predicateNode != null)
                    return predicateNode.Type;
            }

            //Should never ever occur!!
            return RuleObjectType.Object;
        }

        /// <summary>
        /// Uses the same ancestor walk and returns 0 when no PredicateNode is found; PredicateNode
        /// IDs start at 1.
        /// </summary>
        public uint GetPredicateID()
        {
            for(RuleNode node = Parent; node != null; node = node.Parent)
            {
                PredicateNode predicateNode = node as PredicateNode;
                if(predicateNode != null)
                    return predicateNode.ID;
            }

            //Should never ever occur!!
            return 0;
        }

        /// <summary>
        /// Adds nothing while MatchingObjects is unset.
        /// </summary>
        public override void GetObjects(HashSet<IRuleObject> objects)
        {
            if (MatchingObjects != null)
                objects.UnionWith(MatchingObjects);
        }

        public RulePredicate.ComparisonOperatorType ComparisonOperator { get; private set; }
        public HashSet<IRuleObject> MatchingObjects { get; set; }

        /// <summary>
        /// Reads the flag of the nearest PredicateNode ancestor, or false when there is none.
        /// </summary>
        public bool AllAssociations
        {
            get
            {
                for (RuleNode node = Parent; node != null; node = node.Parent)
                {
                    PredicateNode predicateNode = node as PredicateNode;
                    if (predicateNode != null)
                        return predicateNode.AllAssociations;
                }

                return false;
            }
        }

        /// <summary>
        /// False only when the direct parent is the PredicateNode itself.
        /// </summary>
        public bool HasSiblings
        {
            get
            {
                if (this.Parent is PredicateNode)
                    return false;
                else
                    return true;
            }
        }
    }
}
