/*
 * Syntax-tree node for a single '{' or '}': CloseBracket is the negation of OpenBracket, so
 * exactly one holds. AddChild discards any child, and GetFormula writes the bracket whatever the
 * format.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
    class CurlyBracketNode : RuleNode
    {
        public bool OpenBracket
        {
            get;
            private set;
        }

        public bool CloseBracket
        {
            get { return !OpenBracket; }
        }

        public CurlyBracketNode(RuleNode parent, bool openBracket)
            : base(parent)
        {
            OpenBracket = openBracket;
        }

        public override void AddChild(RuleNode child)
        {
        }

        public override string GetFormula(bool internalFormat)
        {
            return OpenBracket ? "{" : "}";
        }

        public override void Accept(ISyntaxTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
