using System;
using CALBETO.Visual.Components.Util;
using CALBETO.Visual.Components.Util.Geometry3D;
using CALBETO.Visual.Components.Util.RuleParser;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Units: 2 square feet in square metres, one cubic yard in cubic feet.
            Console.WriteLine("2 foot2 = {0} m2", 2 * Unit.Scale("foot2"));
            Console.WriteLine("1 yard3 = {0} foot3", Unit.Scale(EUnit.yard3) / Unit.Scale(EUnit.foot3));

            // Octree: a near duplicate is merged into the point already there.
            var octree = new Octree(Octree.DefaultEps(EUnit.m), Octree.DefaultPrec(EUnit.m));
            octree.Insert(new Point(1, 2, 3));
            octree.Insert(new Point(4, 5, 6));
            octree.Insert(new Point(1, 2, 3.00000001));
            Console.WriteLine("octree holds {0} points, finds (4,5,6): {1}", octree.Count, octree.Find(4, 5, 6) != null);

            // Triangles: a vertical triangle pierces a horizontal one.
            var a = new Triangle(new Point(0, 0, 0), new Point(4, 0, 0), new Point(0, 4, 0));
            var b = new Triangle(new Point(1, 1, -1), new Point(1, 1, 1), new Point(3, 0.5, 0));
            Console.WriteLine("triangles: {0}", a.IntersectsOrContacts(b, 1e-6, 1e-6, false, false));

            // Rule formulas: parse one and write it back in stored form.
            var parser = new SmartSetParser(null);
            parser.Parse("Object_Res(Object(@Length>2[m]&&@{Wall Type}=='Outer'))");
            Console.WriteLine("rule: {0}", parser.GetParsedFormula(true));
        }
    }
}
