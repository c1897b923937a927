#if !mobile
//!!! Note
//Cannot set start time to record, the start time is the first record time.
namespace CALBETO.Visual.Components.Util.Diagnostics
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Timers;

	//class for output debugging files
	public class TimeRecorder
	{
		static string _autoGroupName = "AutoGroupName";
		static string _selectionChangedName = "<SelectionChanged>";
		static int _autoGroupNum = 0;
		public static string SubFolderName = "SubFolder";
		public static string OutputParentFolder = Path.Combine(".", "TimeRecords");

		static string _outputFilePath = string.Empty;

		static Dictionary<string, List<KeyValuePair<string, DateTime>>> _timeListDict
								= new Dictionary<string, List<KeyValuePair<string, DateTime>>>();

		static List<List<KeyValuePair<string, DateTime>>> _autoTimeList
								= new List<List<KeyValuePair<string, DateTime>>>();
		static List<KeyValuePair<string, DateTime>> _selectionChangedTimes = null;

		public void ExampleCode()
		{
			//Initialize all records
			InitializeAll();

			//clear files
			ClearLogFile();

			//set file path when geting output file name
			OutputParentFolder = Path.Combine(".", "TimeRecords");
			SubFolderName = "TestSubFolder";

			//set print time for auto print
			SetAutoPrintInterval(60000);

			//enable auto print
			EnableAutoPrintAllTimes(true);



			//Example

			List<string> filesList1 = new List<string>();
			filesList1.Add("001");
			filesList1.Add("002");
			filesList1.Add("ABC1");

			List<string> filesList2 = new List<string>();
			filesList2.Add("003");
			filesList2.Add("ABC2");
			filesList2.Add("004");

			RecordTime("Search List 1", "Search Start");

			for (int i = 0; i < filesList1.Count; i++)
			{
				RecordTime("Search List 1", "Check record [" + i + "]");

				if (filesList1[i].StartsWith("ABC"))
				{
					RecordTime("Times of string found", "Find String: " + filesList1[i]);
				}
			}

			RecordTime("Search List 1", "Search END");


			RecordTime("Search List 2", "Search Start");

			for (int i = 0; i < filesList2.Count; i++)
			{
				RecordTime("Search List 2", "Check record [" + i + "]");

				if (filesList2[i].StartsWith("ABC"))
				{
					RecordTime("Times of string found", "Find String: " + filesList2[i]);
				}
			}

			RecordTime("Search List 2", "Search END");


			//print time
			PrintTimesAll();

			//disable auto print
			EnableAutoPrintAllTimes(false);

			//Initialize all records
			InitializeAll();
		}

		static string GetOutputFolder()
		{
			return Path.Combine(OutputParentFolder, SubFolderName);
		}


		string _localGroupName = string.Empty;

		/// <summary>
		/// This constructor will generate a group name and initialize it
		/// until destruct, else use RecordTime(groupName, timeName) and PrintTimes(groupName, output)
		/// </summary>
		public TimeRecorder()
		{
			DateTime localTime = DateTime.Now;
			_localGroupName = "(TimeRecord:" + localTime.ToString("yyyy-MM-dd-HH-mm-ss") + "-Millisecond:" + localTime.Millisecond + ")";
			Initialize(_localGroupName);
		}

		public TimeRecorder(string name)
		{
			DateTime localTime = DateTime.Now;
			_localGroupName = "(TimeRecord[" + name + "]:" + localTime.ToString("yyyy-MM-dd-HH-mm-ss") + "-Millisecond:" + localTime.Millisecond + ")";
			Initialize(_localGroupName);
		}


		public void RecordTime(string timeName)
		{
			RecordTime(_localGroupName, timeName);
		}
		

		public static void StartRecording(string outputParentFolder, string outputSubFolder, int printInterval, bool enableAutoPrint)
		{
			//Initialize all records
			InitializeAll();

			//clear files
			ClearLogFile();

			//set file path when geting output file name
			OutputParentFolder = outputParentFolder;
			SubFolderName = outputSubFolder;

			//set print time for auto print
			SetAutoPrintInterval(printInterval);

			//enable auto print
			EnableAutoPrintAllTimes(enableAutoPrint);
		}

		public static void EndRecording()
		{
			//print time
			PrintTimesAll();

			//disable auto print
			EnableAutoPrintAllTimes(false);

			//Initialize all records
			InitializeAll();
		}

		public static void NewAutoTimeGroup()
		{
			_autoGroupNum++;
			string groupName = _autoGroupName + _autoGroupNum;

			while (_timeListDict.ContainsKey(groupName))
			{
				_autoGroupNum++;
				groupName = _autoGroupName + _autoGroupNum;//avoid to get the same groupName in different time
			}

			List<KeyValuePair<string, DateTime>> timeList
				= new List<KeyValuePair<string, DateTime>>();
			_autoTimeList.Add(timeList);
			_timeListDict.Add(groupName, timeList);

		}

		public static void ClearLastGroupOfAutoTimeList()
		{
			if (_autoTimeList.Count == 0)
			{
				return;
			}
			_autoTimeList.Last().Clear();
		}

		//TimeLine:
		//SelectionChanged
		//      |    |
		//SelectionChanged Start
		//SelectionChanged End
		public static void RecordSelectionChangedTime()
		{
			if (_selectionChangedTimes == null)
			{
				_selectionChangedTimes = new List<KeyValuePair<string, DateTime>>();
				_timeListDict.Add(_selectionChangedName, _selectionChangedTimes);

				DateTime time = DateTime.Now;
				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed Start", time));
				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed End", time));
			}
			else
			{
				DateTime time1 = DateTime.Now;
				DateTime time2 = _selectionChangedTimes.Last().Value;

				TimeSpan timeSpan = time1 - time2;

				if (timeSpan.TotalSeconds >= 1)
				{
					_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
						"Selection Changed Start", time1));
					_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
						"Selection Changed End", time1));
				}
				else
				{
					_selectionChangedTimes[_selectionChangedTimes.Count - 1] = new KeyValuePair<string, DateTime>(
						"Selection Changed End", time1);
				}
			}
		}

		//TimeLine:
		//SelectionChanged
		//      |    |
		//SelectionChanged Start  //here!!!
		//SelectionChanged End
		public static void RecordSelectionChangedStartTime()
		{

			if (_selectionChangedTimes == null)
			{
				_selectionChangedTimes = new List<KeyValuePair<string, DateTime>>();
				_timeListDict.Add(_selectionChangedName, _selectionChangedTimes);

				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed Start", DateTime.Now));
			}
			else
			{
				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed Start", DateTime.Now));
			}
		}

		//TimeLine:
		//SelectionChanged
		//      |    |
		//SelectionChanged Start
		//SelectionChanged End	//here!!!
		public static void RecordSelectionChangedEndTime()
		{
			if (_selectionChangedTimes == null)
			{
				_selectionChangedTimes = new List<KeyValuePair<string, DateTime>>();
				_timeListDict.Add(_selectionChangedName, _selectionChangedTimes);

				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed End", DateTime.Now));
			}
			else
			{
				_selectionChangedTimes.Add(new KeyValuePair<string, DateTime>(
					"Selection Changed End", DateTime.Now));
			}
		}

		public static void RecordTimeToNewAutoGroup(string timeName)
		{
			if (_autoTimeList.Count == 0)
			{
				NewAutoTimeGroup();
			}
			_autoTimeList.Last().Add(new KeyValuePair<string, DateTime>(timeName, DateTime.Now));
		}

		public static void RecordTime(string groupName, string timeName)
		{
			if (!_timeListDict.ContainsKey(groupName))
			{
				_timeListDict.Add(groupName, new List<KeyValuePair<string, DateTime>>());
			}
			_timeListDict[groupName].Add(new KeyValuePair<string, DateTime>(timeName, DateTime.Now));
		}

		public static void RecordTime(string groupName, string timeName, bool createNewRecord)
		{
			if (!_timeListDict.ContainsKey(groupName))
			{
				_timeListDict.Add(groupName, new List<KeyValuePair<string, DateTime>>());
			}

			//same name and do not create new record
			if (!createNewRecord && _timeListDict[groupName].Count > 0)
			{
				if (_timeListDict[groupName].Last().Key == timeName)
				{
					return;
				}
			}

			_timeListDict[groupName].Add(new KeyValuePair<string, DateTime>(timeName, DateTime.Now));

		}

		public static void PrintTimesAll()
		{
			_outputFilePath = Path.Combine(GetOutputFolder(),
				"TimeResult-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt");

			CreateOutputPath(_outputFilePath);
			foreach (KeyValuePair<string, List<KeyValuePair<string, DateTime>>> record in _timeListDict)
			{
				PrintTimes(record.Key, _outputFilePath);
			}
		}

		public static void PrintTimesAllInTicks()
		{
			_outputFilePath = Path.Combine(GetOutputFolder(),
				"TimeResult-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt");

			CreateOutputPath(_outputFilePath);
			foreach (KeyValuePair<string, List<KeyValuePair<string, DateTime>>> record in _timeListDict)
			{
				PrintTimesInTicks(record.Key, _outputFilePath);
			}
		}

		static void CreateOutputPath(string output)
		{
			if (!File.Exists(output))
			{
				string path = Path.GetDirectoryName(output);
				CreateFolder(path);
				File.Create(output).Close();
			}
		}

		static void CreateFolder(string folder)
		{
			string parent = Path.GetDirectoryName(folder);
			// A relative folder's first part has an empty parent, which needs no creating.
			if (!String.IsNullOrEmpty(parent) && !Directory.Exists(parent))
			{
				CreateFolder(parent);
			}
			Directory.CreateDirectory(folder);
		}

		

		static Timer _autoPrintTimer = null;
		static int _intervalInMillisecond = 5000;

		public static Timer AutoPrintTimer
		{
			get
			{
				if (_autoPrintTimer == null)
				{
					CreateAutoPrintTimer();
				}
				return _autoPrintTimer;
			}
			
		}

		static void CreateAutoPrintTimer()
		{
			if (_autoPrintTimer == null)
			{
				//Cannot use System.Windows.Forms.Timer in VS add-in
				_autoPrintTimer = new Timer();
				_autoPrintTimer.Interval = _intervalInMillisecond;
				_autoPrintTimer.AutoReset = true;
				_autoPrintTimer.Elapsed += AutoPrintTimer_Elapsed;
			}			
		}

		public static void SetAutoPrintInterval(int intervalInMillisecond)
		{
			if (intervalInMillisecond >= 500)
			{
				_intervalInMillisecond = intervalInMillisecond;
				AutoPrintTimer.Interval = intervalInMillisecond;
			}
		}

		public static int GetAutoPrintInterval()
		{
			return _intervalInMillisecond;
		}

		public static void EnableAutoPrintAllTimes(bool enable)
		{
			if (enable)
			{
				AutoPrintTimer.Start();
			}
			else
			{
				AutoPrintTimer.Stop();
			}
		}

		
		static void AutoPrintTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (!_autoPrintTimer.Enabled)
			{
				return;
			}

			try
			{
				PrintTimesAll();
			}
			catch	//some exceptions may be found like TimeReocrder in group may be changed by other thread
			{ }
		}

		//Add information from existed file.
		public static void PrintTimes(string groupName, string output)
		{
			StreamWriter sw = null;
			try
			{
				if (_timeListDict[groupName].Count < 1)
				{
					return;
				}

				sw = File.AppendText(output);
				sw.WriteLine();
				sw.WriteLine();
				sw.WriteLine("==>Start New Output: " + groupName);

				DateTime time = _timeListDict[groupName][0].Value;
				sw.WriteLine("Name[" + _timeListDict[groupName][0].Key
								+ "]:\t  " + time.ToString() + "\tMillisecond:" + time.Millisecond);
				TimeSpan total = new TimeSpan(0L);

				for (int i = 1; i < _timeListDict[groupName].Count; i++)
				{
					time = _timeListDict[groupName][i].Value;
					TimeSpan timeSpan = _timeListDict[groupName][i].Value
								- _timeListDict[groupName][i - 1].Value;
					sw.WriteLine("Time Span:\t  " + timeSpan.TotalMilliseconds
								+ "\t          Millisecond(s)");

					sw.WriteLine("Name[" + _timeListDict[groupName][i].Key
								+ "]:\t  " + time.ToString() + "\tMillisecond:" + time.Millisecond);
					total += timeSpan;
				}
				sw.WriteLine("==>Total Time Span: " + total.TotalMilliseconds + "  Millisecond(s)");
				sw.WriteLine("==>End Output");
				sw.Close();
			}
			catch
			{
				// A write that fails midway must not leave the file open.
				if (sw != null) sw.Close();
			}
		}

		//Add information from existed file.
		public static void PrintTimesInTicks(string groupName, string output)
		{
			StreamWriter sw = null;
			try
			{
				if (_timeListDict[groupName].Count < 1)
				{
					return;
				}

				sw = File.AppendText(output);
				sw.WriteLine();
				sw.WriteLine();
				sw.WriteLine("==>Start New Output: " + groupName);

				DateTime time = _timeListDict[groupName][0].Value;
				sw.WriteLine("Name[" + _timeListDict[groupName][0].Key
								+ "]:\t  " + time.ToString() + "\tTick:" + time.Ticks);
				TimeSpan total = new TimeSpan(0L);

				for (int i = 1; i < _timeListDict[groupName].Count; i++)
				{
					time = _timeListDict[groupName][i].Value;
					TimeSpan timeSpan = _timeListDict[groupName][i].Value
								- _timeListDict[groupName][i - 1].Value;
					sw.WriteLine("Time Span:\t  " + timeSpan.Ticks
								+ "\t          Tick(s)");

					sw.WriteLine("Name[" + _timeListDict[groupName][i].Key
								+ "]:\t  " + time.ToString() + "\tTick:" + time.Ticks);
					total += timeSpan;
				}
				sw.WriteLine("==>Total Time Span: " + total.Ticks + "  Tick(s)");
				sw.WriteLine("==>End Output");
				sw.Close();
			}
			catch
			{
				// A write that fails midway must not leave the file open.
				if (sw != null) sw.Close();
			}
		}

		public static void ClearLogFile()
		{
			try
			{
				File.Delete(_outputFilePath);
			}
			catch
			{ }
		}

		//initialize use only
		public static void InitializeAll()
		{
			_timeListDict.Clear();
			_autoTimeList.Clear();
			_selectionChangedTimes = null;
			_autoGroupNum = 0;
			CreateAutoPrintTimer();
		}

		public static void Initialize(string groupName)
		{
			if (!_timeListDict.ContainsKey(groupName))
			{
				_timeListDict.Add(groupName, new List<KeyValuePair<string, DateTime>>());
			}
			else
			{
				_timeListDict[groupName].Clear();
			}
		}
	}
}
#endif
