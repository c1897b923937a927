/*
 * Turns smart-set rule text into tokens, one token per mTokens call, by looking at the next
 * character and handing longer forms to helper matchers for attribute names, numbers, words and
 * bracketed text. Each call sets state.type, and white space also sets the hidden channel. A field
 * keeps the type of the last non-hidden token. That lets a '+' or '-' before a digit be read as a
 * number's sign at the start or after an operator, but as an operator after an operand. Unknown
 * characters, unknown words and unterminated bracketed text raise recognition errors instead of
 * producing a token.
 */
using System.Collections.Generic;
using Antlr.Runtime;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Lexer for smart-set rules. Token types are SmartSetRuleParser's; white space goes to the
    /// hidden channel, so it stays in the token stream's text but not in the parser's input.
    /// </summary>
    public class SmartSetRuleLexer : Lexer
    {
        /// <summary>
        /// Words as the nodes' GetFormula write them.
        /// </summary>
        private static readonly Dictionary<string, int> _words = new Dictionary<string, int>
        {
            { "QTI", SmartSetRuleParser.QTI },
            { "FitItem", SmartSetRuleParser.FITITEM },
            { "FitItem_QTI", SmartSetRuleParser.FITITEM_QTI },
            { "Object", SmartSetRuleParser.OBJECT },
            { "BoQ", SmartSetRuleParser.BOQ },
            { "QTO", SmartSetRuleParser.QTO },
            { "WorkItem", SmartSetRuleParser.WORKITEM },
            { "WorkItem_QTI", SmartSetRuleParser.WORKITEM_QTI },
            { "Activity", SmartSetRuleParser.ACTIVITY },
            { "CostElm", SmartSetRuleParser.COSTELM },
            { "QTODetail", SmartSetRuleParser.QTODETAIL },
            { "CostElmQTO", SmartSetRuleParser.COSTELMQTO },
            { "QTI_Res", SmartSetRuleParser.QTI_RES },
            { "FitItem_Res", SmartSetRuleParser.FITITEM_RES },
            { "Object_Res", SmartSetRuleParser.OBJECT_RES },
            { "BoQ_Res", SmartSetRuleParser.BOQ_RES },
            { "QTO_Res", SmartSetRuleParser.QTO_RES },
            { "all", SmartSetRuleParser.FLAG_ALL }
        };

        /// <summary>
        /// Type of the last token on the default channel; a sign directly before a digit belongs to
        /// the number unless this token ends an operand.
        /// </summary>
        private int _previousType = SmartSetRuleParser.EOF;

        public SmartSetRuleLexer(ICharStream input)
            : base(input)
        {
        }

        /// <summary>
        /// Picks the token from one character of lookahead, and from a second or third where a form
        /// needs it. Characters are consumed only by the Match calls.
        /// </summary>
        public override void mTokens()
        {
            int c = input.LA(1);
            switch (c)
            {
                case '(': Match(c); state.type = SmartSetRuleParser.OPEN_BRACKET; break;
                case ')': Match(c); state.type = SmartSetRuleParser.CLOSE_BRACKET; break;
                case '{': Match(c); state.type = SmartSetRuleParser.OPEN_CURLY_BRACKET; break;
                case '}': Match(c); state.type = SmartSetRuleParser.CLOSE_CURLY_BRACKET; break;
                case '*': Match(c); state.type = SmartSetRuleParser.MULTIPLY; break;
                case '/': Match(c); state.type = SmartSetRuleParser.DIVIDE; break;
                case ';': Match(c); state.type = SmartSetRuleParser.SEMICOLON; break;
                // A lone '&' is not a token: Match("&&") rejects it, and the same holds for '|',
                // '=' and '!' followed by the wrong character.
                case '&': Match("&&"); state.type = SmartSetRuleParser.AND; break;
                case '|': Match("||"); state.type = SmartSetRuleParser.OR; break;
                // == and != share the COMPARISON type with <, <=, > and >=, so only the token's
                // matched text tells the operators apart.
                case '=': Match("=="); state.type = SmartSetRuleParser.COMPARISON; break;
                case '!': Match("!="); state.type = SmartSetRuleParser.COMPARISON; break;
                case '<':
                case '>':
                    Match(c);
                    // The optional '=' makes <= and >= one token rather than two.
                    if (input.LA(1) == '=')
                        Match('=');
                    state.type = SmartSetRuleParser.COMPARISON;
                    break;
                case '@':
                case '$':
                    mAttrName();
                    break;
                case '\'':
                case '"':
                    // No escapes: the text runs to the next quote of the same kind.
                    MatchUpTo(c, c);
                    state.type = SmartSetRuleParser.ATTR_TEXTVALUE;
                    break;
                case '[':
                    // Units keep their brackets, so [m] in @Length>2[m] is a single ATTR_UNIT
                    // token.
                    MatchUpTo('[', ']');
                    state.type = SmartSetRuleParser.ATTR_UNIT;
                    break;
                // The lone '#' is typed ATTR_NUMBER, so a sign after it counts as an operator: in
                // "#-3" the '-' is MINUS and 3 a separate number.
                case '#':
                    Match(c);
                    state.type = SmartSetRuleParser.ATTR_NUMBER;
                    break;
                case '+':
                case '-':
                    // LA(2) looks past the sign. In "2-3" the previous token is the number 2, so
                    // '-' becomes MINUS and 3 a number of its own. At the start of text or after
                    // "(", the previous type is EOF or OPEN_BRACKET, so -3 is read as one number.
                    if (IsDigit(input.LA(2)) && !EndsOperand(_previousType))
                    {
                        mNumber();
                    }
                    else
                    {
                        Match(c);
                        state.type = (c == '+') ? SmartSetRuleParser.PLUS : SmartSetRuleParser.MINUS;
                    }
                    break;
                default:
                    if (IsDigit(c))
                    {
                        mNumber();
                    }
                    else if (c == '_' || char.IsLetter((char)c))
                    {
                        mWord();
                    }
                    else if (c != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)c))
                    {
                        while (input.LA(1) != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)input.LA(1)))
                            MatchAny();
                        state.type = SmartSetRuleParser.WHITESPACE;
                        state.channel = Hidden;
                    }
                    else
                    {
                        // Any other character, such as '%' or a stray '.', stops lexing here.
                        throw new NoViableAltException("", 0, 0, input);
                    }
                    break;
            }
            // Hidden tokens leave _previousType alone. In "2 -3" the number 2 therefore still
            // counts as the previous token, and '-' is read as MINUS.
            if (state.channel != Hidden)
                _previousType = state.type;
        }

        /// <summary>
        /// '@' or '$', then letters, digits and '_', or any text but '}' in braces, e.g. @{Wall Type}.
        /// </summary>
        private void mAttrName()
        {
            // Consumes the '@' or '$'.
            MatchAny();
            // Braces allow spaces and other characters in a name. @{Wall Type} is one ATTR_NAME
            // token that includes the '@' and both braces.
            if (input.LA(1) == '{')
            {
                MatchUpTo('{', '}');
            }
            else
            {
                // A bare '@' or '$' with no name character after it is rejected.
                if (!IsNameChar(input.LA(1)))
                    throw new NoViableAltException("", 0, 0, input);
                while (IsNameChar(input.LA(1)))
                    MatchAny();
            }
            state.type = SmartSetRuleParser.ATTR_NAME;
        }

        /// <summary>
        /// Optional sign, digits, an optional fraction after '.' or ',' and an optional exponent,
        /// e.g. -2,5 or 1E-05.
        /// </summary>
        private void mNumber()
        {
            // A sign is present only when mTokens saw one directly before a digit.
            if (input.LA(1) == '+' || input.LA(1) == '-')
                MatchAny();
            MatchDigits();
            // The separator counts only if a digit follows it. "-2,5" is one number, while in "2."
            // the '.' is left over and then fails as the next token.
            if ((input.LA(1) == '.' || input.LA(1) == ',') && IsDigit(input.LA(2)))
            {
                MatchAny();
                MatchDigits();
            }
            // The exponent is taken only when a digit follows the E, or a sign and then a digit.
            // "1E-05" is one number, but in "2E" the 'E' is left to start the next token.
            if ((input.LA(1) == 'E' || input.LA(1) == 'e') &&
                (IsDigit(input.LA(2)) || ((input.LA(2) == '+' || input.LA(2) == '-') && IsDigit(input.LA(3)))))
            {
                MatchAny();
                // Consumes the exponent's sign when there is one.
                if (!IsDigit(input.LA(1)))
                    MatchAny();
                MatchDigits();
            }
            state.type = SmartSetRuleParser.ATTR_NUMBER;
        }

        /// <summary>
        /// The longest run of letters, digits and '_', looked up as a whole word.
        /// </summary>
        private void mWord()
        {
            // The run is measured by lookahead only, so nothing is consumed until the word is
            // known.
            int length = 0;
            while (IsNameChar(input.LA(length + 1)))
                length++;
            string word = input.Substring(input.Index, length);
            int type;
            // The whole run must equal a key exactly and case-sensitively. "object" and "Objects"
            // are rejected rather than split into "Object" and a rest.
            if (!_words.TryGetValue(word, out type))
                throw new NoViableAltException("", 0, 0, input);
            Match(word);
            state.type = type;
        }

        private void MatchDigits()
        {
            // MatchRange requires at least one digit.
            MatchRange('0', '9');
            while (IsDigit(input.LA(1)))
                MatchAny();
        }

        /// <summary>
        /// The opening character, everything up to the closing one, and the closing one, which
        /// must come before the end of the text.
        /// </summary>
        private void MatchUpTo(int open, int close)
        {
            Match(open);
            // For quotes, open and close are the same character, so the loop stops at the next
            // quote of that kind. If the text ends first, Match(close) rejects it, as with 'Outer
            // missing its closing quote.
            while (input.LA(1) != close && input.LA(1) != CharStreamConstants.EndOfFile)
                MatchAny();
            Match(close);
        }

        private static bool EndsOperand(int type)
        {
            // These are the tokens after which a sign is an operator: names, numbers, units, text
            // values and closing brackets.
            return type == SmartSetRuleParser.ATTR_NAME || type == SmartSetRuleParser.ATTR_NUMBER ||
                   type == SmartSetRuleParser.ATTR_UNIT || type == SmartSetRuleParser.ATTR_TEXTVALUE ||
                   type == SmartSetRuleParser.CLOSE_BRACKET || type == SmartSetRuleParser.CLOSE_CURLY_BRACKET;
        }

        private static bool IsDigit(int c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool IsNameChar(int c)
        {
            // EndOfFile is excluded before the cast to char. IsLetterOrDigit also admits letters
            // beyond ASCII, such as 'ä'.
            return c == '_' || (c != CharStreamConstants.EndOfFile && char.IsLetterOrDigit((char)c));
        }
    }
}
