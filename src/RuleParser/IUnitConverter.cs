/*
 * Gives a conversion factor between two named units through an out parameter, with a bool result.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
    public interface IUnitConverter
    {
		bool GetConversionFactor(string fromUnit, string toUnit, out double conversionFactor);
    }
}
