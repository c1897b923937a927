/*
 * Internal visitor over the rule syntax tree, with one Visit overload for each node class. Adding
 * a node type means adding an overload here, which every implementer must then provide.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
	internal interface ISyntaxTreeVisitor
	{
		void Visit(RuleRootNode node);
		void Visit(AttrPredicateNode node);
		void Visit(BracketNode node);
		void Visit(CurlyBracketNode node);
		void Visit(LogicalOperatorNode node);
		void Visit(NumberValueNode node);
		void Visit(UnitNode node);
		void Visit(PredicateNode node);
		void Visit(TextValueNode node);
		void Visit(AttributeNameNode node);
		void Visit(FormulaAttrPredicateElementNode node);
		void Visit(SemicolonNode node);
		void Visit( FlagNode node );
	}
}
