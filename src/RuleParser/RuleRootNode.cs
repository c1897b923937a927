/*
 * Root of a rule syntax tree that runs a whole rule: it gathers the tree's predicates with a
 * visitor, hands them to the parser's evaluator, then collects matching objects from its children.
 * It also renders the formula with a result prefix chosen by its object type.
 */
namespace CALBETO.Visual.Components.Util.RuleParser 
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  internal class RuleRootNode : RuleNode 
  {
    public RuleObjectType Type { get; private set; }

    public RuleRootNode(RuleObjectType type)
      : base(null)
    {
      Type = type;
    }

    public HashSet<IRuleObject> Execute(SmartSetParser parser, IUnitConverter unitConverter)
    {
      // Returns null, not an empty set, when there is no parser or evaluator, so callers must tell
      // that apart from a rule with no matches.
      if (parser == null || parser.PredicateEvaluator == null)
        return null;

      List<RulePredicate> pList = FindPredicates(unitConverter);

      parser.PredicateEvaluator.Evaluate(pList);

      HashSet<IRuleObject> matchList = new HashSet<IRuleObject>();

      GetObjects(matchList);
      return matchList;
    }

    public List<RulePredicate> FindPredicates(IUnitConverter unitConverter)
    {
      AttrPredicateFinder pf = new AttrPredicateFinder(unitConverter);
      Accept(pf);
      pf.TunePredicates();

      // NOTE: There is no need to have MatchingObjects set in this place
      for (int i = 0; i < pf.Predicates.Count; i++) 
      {
        RulePredicate p = pf.Predicates[i];
        if (p != null && p.MatchingObjects != null) 
        {
          // Predicates whose match set is null are skipped, so every non-null set reaches Evaluate
          // empty.
          p.MatchingObjects.Clear();
        }
      }
      return pf.Predicates;
    }

    public override string GetFormula(bool internalFormat)
    {
      StringBuilder sb = new StringBuilder();

      // A type with no case adds no prefix, so the formula is only the children's text.
      switch (Type)
      {
        case RuleObjectType.QTI:
          sb.Append("QTI_Res");
          break;
        case RuleObjectType.FitItem:
          sb.Append("FitItem_Res");
          break;
        case RuleObjectType.Object:
          sb.Append("Object_Res");
          break;
        case RuleObjectType.BoQ:
          sb.Append("BoQ_Res");
          break;
        case RuleObjectType.QTO:
          sb.Append("QTO_Res");
          break;
      }
      for (int i = 0; i < Children.Count; i++)
      {
        sb.Append(Children[i].GetFormula(internalFormat));
      }
      return sb.ToString();
    }

    public override void GetObjects(HashSet<IRuleObject> objects)
    {
      foreach (RuleNode child in Children)
      {
        // Bracket children are skipped; the others add into one shared set, which drops duplicate
        // objects.
        if (!(child is BracketNode))
          child.GetObjects(objects);
      }
    }

    public override void Accept(ISyntaxTreeVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
