/*
 * Tests the smart-set rule parser: formulas are parsed into a tree, written back in internal or
 * screen form, split into predicates, and executed against objects. Part, PartEvaluator and
 * LengthConverter are the caller's side. The parser hands its predicates to the evaluator, which
 * fills each attribute operand from the Parts of the predicate's type and collects the Parts that
 * satisfy the predicate; an optional converter supplies unit factors. Other tests drive the
 * generated lexer and parser directly, compare error messages with the localized resource format,
 * and switch the thread culture to check decimal separators in screen form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using CALBETO.Visual.Components.Localization.Properties;
using CALBETO.Visual.Components.Util.RuleParser;
using Xunit;
using RuleCommon = CALBETO.Visual.Components.Util.RuleParser.Common;

namespace CALBETO.Visual.Components.Util.Tests
{
    /// <summary>
    /// The caller's rule objects: named attributes, numbers with a unit or texts.
    /// </summary>
    public class Part : IRuleObject
    {
        /// <summary>
        /// Attribute values are either double or string, because PartEvaluator handles only these
        /// two types.
        /// </summary>
        public readonly Dictionary<string, object> Attributes = new Dictionary<string, object>();
        /// <summary>
        /// The unit for each attribute, null when With was given none.
        /// </summary>
        public readonly Dictionary<string, string> Units = new Dictionary<string, string>();
        public RuleObjectType Type { get; set; }
        public string Name;

        public Part(string name, RuleObjectType type = RuleObjectType.Object)
        {
            Name = name;
            Type = type;
        }

        /// <summary>
        /// Overwrites an existing attribute and returns the same Part, so calls can be chained.
        /// </summary>
        public Part With(string attribute, object value, string unit = null)
        {
            Attributes[attribute] = value;
            Units[attribute] = unit;
            return this;
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The caller's evaluator: fills each predicate's attribute operands from every object of the
    /// predicate's type and keeps the objects that meet it.
    /// </summary>
    public class PartEvaluator : IPredicateEvaluator
    {
        private readonly List<Part> _parts;

        public PartEvaluator(params Part[] parts) { _parts = parts.ToList(); }

        /// <summary>
        /// For each predicate, collects its attribute operands once and then fills them again for
        /// each Part of the predicate's type. Every Part overwrites the values left by the previous
        /// one before the predicate is evaluated.
        /// </summary>
        public void Evaluate(List<RulePredicate> predicates)
        {
            foreach (RulePredicate predicate in predicates)
            {
                var operands = new List<AttributeOperand>();
                predicate.GetAttributeOperands(operands);
                foreach (Part part in _parts.Where(p => p.Type == predicate.PredicateType))
                {
                    foreach (AttributeOperand operand in operands)
                    {
                        object value;
                        // A missing attribute marks the operand invalid, a double sets the number
                        // and its unit, and any other value is cast to string.
                        if (!part.Attributes.TryGetValue(operand.Name, out value))
                            operand.SetValueInvalid();
                        else if (value is double)
                        {
                            operand.NumericValue = (double)value;
                            operand.Unit = part.Units[operand.Name];
                        }
                        else
                            operand.StringValue = (string)value;
                    }
                    // Adds the Part if the predicate holds with the values just filled in.
                    if (predicate.Evaluate())
                        predicate.MatchingObjects.Add(part);
                }
            }
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The caller's unit converter, through the library's length units.
    /// </summary>
    public class LengthConverter : IUnitConverter
    {
        public bool GetConversionFactor(string fromUnit, string toUnit, out double conversionFactor)
        {
            // The factor is the ratio of the two scales. For example, yard3 to foot3 gives 27, as
            // shown in the unit tests.
            conversionFactor = Unit.Scale(Unit.ToUnit(fromUnit)) / Unit.Scale(Unit.ToUnit(toUnit));
            // Returns false for a factor that is zero, negative or infinite, for example when the
            // target scale is zero.
            return conversionFactor > 0 && !double.IsInfinity(conversionFactor);
        }
    }

    public class RuleParserTests
    {
        /// <summary>
        /// No evaluator is needed only to parse and write back. internalFormat selects the form
        /// that is written.
        /// </summary>
        private static string RoundTrip(string formula, bool internalFormat)
        {
            var parser = new SmartSetParser(null);
            parser.Parse(formula);
            return parser.GetParsedFormula(internalFormat);
        }

        [Theory]
        [InlineData("Object_Res(Object(@{Wall Type} == \"it's\" && $Material != 'Steel'))")]
        [InlineData("QTI_Res(QTI({((@Length + 1[m])) * 2} == 12[m]))")]
        [InlineData("Object_Res(Object(@Count >= 3; all) || (QTODetail(@a < -5) && CostElmQTO(@b <= 1E-05)))")]
        [InlineData("BoQ_Res(BoQ({@a - -5} > #) && QTO({@b / 2.5[m]} == 4))")]
        public void FormulaIsWrittenBackAsRead(string formula)
        {
            // The text must come back unchanged, and writing the result again must also leave it
            // unchanged.
            Assert.Equal(formula, RoundTrip(formula, true));
            Assert.Equal(formula, RoundTrip(RoundTrip(formula, true), true));
        }

        [Fact]
        public void TreeNodeWithoutRuleNodeLeavesTheOthersInPlace()
        {
            const string formula = "Object_Res(Object(@a == 1) && Object(@b == 2))";
            // Uses the generated lexer and parser directly to get the raw tree before any syntax
            // tree is built.
            var parser = new LocalizedSmartSetRuleParser(new CommonTokenStream(new LocalizedSmartSetRuleLexer(new ANTLRStringStream(formula))));
            var tree = (CommonTree)parser.smartSetRule().Tree;
            // The first child of the AND is the first Object(...) predicate, and its child 1 is
            // its comparison.
            var comparison = (CommonTree)tree.GetFirstChildWithType(SmartSetRuleParser.AND)
                .GetChild(0).GetChild(1);
            Assert.Equal(SmartSetRuleParser.COMPARISON, comparison.Type);
            // Adds a whitespace token that no rule element corresponds to.
            comparison.InsertChild(1, new CommonTree(new CommonToken(SmartSetRuleParser.WHITESPACE, " ")));

            var generator = new SyntaxTreeGenerator();
            new TreeVisitor(parser.TreeAdaptor).Visit(tree, generator);
            // The formula must still come back unchanged, so the added node contributes nothing
            // and the nodes after it keep their roles.
            Assert.Equal(formula, generator.TreeRoot.GetFormula(true));
        }

        [Fact]
        public void SpacingIsNormalisedAndSignsFollowOperands()
        {
            // Extra spaces are removed and operators get single spaces. In "{@a -5}" the minus
            // becomes a binary operator, while "==-5" keeps -5 as a signed number.
            Assert.Equal("Object_Res(Object({@a - 5} == -5))", RoundTrip("Object_Res( Object({@a -5}==-5) )", true));
            Assert.Equal("Object_Res(Object({(@a) + 5} == 1))", RoundTrip("Object_Res(Object({(@a)+5}==1))", true));
        }

        [Theory]
        [InlineData("Object_Res(Object(@a == 1))?", 17, "Object(@a == 1))»?«...")]
        [InlineData("Object_Res(Object(@a == ))", 14, "Object(@a == »)«...")]
        [InlineData("Object_Res(Objekt(@a == 1))", 1, "»O«...")]
        [InlineData("Object_Res(Object(@a == 'open))", 21, "Object(@a == 'open))")]
        public void FaultyFormulaThrowsWithErrorMark(string formula, int column, string marked)
        {
            // The message is the resource format filled with a column and an excerpt. The
            // offending token is marked with » «, followed by "...". For the unclosed quote the
            // excerpt has no marks.
            ParserException e = Assert.Throws<ParserException>(() => new SmartSetParser(null).Parse(formula));
            Assert.Equal(string.Format(Resources.Components_ERR_ParseError, column, marked), e.Message);
        }

        [Fact]
        public void ConvertBetweenStoredAndScreenForm()
        {
            // The culture is saved and restored in finally, because the test changes it for the
            // thread.
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            try
            {
                const string stored = "Object_Res(Object(@Length == 2.5[m] && @Name == 'a'))";
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The screen form drops the Object_Res wrapper. The internal form adds it back and
                // normalises the spacing.
                Assert.Equal("Object(@Length == 2.5[m] && @Name == 'a')", RuleCommon.ConvertToUiRuleFormat(stored));
                Assert.Equal(stored, RuleCommon.ConvertToInternalRuleFormat("Object(@Length==2.5[m]&&@Name=='a')"));

                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the screen form shows a decimal comma, and it is read back into the
                // stored form with a dot.
                Assert.Equal("Object(@Length == 2,5[m] && @Name == 'a')", RuleCommon.ConvertToUiRuleFormat(stored));
                Assert.Equal(stored, RuleCommon.ConvertToInternalRuleFormat("Object(@Length == 2,5[m] && @Name == 'a')"));

                Assert.Equal("", RuleCommon.ConvertToUiRuleFormat(""));
                // Empty screen text gives an empty screen form, but the internal form still has
                // the empty wrapper.
                Assert.Equal("Object_Res()", RuleCommon.ConvertToInternalRuleFormat(""));
                Assert.Throws<ParserException>(() => RuleCommon.ConvertToInternalRuleFormat("Object(@a ==)"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void ExecuteSelectsObjects()
        {
            Part wall1 = new Part("wall1").With("Type", "Wall").With("Length", 3.0, "m");
            Part wall2 = new Part("wall2").With("Type", "Wall").With("Length", 150.0, "cm");
            Part wall3 = new Part("wall3").With("Type", "Wall").With("Length", 250.0, "cm");
            Part slab = new Part("slab").With("Type", "Slab");
            Part beam = new Part("beam").With("Type", "Beam");
            var parser = new SmartSetParser(new PartEvaluator(wall1, wall2, wall3, slab, beam));
            // Selects walls longer than 2 m, plus any object whose Type matches 'S*'.
            parser.Parse("Object_Res(Object(@Type == 'Wall' && @Length > 2[m]) || Object(@Type == 'S*'))");

            Func<string> selected = () => string.Join(",", parser.Execute().Cast<Part>().Select(p => p.Name).OrderBy(n => n));
            // Without a converter, 150 cm counts as longer than 2 m, so wall2 is selected. slab
            // matches 'S*', and beam matches neither.
            Assert.Equal("slab,wall1,wall2,wall3", selected());
            parser.UnitConverter = new LengthConverter();
            // With the converter, 150 cm (1.5 m) no longer passes and 250 cm (2.5 m) still does.
            Assert.Equal("slab,wall1,wall3", selected());

            // Execute on a parser with nothing parsed and no evaluator returns null.
            Assert.Null(new SmartSetParser(null).Execute());
        }

        [Fact]
        public void PredicatesForTheCallersEvaluation()
        {
            var parser = new SmartSetParser(null);
            parser.Parse("Object_Res(Object(@Length > 2[m] && {@Width * 2} == 12) || QTO(@Kind != 'Slab'))");
            List<RulePredicate> predicates = parser.FindPredicates();
            // One predicate for each comparison, in the order they appear in the formula.
            Assert.Equal(3, predicates.Count);

            RulePredicate length = predicates[0];
            Assert.Equal(RuleObjectType.Object, length.PredicateType);
            Assert.Equal(RulePredicate.ComparisonOperatorType.Greater, length.ComparisonOperator);
            var attribute = Assert.IsType<AttributeOperand>(length.LeftOperand);
            Assert.Equal("Length", attribute.Name);
            // Compared with a number, so the attribute is expected to be numeric.
            Assert.Equal(AttributeOperand.EAttributeDataType.Numeric, attribute.DesiredDataType);
            var number = Assert.IsType<NumberValueOperand>(length.RightOperand);
            Assert.Equal(2.0, number.Value);
            Assert.Equal("m", number.Unit);
            // False before the attribute has a value, true once it is set to 2.5, which is greater
            // than 2.
            Assert.False(length.Evaluate());
            attribute.NumericValue = 2.5;
            Assert.True(length.Evaluate());

            var product = Assert.IsType<MathOperand>(predicates[1].LeftOperand);
            var width = new List<AttributeOperand>();
            predicates[1].GetAttributeOperands(width);
            // Width 6 doubled gives 12, which meets the comparison.
            width.Single().NumericValue = 6;
            Assert.True(predicates[1].Evaluate());
            Assert.Equal(RulePredicate.MathOperatorType.Multiply, product.MathOperator);

            Assert.Equal(RuleObjectType.QTO, predicates[2].PredicateType);
            var kind = (AttributeOperand)predicates[2].LeftOperand;
            // "wall" differs from 'Slab', but "SLAB" does not, so text comparison ignores case.
            kind.StringValue = "wall";
            Assert.True(predicates[2].Evaluate());
            kind.StringValue = "SLAB";
            Assert.False(predicates[2].Evaluate());
        }

        [Fact]
        public void QuestionsAboutARule()
        {
            var parser = new SmartSetParser(null);
            // With nothing parsed, both answers are false.
            Assert.False(parser.ContextNeeded());
            Assert.False(parser.UsesOnlyObjectPredicates());

            // Braces allow a name with a space, and the $Length operand also counts as a name
            // used.
            parser.Parse("Object_Res(Object(@{Wall Type} == 'a' && $Length > 1))");
            Assert.False(parser.ContextNeeded());
            Assert.True(parser.UsesOnlyObjectPredicates());
            Assert.True(parser.UsesAttributeName("Wall Type"));
            Assert.True(parser.UsesAttributeName("Length"));
            // Unlike value comparison, the name check is case-sensitive.
            Assert.False(parser.UsesAttributeName("length"));

            parser.Parse("Object_Res(Object(@a == 1) && BoQ(@b == 2))");
            // A BoQ predicate next to the Object one makes a context necessary.
            Assert.True(parser.ContextNeeded());
            Assert.False(parser.UsesOnlyObjectPredicates());

            Assert.Equal("ATTR_NAME", TokenConverter.TokenId2TokenName(TokenConverter.TokenName2TokenId("ATTR_NAME")));
            // An unknown token name, here one in lower case, gives -1.
            Assert.Equal(-1, TokenConverter.TokenName2TokenId("attr_name"));
        }
    }
}
