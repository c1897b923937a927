namespace CALBETO.Visual.Components.Util.VMP
{
	public enum Error
	{
		/// <summary>
		/// no error has occured
		/// </summary>
		CPmOK = 0,

		/// <summary>
		/// the solution contains a pivot which must be optimized
		/// </summary>
		CPmPivot = 1,

		/// <summary>
		/// unknown error
		/// </summary>
		CPmError = 2
	};
}
