/*
 * Turns a stream of rule tokens into a syntax tree by recursive descent, one public method per
 * grammar rule. smartSetRule starts at a result-type token and an opening bracket, then reads
 * orExpression trees that descend through andExpression and atom into predicate. predicate
 * switches into the attribute comparison rules and, inside curly braces, into the arithmetic
 * formula rules. All methods share the input stream, the recognizer state and the adaptor field
 * that builds nodes, and each returns its tree with its first and last tokens. Operators become
 * roots over their operands, brackets stay as child tokens, and each rule handles its own syntax
 * errors.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
namespace  CALBETO.Visual.Components.Util.RuleParser 
{
/// <summary>
/// Rule methods compare lookahead values against the integer constants below, and several decisions
/// rely on their numeric order, so renumbering a constant changes which tokens a range test
/// accepts.
/// </summary>
internal class SmartSetRuleParser : Parser
{
    /// <summary>
    /// Each value must equal the index of the same name in tokenNames. The ranges QTI..COSTELMQTO
    /// (10 to 21), QTI_RES..QTO_RES (22 to 26), PLUS..MINUS (27, 28), MULTIPLY..DIVIDE (29, 30) and
    /// ATTR_NAME..ATTR_NUMBER (34 to 36) are tested as contiguous blocks.
    /// </summary>
    public const int ATTR_NAME = 34;
    public const int QTO = 15;
    public const int COSTELMQTO = 21;
    public const int OPEN_CURLY_BRACKET = 6;
    public const int ACTIVITY = 18;
    public const int QTI = 10;
    public const int FITITEM = 11;
    public const int CLOSE_CURLY_BRACKET = 7;
    public const int BOQ_RES = 25;
    public const int WHITESPACE = 38;
    public const int QTODETAIL = 20;
    public const int ATTR_TEXTVALUE = 35;
    public const int SEMICOLON = 31;
    public const int FITITEM_QTI = 12;
    public const int MINUS = 28;
    public const int AND = 8;
    /// <summary>
    /// At -1 this value lies outside every range and equality test in the rules, so at the end of
    /// input every loop here stops rather than consuming it.
    /// </summary>
    public const int EOF = -1;
    public const int COSTELM = 19;
    public const int OPEN_BRACKET = 4;
    public const int QTO_RES = 26;
    public const int ATTR_UNIT = 37;
    public const int MULTIPLY = 29;
    public const int OBJECT = 13;
    public const int WORKITEM = 16;
    public const int QTI_RES = 22;
    public const int WORKITEM_QTI = 17;
    public const int COMPARISON = 33;
    public const int BOQ = 14;
    public const int OR = 9;
    public const int FLAG_ALL = 32;
    public const int PLUS = 27;
    public const int OBJECT_RES = 24;
    public const int FITITEM_RES = 23;
    public const int ATTR_NUMBER = 36;
    public const int DIVIDE = 30;
    public const int CLOSE_BRACKET = 5;

    /// <summary>
    /// Creates and links every tree node the rules build. It defaults to CommonTreeAdaptor and can
    /// be replaced through TreeAdaptor.
    /// </summary>
    protected ITreeAdaptor adaptor = new CommonTreeAdaptor();

    /// <summary>
    /// Indexed by token type. The four leading entries fill types 0 to 3, so OPEN_BRACKET (4) sits
    /// at index 4 and WHITESPACE (38) at index 38. EOF (-1) has no entry. Error messages name
    /// tokens through this table, so its order has to track the constants.
    /// </summary>
    private static readonly string[] tokenNames = new string[]
    {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "OPEN_BRACKET", "CLOSE_BRACKET", "OPEN_CURLY_BRACKET", "CLOSE_CURLY_BRACKET", "AND", "OR", "QTI", "FITITEM", "FITITEM_QTI", "OBJECT", "BOQ", "QTO", "WORKITEM", "WORKITEM_QTI", "ACTIVITY", "COSTELM", "QTODETAIL", "COSTELMQTO", "QTI_RES", "FITITEM_RES", "OBJECT_RES", "BOQ_RES", "QTO_RES", "PLUS", "MINUS", "MULTIPLY", "DIVIDE", "SEMICOLON", "FLAG_ALL", "COMPARISON", "ATTR_NAME", "ATTR_TEXTVALUE", "ATTR_NUMBER", "ATTR_UNIT", "WHITESPACE"
    };

    /// <summary>
    /// Starts with a fresh RecognizerSharedState, so the follow stack and error-recovery flag
    /// belong to this parser alone.
    /// </summary>
    public SmartSetRuleParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }
            
    /// <summary>
    /// Takes a caller-supplied state, which lets this parser share its follow stack and
    /// error-recovery flag with whoever created that state.
    /// </summary>
    public SmartSetRuleParser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {
        InitializeCyclicDFAs();
    }
    
    /// <summary>
    /// Replace the adaptor before calling any rule. Each rule creates its nodes through it, so a
    /// change mid-parse would mix nodes from two adaptors in one tree.
    /// </summary>
    public  ITreeAdaptor TreeAdaptor
    {
        get { return adaptor; }
        set {
    	this.adaptor = value;
        }
    }
    
    /// <summary>
    /// Supplies the names the base recognizer uses when it describes tokens in error messages.
    /// </summary>
    override public string[] TokenNames
    {
		get { return SmartSetRuleParser.tokenNames; }
    }

    /// <summary>
    /// Returns a fixed path string; the shown code never opens it.
    /// </summary>
    override public string GrammarFileName
    {
		get { return "B:\\Components\\Development\\Components\\CALBETO.Visual.Components.Util\\RuleParser\\grammar\\SmartSetRule.g";} 
    }

    private void InitializeCyclicDFAs()
    {
    }

    #region Rules

    /// <summary>
    /// Carries the tree built by smartSetRule next to the Start and Stop tokens inherited from
    /// ParserRuleReturnScope. Each rule below has a matching class of the same shape.
    /// </summary>
    public class smartSetRule_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "smartSetRule"
    // smartSetRule : ( QTI_RES | FITITEM_RES | OBJECT_RES | BOQ_RES | QTO_RES ) OPEN_BRACKET ( orExpression )+ CLOSE_BRACKET ;
    public SmartSetRuleParser.smartSetRule_return smartSetRule()
    {   
        SmartSetRuleParser.smartSetRule_return retval = new SmartSetRuleParser.smartSetRule_return();
        // Start is read before anything is consumed, so if the rule fails, the error node still
        // spans from the rule's first token.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken set1 = null;
        IToken OPEN_BRACKET3 = null;
        IToken CLOSE_BRACKET5 = null;
        SmartSetRuleParser.orExpression_return orExpression4 = default(SmartSetRuleParser.orExpression_return);


        object OPEN_BRACKET3_tree=null;
        object CLOSE_BRACKET5_tree=null;

        try 
    	{
    	    // ( QTI_RES | FITITEM_RES | OBJECT_RES | BOQ_RES | QTO_RES ) OPEN_BRACKET ( orExpression )+ CLOSE_BRACKET
    	    {
    	    	// Nil is a placeholder root. Whatever is added to it is later either hoisted under
    	    	// a real root by BecomeRoot or unwrapped by RulePostProcessing.
    	    	root_0 = (object)adaptor.Nil();

    	    	set1 = (IToken)input.LT(1);
    	    	set1 = (IToken)input.LT(1);
    	    	// QTI_RES through QTO_RES are types 22 to 26, which are exactly the five result
    	    	// tokens, so one range test replaces five comparisons. For example, OBJECT_RES
    	    	// (24) passes and QTI (10) is rejected.
    	    	if ( (input.LA(1) >= QTI_RES && input.LA(1) <= QTO_RES) ) 
    	    	{
    	    	    input.Consume();
    	    	    // The result token becomes the root of the whole rule tree, so the opening
    	    	    // bracket, each parsed expression and the closing bracket all end up as its
    	    	    // children.
    	    	    root_0 = (object)adaptor.BecomeRoot((object)adaptor.Create(set1), (object)root_0);
    	    	    // Clearing the error-recovery flag after a successful match lets later syntax
    	    	    // errors be reported again instead of being suppressed.
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // No token from the result set was present. The throw lands in this method's
    	    	    // own catch block, which reports the error and resynchronizes.
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}

    	    	// Match consumes the bracket if it comes next. Otherwise the base recognizer uses
    	    	// the follow set to try a one-token repair, and it throws when no repair fits. The
    	    	// bracket is kept in the tree as a plain child.
    	    	OPEN_BRACKET3=(IToken)Match(input,OPEN_BRACKET,FOLLOW_OPEN_BRACKET_in_smartSetRule322); 
    	    		OPEN_BRACKET3_tree = (object)adaptor.Create(OPEN_BRACKET3);
    	    		adaptor.AddChild(root_0, OPEN_BRACKET3_tree);


    	    	// ( orExpression )+
    	    	int cnt1 = 0;
    	    	// Repeats orExpression while the next token can start an atom, meaning an opening
    	    	// bracket or any type from QTI (10) to COSTELMQTO (21).
    	    	do 
    	    	{
    	    	    int alt1 = 2;
    	    	    int LA1_0 = input.LA(1);

    	    	    // This is the same lookahead test atom uses, so the loop never enters
    	    	    // orExpression at a token atom would reject, such as the final CLOSE_BRACKET.
    	    	    if ( (LA1_0 == OPEN_BRACKET || (LA1_0 >= QTI && LA1_0 <= COSTELMQTO)) )
    	    	    {
    	    	        alt1 = 1;
    	    	    }

    	    	    if (alt1 != 1)
    	    	    {
    	    	        // cnt1 counts the expressions parsed so far. If none can start on the
    	    	        // first pass, for example a CLOSE_BRACKET right after the opening bracket,
    	    	        // an EarlyExitException is raised because at least one is required. After
    	    	        // one or more, the loop just ends.
    	    	        if ( cnt1 >= 1 ) break;
    	    	        EarlyExitException eee =
    	    	            new EarlyExitException(1, input);
    	    	        throw eee;
    	    	    }

    	    	    // orExpression
    	    	    PushFollow(FOLLOW_orExpression_in_smartSetRule324);
    	    	    // Successive expressions become sibling children of the result token, so two
    	    	    // bracketed groups in a row give two separate subtrees rather than one
    	    	    // combined node.
    	    	    orExpression4 = orExpression();

    	    	    // Pops the follow set pushed just before the call. Each rule catches its own
    	    	    // errors and returns normally, so this pop still runs when the nested rule
    	    	    // failed.
    	    	    state._fsp--;

    	    	    adaptor.AddChild(root_0, orExpression4.Tree);

    	    	    cnt1++;
    	    	} while (true);

    	    	// Parsing ends at this bracket. The rule reads no token after it, so anything left
    	    	// in the stream is not examined here.
    	    	CLOSE_BRACKET5=(IToken)Match(input,CLOSE_BRACKET,FOLLOW_CLOSE_BRACKET_in_smartSetRule327); 
    	    		CLOSE_BRACKET5_tree = (object)adaptor.Create(CLOSE_BRACKET5);
    	    		adaptor.AddChild(root_0, CLOSE_BRACKET5_tree);


    	    }

    	    // LT(-1) is the last token consumed; together with Start it gives the rule's inclusive
    	    // token span.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing unwraps a nil root that holds a single child. SetTokenBoundaries
    		// then stores the Start and Stop span on the resulting node.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            // Errors do not reach the caller. The error is reported, Recover skips tokens to
            // resynchronize, and the returned Tree becomes an error node covering Start through
            // the last consumed token.
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "smartSetRule"

    public class predicate_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "predicate"
    // predicate : ( QTI | FITITEM | QTODETAIL | COSTELM | COSTELMQTO ) OPEN_BRACKET attrOrExpression ( SEMICOLON FLAG_ALL )? CLOSE_BRACKET ;
    public SmartSetRuleParser.predicate_return predicate()
    {   
        SmartSetRuleParser.predicate_return retval = new SmartSetRuleParser.predicate_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken set6 = null;
        IToken OPEN_BRACKET7 = null;
        IToken SEMICOLON9 = null;
        IToken FLAG_ALL10 = null;
        IToken CLOSE_BRACKET11 = null;
        SmartSetRuleParser.attrOrExpression_return attrOrExpression8 = default(SmartSetRuleParser.attrOrExpression_return);


        object OPEN_BRACKET7_tree=null;
        object SEMICOLON9_tree=null;
        object FLAG_ALL10_tree=null;
        object CLOSE_BRACKET11_tree=null;

        try 
    	{
    	    // ( QTI | FITITEM | QTODETAIL | COSTELM | COSTELMQTO ) OPEN_BRACKET attrOrExpression ( SEMICOLON FLAG_ALL )? CLOSE_BRACKET
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	set6 = (IToken)input.LT(1);
    	    	set6 = (IToken)input.LT(1);
    	    	// The range test accepts every type from QTI (10) to COSTELMQTO (21), twelve kinds
    	    	// in all. So OBJECT (13) or WORKITEM (16), for example, is taken here as well as
    	    	// the five named in the rule comment above.
    	    	if ( (input.LA(1) >= QTI && input.LA(1) <= COSTELMQTO) ) 
    	    	{
    	    	    input.Consume();
    	    	    // The element-kind token becomes the root. The brackets, the attribute
    	    	    // expression and any SEMICOLON and FLAG_ALL pair become its children in source
    	    	    // order.
    	    	    root_0 = (object)adaptor.BecomeRoot((object)adaptor.Create(set6), (object)root_0);
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}

    	    	OPEN_BRACKET7=(IToken)Match(input,OPEN_BRACKET,FOLLOW_OPEN_BRACKET_in_predicate385); 
    	    		OPEN_BRACKET7_tree = (object)adaptor.Create(OPEN_BRACKET7);
    	    		adaptor.AddChild(root_0, OPEN_BRACKET7_tree);

    	    	PushFollow(FOLLOW_attrOrExpression_in_predicate387);
    	    	// Switches from object-level expressions to the attribute grammar. Inside these
    	    	// brackets only attribute comparisons, AND, OR and round brackets are recognized.
    	    	attrOrExpression8 = attrOrExpression();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrOrExpression8.Tree);
    	    	// ( SEMICOLON FLAG_ALL )?
    	    	int alt2 = 2;
    	    	int LA2_0 = input.LA(1);

    	    	// A single SEMICOLON lookahead commits to the optional pair. Once it is taken,
    	    	// FLAG_ALL must follow, so a semicolon followed by anything else becomes a match
    	    	// error rather than being skipped.
    	    	if ( (LA2_0 == SEMICOLON) )
    	    	{
    	    	    alt2 = 1;
    	    	}
    	    	switch (alt2) 
    	    	{
    	    	    case 1 :
    	    	        // SEMICOLON FLAG_ALL
    	    	        {
    	    	        	// Both tokens of the pair become children of the element-kind root,
    	    	        	// after the attribute expression.
    	    	        	SEMICOLON9=(IToken)Match(input,SEMICOLON,FOLLOW_SEMICOLON_in_predicate390); 
    	    	        		SEMICOLON9_tree = (object)adaptor.Create(SEMICOLON9);
    	    	        		adaptor.AddChild(root_0, SEMICOLON9_tree);

    	    	        	FLAG_ALL10=(IToken)Match(input,FLAG_ALL,FOLLOW_FLAG_ALL_in_predicate392); 
    	    	        		FLAG_ALL10_tree = (object)adaptor.Create(FLAG_ALL10);
    	    	        		adaptor.AddChild(root_0, FLAG_ALL10_tree);


    	    	        }
    	    	        break;

    	    	}

    	    	// Without a semicolon, the closing bracket is matched directly after the attribute
    	    	// expression.
    	    	CLOSE_BRACKET11=(IToken)Match(input,CLOSE_BRACKET,FOLLOW_CLOSE_BRACKET_in_predicate396); 
    	    		CLOSE_BRACKET11_tree = (object)adaptor.Create(CLOSE_BRACKET11);
    	    		adaptor.AddChild(root_0, CLOSE_BRACKET11_tree);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            // Reporting and recovery work as in smartSetRule. A caller such as atom adds the
            // returned error node to its own tree and keeps parsing.
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "predicate"

    public class orExpression_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "orExpression"
    // orExpression : andExpression ( OR ^ andExpression )* ;
    public SmartSetRuleParser.orExpression_return orExpression()
    {   
        SmartSetRuleParser.orExpression_return retval = new SmartSetRuleParser.orExpression_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OR13 = null;
        SmartSetRuleParser.andExpression_return andExpression12 = default(SmartSetRuleParser.andExpression_return);

        SmartSetRuleParser.andExpression_return andExpression14 = default(SmartSetRuleParser.andExpression_return);


        object OR13_tree=null;

        try 
    	{
    	    // andExpression ( OR ^ andExpression )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_andExpression_in_orExpression407);
    	    	// The first operand is parsed unconditionally. With no OR after it, this rule's
    	    	// tree is just that operand's tree once RulePostProcessing unwraps the nil root.
    	    	andExpression12 = andExpression();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, andExpression12.Tree);
    	    	// ( OR ^ andExpression )*
    	    	do 
    	    	{
    	    	    int alt3 = 2;
    	    	    int LA3_0 = input.LA(1);

    	    	    // Only an OR lookahead continues the loop. Any other token ends the expression
    	    	    // and is left for the caller.
    	    	    if ( (LA3_0 == OR) )
    	    	    {
    	    	        alt3 = 1;
    	    	    }

    	    	    if (alt3 != 1) break;

    	    	    // OR ^ andExpression
    	    	    OR13=(IToken)Match(input,OR,FOLLOW_OR_in_orExpression410); 
    	    	    	OR13_tree = (object)adaptor.Create(OR13);
    	    	    	// Each OR becomes the root over everything built so far, which makes
    	    	    	// chains left-associative: a OR b OR c becomes (OR (OR a b) c).
    	    	    	root_0 = (object)adaptor.BecomeRoot(OR13_tree, root_0);

    	    	    PushFollow(FOLLOW_andExpression_in_orExpression413);
    	    	    // Each operand is parsed as a whole andExpression, so AND binds tighter than
    	    	    // OR: a OR b AND c gives (OR a (AND b c)).
    	    	    andExpression14 = andExpression();

    	    	    state._fsp--;

    	    	    // The right operand is appended as the last child of the newest OR node.
    	    	    adaptor.AddChild(root_0, andExpression14.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "orExpression"

    public class andExpression_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "andExpression"
    // andExpression : atom ( AND ^ atom )* ;
    public SmartSetRuleParser.andExpression_return andExpression()
    {   
        SmartSetRuleParser.andExpression_return retval = new SmartSetRuleParser.andExpression_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken AND16 = null;
        SmartSetRuleParser.atom_return atom15 = default(SmartSetRuleParser.atom_return);

        SmartSetRuleParser.atom_return atom17 = default(SmartSetRuleParser.atom_return);


        object AND16_tree=null;

        try 
    	{
    	    // atom ( AND ^ atom )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_atom_in_andExpression423);
    	    	// Each operand is an atom, meaning either a single predicate or a bracketed
    	    	// sub-expression.
    	    	atom15 = atom();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, atom15.Tree);
    	    	// ( AND ^ atom )*
    	    	do 
    	    	{
    	    	    int alt4 = 2;
    	    	    int LA4_0 = input.LA(1);

    	    	    if ( (LA4_0 == AND) )
    	    	    {
    	    	        alt4 = 1;
    	    	    }

    	    	    if (alt4 != 1) break;

    	    	    // AND ^ atom
    	    	    AND16=(IToken)Match(input,AND,FOLLOW_AND_in_andExpression426); 
    	    	    	AND16_tree = (object)adaptor.Create(AND16);
    	    	    	// Nesting is to the left as in orExpression: a AND b AND c becomes (AND
    	    	    	// (AND a b) c). If the left operand is a bracketed atom, its three flat
    	    	    	// nodes (OPEN_BRACKET, inner tree, CLOSE_BRACKET) move under AND, so AND
    	    	    	// has four children once a single-node right operand is added.
    	    	    	root_0 = (object)adaptor.BecomeRoot(AND16_tree, root_0);

    	    	    PushFollow(FOLLOW_atom_in_andExpression429);
    	    	    atom17 = atom();

    	    	    state._fsp--;

    	    	    adaptor.AddChild(root_0, atom17.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "andExpression"

    public class atom_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "atom"
    // atom : ( predicate | OPEN_BRACKET orExpression CLOSE_BRACKET );
    public SmartSetRuleParser.atom_return atom()
    {   
        SmartSetRuleParser.atom_return retval = new SmartSetRuleParser.atom_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OPEN_BRACKET19 = null;
        IToken CLOSE_BRACKET21 = null;
        SmartSetRuleParser.predicate_return predicate18 = default(SmartSetRuleParser.predicate_return);

        SmartSetRuleParser.orExpression_return orExpression20 = default(SmartSetRuleParser.orExpression_return);


        object OPEN_BRACKET19_tree=null;
        object CLOSE_BRACKET21_tree=null;

        try 
    	{
    	    // ( predicate | OPEN_BRACKET orExpression CLOSE_BRACKET )
    	    int alt5 = 2;
    	    int LA5_0 = input.LA(1);

    	    // A token from QTI (10) to COSTELMQTO (21) selects predicate, which is the same range
    	    // predicate accepts. OPEN_BRACKET selects a nested orExpression. Any other token,
    	    // including EOF, raises NoViableAltException.
    	    if ( ((LA5_0 >= QTI && LA5_0 <= COSTELMQTO)) )
    	    {
    	        alt5 = 1;
    	    }
    	    else if ( (LA5_0 == OPEN_BRACKET) )
    	    {
    	        alt5 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d5s0 =
    	            new NoViableAltException("", 5, 0, input);

    	        throw nvae_d5s0;
    	    }
    	    switch (alt5) 
    	    {
    	        case 1 :
    	            // predicate
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(FOLLOW_predicate_in_atom439);
    	            	predicate18 = predicate();

    	            	state._fsp--;

    	            	// The predicate's tree is added as is, so the atom's tree is simply the
    	            	// predicate's tree.
    	            	adaptor.AddChild(root_0, predicate18.Tree);

    	            }
    	            break;
    	        case 2 :
    	            // OPEN_BRACKET orExpression CLOSE_BRACKET
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	OPEN_BRACKET19=(IToken)Match(input,OPEN_BRACKET,FOLLOW_OPEN_BRACKET_in_atom443); 
    	            		OPEN_BRACKET19_tree = (object)adaptor.Create(OPEN_BRACKET19);
    	            		// The brackets stay as sibling tokens around the inner tree rather
    	            		// than being dropped. This branch therefore returns a flat list of
    	            		// three nodes instead of a single root.
    	            		adaptor.AddChild(root_0, OPEN_BRACKET19_tree);

    	            	PushFollow(FOLLOW_orExpression_in_atom445);
    	            	// Recursion back into orExpression allows nesting to any depth. Each level
    	            	// consumes one OPEN_BRACKET, and a missing CLOSE_BRACKET is caught by the
    	            	// Match that follows.
    	            	orExpression20 = orExpression();

    	            	state._fsp--;

    	            	adaptor.AddChild(root_0, orExpression20.Tree);
    	            	CLOSE_BRACKET21=(IToken)Match(input,CLOSE_BRACKET,FOLLOW_CLOSE_BRACKET_in_atom447); 
    	            		CLOSE_BRACKET21_tree = (object)adaptor.Create(CLOSE_BRACKET21);
    	            		adaptor.AddChild(root_0, CLOSE_BRACKET21_tree);


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "atom"

    public class attrPredicate_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrPredicate"
    // attrPredicate : attrPredicateElement COMPARISON ^ attrPredicateElement ;
    public SmartSetRuleParser.attrPredicate_return attrPredicate()
    {   
        SmartSetRuleParser.attrPredicate_return retval = new SmartSetRuleParser.attrPredicate_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken COMPARISON23 = null;
        SmartSetRuleParser.attrPredicateElement_return attrPredicateElement22 = default(SmartSetRuleParser.attrPredicateElement_return);

        SmartSetRuleParser.attrPredicateElement_return attrPredicateElement24 = default(SmartSetRuleParser.attrPredicateElement_return);


        object COMPARISON23_tree=null;

        try 
    	{
    	    // attrPredicateElement COMPARISON ^ attrPredicateElement
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_attrPredicateElement_in_attrPredicate456);
    	    	// The left element goes into the nil root first. COMPARISON then takes over as
    	    	// root, so each attrPredicate forms exactly one comparison, with no chaining.
    	    	attrPredicateElement22 = attrPredicateElement();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrPredicateElement22.Tree);
    	    	COMPARISON23=(IToken)Match(input,COMPARISON,FOLLOW_COMPARISON_in_attrPredicate458); 
    	    		COMPARISON23_tree = (object)adaptor.Create(COMPARISON23);
    	    		// The result has the shape (COMPARISON left right), and an element that yields
    	    		// several nodes contributes all of them. For example, a name compared with a
    	    		// number and unit gives COMPARISON three children: ATTR_NAME, ATTR_NUMBER and
    	    		// ATTR_UNIT.
    	    		root_0 = (object)adaptor.BecomeRoot(COMPARISON23_tree, root_0);

    	    	PushFollow(FOLLOW_attrPredicateElement_in_attrPredicate461);
    	    	attrPredicateElement24 = attrPredicateElement();

    	    	state._fsp--;

    	    	// No loop follows, so a second COMPARISON is not consumed here. It surfaces as a
    	    	// mismatch wherever a closing bracket is expected next.
    	    	adaptor.AddChild(root_0, attrPredicateElement24.Tree);

    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrPredicate"

    public class attrPredicateElement_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrPredicateElement"
    // attrPredicateElement : ( ATTR_NAME | ATTR_TEXTVALUE | ATTR_NUMBER ( ATTR_UNIT )? | OPEN_CURLY_BRACKET attrFormulaAddExpr CLOSE_CURLY_BRACKET );
    public SmartSetRuleParser.attrPredicateElement_return attrPredicateElement()
    {   
        SmartSetRuleParser.attrPredicateElement_return retval = new SmartSetRuleParser.attrPredicateElement_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken ATTR_NAME25 = null;
        IToken ATTR_TEXTVALUE26 = null;
        IToken ATTR_NUMBER27 = null;
        IToken ATTR_UNIT28 = null;
        IToken OPEN_CURLY_BRACKET29 = null;
        IToken CLOSE_CURLY_BRACKET31 = null;
        SmartSetRuleParser.attrFormulaAddExpr_return attrFormulaAddExpr30 = default(SmartSetRuleParser.attrFormulaAddExpr_return);


        object ATTR_NAME25_tree=null;
        object ATTR_TEXTVALUE26_tree=null;
        object ATTR_NUMBER27_tree=null;
        object ATTR_UNIT28_tree=null;
        object OPEN_CURLY_BRACKET29_tree=null;
        object CLOSE_CURLY_BRACKET31_tree=null;

        try 
    	{
    	    // ( ATTR_NAME | ATTR_TEXTVALUE | ATTR_NUMBER ( ATTR_UNIT )? | OPEN_CURLY_BRACKET attrFormulaAddExpr CLOSE_CURLY_BRACKET )
    	    int alt7 = 4;
    	    // A single lookahead token picks one of four forms. ATTR_UNIT on its own, or any other
    	    // token, raises NoViableAltException.
    	    switch ( input.LA(1) ) 
    	    {
    	    case ATTR_NAME:
    	    	{
    	        alt7 = 1;
    	        }
    	        break;
    	    case ATTR_TEXTVALUE:
    	    	{
    	        alt7 = 2;
    	        }
    	        break;
    	    case ATTR_NUMBER:
    	    	{
    	        alt7 = 3;
    	        }
    	        break;
    	    case OPEN_CURLY_BRACKET:
    	    	{
    	        alt7 = 4;
    	        }
    	        break;
    		default:
    		    NoViableAltException nvae_d7s0 =
    		        new NoViableAltException("", 7, 0, input);

    		    throw nvae_d7s0;
    	    }

    	    switch (alt7) 
    	    {
    	        case 1 :
    	            // ATTR_NAME
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	ATTR_NAME25=(IToken)Match(input,ATTR_NAME,FOLLOW_ATTR_NAME_in_attrPredicateElement469); 
    	            		ATTR_NAME25_tree = (object)adaptor.Create(ATTR_NAME25);
    	            		// A single-token branch gives a nil root with one child, which
    	            		// RulePostProcessing unwraps to the token node itself.
    	            		adaptor.AddChild(root_0, ATTR_NAME25_tree);


    	            }
    	            break;
    	        case 2 :
    	            // ATTR_TEXTVALUE
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	ATTR_TEXTVALUE26=(IToken)Match(input,ATTR_TEXTVALUE,FOLLOW_ATTR_TEXTVALUE_in_attrPredicateElement473); 
    	            		ATTR_TEXTVALUE26_tree = (object)adaptor.Create(ATTR_TEXTVALUE26);
    	            		adaptor.AddChild(root_0, ATTR_TEXTVALUE26_tree);


    	            }
    	            break;
    	        case 3 :
    	            // ATTR_NUMBER ( ATTR_UNIT )?
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	ATTR_NUMBER27=(IToken)Match(input,ATTR_NUMBER,FOLLOW_ATTR_NUMBER_in_attrPredicateElement478); 
    	            		ATTR_NUMBER27_tree = (object)adaptor.Create(ATTR_NUMBER27);
    	            		adaptor.AddChild(root_0, ATTR_NUMBER27_tree);

    	            	// ( ATTR_UNIT )?
    	            	int alt6 = 2;
    	            	int LA6_0 = input.LA(1);

    	            	// The unit is optional and is taken only if it is the very next token. It
    	            	// becomes a sibling of the number, not its child.
    	            	if ( (LA6_0 == ATTR_UNIT) )
    	            	{
    	            	    alt6 = 1;
    	            	}
    	            	switch (alt6) 
    	            	{
    	            	    case 1 :
    	            	        // ATTR_UNIT
    	            	        {
    	            	        	ATTR_UNIT28=(IToken)Match(input,ATTR_UNIT,FOLLOW_ATTR_UNIT_in_attrPredicateElement480); 
    	            	        		ATTR_UNIT28_tree = (object)adaptor.Create(ATTR_UNIT28);
    	            	        		adaptor.AddChild(root_0, ATTR_UNIT28_tree);


    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 4 :
    	            // OPEN_CURLY_BRACKET attrFormulaAddExpr CLOSE_CURLY_BRACKET
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	// Curly braces open the arithmetic formula grammar, and both braces stay
    	            	// in the tree around the formula subtree.
    	            	OPEN_CURLY_BRACKET29=(IToken)Match(input,OPEN_CURLY_BRACKET,FOLLOW_OPEN_CURLY_BRACKET_in_attrPredicateElement486); 
    	            		OPEN_CURLY_BRACKET29_tree = (object)adaptor.Create(OPEN_CURLY_BRACKET29);
    	            		adaptor.AddChild(root_0, OPEN_CURLY_BRACKET29_tree);

    	            	PushFollow(FOLLOW_attrFormulaAddExpr_in_attrPredicateElement488);
    	            	// The formula rules accept names and numbers but not ATTR_TEXTVALUE, so a
    	            	// text value can only be used directly as a comparison operand.
    	            	attrFormulaAddExpr30 = attrFormulaAddExpr();

    	            	state._fsp--;

    	            	adaptor.AddChild(root_0, attrFormulaAddExpr30.Tree);
    	            	CLOSE_CURLY_BRACKET31=(IToken)Match(input,CLOSE_CURLY_BRACKET,FOLLOW_CLOSE_CURLY_BRACKET_in_attrPredicateElement490); 
    	            		CLOSE_CURLY_BRACKET31_tree = (object)adaptor.Create(CLOSE_CURLY_BRACKET31);
    	            		adaptor.AddChild(root_0, CLOSE_CURLY_BRACKET31_tree);


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrPredicateElement"

    public class attrAndExpression_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrAndExpression"
    // attrAndExpression : attrAtom ( AND ^ attrAtom )* ;
    public SmartSetRuleParser.attrAndExpression_return attrAndExpression()
    {   
        SmartSetRuleParser.attrAndExpression_return retval = new SmartSetRuleParser.attrAndExpression_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken AND33 = null;
        SmartSetRuleParser.attrAtom_return attrAtom32 = default(SmartSetRuleParser.attrAtom_return);

        SmartSetRuleParser.attrAtom_return attrAtom34 = default(SmartSetRuleParser.attrAtom_return);


        object AND33_tree=null;

        try 
    	{
    	    // attrAtom ( AND ^ attrAtom )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_attrAtom_in_attrAndExpression498);
    	    	// Works like andExpression one level down, with attrAtom as the operand.
    	    	attrAtom32 = attrAtom();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrAtom32.Tree);
    	    	// ( AND ^ attrAtom )*
    	    	do 
    	    	{
    	    	    int alt8 = 2;
    	    	    int LA8_0 = input.LA(1);

    	    	    if ( (LA8_0 == AND) )
    	    	    {
    	    	        alt8 = 1;
    	    	    }

    	    	    if (alt8 != 1) break;

    	    	    // AND ^ attrAtom
    	    	    AND33=(IToken)Match(input,AND,FOLLOW_AND_in_attrAndExpression501); 
    	    	    	AND33_tree = (object)adaptor.Create(AND33);
    	    	    	// AND nests to the left as in andExpression: c1 AND c2 AND c3 gives (AND
    	    	    	// (AND c1 c2) c3).
    	    	    	root_0 = (object)adaptor.BecomeRoot(AND33_tree, root_0);

    	    	    PushFollow(FOLLOW_attrAtom_in_attrAndExpression504);
    	    	    attrAtom34 = attrAtom();

    	    	    state._fsp--;

    	    	    adaptor.AddChild(root_0, attrAtom34.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrAndExpression"

    public class attrOrExpression_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrOrExpression"
    // attrOrExpression : attrAndExpression ( OR ^ attrAndExpression )* ;
    public SmartSetRuleParser.attrOrExpression_return attrOrExpression()
    {   
        SmartSetRuleParser.attrOrExpression_return retval = new SmartSetRuleParser.attrOrExpression_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OR36 = null;
        SmartSetRuleParser.attrAndExpression_return attrAndExpression35 = default(SmartSetRuleParser.attrAndExpression_return);

        SmartSetRuleParser.attrAndExpression_return attrAndExpression37 = default(SmartSetRuleParser.attrAndExpression_return);


        object OR36_tree=null;

        try 
    	{
    	    // attrAndExpression ( OR ^ attrAndExpression )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_attrAndExpression_in_attrOrExpression514);
    	    	// Called from predicate and from bracketed attrAtom. Parsing each operand through
    	    	// attrAndExpression makes AND bind tighter than OR here too.
    	    	attrAndExpression35 = attrAndExpression();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrAndExpression35.Tree);
    	    	// ( OR ^ attrAndExpression )*
    	    	do 
    	    	{
    	    	    int alt9 = 2;
    	    	    int LA9_0 = input.LA(1);

    	    	    if ( (LA9_0 == OR) )
    	    	    {
    	    	        alt9 = 1;
    	    	    }

    	    	    if (alt9 != 1) break;

    	    	    // OR ^ attrAndExpression
    	    	    OR36=(IToken)Match(input,OR,FOLLOW_OR_in_attrOrExpression517); 
    	    	    	OR36_tree = (object)adaptor.Create(OR36);
    	    	    	// c1 OR c2 AND c3 becomes (OR c1 (AND c2 c3)). In (c1 OR c2) AND c3, the
    	    	    	// bracket tokens remain as children of the AND node.
    	    	    	root_0 = (object)adaptor.BecomeRoot(OR36_tree, root_0);

    	    	    PushFollow(FOLLOW_attrAndExpression_in_attrOrExpression520);
    	    	    attrAndExpression37 = attrAndExpression();

    	    	    state._fsp--;

    	    	    adaptor.AddChild(root_0, attrAndExpression37.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrOrExpression"

    public class attrAtom_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrAtom"
    // attrAtom : ( attrPredicate | OPEN_BRACKET attrOrExpression CLOSE_BRACKET );
    public SmartSetRuleParser.attrAtom_return attrAtom()
    {   
        SmartSetRuleParser.attrAtom_return retval = new SmartSetRuleParser.attrAtom_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OPEN_BRACKET39 = null;
        IToken CLOSE_BRACKET41 = null;
        SmartSetRuleParser.attrPredicate_return attrPredicate38 = default(SmartSetRuleParser.attrPredicate_return);

        SmartSetRuleParser.attrOrExpression_return attrOrExpression40 = default(SmartSetRuleParser.attrOrExpression_return);


        object OPEN_BRACKET39_tree=null;
        object CLOSE_BRACKET41_tree=null;

        try 
    	{
    	    // ( attrPredicate | OPEN_BRACKET attrOrExpression CLOSE_BRACKET )
    	    int alt10 = 2;
    	    int LA10_0 = input.LA(1);

    	    // OPEN_CURLY_BRACKET (6) or a type from ATTR_NAME (34) to ATTR_NUMBER (36) can start a
    	    // comparison element, so these select attrPredicate. ATTR_UNIT (37) lies outside that
    	    // range and cannot start one.
    	    if ( (LA10_0 == OPEN_CURLY_BRACKET || (LA10_0 >= ATTR_NAME && LA10_0 <= ATTR_NUMBER)) )
    	    {
    	        alt10 = 1;
    	    }
    	    else if ( (LA10_0 == OPEN_BRACKET) )
    	    {
    	        alt10 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d10s0 =
    	            new NoViableAltException("", 10, 0, input);

    	        throw nvae_d10s0;
    	    }
    	    switch (alt10) 
    	    {
    	        case 1 :
    	            // attrPredicate
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(FOLLOW_attrPredicate_in_attrAtom530);
    	            	// The comparison tree is added as is, so a plain comparison atom is just
    	            	// its COMPARISON node.
    	            	attrPredicate38 = attrPredicate();

    	            	state._fsp--;

    	            	adaptor.AddChild(root_0, attrPredicate38.Tree);

    	            }
    	            break;
    	        case 2 :
    	            // OPEN_BRACKET attrOrExpression CLOSE_BRACKET
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	OPEN_BRACKET39=(IToken)Match(input,OPEN_BRACKET,FOLLOW_OPEN_BRACKET_in_attrAtom534); 
    	            		OPEN_BRACKET39_tree = (object)adaptor.Create(OPEN_BRACKET39);
    	            		adaptor.AddChild(root_0, OPEN_BRACKET39_tree);

    	            	PushFollow(FOLLOW_attrOrExpression_in_attrAtom536);
    	            	// A round bracket at this position always opens a nested attribute
    	            	// expression, never a formula; a formula needs a curly brace first.
    	            	attrOrExpression40 = attrOrExpression();

    	            	state._fsp--;

    	            	adaptor.AddChild(root_0, attrOrExpression40.Tree);
    	            	CLOSE_BRACKET41=(IToken)Match(input,CLOSE_BRACKET,FOLLOW_CLOSE_BRACKET_in_attrAtom538); 
    	            		CLOSE_BRACKET41_tree = (object)adaptor.Create(CLOSE_BRACKET41);
    	            		adaptor.AddChild(root_0, CLOSE_BRACKET41_tree);


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrAtom"

    public class multOp_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "multOp"
    // multOp : ( MULTIPLY | DIVIDE );
    public SmartSetRuleParser.multOp_return multOp()
    {   
        SmartSetRuleParser.multOp_return retval = new SmartSetRuleParser.multOp_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken set42 = null;

        try 
    	{
    	    // ( MULTIPLY | DIVIDE )
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	set42 = (IToken)input.LT(1);
    	    	// MULTIPLY (29) and DIVIDE (30) are adjacent, so one range test covers both
    	    	// operators.
    	    	if ( (input.LA(1) >= MULTIPLY && input.LA(1) <= DIVIDE) ) 
    	    	{
    	    	    input.Consume();
    	    	    // Unlike the result and element-kind tokens, the operator is added as a child
    	    	    // rather than made root. attrFormulaMultExpr receives it unwrapped and
    	    	    // promotes it with BecomeRoot.
    	    	    adaptor.AddChild(root_0, (object)adaptor.Create(set42));
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    // This is reached only when multOp is called on some other token.
    	    	    // attrFormulaMultExpr calls it only after seeing MULTIPLY or DIVIDE.
    	    	    throw mse;
    	    	}


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "multOp"

    public class addOp_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "addOp"
    // addOp : ( PLUS | MINUS );
    public SmartSetRuleParser.addOp_return addOp()
    {   
        SmartSetRuleParser.addOp_return retval = new SmartSetRuleParser.addOp_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken set43 = null;

        try 
    	{
    	    // ( PLUS | MINUS )
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	set43 = (IToken)input.LT(1);
    	    	// PLUS (27) and MINUS (28) are adjacent, so one range test covers both.
    	    	if ( (input.LA(1) >= PLUS && input.LA(1) <= MINUS) ) 
    	    	{
    	    	    input.Consume();
    	    	    // The one-child tree is unwrapped by RulePostProcessing, so attrFormulaAddExpr
    	    	    // gets the bare operator node to use as its root.
    	    	    adaptor.AddChild(root_0, (object)adaptor.Create(set43));
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // This is reached only on a direct call with another token; attrFormulaAddExpr
    	    	    // checks for PLUS or MINUS before calling.
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "addOp"

    public class attrFormulaValue_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrFormulaValue"
    // attrFormulaValue : ( ATTR_NAME | ATTR_NUMBER ( ATTR_UNIT )? );
    public SmartSetRuleParser.attrFormulaValue_return attrFormulaValue()
    {   
        SmartSetRuleParser.attrFormulaValue_return retval = new SmartSetRuleParser.attrFormulaValue_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken ATTR_NAME44 = null;
        IToken ATTR_NUMBER45 = null;
        IToken ATTR_UNIT46 = null;

        object ATTR_NAME44_tree=null;
        object ATTR_NUMBER45_tree=null;
        object ATTR_UNIT46_tree=null;

        try 
    	{
    	    // ( ATTR_NAME | ATTR_NUMBER ( ATTR_UNIT )? )
    	    int alt12 = 2;
    	    int LA12_0 = input.LA(1);

    	    // Only a name or a number can be a formula value. ATTR_TEXTVALUE and ATTR_UNIT raise
    	    // NoViableAltException here.
    	    if ( (LA12_0 == ATTR_NAME) )
    	    {
    	        alt12 = 1;
    	    }
    	    else if ( (LA12_0 == ATTR_NUMBER) )
    	    {
    	        alt12 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d12s0 =
    	            new NoViableAltException("", 12, 0, input);

    	        throw nvae_d12s0;
    	    }
    	    switch (alt12) 
    	    {
    	        case 1 :
    	            // ATTR_NAME
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	ATTR_NAME44=(IToken)Match(input,ATTR_NAME,FOLLOW_ATTR_NAME_in_attrFormulaValue572); 
    	            		ATTR_NAME44_tree = (object)adaptor.Create(ATTR_NAME44);
    	            		adaptor.AddChild(root_0, ATTR_NAME44_tree);


    	            }
    	            break;
    	        case 2 :
    	            // ATTR_NUMBER ( ATTR_UNIT )?
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	ATTR_NUMBER45=(IToken)Match(input,ATTR_NUMBER,FOLLOW_ATTR_NUMBER_in_attrFormulaValue577); 
    	            		ATTR_NUMBER45_tree = (object)adaptor.Create(ATTR_NUMBER45);
    	            		adaptor.AddChild(root_0, ATTR_NUMBER45_tree);

    	            	// ( ATTR_UNIT )?
    	            	int alt11 = 2;
    	            	int LA11_0 = input.LA(1);

    	            	// As in attrPredicateElement, an optional unit directly after the number
    	            	// becomes its sibling, so a value can add two nodes to the operator above
    	            	// it.
    	            	if ( (LA11_0 == ATTR_UNIT) )
    	            	{
    	            	    alt11 = 1;
    	            	}
    	            	switch (alt11) 
    	            	{
    	            	    case 1 :
    	            	        // ATTR_UNIT
    	            	        {
    	            	        	ATTR_UNIT46=(IToken)Match(input,ATTR_UNIT,FOLLOW_ATTR_UNIT_in_attrFormulaValue579); 
    	            	        		ATTR_UNIT46_tree = (object)adaptor.Create(ATTR_UNIT46);
    	            	        		adaptor.AddChild(root_0, ATTR_UNIT46_tree);


    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrFormulaValue"

    public class attrFormulaAddExpr_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrFormulaAddExpr"
    // attrFormulaAddExpr : attrFormulaMultExpr ( addOp ^ attrFormulaMultExpr )* ;
    public SmartSetRuleParser.attrFormulaAddExpr_return attrFormulaAddExpr()
    {   
        SmartSetRuleParser.attrFormulaAddExpr_return retval = new SmartSetRuleParser.attrFormulaAddExpr_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        SmartSetRuleParser.attrFormulaMultExpr_return attrFormulaMultExpr47 = default(SmartSetRuleParser.attrFormulaMultExpr_return);

        SmartSetRuleParser.addOp_return addOp48 = default(SmartSetRuleParser.addOp_return);

        SmartSetRuleParser.attrFormulaMultExpr_return attrFormulaMultExpr49 = default(SmartSetRuleParser.attrFormulaMultExpr_return);



        try 
    	{
    	    // attrFormulaMultExpr ( addOp ^ attrFormulaMultExpr )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_attrFormulaMultExpr_in_attrFormulaAddExpr589);
    	    	// The multiplicative term is parsed first, so multiplication and division bind
    	    	// tighter than addition and subtraction.
    	    	attrFormulaMultExpr47 = attrFormulaMultExpr();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrFormulaMultExpr47.Tree);
    	    	// ( addOp ^ attrFormulaMultExpr )*
    	    	do 
    	    	{
    	    	    int alt13 = 2;
    	    	    int LA13_0 = input.LA(1);

    	    	    // Loops while the next token is PLUS or MINUS. Anything else, such as
    	    	    // CLOSE_CURLY_BRACKET or CLOSE_BRACKET, ends the formula and is left for the
    	    	    // caller.
    	    	    if ( ((LA13_0 >= PLUS && LA13_0 <= MINUS)) )
    	    	    {
    	    	        alt13 = 1;
    	    	    }

    	    	    if (alt13 != 1) break;

    	    	    // addOp ^ attrFormulaMultExpr
    	    	    PushFollow(FOLLOW_addOp_in_attrFormulaAddExpr592);
    	    	    addOp48 = addOp();

    	    	    state._fsp--;

    	    	    // The operator node from addOp becomes the root over everything parsed so far,
    	    	    // so a - b + c becomes (+ (- a b) c), keeping left-to-right order.
    	    	    root_0 = (object)adaptor.BecomeRoot(addOp48.Tree, root_0);
    	    	    PushFollow(FOLLOW_attrFormulaMultExpr_in_attrFormulaAddExpr595);
    	    	    attrFormulaMultExpr49 = attrFormulaMultExpr();

    	    	    state._fsp--;

    	    	    adaptor.AddChild(root_0, attrFormulaMultExpr49.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrFormulaAddExpr"

    public class attrFormulaMultExpr_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrFormulaMultExpr"
    // attrFormulaMultExpr : attrFormulaAtom ( multOp ^ attrFormulaAtom )* ;
    public SmartSetRuleParser.attrFormulaMultExpr_return attrFormulaMultExpr()
    {   
        SmartSetRuleParser.attrFormulaMultExpr_return retval = new SmartSetRuleParser.attrFormulaMultExpr_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        SmartSetRuleParser.attrFormulaAtom_return attrFormulaAtom50 = default(SmartSetRuleParser.attrFormulaAtom_return);

        SmartSetRuleParser.multOp_return multOp51 = default(SmartSetRuleParser.multOp_return);

        SmartSetRuleParser.attrFormulaAtom_return attrFormulaAtom52 = default(SmartSetRuleParser.attrFormulaAtom_return);



        try 
    	{
    	    // attrFormulaAtom ( multOp ^ attrFormulaAtom )*
    	    {
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(FOLLOW_attrFormulaAtom_in_attrFormulaMultExpr606);
    	    	// Each factor is an attrFormulaAtom, meaning either a value or a bracketed
    	    	// sub-formula.
    	    	attrFormulaAtom50 = attrFormulaAtom();

    	    	state._fsp--;

    	    	adaptor.AddChild(root_0, attrFormulaAtom50.Tree);
    	    	// ( multOp ^ attrFormulaAtom )*
    	    	do 
    	    	{
    	    	    int alt14 = 2;
    	    	    int LA14_0 = input.LA(1);

    	    	    if ( ((LA14_0 >= MULTIPLY && LA14_0 <= DIVIDE)) )
    	    	    {
    	    	        alt14 = 1;
    	    	    }

    	    	    if (alt14 != 1) break;

    	    	    // multOp ^ attrFormulaAtom
    	    	    PushFollow(FOLLOW_multOp_in_attrFormulaMultExpr609);
    	    	    multOp51 = multOp();

    	    	    state._fsp--;

    	    	    // Nesting to the left also applies with MULTIPLY and DIVIDE: a * b / c becomes
    	    	    // (/ (* a b) c). Together with attrFormulaAddExpr, a + b * c becomes (+ a (* b
    	    	    // c)).
    	    	    root_0 = (object)adaptor.BecomeRoot(multOp51.Tree, root_0);
    	    	    PushFollow(FOLLOW_attrFormulaAtom_in_attrFormulaMultExpr612);
    	    	    attrFormulaAtom52 = attrFormulaAtom();

    	    	    state._fsp--;

    	    	    // The right factor is appended after the left factor's nodes. A number with a
    	    	    // unit on the left therefore gives three children, for example (* ATTR_NUMBER
    	    	    // ATTR_UNIT ATTR_NAME).
    	    	    adaptor.AddChild(root_0, attrFormulaAtom52.Tree);
    	    	} while (true);


    	    }

    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrFormulaMultExpr"

    public class attrFormulaAtom_return : ParserRuleReturnScope<IToken>
    {
        private object tree;
        public object Tree
        {
            get { return tree; }
            set { tree = (object) value; }
        }
    };

    // $ANTLR start "attrFormulaAtom"
    // attrFormulaAtom : ( attrFormulaValue | OPEN_BRACKET attrFormulaAddExpr CLOSE_BRACKET );
    public SmartSetRuleParser.attrFormulaAtom_return attrFormulaAtom()
    {   
        SmartSetRuleParser.attrFormulaAtom_return retval = new SmartSetRuleParser.attrFormulaAtom_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OPEN_BRACKET54 = null;
        IToken CLOSE_BRACKET56 = null;
        SmartSetRuleParser.attrFormulaValue_return attrFormulaValue53 = default(SmartSetRuleParser.attrFormulaValue_return);

        SmartSetRuleParser.attrFormulaAddExpr_return attrFormulaAddExpr55 = default(SmartSetRuleParser.attrFormulaAddExpr_return);


        object OPEN_BRACKET54_tree=null;
        object CLOSE_BRACKET56_tree=null;

        try 
    	{
    	    // ( attrFormulaValue | OPEN_BRACKET attrFormulaAddExpr CLOSE_BRACKET )
    	    int alt15 = 2;
    	    int LA15_0 = input.LA(1);

    	    // ATTR_NAME (34) and ATTR_NUMBER (36) are tested separately rather than as a range,
    	    // because ATTR_TEXTVALUE (35) between them is not a formula value.
    	    if ( (LA15_0 == ATTR_NAME || LA15_0 == ATTR_NUMBER) )
    	    {
    	        alt15 = 1;
    	    }
    	    else if ( (LA15_0 == OPEN_BRACKET) )
    	    {
    	        alt15 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d15s0 =
    	            new NoViableAltException("", 15, 0, input);

    	        throw nvae_d15s0;
    	    }
    	    switch (alt15) 
    	    {
    	        case 1 :
    	            // attrFormulaValue
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(FOLLOW_attrFormulaValue_in_attrFormulaAtom624);
    	            	attrFormulaValue53 = attrFormulaValue();

    	            	state._fsp--;

    	            	// The value's one or two nodes pass through to the caller without a new
    	            	// root.
    	            	adaptor.AddChild(root_0, attrFormulaValue53.Tree);

    	            }
    	            break;
    	        case 2 :
    	            // OPEN_BRACKET attrFormulaAddExpr CLOSE_BRACKET
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	OPEN_BRACKET54=(IToken)Match(input,OPEN_BRACKET,FOLLOW_OPEN_BRACKET_in_attrFormulaAtom628); 
    	            		OPEN_BRACKET54_tree = (object)adaptor.Create(OPEN_BRACKET54);
    	            		adaptor.AddChild(root_0, OPEN_BRACKET54_tree);

    	            	PushFollow(FOLLOW_attrFormulaAddExpr_in_attrFormulaAtom630);
    	            	// Round brackets inside a formula recurse into attrFormulaAddExpr, so a
    	            	// formula can nest to any depth, and the brackets are kept as child
    	            	// tokens.
    	            	attrFormulaAddExpr55 = attrFormulaAddExpr();

    	            	state._fsp--;

    	            	adaptor.AddChild(root_0, attrFormulaAddExpr55.Tree);
    	            	CLOSE_BRACKET56=(IToken)Match(input,CLOSE_BRACKET,FOLLOW_CLOSE_BRACKET_in_attrFormulaAtom632); 
    	            		CLOSE_BRACKET56_tree = (object)adaptor.Create(CLOSE_BRACKET56);
    	            		adaptor.AddChild(root_0, CLOSE_BRACKET56_tree);


    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "attrFormulaAtom"
    #endregion Rules


    #region Follow sets
    public static readonly BitSet FOLLOW_set_in_smartSetRule301 = new BitSet(new ulong[]{0x10UL});
    /// <summary>
    /// Each BitSet holds the token types that may follow the element named in the field, one bit
    /// per type. Match and PushFollow consult these sets to decide whether a single missing or
    /// extra token can be repaired during recovery. Because the sets mirror the grammar, they have
    /// to change together with the rule methods and token constants.
    /// </summary>
    public static readonly BitSet FOLLOW_OPEN_BRACKET_in_smartSetRule322 = new BitSet(new ulong[]{0x3FFC10UL});
    public static readonly BitSet FOLLOW_orExpression_in_smartSetRule324 = new BitSet(new ulong[]{0x3FFC30UL});
    public static readonly BitSet FOLLOW_CLOSE_BRACKET_in_smartSetRule327 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_set_in_predicate336 = new BitSet(new ulong[]{0x10UL});
    public static readonly BitSet FOLLOW_OPEN_BRACKET_in_predicate385 = new BitSet(new ulong[]{0x1C00000050UL});
    public static readonly BitSet FOLLOW_attrOrExpression_in_predicate387 = new BitSet(new ulong[]{0x80000020UL});
    public static readonly BitSet FOLLOW_SEMICOLON_in_predicate390 = new BitSet(new ulong[]{0x100000000UL});
    public static readonly BitSet FOLLOW_FLAG_ALL_in_predicate392 = new BitSet(new ulong[]{0x20UL});
    public static readonly BitSet FOLLOW_CLOSE_BRACKET_in_predicate396 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_andExpression_in_orExpression407 = new BitSet(new ulong[]{0x202UL});
    public static readonly BitSet FOLLOW_OR_in_orExpression410 = new BitSet(new ulong[]{0x3FFC10UL});
    public static readonly BitSet FOLLOW_andExpression_in_orExpression413 = new BitSet(new ulong[]{0x202UL});
    public static readonly BitSet FOLLOW_atom_in_andExpression423 = new BitSet(new ulong[]{0x102UL});
    public static readonly BitSet FOLLOW_AND_in_andExpression426 = new BitSet(new ulong[]{0x3FFC10UL});
    public static readonly BitSet FOLLOW_atom_in_andExpression429 = new BitSet(new ulong[]{0x102UL});
    public static readonly BitSet FOLLOW_predicate_in_atom439 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_OPEN_BRACKET_in_atom443 = new BitSet(new ulong[]{0x3FFC10UL});
    public static readonly BitSet FOLLOW_orExpression_in_atom445 = new BitSet(new ulong[]{0x20UL});
    public static readonly BitSet FOLLOW_CLOSE_BRACKET_in_atom447 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_attrPredicateElement_in_attrPredicate456 = new BitSet(new ulong[]{0x200000000UL});
    public static readonly BitSet FOLLOW_COMPARISON_in_attrPredicate458 = new BitSet(new ulong[]{0x1C00000040UL});
    public static readonly BitSet FOLLOW_attrPredicateElement_in_attrPredicate461 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_ATTR_NAME_in_attrPredicateElement469 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_ATTR_TEXTVALUE_in_attrPredicateElement473 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_ATTR_NUMBER_in_attrPredicateElement478 = new BitSet(new ulong[]{0x2000000002UL});
    public static readonly BitSet FOLLOW_ATTR_UNIT_in_attrPredicateElement480 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_OPEN_CURLY_BRACKET_in_attrPredicateElement486 = new BitSet(new ulong[]{0x1400000010UL});
    public static readonly BitSet FOLLOW_attrFormulaAddExpr_in_attrPredicateElement488 = new BitSet(new ulong[]{0x80UL});
    public static readonly BitSet FOLLOW_CLOSE_CURLY_BRACKET_in_attrPredicateElement490 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_attrAtom_in_attrAndExpression498 = new BitSet(new ulong[]{0x102UL});
    public static readonly BitSet FOLLOW_AND_in_attrAndExpression501 = new BitSet(new ulong[]{0x1C00000050UL});
    public static readonly BitSet FOLLOW_attrAtom_in_attrAndExpression504 = new BitSet(new ulong[]{0x102UL});
    public static readonly BitSet FOLLOW_attrAndExpression_in_attrOrExpression514 = new BitSet(new ulong[]{0x202UL});
    public static readonly BitSet FOLLOW_OR_in_attrOrExpression517 = new BitSet(new ulong[]{0x1C00000050UL});
    public static readonly BitSet FOLLOW_attrAndExpression_in_attrOrExpression520 = new BitSet(new ulong[]{0x202UL});
    public static readonly BitSet FOLLOW_attrPredicate_in_attrAtom530 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_OPEN_BRACKET_in_attrAtom534 = new BitSet(new ulong[]{0x1C00000050UL});
    public static readonly BitSet FOLLOW_attrOrExpression_in_attrAtom536 = new BitSet(new ulong[]{0x20UL});
    public static readonly BitSet FOLLOW_CLOSE_BRACKET_in_attrAtom538 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_set_in_multOp0 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_set_in_addOp0 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_ATTR_NAME_in_attrFormulaValue572 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_ATTR_NUMBER_in_attrFormulaValue577 = new BitSet(new ulong[]{0x2000000002UL});
    public static readonly BitSet FOLLOW_ATTR_UNIT_in_attrFormulaValue579 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_attrFormulaMultExpr_in_attrFormulaAddExpr589 = new BitSet(new ulong[]{0x18000002UL});
    public static readonly BitSet FOLLOW_addOp_in_attrFormulaAddExpr592 = new BitSet(new ulong[]{0x1400000010UL});
    public static readonly BitSet FOLLOW_attrFormulaMultExpr_in_attrFormulaAddExpr595 = new BitSet(new ulong[]{0x18000002UL});
    public static readonly BitSet FOLLOW_attrFormulaAtom_in_attrFormulaMultExpr606 = new BitSet(new ulong[]{0x60000002UL});
    public static readonly BitSet FOLLOW_multOp_in_attrFormulaMultExpr609 = new BitSet(new ulong[]{0x1400000010UL});
    public static readonly BitSet FOLLOW_attrFormulaAtom_in_attrFormulaMultExpr612 = new BitSet(new ulong[]{0x60000002UL});
    public static readonly BitSet FOLLOW_attrFormulaValue_in_attrFormulaAtom624 = new BitSet(new ulong[]{0x2UL});
    public static readonly BitSet FOLLOW_OPEN_BRACKET_in_attrFormulaAtom628 = new BitSet(new ulong[]{0x1400000010UL});
    public static readonly BitSet FOLLOW_attrFormulaAddExpr_in_attrFormulaAtom630 = new BitSet(new ulong[]{0x20UL});
    public static readonly BitSet FOLLOW_CLOSE_BRACKET_in_attrFormulaAtom632 = new BitSet(new ulong[]{0x2UL});

    #endregion Follow sets
}
}
