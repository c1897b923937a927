/*
 * Runs a population-based search for a parameter vector of an IOptimizable. optimize fills a
 * population with random vectors inside the object's limits. Each generation then breeds children
 * from random parent pairs, mutates every member, merges the children in, sorts with
 * ESIndividualComparer and keeps the first nrIndividuals. It stops once the average fitness of the
 * valid members changes by less than eps between generations, or after maxIterations, and returns
 * the parameters of the member with the highest Fitness.value.
 */
using System;
using System.Collections.Generic;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Optimization
{
  using Math = System.Math;
  public class Fitness 
  {
    public double value;
    /// <summary>
    /// avgFitness counts only members with isValid set, and mutants with it unset are thrown away.
    /// </summary>
    public bool isValid;

    public void CopyFrom(Fitness f)
    {
      value = f.value;
      isValid = f.isValid;
    }
  }


  public class ESOptimization
  {
    private ESIndividualComparer _comparer = new ESIndividualComparer();

    private static Random _nRandom = new Random();

    public ESOptimization()
    {
    }

    /// <summary>
    /// Draws one standard normal sample from two uniform numbers by the Box–Muller transform; the
    /// lock serializes access to the shared Random, which is not thread-safe.
    /// </summary>
    public static double N()
    {
      lock (_nRandom)
      {
        double dRnd1 = _nRandom.NextDouble();
        double dRnd2 = _nRandom.NextDouble();
        double dNormal = System.Math.Sqrt(-2.0 * System.Math.Log(dRnd1)) * System.Math.Sin(2 * Math.PI * dRnd2);
        return dNormal;
      }
    }

    #region Solver

    public double[] optimize(IOptimizable optObj, double eps, int maxIterations, int nrIndividuals, int nrSiblings, double sigma)
    {
      double fitness = 0;
      double fitnessBest = 0;

      List<ESIndividual> population = new List<ESIndividual>();


      Random rnd = new Random();

      // 1. Create population of size mu
      for (int i = 0; i < nrIndividuals; ++i)
      {
        double[] x = new double[optObj.NrParameters];
        for (int j = 0; j < optObj.NrParameters; ++j)
        {
          double d = rnd.NextDouble();
          // Interpolating with d in [0, 1) keeps each coordinate in [LowerLimit, UpperLimit); the
          // same limits apply to every parameter.
          x[j] = optObj.LowerLimit * (1.0 - d) + optObj.UpperLimit * d;
        }
        ESIndividual esi = new ESIndividual(x, sigma);
        esi.UpdateFitness(optObj);
        population.Add(esi);
      }

      fitness = avgFitness(population, optObj);
      fitnessBest = fitness;

      for (int n = 0; n < maxIterations; n++)
      {
        // 2. Recombination: create lambda new individuals
        List<ESIndividual> siblings = new List<ESIndividual>();
        int copyLimit = population.Count;
        for (int i = 0; i < nrSiblings; i++)
        {
          // Next(copyLimit) is exclusive, so any individual can be chosen as a parent.
          int pos1 = rnd.Next(copyLimit);
          int pos2 = rnd.Next(copyLimit);
          ESIndividual sibling = population[pos1].Crossover(population[pos2]);
          siblings.Add(sibling);
          // Children are kept whatever their validity; only mutants are filtered.
          sibling.UpdateFitness(optObj);
        }

        // 3. Mutation for all individuals
        for (int i = 0; i < population.Count; ++i)
        {
          ESIndividual individual = population[i];

          ESIndividual mutated = individual.Mutate();
          mutated.UpdateFitness(optObj);

          // An invalid mutant is dropped and the original keeps its slot.
          if (mutated.Fitness.isValid)
          {
            population[i] = mutated;
          }
        }

        // 4. Add children to population
        population.AddRange(siblings);

        // 5. Sort population and drop worst individuals
        population.Sort(_comparer);
        // After merging, the list holds the survivors plus nrSiblings children, e.g. 10 + 5 = 15,
        // so 5 are cut from the end; whichever members the comparer orders first survive.
        int toRemove = population.Count - nrIndividuals;
        population.RemoveRange(nrIndividuals, toRemove);

        // 6. calculate average fitness of generation
        fitness = avgFitness(population, optObj);

        // 7. check termination criteria
        if (Math.Abs(fitness - fitnessBest) < eps)
        {
          break;
        }
        // fitnessBest always holds the previous generation's average, not a best value: with eps
        // 0.001, averages of 10.0 and then 10.0005 end the loop.
        fitnessBest = fitness;
      }

      // Terminate according to maxIterations or eps

      ESIndividual fittest = getFittest(population, optObj);

      return fittest.xArray();
    }

    #endregion

    #region Utility methods

    /// <summary>
    /// Returns the member with the largest Fitness.value, the earliest one on ties, without
    /// checking isValid; the list must not be empty.
    /// </summary>
    private static ESIndividual getFittest(List<ESIndividual> individuals, IOptimizable optobj)
    {
      int pos = 0;
      for (int i = 1; i < individuals.Count; i++)
      {
        if (individuals[pos].Fitness.value < individuals[i].Fitness.value)
          pos = i;
      }
      return individuals[pos];
    }

    /// <summary>
    /// Mirror of getFittest that returns the member with the smallest value.
    /// </summary>
    private static ESIndividual getWorst(List<ESIndividual> individuals, IOptimizable optobj)
    {
      int pos = 0;
      for (int i = 1; i < individuals.Count; i++)
      {
        if (individuals[pos].Fitness.value > individuals[i].Fitness.value)
          pos = i;
      }
      return individuals[pos];
    }

    private static double avgFitness(List<ESIndividual> individuals, IOptimizable optobj)
    {
      double sumFitness = 0;
      double iCount = 0;
      for (int i = 0; i < individuals.Count; i++)
      {
        if (individuals[i].Fitness.isValid)
        {
          sumFitness += individuals[i].Fitness.value;
          iCount++;
        }
      }
      // If no member is valid this is 0/0, which gives NaN, and the eps test in optimize then
      // never succeeds.
      return sumFitness / iCount;
    }

    #endregion

  }
}
