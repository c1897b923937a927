/*
 * Tests Graph<string, double> and Graph<string, bool> through building, editing, copying,
 * ordering, searching and powers over MinRealAlgebra and BoolAlgebra, and checks that
 * ESOptimization climbs to the peak of a quadratic bowl. Graph tests start from the small acyclic
 * graph G1 and compare whole graphs through Describe, so results do not depend on the order in
 * which edges are listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALBETO.Visual.Components.Util.GraphTheory;
using CALBETO.Visual.Components.Util.Optimization;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class GraphTests
    {
        /// <summary>G1: a->b 1, b->c 2, a->c 5, c->d 1.</summary>
        private static Graph<string, double> G1()
        {
            var g = new Graph<string, double>();
            g.CreateEdge("a", "b", 1);
            g.CreateEdge("b", "c", 2);
            g.CreateEdge("a", "c", 5);
            g.CreateEdge("c", "d", 1);
            return g;
        }

        /// <summary>
        /// Turns each edge into from, to and value, so a-&gt;b with weight 1 becomes "ab1", and
        /// sorts the tokens so graphs with the same edges always give the same string.
        /// </summary>
        private static string Describe(Graph<string, double> g)
        {
            return string.Join(" ", g.Edges().Select(e => e.From() + e.To() + e.Value()).OrderBy(s => s));
        }

        [Fact]
        public void BuildEditAndQuery()
        {
            Graph<string, double> g = G1();
            Assert.Equal(4, g.CountVertices());
            Assert.Equal(4, g.CountEdges());
            Assert.Equal(new[] { "b", "c" }, g.Successors("a").OrderBy(v => v));
            Assert.Equal(new[] { "a", "b" }, g.Predecessors("c").OrderBy(v => v));
            // An unknown vertex yields an empty sequence rather than an exception, and d, which
            // has only an incoming edge, is expected to have a null row.
            Assert.Empty(g.Successors("z"));
            Assert.Null(g.Row("d"));

            // Creating an edge that already exists replaces its value, here 5 with 4, and the
            // column view of c sees the same change.
            g.CreateEdge("a", "c", 4);
            double value;
            Assert.True(g.GetEdgeValue("a", "c", out value));
            Assert.Equal(4, value);
            Assert.Equal(4, g.Column("c")["a"].Value());
            g.EdgeValue("a", "c", 3);
            Assert.Equal(3, g.Column("c")["a"].Value());

            // Edges compare by source, target and value: the same endpoints with value 7 do not
            // match, and comparing with null gives false.
            Assert.Contains(new Edge<string, double>("b", "c", 2), g.Edges());
            Assert.DoesNotContain(new Edge<string, double>("b", "c", 7), g.Edges());
            Assert.False(new Edge<string, double>("b", "c", 2).Equals(null));

            Assert.Equal(3, g.RemoveEdge("a", "c").Value());
            Assert.False(g.ContainsEdge("a", "c"));
            Assert.DoesNotContain("a", g.Predecessors("c"));
            // After a->c is gone, removing c also takes b->c and c->d with it, so of the three
            // remaining edges only a->b is left.
            g.RemoveVertex("c");
            Assert.Equal(1, g.CountEdges());
            Assert.Empty(g.Successors("b"));
            Assert.False(g.ContainsVertex("c"));
        }

        [Fact]
        public void CopyIsIndependent()
        {
            Graph<string, double> g = G1();
            // The copy must rebuild the predecessor side too, and from then on edits to either
            // graph stay in that graph.
            var copy = new Graph<string, double>(g);
            Assert.Equal(Describe(g), Describe(copy));
            Assert.Equal(new[] { "a", "b" }, copy.Predecessors("c").OrderBy(v => v));

            copy.CreateVertex("z");
            copy.EdgeValue("a", "b", 9);
            Assert.Equal(9, copy.Column("b")["a"].Value());
            Assert.False(g.ContainsVertex("z"));
            Assert.Equal(1, g.GetEdge("a", "b").Value());

            // Removing d from the original keeps c->d in the copy, and disposing the copy leaves
            // the original with a, b and c.
            g.RemoveVertex("d");
            Assert.True(copy.ContainsEdge("c", "d"));
            copy.Dispose();
            Assert.Equal(3, g.CountVertices());

            var assigned = new Graph<string, double>();
            assigned.CreateEdge("x", "y", 1);
            // The test expects Equals with a graph argument to take over that graph's edges:
            // afterwards assigned matches G1 and its own vertex x is gone.
            assigned.Equals(G1());
            Assert.Equal(Describe(G1()), Describe(assigned));
            Assert.False(assigned.ContainsVertex("x"));
        }

        [Fact]
        public void TopologicalOrderAndCycles()
        {
            Graph<string, double> g = G1();
            // The chain a->b->c->d allows only one order, and sorting must leave the edges
            // untouched.
            Assert.Equal(new[] { "a", "b", "c", "d" }, g.TopologicalSorting());
            Assert.False(g.ContainsCycles());
            Assert.Equal(4, g.CountEdges());
            Assert.Equal(Describe(G1()), Describe(g));

            // d->b closes the cycle b->c->d->b, so sorting throws, yet all five edges stay in
            // place.
            g.CreateEdge("d", "b", 1);
            Assert.True(g.ContainsCycles());
            Assert.Throws<CyclicGraphException>(() => g.TopologicalSorting());
            Assert.Equal(5, g.CountEdges());

            var loop = new Graph<string, double>();
            loop.CreateEdge("a", "a", 1);
            Assert.True(loop.ContainsCycles());
        }

        [Fact]
        public void DepthAndBreadthFirstSearch()
        {
            Graph<string, double> g = G1();
            g.CreateVertex("z");
            Assert.Equal(new[] { "b", "c", "d" }, g.DepthFirstSearch("b").OrderBy(v => v));
            HashSet<string> visited;
            // BreadthFirstSearch reports whether the start exists: the isolated z is not reached
            // from a, and the unknown q gives false with an empty set.
            Assert.True(g.BreadthFirstSearch("a", out visited));
            Assert.Equal(new[] { "a", "b", "c", "d" }, visited.OrderBy(v => v));
            Assert.False(g.BreadthFirstSearch("q", out visited));
            Assert.Empty(visited);
        }

        [Fact]
        public void PowersOverSemirings()
        {
            Graph<string, double> g = G1();
            var minReal = new MinRealAlgebra();
            // Under MinRealAlgebra, Power(k) keeps for each pair the smallest weight over paths of
            // exactly k edges: a->c via b is 1 + 2 = 3, a->d via c is 5 + 1 = 6, b->d is 3, and
            // the only three-edge path a->b->c->d weighs 4. Power(0) puts the unit 0 on every
            // vertex.
            Assert.Equal(Describe(g), Describe(g.Power(1, minReal)));
            Assert.Equal("ac3 ad6 bd3", Describe(g.Power(2, minReal)));
            Assert.Equal("ad4", Describe(g.Power(3, minReal)));
            Assert.Equal(4, g.Power(3, minReal).CountVertices());
            Assert.Equal("aa0 bb0 cc0 dd0", Describe(g.Power(0, minReal)));
            Assert.Equal(0.0, minReal.Unit());
            Assert.Equal(7.0, minReal.Concat(minReal.Unit(), 7));

            Graph<string, double> shortest = g.Power(1, minReal);
            // Unite keeps the smaller weight where both graphs have an edge, so a->c becomes
            // min(5, 3) = 3 and a->d min(6, 4) = 4, the cheapest paths of up to three edges.
            shortest = new Graph<string, double>(shortest).Unite(g.Power(2, minReal), minReal).Unite(g.Power(3, minReal), minReal);
            Assert.Equal("ab1 ac3 ad4 bc2 bd3 cd1", Describe(shortest));
            Assert.Equal(Describe(G1()), Describe(g));

            // With the vertex list a, b, c only ac3 survives from the square: ad6 and bd3, which
            // end at d, are left out.
            Graph<string, double> sub = g.MultiplySubgraph(g, new QSList<string> { "a", "b", "c" }, minReal);
            Assert.Equal("ac3", Describe(sub));

            var chain = new Graph<string, bool>();
            chain.CreateEdge("a", "b", true);
            chain.CreateEdge("b", "c", true);
            chain.CreateEdge("c", "d", true);
            var boolean = new BoolAlgebra();
            // Under BoolAlgebra the square of the chain marks pairs joined by exactly two edges,
            // a->c and b->d, and drops the direct links.
            Graph<string, bool> two = chain.Power(2, boolean);
            Assert.True(two.ContainsEdge("a", "c"));
            Assert.True(two.ContainsEdge("b", "d"));
            Assert.False(two.ContainsEdge("a", "b"));
            Assert.Equal(2, two.CountEdges());
            Assert.True(boolean.Concat(boolean.Unit(), true));
        }
    }

    public class OptimizationTests
    {
        /// <summary>
        /// The caller's objective: maximise -((x0-1)^2 + (x1+2)^2); points outside the box are invalid.
        /// </summary>
        private class Bowl : IOptimizable
        {
            /// <summary>
            /// Computes the value everywhere but flags a point with any coordinate outside [-5, 5]
            /// as invalid; the maximum 0 lies at (1, -2).
            /// </summary>
            public Fitness GetFitness(double[] x)
            {
                bool inside = x.All(v => v >= LowerLimit && v <= UpperLimit);
                return new Fitness { value = -((x[0] - 1) * (x[0] - 1) + (x[1] + 2) * (x[1] + 2)), isValid = inside };
            }
            public int NrParameters { get { return 2; } }
            public double LowerLimit { get { return -5; } }
            public double UpperLimit { get { return 5; } }
        }

        [Fact]
        public void EvolutionStrategyFindsTheMaximum()
        {
            double[] best = new ESOptimization().optimize(new Bowl(), 1e-12, 300, 20, 40, 1.0);
            // No seed can be set, so the bound is loose.
            Assert.InRange(best[0], 0.5, 1.5);
            Assert.InRange(best[1], -2.5, -1.5);

            // An individual placed on the peak scores exactly 0, and crossing it with itself keeps
            // both parameters.
            var parent = new ESIndividual(new double[] { 1, -2 }, 0.5);
            parent.UpdateFitness(new Bowl());
            Assert.Equal(0.0, parent.Fitness.value);
            Assert.Equal(2, parent.Crossover(parent).xArray().Length);
        }
    }
}
