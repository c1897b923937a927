/*
 * Converts angles between radians and degrees by scaling with 180/π, so π/2 radians gives 90
 * degrees.
 */
using System;

namespace CALBETO.Visual.Components.Util.Geometry
{
    public class Common
    {
        public static double RadToDeg(double rad)
        {
            return rad * 180.0 / Math.PI;
        }

        public static double DegToRad(double deg)
        {
            return deg * Math.PI / 180.0;
        }
    }
}
