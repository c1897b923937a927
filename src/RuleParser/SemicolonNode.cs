/*
 * A leaf separator node in the rule tree: it renders as a semicolon in either format and silently
 * discards any child added to it.
 */
namespace CALBETO.Visual.Components.Util.RuleParser 
{
  internal class SemicolonNode : RuleNode 
  {
    public SemicolonNode(RuleNode parent): base(parent)
    {
    }

    public override void AddChild(RuleNode child)
    {
    }

    public override string GetFormula(bool internalFormat)
    {
      return ";";
    }

    public override void Accept(ISyntaxTreeVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
