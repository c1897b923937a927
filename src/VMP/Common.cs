/*
 * Console printing helpers for matrices and vectors, an array fill, and a cross product of
 * three-component vectors.
 */
using System;

namespace CALBETO.Visual.Components.Util.VMP
{
    public class Common
    {
        public static void Print(Matrix m)
        {
	        for (int i=0; i<m.NumRows; i++)
	        {
		        for (int j=0; j<m.NumColumns; j++)
		        {
			        // Each entry is right-aligned in nine characters with three decimals, so
			        // 3.14159 prints as "    3.142 |".
			        Console.Write("{0,9:f3} |", m[i,j]);
		        }
		        Console.WriteLine();
	        }
            Console.WriteLine();
        }

        public static void Print(Vector v)
        {
            Console.Write("(");
            for (int i=0; i<v.Dim; i++)
            {
                Console.Write("{0,8:f3},", v[i]);
            }
            Console.WriteLine(")");
        }
        public static void SetValues(double value, double[] array, int length)
        {
            // Only the first length entries are set; the rest of the array is left as it was.
            for (int i=0; i<length; i++)
            {
                array[i] = value;
            }
        }
        public static Vector CrossProduct(Vector lhs, double[] rhs)
        {
            Vector ret = new Vector(3);
            // When either input does not have exactly three components, the new vector is returned
            // without its components being set. Otherwise (1,0,0) and (0,1,0) give (0,0,1).
            if (lhs.Dim != 3)
                return ret;

            if (rhs.Length != 3)
                return ret;

            ret[0] = lhs[1] * rhs[2] - lhs[2] * rhs[1];
            ret[1] = -(lhs[0] * rhs[2] - lhs[2] * rhs[0]);
            ret[2] = lhs[0] * rhs[1] - lhs[1] * rhs[0];

            return ret;
        }
    }

}
