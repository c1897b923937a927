using System.Collections.Generic;
using System.Globalization; //Provides information about specific cultures.

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// A simple (binary) math operand.
    /// </summary>
    public class MathOperand : RulePredicateOperand
    {
        public RulePredicateOperand LeftOperand { get; set; }

        public RulePredicate.MathOperatorType MathOperator { get; private set; }

        public RulePredicateOperand RightOperand { get; set; }

        public IUnitConverter UnitConverter { get; set; }

        public MathOperand(RulePredicate.MathOperatorType mathOperator, 
            IUnitConverter unitConverter)
        {
            MathOperator = mathOperator;
            UnitConverter = unitConverter;
        }

        /// <summary>
        /// Returns <c>true</c> if this operand translates to a numeric value.
        /// </summary>
        /// <returns>
        /// Always returns <c>true</c>.
        /// </returns>
        public override bool IsNumeric()
        {
            return true;
        }

        #region Getter

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the operand indicates a valid value, otherwise <c>false</c>.</returns>
        public override bool GetValueAsString(out string value)
        {
            double result;
            string unit;
            if (!GetValueAsNumber(out result, out unit))
            {
                value = "";
                return false;
            }
            // Invariant culture keeps the decimal point fixed whatever the thread culture is.
            value = result.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }       

        /// <summary>
        /// Gets the value as a number.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <returns><c>true</c> if the operand indicates a valid value, otherwise <c>false</c>.</returns>
        public override bool GetValueAsNumber(out double value, out string unit)
        {
            // Outputs are set first because the early false returns leave them at 0 and an empty
            // unit.
            value = 0;
            unit = "";

            double leftValue;
            string leftUnit;
            if (LeftOperand == null || !LeftOperand.GetValueAsNumber(
                out leftValue, out leftUnit)) return false;

            double rightValue;
            string rightUnit;
            if (RightOperand == null || !RightOperand.GetValueAsNumber(
                out rightValue, out rightUnit)) return false;

            // unit conversion
            if (UnitConverter != null)
            {
                // The result takes the left unit, or the right one when the left is empty. The
                // right value is scaled into that unit. Example: 2 m + 50 cm with a cm-to-m factor
                // of 0.01 gives 2.5 in m.
                unit = leftUnit;
                if(string.IsNullOrEmpty(unit))
                {
                    unit = rightUnit;
                }

                // An empty right unit is treated as already being in the result unit, so no factor
                // is applied.
                if (!string.IsNullOrEmpty(rightUnit) && rightUnit != unit)
                {
                    double factor;
                    // An unknown conversion makes the whole term invalid rather than mixing units.
                    if (!UnitConverter.GetConversionFactor(rightUnit, unit, out factor))
                    {
                        return false;
                    }

                    rightValue = rightValue * factor;
                }
            }

            switch (MathOperator)
            {
                case RulePredicate.MathOperatorType.Multiply:
                    value = leftValue * rightValue;
                    break;
                case RulePredicate.MathOperatorType.Divide:
                    // Division by zero is not checked, so it yields infinity or NaN and still
                    // returns true.
                    value = leftValue / rightValue;
                    break;
                case RulePredicate.MathOperatorType.Plus:
                    value = leftValue + rightValue;
                    break;
                case RulePredicate.MathOperatorType.Minus:
                    value = leftValue - rightValue;
                    break;
                default:
                    return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Gets the attribute operands.
        /// </summary>
        /// <param name="attributeOperands">The attribute operands.</param>
        public override void GetAttributeOperands(List<AttributeOperand> attributeOperands)
        {
            if (LeftOperand != null)
            {
                LeftOperand.GetAttributeOperands(attributeOperands);
            }

            if (RightOperand != null)
            {
                RightOperand.GetAttributeOperands(attributeOperands);
            }
        }

        /// <summary>
        /// Gets a value indicating whether value of this operand is valid.
        /// </summary>
        /// <returns><c>true</c> if the operand indicates a valid value, otherwise <c>false</c>.</returns>
        public override bool ValueIsValid()
        {
            // Both sides must be valid and numeric. Null operands count as invalid.
            if (LeftOperand == null || !LeftOperand.ValueIsValid() || !LeftOperand.IsNumeric())
            {
                return false;
            }
            if (RightOperand == null || !RightOperand.ValueIsValid() || !RightOperand.IsNumeric())
            {
                return false;
            }

            return true;
        }
    }
}
