using System;
using System.Globalization;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Parser's AST (abstract syntax tree) attribute predicate element node.
    /// </summary>
    internal abstract class AttrPredicateElementNode : RuleNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttrPredicateElementNode"/> class.
        /// </summary>
        /// <param name="parent">Parent node.</param>
        public AttrPredicateElementNode(RuleNode parent)
            : base(parent)
        {
        }
    }

    /// <summary>
    /// Parser's AST (abstract syntax tree) attribute predicate element simple node.
    /// </summary>
    internal abstract class SimpleAttrPredicateElementNode : AttrPredicateElementNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleAttrPredicateElementNode"/> class.
        /// </summary>
        /// <param name="parent">Parent node.</param>
        public SimpleAttrPredicateElementNode(RuleNode parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Attribute predicate element node can't have children.
        /// </summary>
        /// <param name="child">Child node.</param>
        public override void AddChild(RuleNode child)
        {

        }
    }

    /// <summary>
    /// Parser's AST (abstract syntax tree) number value node.
    /// </summary>
    internal class NumberValueNode : SimpleAttrPredicateElementNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumberValueNode"/> class.
        /// </summary>
        /// <param name="parent">Parent node.</param>
        /// <param name="value">Number value.</param>
        public NumberValueNode(RuleNode parent, string value)
            : base(parent)
        {
            // "#" is the wildcard. Its Value is fixed at 0.0 and GetFormula writes it back out as
            // "#".
            if (value == "#")
            {
                this.IsWildcard = true;
                this.Value = 0.0;
            }  
            else
            {
                this.IsWildcard = false;

                // Only sign, decimal point, exponent and surrounding white space are allowed, so
                // thousands separators fail to parse; GetFormula writes 1E-05 for 0.00001.
                double rez;

                // Пробуем вначале распознавать число в инвариантной культуре (точка в качестве разделителя целой и дробной части).
                if (double.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite 
                    | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out rez))
                {
                    // The invariant culture is tried first, so "1.5" reads the same whatever the
                    // user's settings.
                    this.Value = rez;
                }
                // Если ошибка, то распознаем число в текущей культуре
                else if (double.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                    | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out rez))
                {
                    // The current culture is the fallback, for example a comma as the decimal
                    // separator.
                    this.Value = rez;
                }
                // Если ошибка, то распознаем число как 0.0
                else
                {
                    // ЭТО ПРОБЛЕМОГЕННЫЙ СЛУЧАЙ, НЕ АВТОМАТИЧЕСКИЙ!!!
                    // ПОЛЬЗОВАТЕЛЬ В ЭТОМ СЛУЧАЕ ДОЛЖЕН СЛЕДИТЬ ЗА СООТВЕТСТВИЕМ ФОРМЕНЫ НАСТРОЙКЕ В ИНТЕРФЕЙСЕ.
                    this.Value = 0.0;
                }

            }
        }

        /// <summary>
        /// The internal format always uses the invariant culture, so a formula written out this way
        /// parses again on the first TryParse above.
        /// </summary>
        public override string GetFormula(bool internalFormat)
        {
            if (this.IsWildcard)
            {
                return "#";
            }

            string rez;
            if (internalFormat)
            {
                // _roundingString is only assigned by the Rounding setter. Until Rounding has been
                // set it is null, and the general format is used.
                rez = this.Value.ToString(_roundingString, CultureInfo.InvariantCulture);
            }
            else
            {
                rez = this.Value.ToString(_roundingString, CultureInfo.CurrentCulture);
            }

            return rez;
        }

        /// <summary>
        /// Accept method.
        /// </summary>
        /// <param name="visitor">Smart set IP visitor.</param>
        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #region Value Properties

        /// <summary>
        /// Numeric value.
        /// </summary>
        public double Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Questioninig mark state (if it was wild card).
        /// </summary>
        public bool IsWildcard
        {
            get;
            private set;
        }

        private static byte _rounding;

        private static string _roundingString;

        /// <summary>
        /// Numeric rounding property.
        /// </summary>
        public static byte Rounding 
        { 
            get
            {
                return _rounding;
            }
            set
            {
                _rounding = value;
                // Example: Rounding = 3 gives the format "F3", so 2.5 is written as "2.500".
                _roundingString = "F" + _rounding.ToString();
            }
        }
        #endregion

    }
}
