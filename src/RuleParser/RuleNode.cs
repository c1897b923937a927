/*
 * Builds an in-memory rule tree from the parser's ANTLR tree and provides visitors that read the
 * finished tree. SyntaxTreeGenerator serves as an ANTLR visitor action: Pre creates a RuleNode for
 * each token and pushes it onto a stack. Tokens that can own children, namely result roots, object
 * sets, AND/OR, comparisons and arithmetic operators, become the parent of the nodes created after
 * them. Post pops the node and hands the parent role back to the popped node's Parent. Each finder
 * resets its result in Visit(RuleRootNode) before passing on to the base walk, then records
 * predicate nodes or attribute name nodes, or notes whether any predicate needs context data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CALBETO.Visual.Components.Util.RuleParser
{
  #region SyntaxTreeGenerator

  /// <summary>
  /// Creates an in memory object representation of a rule syntax tree.
  /// </summary>
  internal class SyntaxTreeGenerator : Antlr.Runtime.Tree.ITreeVisitorAction
  {
    public SyntaxTreeGenerator()
    {
      _currentNodeStack = new Stack<RuleNode>();
      _currentParent = null;
      _currentNode = null;
      TreeRoot = null;
    }

    #region Getter/Setter

    /// <summary>
    /// Each result token that Pre meets replaces the root, so if there is more than one, the last
    /// wins.
    /// </summary>
    public RuleRootNode TreeRoot { get; private set; }

    #endregion

    #region Implementation ITreeVisitorAction

    /// <summary>
    /// Runs before the token's children and returns t unchanged. When Post runs for the same token,
    /// the node made here is again on top of the stack and in _currentNode, and Post relies on
    /// that.
    /// </summary>
    public object Pre(object t)
    {
      Antlr.Runtime.Tree.CommonTree node = (Antlr.Runtime.Tree.CommonTree)t;
      switch (node.Type)
      {
        case SmartSetRuleParser.QTI_RES:
        case SmartSetRuleParser.FITITEM_RES:
        case SmartSetRuleParser.OBJECT_RES:
        case SmartSetRuleParser.BOQ_RES:
        case SmartSetRuleParser.QTO_RES:

          // QTI_RES keeps this default; the other four result tokens overwrite it.
          RuleObjectType rootObjectType = RuleObjectType.QTI;

          if (node.Type == SmartSetRuleParser.FITITEM_RES)
            rootObjectType = RuleObjectType.FitItem;
          else if (node.Type == SmartSetRuleParser.OBJECT_RES)
            rootObjectType = RuleObjectType.Object;
          else if (node.Type == SmartSetRuleParser.BOQ_RES)
            rootObjectType = RuleObjectType.BoQ;
          else if (node.Type == SmartSetRuleParser.QTO_RES)
            rootObjectType = RuleObjectType.QTO;

          // The root takes no parent and becomes the parent of everything created beneath it.
          TreeRoot = new RuleRootNode(rootObjectType);
          _currentNode = TreeRoot;
          _currentNodeStack.Push(_currentNode);
          _currentParent = _currentNode;

          break;

        case SmartSetRuleParser.QTI:
        case SmartSetRuleParser.FITITEM:
        case SmartSetRuleParser.FITITEM_QTI:
        case SmartSetRuleParser.OBJECT:
        case SmartSetRuleParser.BOQ:
        case SmartSetRuleParser.QTO:
        case SmartSetRuleParser.WORKITEM:
        case SmartSetRuleParser.WORKITEM_QTI:
        case SmartSetRuleParser.ACTIVITY:
        case SmartSetRuleParser.COSTELM:
        case SmartSetRuleParser.QTODETAIL:
        case SmartSetRuleParser.COSTELMQTO:

          // The QTI token keeps this default.
          RuleObjectType predObjectType = RuleObjectType.QTI;

          if (node.Type == SmartSetRuleParser.FITITEM)
            predObjectType = RuleObjectType.FitItem;
          else if (node.Type == SmartSetRuleParser.FITITEM_QTI)
            predObjectType = RuleObjectType.FitItem_QTI;
          else if (node.Type == SmartSetRuleParser.OBJECT)
            predObjectType = RuleObjectType.Object;
          else if (node.Type == SmartSetRuleParser.BOQ)
            predObjectType = RuleObjectType.BoQ;
          else if (node.Type == SmartSetRuleParser.QTO)
            predObjectType = RuleObjectType.QTO;
          else if (node.Type == SmartSetRuleParser.WORKITEM)
            predObjectType = RuleObjectType.WorkItem;
          else if (node.Type == SmartSetRuleParser.WORKITEM_QTI)
            predObjectType = RuleObjectType.WorkItem_QTI;
          else if (node.Type == SmartSetRuleParser.ACTIVITY)
            predObjectType = RuleObjectType.Activity;
          else if (node.Type == SmartSetRuleParser.COSTELM)
            predObjectType = RuleObjectType.CostElm;
          else if (node.Type == SmartSetRuleParser.QTODETAIL)
            predObjectType = RuleObjectType.QTODetail;
          else if (node.Type == SmartSetRuleParser.COSTELMQTO)
            predObjectType = RuleObjectType.CostElmQTO;


          // The predicate joins the current parent and becomes the parent of its own children,
          // such as comparisons and the flag.
          _currentNode = new PredicateNode(_currentParent, predObjectType);
          _currentNodeStack.Push(_currentNode);
          _currentParent = _currentNode;
          break;

        case SmartSetRuleParser.AND:
        case SmartSetRuleParser.OR:
          // The operator is OR unless the token is AND.
          LogicalOperatorNode.ELogicalOperatorType eLogicalOperator = LogicalOperatorNode.ELogicalOperatorType.OR;
          if (node.Type == SmartSetRuleParser.AND)
            eLogicalOperator = LogicalOperatorNode.ELogicalOperatorType.AND;
          _currentNode = new LogicalOperatorNode(_currentParent, eLogicalOperator);
          _currentNodeStack.Push(_currentNode);
          _currentParent = _currentNode;
          break;

        case SmartSetRuleParser.OPEN_BRACKET:
        case SmartSetRuleParser.CLOSE_BRACKET:
          // Brackets are leaves: the parent stays as it was, so whatever follows still joins the
          // same parent. The flag is true for an opening bracket.
          _currentNode = new BracketNode(_currentParent, (node.Type == SmartSetRuleParser.OPEN_BRACKET));
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.OPEN_CURLY_BRACKET:
        case SmartSetRuleParser.CLOSE_CURLY_BRACKET:
          _currentNode = new CurlyBracketNode(_currentParent, (node.Type == SmartSetRuleParser.OPEN_CURLY_BRACKET));
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.COMPARISON:
          RulePredicate.ComparisonOperatorType opType = RulePredicate.ComparisonOperatorType.Equal;
          // Text other than the six listed operators leaves the operator as Equal.
          switch (node.Text)
          {
            case "==":
              opType = RulePredicate.ComparisonOperatorType.Equal;
              break;
            case "<":
              opType = RulePredicate.ComparisonOperatorType.Less;
              break;
            case "<=":
              opType = RulePredicate.ComparisonOperatorType.LessEqual;
              break;
            case ">":
              opType = RulePredicate.ComparisonOperatorType.Greater;
              break;
            case ">=":
              opType = RulePredicate.ComparisonOperatorType.GreaterEqual;
              break;
            case "!=":
              opType = RulePredicate.ComparisonOperatorType.NotEqual;
              break;
          }
          // The comparison becomes the parent, so its attribute name, value and unit nodes hang
          // under it.
          _currentNode = new AttrPredicateNode(_currentParent, opType);
          _currentNodeStack.Push(_currentNode);
          _currentParent = _currentNode;
          break;

        case SmartSetRuleParser.ATTR_NAME:
          // Leaf nodes keep the token text as given; number text is not parsed here.
          _currentNode = new AttributeNameNode(_currentParent, node.Text);
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.ATTR_TEXTVALUE:
          _currentNode = new TextValueNode(_currentParent, node.Text);
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.ATTR_NUMBER:
          _currentNode = new NumberValueNode(_currentParent, node.Text);
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.ATTR_UNIT:
          _currentNode = new UnitNode(_currentParent, node.Text);
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.MULTIPLY:
        case SmartSetRuleParser.DIVIDE:
        case SmartSetRuleParser.PLUS:
        case SmartSetRuleParser.MINUS:
          // The inner switch covers all four outer cases, so Undefined is always replaced.
          RulePredicate.MathOperatorType mathOpType = RulePredicate.MathOperatorType.Undefined;
          switch (node.Type)
          {
            case SmartSetRuleParser.MULTIPLY:
              mathOpType = RulePredicate.MathOperatorType.Multiply;
              break;
            case SmartSetRuleParser.DIVIDE:
              mathOpType = RulePredicate.MathOperatorType.Divide;
              break;
            case SmartSetRuleParser.PLUS:
              mathOpType = RulePredicate.MathOperatorType.Plus;
              break;
            case SmartSetRuleParser.MINUS:
              mathOpType = RulePredicate.MathOperatorType.Minus;
              break;
          }
          // Operator nodes become parents, so their operands, including further operators, nest
          // under them.
          _currentNode = new FormulaAttrPredicateElementNode(_currentParent, mathOpType);
          _currentNodeStack.Push(_currentNode);
          _currentParent = _currentNode;
          break;

        case SmartSetRuleParser.SEMICOLON:
          _currentNode = new SemicolonNode(_currentParent);
          _currentNodeStack.Push(_currentNode);
          break;

        case SmartSetRuleParser.FLAG_ALL:
          _currentNode = new FlagNode(_currentParent);
          _currentNodeStack.Push(_currentNode);
          // The flag is recorded on the enclosing predicate only when the current parent is one;
          // otherwise only the FlagNode is made.
          PredicateNode predNode = _currentParent as PredicateNode;
          if (predNode != null)
          {
            predNode.AllAssociations = true;
          }
          break;

        // Any other token makes no node, but Post pops once for every node; pushing the current
        // node again lets that pop leave the stack as it was.
        default:
          _currentNodeStack.Push(_currentNode);
          break;

      }
      return t;
    }


    /// <summary>
    /// Runs after the token's children.
    /// </summary>
    public object Post(object t)
    {
      Antlr.Runtime.Tree.CommonTree node = (Antlr.Runtime.Tree.CommonTree)t;

      // Tokens that Pre makes no node for push the current node again, so the pop below restores
      // it. This guard keeps an empty stack from throwing here.
      if (_currentNodeStack.Count == 0 || _currentNode == null)
      {
        return t;
      }

      // Removes the node Pre made for this token, or the duplicate that Pre pushed for an
      // unhandled token.
      _currentNodeStack.Pop();

      switch (node.Type)
      {
        case SmartSetRuleParser.QTI_RES:
        case SmartSetRuleParser.FITITEM_RES:
        case SmartSetRuleParser.OBJECT_RES:
        case SmartSetRuleParser.BOQ_RES:
        case SmartSetRuleParser.QTO_RES:

          // Container tokens hand the parent role back to the node above them, so later siblings
          // attach there; leaves never took the role and need no change.
          _currentParent = _currentNode.Parent;
          break;

        case SmartSetRuleParser.QTI:
        case SmartSetRuleParser.FITITEM:
        case SmartSetRuleParser.FITITEM_QTI:
        case SmartSetRuleParser.OBJECT:
        case SmartSetRuleParser.BOQ:
        case SmartSetRuleParser.QTO:
        case SmartSetRuleParser.WORKITEM:
        case SmartSetRuleParser.WORKITEM_QTI:
        case SmartSetRuleParser.ACTIVITY:
        case SmartSetRuleParser.COSTELM:
        case SmartSetRuleParser.QTODETAIL:
        case SmartSetRuleParser.COSTELMQTO:

          _currentParent = _currentNode.Parent;
          break;

        case SmartSetRuleParser.AND:
        case SmartSetRuleParser.OR:

          _currentParent = _currentNode.Parent;
          break;

        case SmartSetRuleParser.COMPARISON:

          _currentParent = _currentNode.Parent;
          break;



        case SmartSetRuleParser.OPEN_BRACKET:
        case SmartSetRuleParser.CLOSE_BRACKET:
          break;
        case SmartSetRuleParser.OPEN_CURLY_BRACKET:
        case SmartSetRuleParser.CLOSE_CURLY_BRACKET:
          break;
        case SmartSetRuleParser.ATTR_NAME:
          break;
        case SmartSetRuleParser.ATTR_TEXTVALUE:
          break;
        case SmartSetRuleParser.ATTR_NUMBER:
          break;
        case SmartSetRuleParser.ATTR_UNIT:
          break;
        case SmartSetRuleParser.MULTIPLY:
        case SmartSetRuleParser.DIVIDE:
        case SmartSetRuleParser.PLUS:
        case SmartSetRuleParser.MINUS:
          _currentParent = _currentNode.Parent;
          break;
      }

      // The node below becomes current again, so its own Post finds it in _currentNode; an empty
      // stack leaves null, which the guard above catches.
      if (_currentNodeStack.Count > 0)
        _currentNode = _currentNodeStack.Peek();
      else
        _currentNode = null;
      return t;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// _currentNode is the latest node whose token is still open, _currentParent is where new nodes
    /// attach, and the stack holds one entry per open token.
    /// </summary>
    private RuleNode _currentNode;
    private Stack<RuleNode> _currentNodeStack;
    private RuleNode _currentParent;

    #endregion

  }

  #endregion

  #region PredicateNodeFinder

  /// <summary>
  /// Collects every predicate node the base walk visits, in visit order.
  /// </summary>
  internal class PredicateNodeFinder : SyntaxTreeVisitor
  {
    #region Constructors

    public PredicateNodeFinder()
    {
      PredicateNodes = new List<PredicateNode>();
    }

    #endregion

    #region Properties

    public List<PredicateNode> PredicateNodes
    {
      get;
      private set;
    }

    #endregion

    #region SyntaxTreeVisitor Members

    public override void Visit(RuleRootNode node)
    {
      // first clean PredicateNodes from a previous search
      PredicateNodes.Clear();

      // The reset happens only when a walk starts at the root; a walk started lower keeps the
      // earlier results.
      base.Visit(node);
    }

    public override void Visit(PredicateNode node)
    {
      // Records the node without calling base.Visit.
      PredicateNodes.Add(node);
    }

    #endregion

  }

  #endregion

  #region FlagNode

  /// <summary>
  /// Node type for the 'all' flag of a predicate, indicating that every element of the chosen set must meet the rule.
  /// </summary>
  internal class FlagNode : RuleNode
  {
    #region Constructors

    public FlagNode(RuleNode parent)
      : base(parent)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// A flag has no children; any child passed in is discarded.
    /// </summary>
    public override void AddChild(RuleNode child)
    {
      // nothing
    }

    /// <summary>
    /// Returns " all" with a leading space, the same for both formats.
    /// </summary>
    public override string GetFormula(bool internalFormat)
    {
      StringBuilder sb = new StringBuilder(" all");
      return sb.ToString();
    }

    #endregion

    #region RuleNode Members

    /// <summary>
    /// Double dispatch: calls the visitor's FlagNode overload.
    /// </summary>
    public override void Accept(ISyntaxTreeVisitor visitor)
    {
      visitor.Visit(this);
    }

    #endregion

  }

  #endregion

  #region EvaluationContextFinder

  /// <summary>
  /// Retrieves information about required context data to check a rule.
  /// </summary>
  internal class EvaluationContextFinder : SyntaxTreeVisitor
  {
    #region Properties

    /// <summary>
    /// Is false after a walk from the root unless some predicate has one of the listed types; once
    /// set, it stays true for the rest of that walk.
    /// </summary>
    public bool NeedContext
    {
      get;
      private set;
    }

    #endregion

    #region SyntaxTreeVisitor Members

    public override void Visit(RuleRootNode node)
    {
      // first clean Nodes from a previous search
      NeedContext = false;

      base.Visit(node);
    }

    public override void Visit(PredicateNode node)
    {
      // Context is required for these sets
      if (node.Type == RuleObjectType.QTO ||
          node.Type == RuleObjectType.BoQ ||
          node.Type == RuleObjectType.CostElmQTO ||
          node.Type == RuleObjectType.CostElm ||
          node.Type == RuleObjectType.QTO ||
          node.Type == RuleObjectType.QTODetail)
      {
        // Other set types, such as QTI, FitItem or Activity, leave it unchanged.
        NeedContext = true;
      }
    }

    #endregion

  }

  #endregion

  #region AttributeNameNodeFinder

  /// <summary>
  /// Collects each attribute name node the base walk visits, one entry per visit, so a name used
  /// twice appears twice.
  /// </summary>
  internal class AttributeNameNodeFinder : SyntaxTreeVisitor
  {
    #region Constructors

    public AttributeNameNodeFinder()
    {
      AttributeNameNodes = new List<AttributeNameNode>();
    }

    #endregion

    #region Properties

    public List<AttributeNameNode> AttributeNameNodes
    {
      get;
      private set;
    }

    #endregion

    #region SyntaxTreeVisitor Members

    public override void Visit(RuleRootNode node)
    {
      // first clean AttributeNameTable from a previous search
      AttributeNameNodes.Clear();

      base.Visit(node);
    }

    public override void Visit(AttributeNameNode node)
    {
      AttributeNameNodes.Add(node);
    }

    #endregion

  }

  #endregion
}
