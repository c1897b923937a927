using System;
using System.Collections.Generic;
using System.Globalization;

namespace CALBETO.Visual.Components.Util.RuleParser
{
	#region RulePredicateOperand Class Hierarchy

	/// <summary>
	/// Abstract class defining a predicate's operand
	/// </summary>
	public abstract class RulePredicateOperand
	{
		/// <summary>
		/// Returns true if operand's value is numeric 
		/// (may be an attribute value with numeric type)
		/// </summary>
		/// <returns></returns>
		abstract public bool IsNumeric();

		/// <summary>
		/// Returns the operand's value as string
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		abstract public bool GetValueAsString(out string value);

		/// <summary>
		/// Returns the operand's value of the operand as double value, eventually with unit
		/// </summary>
		/// <param name="value">Numeric value</param>
		/// <param name="unit">Unit</param>
		/// <returns>True if a valid numeric value and not a wildcard</returns>
		abstract public bool GetValueAsNumber(out double value, out string unit);

		/// <summary>
		/// Returns all operands that are an attribute operand
		/// </summary>
		virtual public void GetAttributeOperands(List<AttributeOperand> attributeOperands)
		{
		}

		/// <summary>
		/// Determines if a value is valid (not empty or a valid number if a numerical attribute value)
		/// </summary>
		virtual public bool ValueIsValid()
		{
			return true;
		}
	}

	/// <summary>
	/// Predicate's operand with a numerical value
	/// </summary>
	public class NumberValueOperand : RulePredicateOperand
	{
		public double Value
		{
			get;
			private set;
		}

		public string Unit
		{
			set;
			get;
		}


		public bool IsWildcard
		{
			get;
			private set;
		}

		public NumberValueOperand(double value, bool isWildcard)
		{
			Value = value;
			IsWildcard = isWildcard;
		}

		override public bool IsNumeric()
		{
			return true;
		}

		/// <summary>
		/// Returns the value of the operand as string
		/// </summary>
		/// <param name="value">returned string value</param>
		/// <returns>true</returns>
		override public bool GetValueAsString(out string value)
		{
			if (IsWildcard)
			{
				value = "#";
			}
			else
			{
				// Invariant culture keeps a '.' as the decimal separator, so the text is the same
				// on every locale.
				value = Value.ToString(CultureInfo.InvariantCulture);
			}
			return true;
		}

		/// <summary>
		/// Returns the value of the operand as double value, eventually with unit
		/// </summary>
		/// <param name="value">Numeric value</param>
		/// <param name="unit">Unit</param>
		/// <returns>True if a valid numeric value and not a wildcard</returns>
		override public bool GetValueAsNumber(out double value, out string unit)
		{
			value = Value;
			unit = Unit;
			// The value and unit are filled in even for a wildcard; only the return value tells
			// callers to ignore them.
			return !IsWildcard;
		}
	}

	#endregion

}
