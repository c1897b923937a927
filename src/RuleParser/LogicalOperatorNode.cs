using System.Collections.Generic;
using System.Text;

namespace CALBETO.Visual.Components.Util.RuleParser
{
	/// <summary>
	/// Klasse für den Syntaxbaumknoten eines logischen Operators (AND/OR)
	/// </summary>
	internal class LogicalOperatorNode : RuleNode
	{
		#region Types
		public enum ELogicalOperatorType
		{
			/// <summary>
			/// Starting at 1 leaves 0 undefined. Such a node matches no case in GetFormula, and its
			/// children are joined with no operator.
			/// </summary>
			AND = 1,
			OR 
		}
		#endregion

		#region Properties
		/// <summary>
		/// Typ des logischen Operators
		/// </summary>
		public ELogicalOperatorType Type { get; private set; }
		#endregion

		#region Overridden Methods
		/// <summary>  
		/// Methode, die Eingabeformel ausgibt
		/// </summary>
		/// <param name="internalFormat">Flag zum Selektieren des Ausgabeformats</param>
		/// <returns>Eingabestring</returns>
		public override string GetFormula(bool internalFormat)
		{
			string opString = "";
			switch (Type)
			{
				case ELogicalOperatorType.AND:
					opString = " && ";
					break;

				case ELogicalOperatorType.OR:
					opString = " || ";
					break;
			}
							
			StringBuilder stringBuilder = new StringBuilder();
						
			// The operator is written only at bracket depth zero, and depth changes after the
			// bracket is appended. Children A, open, B, close, C give A, op, open, B, close, op,
			// C.
			int brackets = 0;
			for (int i = 0; i < Children.Count; i++)
			{
				RuleNode currentNode = Children[i];
				
				if ((i >= 1) && (brackets == 0))
				{
					stringBuilder.Append(opString);
				}
				stringBuilder.Append(Children[i].GetFormula(internalFormat));				
				
				if (currentNode as BracketNode != null)
				{
					BracketNode bracketNode = (BracketNode)currentNode;					
					if (bracketNode.OpenBracket)
					{
						brackets++;
					}
					else
					{
						brackets--;
					}
				}	
			}

			return stringBuilder.ToString();
		}
		#endregion

		#region Construction
		/// <summary>
		/// Konstruktor. Erzeugt einen Knoten diesen Typs.
		/// </summary>
		/// <param name="parent">Vaterknoten im Syntaxbaum</param>
		/// <param name="type">Typ des logischen Operators</param>
		public LogicalOperatorNode(RuleNode parent, ELogicalOperatorType type)
			: base(parent)
		{
			Type = type;
		}
	
		/// <summary>
		/// Akzeptiert einen Besucher diesen Besuchstyps
		/// </summary>
		/// <param name="visitor">Besucher</param>
		public override void Accept(ISyntaxTreeVisitor visitor)
		{
			visitor.Visit(this);
		}
		#endregion

		#region Navigation
		/// <summary>
		/// Methode gibt alle im Unterbaum enthaltenen Objekte zurück
		/// </summary>
		/// <param name="objects">Liste mit Objekten</param>
		public override void GetObjects(HashSet<IRuleObject> objects)
		{
			// Objekte, die in den Kindern gefunden werden
            HashSet<IRuleObject> joinedObjectSet = new HashSet<IRuleObject>();
			// Objekte des aktuellen Kindes
            HashSet<IRuleObject> childObjectsSet = new HashSet<IRuleObject>();
			// AND seeds with the first non-bracket child and intersects the rest; OR unions all.
			// Bracket nodes add nothing, and with no other children the result is empty.
			bool hasFoundObjects = false;

            // Objekte der Kinder auslesen und mit Operator (AND, OR) verknüpfen		
			foreach (RuleNode node in Children)
			{
				if (node as BracketNode == null)
				{
					// The same set is reused for each child, so it must be cleared first.
					childObjectsSet.Clear();
					node.GetObjects(childObjectsSet);

					if (Type == ELogicalOperatorType.AND)
					{
						if (!hasFoundObjects)
						{
							joinedObjectSet.UnionWith(childObjectsSet);
							hasFoundObjects = true;
						}
						else
						{
							joinedObjectSet.IntersectWith(childObjectsSet);
						}
					}
					else
					{
						// restlichen Operatoren (derzeit OR) sind gleichbehandelt
                        joinedObjectSet.UnionWith(childObjectsSet);
					}
				}
			}

            // Adds to the caller's set without removing what it already holds.
            objects.UnionWith(joinedObjectSet);
		}
		#endregion
	}

	/// <summary>
	/// Klasse für einen Besucher des Syntaxbaums, der alle Knoten eines ausgewählten 
	/// Typs aufsammelt.
	/// </summary>
	internal class AttrPredicateNodeFinder : SyntaxTreeVisitor
	{
		#region Properties
		/// <summary>
		/// Aufgesammelte Knoten
		/// </summary>
		public List<AttrPredicateNode> FoundElements
		{
			get;
			private set;
		}
		#endregion

		#region Construction
		/// <summary>
		/// Konstruktor
		/// </summary>
		public AttrPredicateNodeFinder()
		{
			FoundElements = new List<AttrPredicateNode>();
		}
		#endregion
			
		#region Overridden Methods
		/// <summary>
		/// Besucht einen Knoten dieses Typs
		/// </summary>
		/// <param name="node">Knoten, der besucht wird</param>
		public override void Visit(AttrPredicateNode node)
		{
			// The node is recorded before base.Visit, so it precedes any nodes found from there.
			FoundElements.Add(node);
			base.Visit(node);
		}
		#endregion
	}
}
