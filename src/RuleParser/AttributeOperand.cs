using System.Collections.Generic;
using CALBETO.Visual.Components.Util.RuleParser;
using System;
using System.Globalization;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Class for handling (job) attributes
    /// </summary>
    public class AttributeOperand : RulePredicateOperand
    {
        public enum EAttributeType
        {
            Direct = 1,
            DirectAndParent = 2
        };
        /// <summary>
        /// Gets the type of the attribute
        /// </summary>
        public EAttributeType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Describes data types of attributes
        /// </summary>
        public enum EAttributeDataType
        {
            Undefined = 0,
            String = 1,
            Numeric = 2
        };
        /// <summary>
        /// Gets or sets the desired data type. Could be Undefined, String or Numeric
        /// </summary>
        public EAttributeDataType DesiredDataType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets the attribute name
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// A new operand is invalid until one of the value setters runs.
        /// </summary>
        private bool _valueIsValid = false; // states whether the value of value string is valid or not

        /// <summary>
        /// Invalidates the value of the operand
        /// </summary>
        public void SetValueInvalid()
        {
            this._valueIsValid = false;
        }

        private double _numericValue = 0.0f;
        /// <summary>
        /// Tracks which setter ran last; the other backing field keeps its old value but is
        /// ignored.
        /// </summary>
        private bool _valueIsSetNumeric = false;
        private string _stringValue = "";
        /// <summary>
        /// Gets or sets the value of the operand 
        /// </summary>
        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                _stringValue = value;
                this._valueIsSetNumeric = false;
                this._valueIsValid = true;
            }
        }

        /// <summary>
        /// Gets or sets the numeric value of the operand
        /// </summary>
        public double NumericValue
        {
            get
            {
                return _numericValue;
            }
            set
            {
                this._numericValue = value;
                this._valueIsSetNumeric = true;
                this._valueIsValid = true;
            }
        }

        /// <summary>
        /// Gets or sets the unit of the operand
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="type">Type of the attribute</param>

        public AttributeOperand(string name, EAttributeType type)
        {
            this.Name = name;
            this.Type = type;
            this.DesiredDataType = EAttributeDataType.Undefined;
        }

        /// <summary>
        /// States whether the attribute is numeric or not
        /// </summary>
        /// <returns>True if it's numeric, otherwise false</returns>
        public override bool IsNumeric()
        {
            return _valueIsSetNumeric;
        }

        /// <summary>
        /// Gets the string value of the attribute
        /// </summary>
        /// <param name="value">String version of the numeric value, or a string</param>
        /// <returns>True if the value could be parsed without errors, otherwise false</returns>
        public override bool GetValueAsString(out string value)
        {
            if (_valueIsSetNumeric)
                value = NumericValue.ToString(CultureInfo.InvariantCulture);
            else
                value = StringValue;

            return _valueIsValid;
        }

        /// <summary>
        /// Gets the numeric value of an attribute
        /// </summary>
        /// <param name="value">The numeric value</param>
        /// <returns>True if the value could be parsed without errors, otherwise false</returns>
        public override bool GetValueAsNumber(out double value, out string unit)
        {
            if (!this._valueIsValid)
            {
                value = 0.0;
                unit = "";
                return false;
            }

            if (_valueIsSetNumeric)
            {
                value = NumericValue;
                // Unit applies only to numeric values; a parsed string value always returns an
                // empty unit.
                unit = Unit;
            }
            else
            {
                unit = "";
                // Tries invariant culture first, then the current culture, so "2.5" always parses
                // and "2,5" parses only under a comma-decimal culture. Thousands separators and
                // exponents are rejected.
                if (!double.TryParse(StringValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out value) &&
                    !double.TryParse(StringValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.CurrentCulture, out value))
                {
                    return false;
                }
            }            
            return true;
        }

        /// <summary>
        /// Return the attribute operands, which is itself
        /// </summary>
        /// <param name="attributeOperands">List of attribute operand names</param>
        public override void GetAttributeOperands(List<AttributeOperand> attributeOperands)
        {
            if (attributeOperands != null)
                attributeOperands.Add(this);
        }

        /// <summary>
        /// Checks whether the value of the operand is valid or not
        /// </summary>
        /// <returns>True if the value is valid, otherwise false</returns>
        public override bool ValueIsValid()
        {
            return _valueIsValid;
        }
    }
}
