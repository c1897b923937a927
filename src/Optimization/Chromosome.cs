/*
 * Declares an empty internal Chromosome class with no members.
 */
namespace CALBETO.Visual.Components.Util.Optimization
{
  internal class Chromosome
  {
    public Chromosome()
    {
    }
  }
}
