namespace CALBETO.Visual.Components.Util
{
	/// <summary>
	///   The progress information that shall be sent
	///   to the asynchronous or parallel processes.
	/// </summary>
	public class ProgressInfo
	{
		/// <summary>
		///   Gets or Sets Message to be shown.
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		///   Gets or Sets Indicated value to shown on progress.
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		///   Gets or Sets The precision that Value has. Unit is index. For example 2 means that
		///   value is in format of 0.01
		/// </summary>
		public int PrecisionOfValue { get; set; }
	}
}
