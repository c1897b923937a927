/*
 * Declares a public class with no members, fields or behaviour.
 */
namespace CALBETO.Visual.Components.Util.GraphTheory
{
    public class Common
    {
    }
}
