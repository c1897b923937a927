using System;
using System.Text;

namespace CALBETO.Visual.Components.Util
{			
	/// <summary>
	/// Polls the subscribed handlers on a timer and hands the result to DoProgressOutput. Polling
	/// ends when a handler returns false or Value reaches 1.0.
	/// </summary>
	public abstract class TimedProgressAdapter : IProgressAdapter
	{
		#region Variablen
		private System.Timers.Timer _timer;
		private bool _runProgress;
		
		/// <summary>
		/// Methode gibt das Zeit-Intervall der Aktualisierung an.
		/// </summary>
		public double RefreshInterval { get; set; }
		#endregion
		
		#region Properties
		/// <summary>
		/// Schaltet die Fortschrittsdaten ein bzw. aus.
		/// Nach Aktivierung wird die erste Meldung sofort ausgegeben, bevor
		/// der Timer startet. 
		/// </summary>
		public bool NotificationEnabled
		{
			get { return _runProgress; }
			set
			{
				if (value != _runProgress)
				{
					// Enabling writes one output at once and starts the timer. Disabling stops it.
					_runProgress = value;
					
					if (_runProgress)
					{
						StartTimerControlledOutput();
					}
					else
					{
						StopTimerControlledOutput();
					}
				}
			}
		}

		/// <summary>
		/// Methode gibt an, ob der Fortschritt abgebrochen werden soll.
		/// </summary>
		public bool Abort { get; set; }

		/// <summary>
		/// Methode gibt an, ob alle aufgetretenen Informationen ausgegeben werden sollen.
		/// </summary>
		public bool ForceOutput { get; set; }

		/// <summary>
		/// Methode gibt die Auflösung des Fortschritts-Faktors an.
		/// Je geringer der Wert, desto genauer die Darstellung.
		/// </summary>
		public int PrecisionOfValue { get; set; }

		/// <summary>
		/// Methode, um Fortschritt zu erzwingen.
		/// </summary>
		public void ForceRefresh()
		{
		}
		#endregion

		/// <summary>
		/// Das Event, das die Console-Nachrichten verteilt.
		/// Subscriber fügen ihre Handler mit dem += Operator hinzu.
		/// </summary>
		public event ProgressInfoHandler GetProgressInfo;

		public TimedProgressAdapter() 
		{
			ForceOutput = false;
			// Milliseconds. It is read only when the timer is created.
			RefreshInterval = 1000.0;			
		}

		/// <summary>
		/// Methode startet die Fortschrittsanzeige.
		/// Aktivierung eines Timers, um in regelmäßigen Zeitabständen den Fortschritt der
		/// Berechnung auszulesen.
		/// </summary>
		private void StartTimerControlledOutput()
		{
			ProgressInfo info = new ProgressInfo();

			// Solange noch niemand zugehört hat, nichts tun
			if (GetProgressInfo != null && GetProgressInfo(info))
			{
				// Den Start in jedem Fall auch ohne Timer ausgeben
				DoProgressOutput(info);
			}

			if (_timer == null)
			{
				_timer = new System.Timers.Timer(RefreshInterval);
				// Exceptions from a poll are discarded so the timer keeps firing.
				_timer.Elapsed += (sender, e) => { 
					try { 
						DoTimerControlledOutput(); 
					} 
					catch 
					{
					} 
				};
				_timer.Start();
			}		
		}

		/// <summary>
		/// Methode stoppt die Fortschrittsanzeige.
		/// Deaktivierung des Timers.
		/// </summary>
		private void StopTimerControlledOutput()
		{
			if (_timer != null)
			{
				_timer.Stop();
				// Dropping the timer lets the next enable create a new one with the current
				// RefreshInterval.
				_timer = null;
			}
		}

		/// <summary>
		/// Methode, in der eigentlichen Fortschritts-Daten übermittelt werden,
		/// d.h. in diesem Methode wird die eigentliche Ausgabe getriggert.
		/// </summary>
		private void DoTimerControlledOutput()
		{
			// außerhalb des try-Blocks, damit man aus dem Handler eine Exception 
			// werfen und diese innerhalb des Handlers fangen kann
			// The handler is read once, so a subscriber leaving meanwhile cannot make it null.
			ProgressInfoHandler getProgressInfo = GetProgressInfo;
			if (getProgressInfo != null)
			{
				// With several handlers, all fill the same info, and only the last handler's
				// return value decides whether polling continues.
				ProgressInfo info = new ProgressInfo();

				// Solange noch niemand zugehört hat, nichts tun
				if (!getProgressInfo(info))
				{
					StopTimerControlledOutput();
					return;
				}

				DoProgressOutput(info);

				// A value at or above 1.0 ends polling after this output.
				if (Abort || (info.Value >= 1.0))
				{
					StopTimerControlledOutput();
				}
			}
		}

		protected abstract void DoProgressOutput(ProgressInfo info);
	}
	
	/// <summary>
	/// Konkrete Adapter-Klasse für die fileorientierte IPC-Kommunikation.
	/// </summary>
	public class ProgressFile : TimedProgressAdapter
	{
		#region Variablen
		/// <summary>
		/// Flag, das signalisiert, dass gerade in die 
		/// Datei geschrieben wird.
		/// </summary>
		private bool _isWriting = false;
		/// <summary>
		/// Last text written. An identical message is skipped unless ForceOutput is set.
		/// </summary>
		private string _oldMessage = string.Empty;
		/// <summary>
		/// Dateiname der Fortschritts-Datei
		/// </summary>
		readonly private string _progressFile = string.Empty;
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="progressFile"></param>
		public ProgressFile(string progressFile)
		{
			// Speicherung des Fortschritt-Dateinamens
			_progressFile = progressFile;
		}

		/// <summary>
		/// Methode schreibt den aktuellen Fortschritt in eine ASCII-Datei.
		/// Eingerichtet, um einen CPC-Client über den Fortschritt zu informieren.
		/// </summary>
		/// <param name="info">Fortschrittsinfo.</param>
		protected override void DoProgressOutput(ProgressInfo info)
		{
			// At exactly 1.0 this waits for a running write to finish, so the final message is not
			// dropped by the busy check below.
			if (info.Value == 1.0)
			{
				// Warten bis Semaphorvariable freigegeben wurde 
				while (_isWriting) ;
			}
			
			try 
			{
				// Zahlen-Genauigkeit
				string format = "F" + PrecisionOfValue;
				// Werte berechnen
				string valueMessage = (info.Value * 100).ToString(format);
				// Fortschrittsanzeige
				string completeMessage = info.Message + " " + valueMessage + "%";
				// A message arriving while another write runs is dropped, not queued. Example:
				// Value 0.4567 with PrecisionOfValue 1 gives "45.7%" after the message text, with
				// the decimal separator of the current culture.
				if (!_isWriting && ((_oldMessage != completeMessage) || ForceOutput))				
				{
					_isWriting = true;

					// FileMode.Create truncates, so the file holds only the latest line, written
					// as UTF-16.
					using (var file = new System.IO.FileStream(_progressFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
					using (var stream = new System.IO.StreamWriter(file, Encoding.Unicode))
					{
						stream.WriteLine(completeMessage);
						stream.Flush();
					}
					_oldMessage = completeMessage;	
					_isWriting = false;
				}
			}
			catch (Exception)
			{
				// Any failure is discarded. The flag is reset so later writes can run, and
				// _oldMessage is kept so the same text is retried.
				_isWriting = false;
			}
		}
	}
}
