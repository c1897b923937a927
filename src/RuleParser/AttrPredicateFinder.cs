/*
 * Walks a rule syntax tree and turns each attribute predicate node into a RulePredicate, whose
 * left and right operands are built from the node's children. Visiting the root first records the
 * object type that later predicates use. Operands are assembled on a shared stack: plain values
 * are pushed, while a math operand waits on the stack until its two children have filled it. After
 * the walk, TunePredicates links predicates that share an AND or OR parent and orders the
 * Predicates list by how many links each has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    internal class AttrPredicateFinder : SyntaxTreeVisitor
    {
        /// <summary>
        /// Operands under construction. The stack is cleared before each side of a predicate, and a
        /// side takes an operand only when exactly one is left on it.
        /// </summary>
        private Stack<RulePredicateOperand> _operandStack;
        private RuleObjectType _resultObjectType;
        /// <summary>
        /// Last number operand created, so that a UnitNode visited straight after it can set its
        /// unit. Every other visit clears it, so a unit separated from its number is dropped.
        /// </summary>
        private NumberValueOperand _lastCreatedNumberValue;
        /// <summary>
        /// Lets TunePredicates find the predicate made for a sibling node. A node visited twice
        /// keeps only its newest predicate here, while both predicates stay in Predicates.
        /// </summary>
        private Dictionary<AttrPredicateNode, RulePredicate> _AttrNode2Predicate;



        public AttrPredicateFinder(IUnitConverter unitConverter)
        {
            UnitConverter = unitConverter;
            Predicates = new List<RulePredicate>();
            _operandStack = new Stack<RulePredicateOperand>();
            _resultObjectType = RuleObjectType.Object;
            _AttrNode2Predicate = new Dictionary<AttrPredicateNode, RulePredicate>();
        }

        public IUnitConverter UnitConverter
        {
            get;
            set;
        }

        public override void Visit(RuleRootNode node)
        {
            _lastCreatedNumberValue = null;

            _resultObjectType = node.Type;

            base.VisitChildren(node);
        }

        public override void Visit(AttrPredicateNode node)
        {
            _lastCreatedNumberValue = null;

            RulePredicate predicate = new RulePredicate(node, _resultObjectType, UnitConverter);
            Predicates.Add(predicate);
            _AttrNode2Predicate[node] = predicate;

            node.MatchingObjects = predicate.MatchingObjects;

            // The children are read as two operands. The first CreateOperand call starts at 0 and
            // returns the index where the right side begins, and the second call reads from there.
            // For children [attribute, number, unit] the first call returns 1, and the second
            // consumes the number and its unit.
            _operandStack.Clear();
            int index = CreateOperand(node, 0);
            if (_operandStack.Count == 1)
            {
                predicate.LeftOperand = _operandStack.Pop();
            }
            _operandStack.Clear();
            // If the first call returned the Count + 1 end marker, this call reads nothing and the
            // right operand is not set.
            CreateOperand(node, index);
            if (_operandStack.Count == 1)
            {
                predicate.RightOperand = _operandStack.Pop();
            }

            predicate.DetermineAttributeDataTypes();
        }

        public override void Visit(AttributeNameNode node)
        {
            _lastCreatedNumberValue = null;

            AttributeOperand attribute = new AttributeOperand(node.Name, node.Type);
            HandleNewOperand(attribute);
        }

        public override void Visit(NumberValueNode node)
        {
            NumberValueOperand numberValue = new NumberValueOperand(node.Value, node.IsWildcard);
            HandleNewOperand(numberValue);
            _lastCreatedNumberValue = numberValue;
        }

        public override void Visit(UnitNode node)
        {
            if (null != _lastCreatedNumberValue)
            {
                _lastCreatedNumberValue.Unit = node.Unit;
            }
            _lastCreatedNumberValue = null;
        }

        public override void Visit(TextValueNode node)
        {
            _lastCreatedNumberValue = null;

            StringValueOperand stringValue = new StringValueOperand(node.Value);
            HandleNewOperand(stringValue);
        }

        public override void Visit(FormulaAttrPredicateElementNode node)
        {
            _lastCreatedNumberValue = null;

            // The math operand is pushed before its children are visited, so that HandleNewOperand
            // places the two child operands into it. It is popped once its right operand is set.
            // It is then handed on itself, nesting into an enclosing math operand or becoming a
            // plain stack entry.
            MathOperand mathOp = new MathOperand(node.MathOperator, UnitConverter);
            _operandStack.Push(mathOp);
            base.Visit(node);
            HandleNewOperand(mathOp);
        }

        /// <summary>
        /// Reads the node-to-predicate map, so it is run after the tree has been visited. For a
        /// predicate whose parent is an AND node, every other predicate node under that parent is
        /// added to its NecessaryFor list. Under OR they go to SufficientFor, and other operator
        /// types add nothing. For example, under AND(P1, P2, P3), P1 gets P2 and P3. Lists are
        /// appended to, not replaced.
        /// </summary>
        public void TunePredicates()
        {
            foreach (var item in _AttrNode2Predicate)
            {
                if (item.Key != null && item.Value != null)
                {
                    // OR or NOT node
                    LogicalOperatorNode logOpNode = item.Key.Parent as LogicalOperatorNode;
                    if (logOpNode != null)
                    {
                        AttrPredicateNodeFinder astVisitor = new AttrPredicateNodeFinder();
                        logOpNode.Accept(astVisitor);
                        // remove own
                        if (astVisitor.FoundElements.Remove(item.Key))
                        {
                            List<RulePredicate> predicates = new List<RulePredicate>();
                            foreach (var child in astVisitor.FoundElements)
                            {
                                RulePredicate child_predicate = null;
                                if (_AttrNode2Predicate.TryGetValue(child, out child_predicate) && child_predicate != null)
                                {
                                    predicates.Add(child_predicate);
                                }
                            }

                            if (logOpNode.Type == LogicalOperatorNode.ELogicalOperatorType.AND)
                            {
                                if (item.Value.NecessaryFor == null)
                                {
                                    item.Value.NecessaryFor = new List<RulePredicate>();
                                }

                                item.Value.NecessaryFor.AddRange(predicates);
                            }
                            else if (logOpNode.Type == LogicalOperatorNode.ELogicalOperatorType.OR)
                            {
                                if (item.Value.SufficientFor == null)
                                {
                                    item.Value.SufficientFor = new List<RulePredicate>();
                                }

                                item.Value.SufficientFor.AddRange(predicates);
                            }
                        }
                    }
                }
            }

            // Sorts by total link count, most first: a predicate with 5 links compares as 3 ahead
            // of one with 2. List.Sort is not stable, so predicates with equal counts may change
            // order.
            Predicates.Sort(delegate(RulePredicate x, RulePredicate y)
            {
                int suffX = (null == x.SufficientFor ? 0 : x.SufficientFor.Count);
                int suffY = (null == y.SufficientFor ? 0 : y.SufficientFor.Count);
                int necX = (null == x.NecessaryFor ? 0 : x.NecessaryFor.Count);
                int necY = (null == y.NecessaryFor ? 0 : y.NecessaryFor.Count);
                int sumX = suffX + necX;
                int sumY = suffY + necY;
                return sumY - sumX;
            });
        }

        public List<RulePredicate> Predicates
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads one operand starting at index and returns the index just after it. It returns
        /// Count + 1 as an end marker when nothing is left, a closing curly bracket is missing, or
        /// a unit cannot be applied. A call starting at Count + 1 returns the marker again at once.
        /// </summary>
        private int CreateOperand(AttrPredicateNode attrPredicate, int index)
        {
            if (index >= attrPredicate.Children.Count)
            {
                return attrPredicate.Children.Count + 1;
            }

            RuleNode nextStep = attrPredicate.Children[index];
            if (null != (nextStep as CurlyBracketNode))
            {
                // Everything up to the next CurlyBracketNode is visited, so a bracketed group such
                // as a formula forms one operand; the closing bracket is then skipped.
                ++index;
                while (index < attrPredicate.Children.Count && !(null != (attrPredicate.Children[index] as CurlyBracketNode)))
                {
                    attrPredicate.Children[index].Accept(this);
                    ++index;
                }
                if (index < attrPredicate.Children.Count)
                {
                    ++index;
                }
                else
                {
                    return attrPredicate.Children.Count + 1;
                }
            }
            else if (null != nextStep)
            {
                nextStep.Accept(this);
                ++index;
                // A UnitNode right after the value is applied here to the operand on top of the
                // stack and consumed, so the UnitNode itself is never visited.
                if (index < attrPredicate.Children.Count && null != (attrPredicate.Children[index] as UnitNode))
                {
                    var aux = (attrPredicate.Children[index] as UnitNode);
                    if (_operandStack.Count > 0)
                    {
                        if (null != (_operandStack.Peek() as NumberValueOperand))
                        {
                            (_operandStack.Peek() as NumberValueOperand).Unit = aux.Unit;
                        }
                        else if (null != (_operandStack.Peek() as AttributeOperand))
                        {
                            (_operandStack.Peek() as AttributeOperand).Unit = aux.Unit;
                        }
                        else
                        {
                            // A unit cannot be attached to a text or math operand, so reading
                            // stops with the end marker.
                            return attrPredicate.Children.Count + 1;
                        }
                    }
                    else
                    {
                        return attrPredicate.Children.Count + 1;
                    }
                    ++index;
                }
            }
            return index;
        }

        /// <summary>
        /// When the stack top is a math operand, the new operand fills its left slot, then its
        /// right slot, and filling the right slot pops the math operand as complete. Attribute
        /// operands placed inside a formula are switched to the numeric data type. Otherwise the
        /// operand is pushed.
        /// </summary>
        private void HandleNewOperand(RulePredicateOperand newOperand)
        {
            if (_operandStack.Count > 0 && null != (_operandStack.Peek() as MathOperand))
            {
                MathOperand mathOp = (_operandStack.Peek() as MathOperand);
                if (null == mathOp.LeftOperand)
                {
                    mathOp.LeftOperand = newOperand;
                }
                else if (null == mathOp.RightOperand)
                {
                    mathOp.RightOperand = newOperand;
                    _operandStack.Pop();
                }

                if (null != (newOperand as AttributeOperand))
                {
                    (newOperand as AttributeOperand).DesiredDataType = AttributeOperand.EAttributeDataType.Numeric;
                }
            }
            else
            {
                _operandStack.Push(newOperand);
            }
        }
    }



    /// <summary>
    /// Operand holding a text literal. It reports itself as non-numeric, but a numeric reading can
    /// still be requested.
    /// </summary>
    public class StringValueOperand : RulePredicateOperand
    {
        public string Value
        {
            get;
            private set;
        }

        public StringValueOperand(string value)
        {
            Value = value;
        }

        public override bool IsNumeric()
        {
            return false;
        }

        public override bool GetValueAsString(out string value)
        {
            value = Value;
            return true;
        }

        public override bool GetValueAsNumber(out double value, out string unit)
        {
            // Text carries no unit, so the unit is always empty. For example, "1.5e3" yields 1500
            // in the invariant culture, while "1,5" fails there and yields 1.5 under a culture
            // that uses a comma as its decimal separator.
            unit = "";
            double numValue;
            // The invariant culture is tried first, then the current one. Thousands separators are
            // not accepted. On failure the value is 0 and false is returned.
            if (Double.TryParse(Value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out numValue))
            {
                value = numValue;
            }
            else if (Double.TryParse(Value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out numValue))
            {
                value = numValue;
            }
            else
            {
                value = 0;
                return false;
            }

            return true;
        }
    }
}
