/*
 * Defines a rule syntax tree whose nodes register with their parent, plus a base visitor that
 * walks it by double dispatch. A node's Accept calls the Visit overload for its own type; the
 * default overloads for compound nodes recurse into the children, and the leaf overloads do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util.RuleParser
{
	#region Visitor Pattern

	/// <summary>
	/// Standard implementation for a no-operation visitor
	/// </summary>
	internal class SyntaxTreeVisitor : ISyntaxTreeVisitor
	{
		public virtual void Visit(RuleRootNode node)
		{
			VisitChildren(node);
		}

		public virtual void Visit(AttrPredicateNode node)
		{
			VisitChildren(node);
		}

		public virtual void Visit(BracketNode node)
		{
		}

		public virtual void Visit(CurlyBracketNode node)
		{
		}

		public virtual void Visit(LogicalOperatorNode node)
		{
			VisitChildren(node);
		}

		public virtual void Visit(NumberValueNode node)
		{
		}

		public virtual void Visit(UnitNode node)
		{
		}

		public virtual void Visit(PredicateNode node)
		{
			VisitChildren(node);
		}

		public virtual void Visit(TextValueNode node)
		{
		}

		public virtual void Visit(AttributeNameNode node)
		{
		}

		public virtual void Visit(FormulaAttrPredicateElementNode node)
		{
			VisitChildren(node);
		}

		public virtual void Visit(SemicolonNode node)
		{
		}

		public virtual void Visit(FlagNode node)
		{
		}

		/// <summary>
		/// Calls Accept on each child in list order, and each child calls back its matching Visit
		/// overload, so the walk is depth-first.
		/// </summary>
		protected virtual void VisitChildren(RuleNode node)
		{
			for (int i = 0; i < node.Children.Count; i++)
			{
				node.Children[i].Accept(this);
			}
		}

	}

	#endregion

	#region Rule Syntax Tree

	/// <summary>
	/// Node of a Rule's syntax tree
	/// </summary>
	abstract class RuleNode
	{
		/// <summary>
		/// The node joins the parent's Children before its own Children list exists. In subclasses
		/// this also happens before their constructor bodies run.
		/// </summary>
		public RuleNode(RuleNode parent)
		{
			Parent = parent;
			if (Parent != null)
			{
				Parent.AddChild(this);
			}
			Children = new List<RuleNode>();
		}

		public abstract void Accept(ISyntaxTreeVisitor visitor);

		public RuleNode Parent
		{
			get;
			private set;
		}

		public List<RuleNode> Children
		{
			get;
			private set;
		}

		/// <summary>
		/// Ignores null and any child already present, so a node appears at most once per parent.
		/// </summary>
		public virtual void AddChild(RuleNode child)
		{
			if (child != null && !Children.Contains(child))
			{
				Children.Add(child);
			}
		}

		virtual public string GetFormula(bool internalFormat)
		{
			return "";
		}

		virtual public void GetObjects(HashSet<IRuleObject> objects)
		{
		}

	}

	#region Bracket Node

	/// <summary>
	/// Syntax tree node for a single round bracket (open or closed)
	/// </summary>
	class BracketNode : RuleNode
	{
		public BracketNode(RuleNode parent, bool openBracket)
			: base(parent)
		{
			OpenBracket = openBracket;
		}

		/// <summary>
		/// Left empty so a bracket stays a leaf. A node built with a bracket as parent still
		/// records it as Parent, but it is never added to the bracket's Children.
		/// </summary>
		public override void AddChild(RuleNode child)
		{
		}

		public override string GetFormula(bool internalFormat)
		{
			if (OpenBracket)
			{
				return "(";
			}
			else
			{
				return ")";
			}
		}

		public override void Accept(ISyntaxTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public bool OpenBracket
		{
			get;
			private set;
		}

		public bool CloseBracket
		{
			get { return !OpenBracket; }
		}
	}


	#endregion

	#endregion

}
