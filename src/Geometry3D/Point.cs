using System;
using System.Linq;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
	using Math = System.Math;
	/// <summary> 
	/// Point object. 
	/// </summary>
    [Serializable]
    public class Point
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Point()
        {           
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// Special constructor.
        /// </summary>
        /// <param name="x">X value.</param>
        /// <param name="y">Y value.</param>
        /// <param name="z">Z value.</param>
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="p">Another object, from which will copy in this object.</param>
        public Point(Point p)
            : this(p.X, p.Y, p.Z)  
        {
        }

        /// <summary>
        /// X access property.
        /// </summary>
        public double X
        {
            get;
            set;
        }

        /// <summary>
        /// Y access property.
        /// </summary>
        public double Y
        {
            get;
            set;
        }

        /// <summary>
        /// Z access property.
        /// </summary>
        public double Z
        {
            get;
            set;
        }

        /// <summary>
        /// Array access.
        /// </summary>
        /// <value>Value from array.</value>
        /// <param name="index">Index.</param>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    case 2:
                        return Z;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            set
            {
                switch (index)
                {
                    case 0:
                        X = value;
                        break;
                    case 1:
                        Y = value;
                        break;
                    case 2:
                        Z = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Conversion to vector.
        /// </summary>
        /// <returns>Vector object.</returns>
        public Vector ToVector()
        {
            Vector vect = new Vector(3);
            vect[0] = X;
            vect[1] = Y;
            vect[2] = Z;
            return vect;
        }

        /// <summary>
        /// Conversion to vector 3.
        /// </summary>
        /// <returns>Vector3 object.</returns>
        public Vector3 ToVector3()
        {
            Vector3 vect = new Vector3();
            vect[0] = X;
            vect[1] = Y;
            vect[2] = Z;
            return vect;
        }

        /// <summary>
        /// Addition operator.
        /// </summary>
        /// <param name="sourcePoint">Source point object.</param>
        /// <param name="destinationPoint">Destination point object.</param>
        /// <returns>Point object, which received after performing addition operator.</returns>
        public static Point operator +(Point sourcePoint, Point destinationPoint)
        {
            Point p = new Point(sourcePoint.X + destinationPoint.X, sourcePoint.Y + destinationPoint.Y, sourcePoint.Z + destinationPoint.Z);

            return p;
        }

        /// <summary>
        /// Subtracation operator.
        /// </summary>
        /// <param name="sourcePoint">Source point object.</param>
        /// <param name="destinationPoint">Destination point object.</param>
        /// <returns>Point object, which received after performing subtracation operator.</returns>
        public static Point operator -(Point sourcePoint, Point destinationPoint)
        {
            Point p = new Point(sourcePoint.X - destinationPoint.X, sourcePoint.Y - destinationPoint.Y, sourcePoint.Z - destinationPoint.Z);

            return p;
        }

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="x">Any enteger or floating value.</param>
        /// <param name="p">Point object.</param>
        /// <returns>Point object, which received after performing multiplication operator.</returns>
        public static Point operator *(double x, Point p)
        {
            Point rez = new Point(p.X * x, p.Y * x, p.Z * x);

            return rez;
        }

        /// <summary>
        /// Multiplication operator.
        /// </summary>
        /// <param name="p">Point object.</param>
        /// <param name="x">Any enteger or floating value.</param>
        /// <returns>Point object, which received after performing multiplication operator.</returns>
        public static Point operator *(Point p, double x)
        {
            return new Point(p.X * x, p.Y * x, p.Z * x);
        }

        /// <summary>
        /// Assignment operator. 
        /// </summary>
        /// <param name="xVal">X value.</param>
        /// <param name="yVal">Y value.</param>
        /// <param name="zVal">Z value.</param>
        public virtual void Xyz(double xVal, double yVal, double zVal)
        { 
            this.X = xVal;
            this.Y = yVal; 
            this.Z = zVal; 
        }

        /// <summary>
        /// Assignment operator. 
        /// </summary>
        /// <param name="p">Point object, from which will assigned to current state.</param>
        public virtual void Xyz(Point p)
        { 
            Xyz(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Custom copy method.
        /// </summary>
        /// <param name="p">Point object, from which will assigned to current state.</param>        
        public void CopyFrom(Point p)
        {
            this.X = p.X;
            this.Y = p.Y;
            this.Z = p.Z;
        }

        /// <summary>
        /// Custom copy method. 
        /// </summary>
        /// <param name="v">Vector object, from which will assigned to current state.</param>
        public void CopyFrom(Vector v)
        {
            int sizeMax;
            // Only the first min(Dim, 3) coordinates are copied. The rest keep their current
            // values.
            if (v.Dim < 3)
            {
                sizeMax = v.Dim;
            }
            else
            {
                sizeMax = 3;
            }
            
            for (int i = 0; i < sizeMax; i++)
            {
                this[i] = v[i];
            }
        }

        /// <summary>
        /// Distance between this (current state) and P points. 
        /// </summary>
        /// <param name="p">Point object.</param>
        /// <returns>Distance value of two point in the Euclidean metric.</returns>
        public double Distance(Point p)
        {
            double dx = X - p.X;
            double dy = Y - p.Y;
            double dz = Z - p.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Distance between this (current state) and P points. 
        /// </summary>
        /// <param name="xx">X value.</param>
        /// <param name="yy">Y value.</param>
        /// <param name="zz">Z value.</param>
        /// <returns>Distance value of two point in the Euclidean metric.</returns>
        public double Distance(double xx, double yy, double zz)
        {
            double dx = X - xx;
            double dy = Y - yy;
            double dz = Z - zz;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Distance^2 between this (current state) and P points. 
        /// </summary>
        /// <param name="p">Point object.</param>        
        /// <returns>Distance value of two point in the Euclidean metric in degre2.</returns>        
        public double Distance2(Point p)
        {
            double dx = X - p.X;
            double dy = Y - p.Y;
            double dz = Z - p.Z;
            return (dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Distance^2 between this (current state) and P points. 
        /// </summary>
        /// <param name="xx">X value.</param>
        /// <param name="yy">Y value.</param>
        /// <param name="zz">Z value.</param>        
        /// <returns>Distance value of two point in the Euclidean metric in degre2.</returns>        
        public double Distance2(double xx, double yy, double zz)
        {
            double dx = X - xx;
            double dy = Y - yy;
            double dz = Z - zz;
            return (dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Equality method.
        /// </summary>
        /// <param name="p">Another points.</param>
        /// <returns>Returns true if current state and P are equal, false otherwise.</returns>
        public bool IsEqual(Point p)
        {
            return IsEqual(p, Eps.Point);
        }

        /// <summary>
        /// Equality method.
        /// </summary>
        /// <param name="p">Another points.</param>
        /// <param name="eps">Eps value.</param>        
        /// <returns>Returns true if current state and P are equal, false otherwise.</returns>
        public bool IsEqual(Point p, double eps)
        {
            // Reference equality is a quick exit, and it also makes two nulls equal.
            if (this == p)
            {
                return true;
            }

            // A negative tolerance is treated as its magnitude.
            eps = Math.Abs(eps);

            double dx = X - p.X;
            if (Math.Abs(dx) > eps)
            {
                return false;
            }

            double dy = Y - p.Y;
            if (Math.Abs(dy) > eps)
            {
                return false;
            }

            double dz = Z - p.Z;
            if (Math.Abs(dz) > eps)
            {
                return false;
            }

            // Besides the per-axis test, the Euclidean distance must be strictly below eps.
            // Example: offsets of 0.8·eps on every axis pass the axis checks but fail here,
            // because the distance is about 1.39·eps.
            double dr = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (dr < eps)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Equality method.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <returns>Returns true if current state and obj are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode keep reference identity. Use IsEqual for comparing
            // coordinates.
            return base.Equals(obj);
        }

        /// <summary>
        /// Get hash code method.
        /// </summary>        
        /// <returns>Returns default hash code value.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Rotation point relativly to arbitrary rotation axis.
        /// </summary>
        /// <param name="angleDeg">Angle of rotation in degree.</param>
        /// <param name="rotationAxis">Rotation axis. If set to NULL then rotation will RELATIVLY TO START POINT'S COORDINATE SYSTEM (if IsVector == FALSE as default).</param>        
        /// <param name="isVector">If this flag setted TRUE, then we analyzing an arbitrary vector, else rotates the point relatively to some arbitrary axis.</param>
        public void Rotate(double angleDeg, Vector3 rotationAxis, bool isVector)
        {
            double rotAngle = angleDeg * Math.PI / 180.0;

            double cos = Math.Cos(rotAngle);
            double sin = Math.Sin(rotAngle);

            // The rotation is always about the Z axis. The axis argument only moves the pivot, its
            // direction is not used.
            AMatrix rotMatrix = new AMatrix(3);
            rotMatrix[0, 0] = cos;
            rotMatrix[0, 1] = sin;
            rotMatrix[1, 0] = -(sin);
            rotMatrix[1, 1] = cos;
            rotMatrix[2, 2] = 1;

            // The point is moved to the axis origin first, so the rotation pivots about that point
            // rather than about the coordinate origin.
            if (!isVector && rotationAxis != null)
            {
                // совмещаем с С.О. ЭЛЕМЕНТА
                this.Translate(-rotationAxis);
            }

            Point newP = Common.TransformPoint(this, rotMatrix);

            this.X = newP.X;
            this.Y = newP.Y;
            this.Z = newP.Z;

            // The same offset is added back afterwards, so the sequence is translate, rotate,
            // translate back.
            if (!isVector && rotationAxis != null)
            {
                // возвращаем в координаты C.О. ЭЛЕМЕНТА
                this.Translate(rotationAxis);
            }
        }

        /// <summary>
        /// Translation point relativly to some vector on some value.
        /// </summary>
        /// <param name="translationVector">Translation vector with direction.</param>        
        public void Translate(Vector3 translationVector)
        {
            this.X += translationVector.X;
            this.Y += translationVector.Y;
            this.Z += translationVector.Z;
        }
    }
}
