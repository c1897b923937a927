/*
 * Orders individuals by descending Fitness.value, so a sort puts the highest value first; equal
 * values compare as 0.
 */
using System.Collections.Generic;


namespace CALBETO.Visual.Components.Util.Optimization
{
    class ESIndividualComparer : IComparer<ESIndividual>
    {
        public int Compare(ESIndividual x, ESIndividual y)
        {
            if (x.Fitness.value == y.Fitness.value)
            {
                return 0;
            }

            if (x.Fitness.value < y.Fitness.value)
            {
                return 1;
            }

            return -1;
        }
    }
}
