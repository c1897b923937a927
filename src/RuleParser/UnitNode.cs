namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Represents a node holding a unit.
    /// </summary>
    internal class UnitNode : SimpleAttrPredicateElementNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitNode"/> class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="unit"></param>
        public UnitNode(RuleNode parent, string unit)
            : base(parent)
        {
            // All leading '[' and trailing ']' are removed, so "[[m]]" becomes "m". A null unit
            // throws here.
            this.Unit = unit.TrimStart("[".ToCharArray());
            this.Unit = this.Unit.TrimEnd("]".ToCharArray());
        }

        /// <summary>
        /// Liefert die Formel dieses Knotens, die Einheit in eckigen Klammern.
        /// </summary>
        /// <param name="internalFormat"></param>
        /// <returns>
        /// Die Formel.
        /// </returns>
        public override string GetFormula(bool internalFormat)
        {
            // The brackets stripped in the constructor are written back as a single pair, and the
            // output is the same whatever internalFormat is.
            return "[" + this.Unit + "]";
        }

        /// <summary>
        /// Implementiert das Besuchermuster.
        /// </summary>
        /// <param name="visitor">Der Besucher.</param>
        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Holt oder setzt die zugehörige Einheit
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; private set; }
    }
}
