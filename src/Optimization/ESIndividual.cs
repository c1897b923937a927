/*
 * Holds one evolution-strategy candidate: a coordinate vector, a step size per coordinate and two
 * learning rates. Crossover averages two parents. Mutate first rescales every step size and then
 * shifts each coordinate by its new step size. UpdateFitness stores the score from an IOptimizable
 * in the individual's own Fitness object.
 */
using System;


namespace CALBETO.Visual.Components.Util.Optimization
{
    public class ESIndividual
    {
        double[] _x;
        double[] _sigma;
        double _t1;
        double _t2;
        Fitness _fitness = new Fitness();

        public double[] xArray()
        {
            return _x;
        }

        public double x(int index)
        {
            return _x[index];
        }

        public void x(int index, double value)
        {
            _x[index] = value;
        }

        /// <summary>
        /// The rates follow the length n: t1 = 1/sqrt(2n) and t2 = 1/sqrt(2 sqrt(n)), so n = 8
        /// gives 0.25 and about 0.42. The given array itself is stored.
        /// </summary>
        public ESIndividual(double[] x, double sigma)
        {
            _x = x;
            _sigma = new double[_x.Length];
            for (int i = 0; i < _sigma.Length; i++)
            {
                _sigma[i] = sigma;
            }

            _t1 = 1 / System.Math.Sqrt(2.0 * _x.Length);
            _t2 = 1 / System.Math.Sqrt(2 * System.Math.Sqrt(_x.Length));
        }

        public ESIndividual(double[] x, double[] s)
        {
            _x = x;
            _sigma = s;

            _t1 = 1 / System.Math.Sqrt(2.0 * x.Length);
            _t2 = 1 / System.Math.Sqrt(2 * System.Math.Sqrt(_x.Length));
        }

        public ESIndividual(double[] x, double[] s, double t1, double t2)
        {
            _x = x;
            _sigma = s;
            _t1 = t1;
            _t2 = t2;
        }

        /// <summary>
        /// The partner needs at least as many coordinates. The child's rates are recomputed from
        /// its length, not copied from this individual.
        /// </summary>
        public ESIndividual Crossover(ESIndividual individual)
        {
            double[] copy_x = new double[_x.Length];
            double[] copy_sigma = new double[_x.Length];

            for (int index = 0; index < _x.Length; index++)
            {
                copy_x[index] = 0.5 * (_x[index] + individual.x(index));

                copy_sigma[index] = 0.5 * (_sigma[index] + individual._sigma[index]);
            }

            return new ESIndividual(copy_x, copy_sigma);
        }

        public ESIndividual Mutate()
        {
            double[] copy_x = new double[_x.Length];
            double[] copy_sigma = new double[_x.Length];

            // This one value is shared by all step sizes and combined with a fresh value for each
            // coordinate.
            double tmp_n = ESOptimization.N();

            for(int i = 0; i < _sigma.Length; i++)
            {
                double tmp_n2 = ESOptimization.N();
                copy_sigma[i] = _sigma[i] * System.Math.Pow(System.Math.E, _t1 * tmp_n + _t2 * tmp_n2);
            }

            for (int i = 0; i < _x.Length; i++)
            {
                copy_x[i] = _x[i] + copy_sigma[i] * ESOptimization.N();
            }

            return new ESIndividual(copy_x, copy_sigma, _t1, _t2);
        }

        public Fitness Fitness
        {
            get
            {
                return _fitness;
            }
        }

        /// <summary>
        /// Copies into the existing Fitness object, so a reference taken earlier sees the update.
        /// </summary>
        public void UpdateFitness(IOptimizable obj)
        {
            _fitness.CopyFrom(obj.GetFitness(_x));
        }
    }
}
