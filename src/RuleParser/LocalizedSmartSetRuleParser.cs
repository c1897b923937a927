using Antlr.Runtime;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// We inherit from it so we can instruct ANTLR to use culture based error messages instead of those given by ANTLR
    /// </summary>
    internal class LocalizedSmartSetRuleParser : SmartSetRuleParser
    {
		public LocalizedSmartSetRuleParser(ITokenStream input):base(input)
		{
		}

		public override string GetErrorHeader(RecognitionException e)
		{
			// The error header is only the column number, with no line or source name.
			return e.CharPositionInLine + ": ";
		}

		public override string GetErrorMessage(RecognitionException e,string[] tokenNames)
		{
			// An empty localized message falls back to the default ANTLR text.
			string msg = ErrorMessageCreator.GetErrorMessage(e);
			if(msg == "")	//Message is empty, we call base.GetErrorMessage()
				return base.GetErrorMessage(e,tokenNames);

			return msg;
		}

		public override void EmitErrorMessage(string msg)
		{
			// Every reported error is thrown, so parsing stops at the first error instead of
			// recovering.
			throw new ParserException(msg);
		}
    }
}
