/*
 * Status of a line: none, primal or dual, with explicit values 0 to 2.
 */
namespace CALBETO.Visual.Components.Util.VMP
{
	public enum LineStatus
	{
		none = 0,
		primal = 1,
		dual = 2
	};
}
