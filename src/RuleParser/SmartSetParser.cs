/*
 * Parses rule text with the ANTLR-generated lexer and parser, then answers queries about the
 * result. Parse clears every stored stage and rebuilds the token stream and parse result. The
 * SyntaxTree property turns that parse tree into a RuleRootNode on first use and caches it until
 * the next Parse. Each query returns a default (empty string, null or false) when no tree exists,
 * as before any Parse or after a failed one, so Parse must come first.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using CALBETO.Visual.Components.Util.RuleParser;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    public class SmartSetParser : IDisposable
    {
        private RuleRootNode SyntaxTree
        {
            get
            {
                // The tree is built at most once per Parse: a TreeVisitor walks the ANTLR tree,
                // and SyntaxTreeGenerator collects the nodes.
                if (_syntaxTree == null && _parser != null && _parseResult != null)
                {
                    TreeVisitor visitor = new TreeVisitor(_parser.TreeAdaptor);
                    CommonTree parseTree = (CommonTree)_parseResult.Tree;

                    SyntaxTreeGenerator treeGenerator = new SyntaxTreeGenerator();
                    visitor.Visit(parseTree, treeGenerator);
                    _syntaxTree = treeGenerator.TreeRoot;
                }

                return _syntaxTree;
            }
        }

        public IUnitConverter UnitConverter { get; set; }

        public IPredicateEvaluator PredicateEvaluator { get; set; }

        private SmartSetRuleLexer _lexer = null;
        private CommonTokenStream _tokens = null;
        private SmartSetRuleParser _parser = null;
        private SmartSetRuleParser.smartSetRule_return _parseResult = null;
        private RuleRootNode _syntaxTree = null;

        /// <summary>
        /// predicateEvaluator is stored unchecked; RuleParser.Common passes null.
        /// </summary>
        public SmartSetParser(IPredicateEvaluator predicateEvaluator)
        {
            PredicateEvaluator = predicateEvaluator;

            _lexer = null;
            _tokens = null;
            _parser = null;
            _parseResult = null;
            _syntaxTree = null;
        }

        ~SmartSetParser()
        {
        }

        public void Dispose()
        {
        }

        public void Parse(string formula)
        {
            // Resetting first means a failed parse leaves no tree from an earlier formula.
            _lexer = null;
            _tokens = null;
            _parser = null;
            _parseResult = null;
            _syntaxTree = null;

            try
            {
                _lexer = new LocalizedSmartSetRuleLexer(new ANTLRStringStream(formula));
                _tokens = new CommonTokenStream(_lexer);
                _parser = new LocalizedSmartSetRuleParser(_tokens);
                _parseResult = _parser.smartSetRule();
            }
            catch (RecognitionException ex)
            {
                // Only RecognitionException becomes ParserException, with text from
                // ErrorMessageCreator; other exceptions pass through.
                string message = ErrorMessageCreator.GetErrorMessage(ex);
                throw new ParserException(message);
            }
        }

        public string GetParsedFormula(bool internalFormat)
        {
            if (SyntaxTree == null)
                return "";

            return SyntaxTree.GetFormula(internalFormat);
        }

        public HashSet<IRuleObject> Execute()
        {
            if (SyntaxTree == null)
                return null;

            // The parser itself is passed as context along with UnitConverter, which stays null if
            // never set.
            HashSet<IRuleObject> retVal = SyntaxTree.Execute(this, UnitConverter);
            return retVal;
        }

        public List<RulePredicate> FindPredicates()
        {
            if (SyntaxTree == null)
                return null;

            return SyntaxTree.FindPredicates(UnitConverter);
        }

        public bool ContextNeeded()
        {
            if (SyntaxTree == null)
                return false;

            EvaluationContextFinder contextFinder = new EvaluationContextFinder();
            SyntaxTree.Accept(contextFinder);

            return contextFinder.NeedContext;
        }

        public bool UsesOnlyObjectPredicates()
        {
            if (SyntaxTree == null)
                return false;

            PredicateNodeFinder predicateNodeFinder = new PredicateNodeFinder();
            SyntaxTree.Accept(predicateNodeFinder);

            // A rule without predicate nodes counts as object-only and returns true; any null or
            // non-Object node gives false.
            foreach (PredicateNode node in predicateNodeFinder.PredicateNodes)
            {
                if (node == null || node.Type != RuleObjectType.Object)
                    return false;
            }

            return true;
        }

        public bool UsesAttributeName(String attributeName)
        {
            if (SyntaxTree == null)
                return false;

            AttributeNameNodeFinder finder = new AttributeNameNodeFinder();
            SyntaxTree.Accept(finder);

            foreach (AttributeNameNode node in finder.AttributeNameNodes)
            {
                // The comparison is case-sensitive against Name, which holds no prefix or braces,
                // so '${Height}' matches 'Height'.
                if (node != null && node.Name == attributeName)
                    return true;
            }
            return false;
        }
    }
}
