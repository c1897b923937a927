/*
 * Writes an ESIndividual to the console as its fitness followed by each x value, all in invariant
 * culture with at most three decimals, e.g. "f[1.5] - x[0.25] x[3] ".
 */
using System;

namespace CALBETO.Visual.Components.Util.Optimization
{
	public class Common
	{
		public static void Print(ESIndividual ind)
		{
			Console.Write("f[" + ind.Fitness.value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + "] - ");
			for (int i = 0; i < ind.xArray().Length; i++)
			{
				Console.Write("x[" + ind.x(i).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + "] ");
			}
			Console.WriteLine();
		}

	}
}
