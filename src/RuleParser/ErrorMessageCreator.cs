using System;
using CALBETO.Visual.Components.Localization.Properties;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    using Antlr.Runtime;

    internal class ErrorMessageCreator
    {
        /// <summary>
        /// Builds a localized message that marks the offending character with »« and returns an
        /// empty string for null or unknown input streams.
        /// </summary>
        public static String GetErrorMessage(RecognitionException e)
        {
            int charPositionInLine = -1;
            String message = "";
            String errorInput = "";

            if (e == null)
            {
                return "";
            }

            ANTLRStringStream stream = e.Input as ANTLRStringStream;
            if (stream != null)
            {
                charPositionInLine = e.CharPositionInLine;
                // For a character stream the whole input text is used as the error context.
                errorInput = stream.Substring(0, stream.Count);
            }
            else
            {
                CommonTokenStream cstream = e.Input as CommonTokenStream;
                if (cstream != null)
                {
                    charPositionInLine = e.CharPositionInLine;
                    errorInput = cstream.ToString();
                }
            }

            if (charPositionInLine >= 0 && errorInput.Length > 0)
            {
                // Marking is skipped when the error position lies past the end of the text.
                if (charPositionInLine < errorInput.Length)
                {
                    errorInput = errorInput.Substring(0, charPositionInLine) + "»" +
                                 errorInput.Substring(charPositionInLine, 1) + "«...";
                }

                // if we have brackets behind string part, cut string to the position behind the first opening bracket 
                int firstBracket = errorInput.IndexOf('(');
                // The position is then counted from 1 in the shown text. Text longer than 30
                // characters keeps only its last 27 after a "..." prefix, and the position moves
                // with it.
                if (firstBracket > 0)
                {
                    errorInput = errorInput.Substring(firstBracket + 1);
                    charPositionInLine = charPositionInLine - firstBracket;

                    if (errorInput.Length > 30)
                    {
                        charPositionInLine -= errorInput.Length - 30;
                        errorInput = "..." + errorInput.Substring(errorInput.Length - (30 - 3));
                    }
                }

                message = String.Format(Resources.Components_ERR_ParseError, charPositionInLine, errorInput);
            }

            return message;
        }
    }
}
