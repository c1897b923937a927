using System;

namespace CALBETO.Visual.Components.Util.RuleParser
{
	/// <summary>
	/// Klasse für Exceptions, die von den Parser-Klassen geworfen werden
	/// </summary>
	public class ParserException : Exception
	{
		#region Construction
		/// <summary>
		/// Konstruktor. Erzeugt eine Exception mit Zielnachricht
		/// </summary>
		/// <param name="message">Fehlernachricht mit Codepräfix</param>
		public ParserException(string message)
			: base(PrepareMessage(message))
		{
		}

		/// <summary>
		/// Bereitet eine Fehlermeldung für die Ausgabe auf. Dies betrifft insbesondere
		/// eine Anpassung eines standardmäßigen Fehlerpräfix für laufende Editorsitzungen
		/// (siehe unten).
		/// </summary>
		/// <param name="message">ungefilterte Fehlernachricht vom Parser</param>
		/// <returns>gefilterte Fehlernachricht für die Ausgabe</returns>
		private static string PrepareMessage(string message)
		{
			// A colon at index 0 to 3 marks a code prefix, which is cut off together with the
			// following spaces: "E12: bad token" becomes "bad token". A later colon leaves the
			// text unchanged. A null message throws before the base constructor runs.
			const int prefixLength = 3;

			int index = message.IndexOf(':');
			if ((index >= 0) && (index <= prefixLength))
			{
				// ggfs. Meldung um den Fehlerprefix kürzen
				message = message.Substring(index + 1);
				message = message.TrimStart(new char[] {' '});
			}

			return message;
		}
		#endregion
    }
}
