namespace CALBETO.Visual.Components.Util
{
	using System;
	
	/// <summary>
	/// Defines the possible units for representing physical values.
	/// </summary>
	[Serializable]
	
	public enum EUnit : byte
	{
		/// <summary>
		/// The unit is not specified or cannot be determined.
		/// </summary>
		unknown,

		/// <summary>
		/// Length: Millimeter
		/// </summary>
		mm,

		/// <summary>
		/// Length: Centimeter
		/// </summary>
		cm,

		/// <summary>
		/// Length: Decimeter
		/// </summary>
		dm,

		/// <summary>
		/// Length: Meter
		/// </summary>
		m,

		/// <summary>
		/// Length: Kilometer
		/// </summary>
		km,

		/// <summary>
		/// Length: Inch
		/// </summary>
		inch,

		/// <summary>
		/// Length: Foot
		/// </summary>
		foot,

		/// <summary>
		/// Length: Yard
		/// </summary>
		yard,

		/// <summary>
		/// Length: Mile
		/// </summary>
		mile,

		/// <summary>
		/// Area: Square Millimeter
		/// </summary>
		mm2,

		/// <summary>
		/// Area: Square Centimeter
		/// </summary>
		cm2,

		/// <summary>
		/// Area: Square Decimeter
		/// </summary>
		dm2,

		/// <summary>
		/// Area: Square Meter
		/// </summary>
		m2,

		/// <summary>
		/// Area: Square Kilometer
		/// </summary>
		km2,

		/// <summary>
		/// Area: Square Inch
		/// </summary>
		inch2,

		/// <summary>
		/// Area: Square Foot
		/// </summary>
		foot2,

		/// <summary>
		/// Area: Square Yard
		/// </summary>
		yard2,

		/// <summary>
		/// Area: Square Mile
		/// </summary>
		mile2,

		/// <summary>
		/// Volume: Cubic Millimeter
		/// </summary>
		mm3,

		/// <summary>
		/// Volume: Cubic Centimeter
		/// </summary>
		cm3,

		/// <summary>
		/// Volume: Cubic Decimeter
		/// </summary>
		dm3,

		/// <summary>
		/// Volume: Cubic Meter
		/// </summary>
		m3,

		/// <summary>
		/// Volume: Cubic Kilometer
		/// </summary>
		km3,

		/// <summary>
		/// Volume: Cubic Inch (16.387 064 cubic centimeters)
		/// </summary>
		inch3,

		/// <summary>
		/// Volume: Cubic Foot
		/// </summary>
		foot3,

		/// <summary>
		/// Volume: Cubic Yard (0.76456 cubic meter)
		/// </summary>
		yard3,

		/// <summary>
		/// Volume: Cubic Mile
		/// </summary>
		mile3,

		/// <summary>
		/// Angle: Degree
		/// </summary>
		deg,

		/// <summary>
		/// Angle: Gon (also known as Grad)
		/// </summary>
		gon,

		/// <summary>
		/// Countable: Pieces
		/// </summary>
		pcs,

		/// <summary>
		/// Duration: Minute
		/// </summary>
		min,

		/// <summary>
		/// Duration: Hour
		/// </summary>
		h,

		/// <summary>
		/// Duration: Day
		/// </summary>
		d,

		/// <summary>
		/// Mass: Kilogram
		/// </summary>
		kg,

		/// <summary>
		/// Mass: Metric Ton = 1000 kg
		/// </summary>
		t,

		/// <summary>
		/// Currency: Euro
		/// </summary>
		EUR,

		/// <summary>
		/// Currency: United States Dollar
		/// </summary>
		USD,

		/// <summary>
		/// Currency: China
		/// </summary>
		CNY,

        /// <summary>
        /// Angle: radian 
        /// </summary>
        rad,
	}
}
