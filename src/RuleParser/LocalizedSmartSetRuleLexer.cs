using System;
using Antlr.Runtime;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// ANTLR generated lexer's subclass to localize error reporting.
    /// </summary>
    public class LocalizedSmartSetRuleLexer : SmartSetRuleLexer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizedSmartSetRuleLexer"/> class.
        /// </summary>
        /// <param name="input">Input character stream.</param>
        public LocalizedSmartSetRuleLexer(ICharStream input) : base(input)
        {
            // Errors are raised as exceptions by default, so a lexing error stops the parse
            // instead of only being reported.
            this.ExceptionOnError = true;
        }

        /// <summary>
        /// Exceptions error header getter.
        /// </summary>
        /// <param name="e">Exception</param>
        /// <returns>Default exception message header.</returns>
        public override string GetErrorHeader(RecognitionException e)
        {
            // The header holds only the column within the line, followed by a colon and a space.
            return (e.CharPositionInLine.ToString() + ": ");
        }

        /// <summary>
        /// Exceptions message getter.
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="tokenNames">Token names array.</param>
        /// <returns>Localized exception message.</returns>
        public override string GetErrorMessage(RecognitionException e, string[] tokenNames)
        {
            string locMessageStyled = ErrorMessageCreator.GetErrorMessage(e);

            // An empty localized message falls back to the ANTLR default text, so the caller
            // always receives some message.
            if (locMessageStyled == null || locMessageStyled == "")
            {
                return base.GetErrorMessage(e, tokenNames);
            }

            return locMessageStyled;
        }

        #region ISyntaxErrorListener Members

        /// <summary>
        /// Enables or disables exception on errors mode.
        /// </summary>
        public bool ExceptionOnError
        {
            get;
            set;
        }

        /// <summary>
        /// Makes parsing error.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public override void EmitErrorMessage(string msg)
        {
            // When the flag is off, the message is dropped and lexing goes on.
            if (this.ExceptionOnError)
            {
                throw new ParserException(msg);
            }
        }
        #endregion
    }
}
