/*
 * Translates between the rule parser's integer token types and their names, in both directions,
 * with two switch tables over the same set of tokens. Each name maps back to the constant it was
 * produced from, so converting a listed ID to a name and back returns the same ID. The two lookups
 * treat unknown input differently: an unlisted ID gives an empty string, while an unlisted name
 * gives the EOF token type. A token added to the grammar needs an entry in both switches to keep
 * them symmetric.
 */
namespace CALBETO.Visual.Components.Util.RuleParser
{
	public class TokenConverter
	{
		/// <summary>
		/// Maps a parser token type to its name by exact match on the token constant.
		/// </summary>
		public static string TokenId2TokenName(int tokenId)
		{
			// The empty string is returned for any token type that has no case below.
			string retVal = "";

			// The case labels compile only because the parser's token types are constants. Two
			// equal values would be rejected as duplicate cases, so each ID maps to exactly one
			// name.
			switch(tokenId)
			{
				case SmartSetRuleParser.OPEN_BRACKET: retVal = "OPEN_BRACKET";break; 
				case SmartSetRuleParser.CLOSE_BRACKET: retVal = "CLOSE_BRACKET"; break;
				case SmartSetRuleParser.OPEN_CURLY_BRACKET: retVal = "OPEN_CURLY_BRACKET"; break;
				case SmartSetRuleParser.CLOSE_CURLY_BRACKET: retVal = "CLOSE_CURLY_BRACKET"; break;
				case SmartSetRuleParser.AND: retVal = "AND"; break;
				case SmartSetRuleParser.OR: retVal = "OR"; break;
				case SmartSetRuleParser.QTI: retVal = "QTI"; break;
				case SmartSetRuleParser.FITITEM: retVal = "FITITEM"; break;
				case SmartSetRuleParser.FITITEM_QTI: retVal = "FITITEM_QTI"; break;
				case SmartSetRuleParser.OBJECT: retVal = "OBJECT"; break;
				case SmartSetRuleParser.BOQ: retVal = "BOQ"; break;
				case SmartSetRuleParser.QTO: retVal = "QTO"; break;
				case SmartSetRuleParser.WORKITEM: retVal = "WORKITEM"; break;
                case SmartSetRuleParser.WORKITEM_QTI: retVal = "WORKITEM_QTI"; break;
                case SmartSetRuleParser.ACTIVITY: retVal = "ACTIVITY"; break;
                case SmartSetRuleParser.COSTELM: retVal = "COSTELM"; break;
                case SmartSetRuleParser.QTODETAIL: retVal = "QTODETAIL"; break;
                case SmartSetRuleParser.COSTELMQTO: retVal = "COSTELMQTO"; break;
				// The _RES tokens are listed in both tables like the others, so they round-trip as
				// well.
				case SmartSetRuleParser.QTI_RES: retVal = "QTI_RES"; break;
				case SmartSetRuleParser.FITITEM_RES: retVal = "FITITEM_RES"; break;
				case SmartSetRuleParser.OBJECT_RES: retVal = "OBJECT_RES"; break;
				case SmartSetRuleParser.BOQ_RES: retVal = "BOQ_RES"; break;
				case SmartSetRuleParser.QTO_RES: retVal = "QTO_RES"; break;
				case SmartSetRuleParser.PLUS: retVal = "PLUS"; break;
				case SmartSetRuleParser.MINUS: retVal = "MINUS"; break;
				case SmartSetRuleParser.MULTIPLY: retVal = "MULTIPLY"; break;
				case SmartSetRuleParser.DIVIDE: retVal = "DIVIDE"; break;
				case SmartSetRuleParser.SEMICOLON: retVal = "SEMICOLON"; break;
				case SmartSetRuleParser.COMPARISON: retVal = "COMPARISON"; break;
				case SmartSetRuleParser.ATTR_NAME: retVal = "ATTR_NAME"; break;
				case SmartSetRuleParser.ATTR_TEXTVALUE: retVal = "ATTR_TEXTVALUE"; break;
				case SmartSetRuleParser.ATTR_NUMBER: retVal = "ATTR_NUMBER"; break;
				case SmartSetRuleParser.ATTR_UNIT: retVal = "ATTR_UNIT"; break;
				case SmartSetRuleParser.FLAG_ALL: retVal = "FLAG_ALL"; break;
				// WHITESPACE and EOF are mapped too, so every token type the lexer can hand over
				// here has a name.
				case SmartSetRuleParser.WHITESPACE: retVal = "WHITESPACE"; break;
				case SmartSetRuleParser.EOF: retVal = "EOF"; break;
			}

			return retVal;
		}

		/// <summary>
		/// Maps a token name back to its parser token type. Matching is exact and case-sensitive,
		/// so "and" is not recognised, while "AND" is.
		/// </summary>
		public static int TokenName2TokenId(string tokenName)
		{
			// Unknown names fall back to EOF, so they can't be told apart from the name "EOF"
			// itself.
			int retVal = SmartSetRuleParser.EOF;
			// A null name matches no case and also yields EOF.
			switch(tokenName)
			{
				case "OPEN_BRACKET": retVal = SmartSetRuleParser.OPEN_BRACKET; break;
				case "CLOSE_BRACKET": retVal = SmartSetRuleParser.CLOSE_BRACKET; break;
				case "OPEN_CURLY_BRACKET": retVal = SmartSetRuleParser.OPEN_CURLY_BRACKET; break;
				case "CLOSE_CURLY_BRACKET": retVal = SmartSetRuleParser.CLOSE_CURLY_BRACKET; break;
				case "AND": retVal = SmartSetRuleParser.AND; break;
				case "OR": retVal = SmartSetRuleParser.OR; break;
				case "QTI": retVal = SmartSetRuleParser.QTI; break;
				case "FITITEM": retVal = SmartSetRuleParser.FITITEM; break;
				case "FITITEM_QTI": retVal = SmartSetRuleParser.FITITEM_QTI; break;
				case "OBJECT": retVal = SmartSetRuleParser.OBJECT; break;
				case "BOQ": retVal = SmartSetRuleParser.BOQ; break;
				case "QTO": retVal = SmartSetRuleParser.QTO; break;
				case "WORKITEM": retVal = SmartSetRuleParser.WORKITEM; break;
				case "WORKITEM_QTI": retVal = SmartSetRuleParser.WORKITEM_QTI; break;
				case "ACTIVITY": retVal = SmartSetRuleParser.ACTIVITY; break;
				case "COSTELM": retVal = SmartSetRuleParser.COSTELM; break;
				case "QTODETAIL": retVal = SmartSetRuleParser.QTODETAIL; break;
				case "COSTELMQTO": retVal = SmartSetRuleParser.COSTELMQTO; break;
				case "QTI_RES": retVal = SmartSetRuleParser.QTI_RES; break;
				case "FITITEM_RES": retVal = SmartSetRuleParser.FITITEM_RES; break;
				case "OBJECT_RES": retVal = SmartSetRuleParser.OBJECT_RES; break;
				case "BOQ_RES": retVal = SmartSetRuleParser.BOQ_RES; break;
				case "QTO_RES": retVal = SmartSetRuleParser.QTO_RES; break;
				case "PLUS": retVal = SmartSetRuleParser.PLUS; break;
				case "MINUS": retVal = SmartSetRuleParser.MINUS; break;
				case "MULTIPLY": retVal = SmartSetRuleParser.MULTIPLY; break;
				case "DIVIDE": retVal = SmartSetRuleParser.DIVIDE; break;
				case "SEMICOLON": retVal = SmartSetRuleParser.SEMICOLON; break;
				case "COMPARISON": retVal = SmartSetRuleParser.COMPARISON; break;
				case "ATTR_NAME": retVal = SmartSetRuleParser.ATTR_NAME; break;
				case "ATTR_TEXTVALUE": retVal = SmartSetRuleParser.ATTR_TEXTVALUE; break;
				case "ATTR_NUMBER": retVal = SmartSetRuleParser.ATTR_NUMBER; break;
				case "ATTR_UNIT": retVal = SmartSetRuleParser.ATTR_UNIT; break;
				case "FLAG_ALL": retVal = SmartSetRuleParser.FLAG_ALL; break;
				case "WHITESPACE": retVal = SmartSetRuleParser.WHITESPACE; break;
				case "EOF": retVal = SmartSetRuleParser.EOF; break;
			}

			// For example, "PLUS" gives SmartSetRuleParser.PLUS, and passing that value to
			// TokenId2TokenName gives "PLUS" again.
			return retVal;
		}
	}
}
