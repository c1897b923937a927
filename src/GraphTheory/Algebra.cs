namespace CALBETO.Visual.Components.Util.GraphTheory
{
    /// <summary> 
    /// This is an algebra with unit. 
    /// </summary>                                                                            
    public abstract class Algebra<E>
    {
        /// <summary> 
        /// Zero. 
        /// </summary>                        
        public abstract E Zero();

        /// <summary> 
        /// Unit. 
        /// </summary>                
        public abstract E Unit();

		/// <summary> 
		/// Concatination of edgeA and edgeB. 
		/// </summary>                                                
		/// <param name="edgeA">Edge A.</param>
		/// <param name="edgeB">Edge B.</param>
		/// <returns>A result of the concatination of edgeA and edgeB.</returns>
        public abstract E Concat(E edgeA, E edgeB);

        /// <summary> 
        /// Union of edgeA and edgeB. 
        /// </summary>                   
        /// <param name="edgeA">Concatenated edges A after a concatenation method has called.</param>
        /// <param name="edgeB">Concatenated edges B after a concatenation method has called.</param>
        /// <returns>A result of the union of edgeA and edgeB edges.</returns>
        public abstract E Unite(E edgeA, E edgeB);
    }	

    /// <summary> 
    /// Real minimizing closed semiring. 
    /// </summary>
	public class MinRealAlgebra : Algebra<double>
	{
        /// <summary> 
        /// Zero. 
        /// </summary> 
		public override double Zero()
		{                        
			// Zero stands for "no path". 1e15 is used as the infinity for Unite's minimum, so
			// every path cost must stay well below it.
			return 1e+15;
		}

		/// <summary> 
		/// Unit. 
		/// </summary>        
		/// <returns>Value of unit.</returns>
		public override double Unit()
		{
			// Concat adds costs, so its identity is 0.
			return 0.0;
		}

		/// <summary> 
		/// Concatination of edgeA and edgeB. 
		/// </summary>                                                
		/// <param name="edgeA">Edge A.</param>
		/// <param name="edgeB">Edge B.</param>
		/// <returns>A result of the concatination of edgeA and edgeB.</returns>
		public override double Concat(double edgeA, double edgeB)
		{                
			// Concatenating edges adds their costs, which gives path lengths.
			return edgeA + edgeB;
		}

        /// <summary> 
        /// Union of edgeA and edgeB. 
        /// </summary>                   
        /// <param name="edgeA">Concatenated edges A after a concatenation method has called.</param>
        /// <param name="edgeB">Concatenated edges B after a concatenation method has called.</param>
        /// <returns>A result of the union of edgeA and edgeB edges.</returns>
        public override double Unite(double edgeA, double edgeB)
        {
            // Union keeps the cheaper of two alternatives. With equal costs, edgeB is returned.
            return edgeA < edgeB ? edgeA : edgeB;
        }
	}
}
