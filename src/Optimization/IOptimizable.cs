/*
 * A problem of NrParameters values bounded by LowerLimit and UpperLimit, scored through
 * GetFitness.
 */
namespace CALBETO.Visual.Components.Util.Optimization
{
	public interface IOptimizable
	{
		Fitness GetFitness(double[] x);
		int NrParameters { get; }
		double LowerLimit { get; }
		double UpperLimit { get; }
	}
}
