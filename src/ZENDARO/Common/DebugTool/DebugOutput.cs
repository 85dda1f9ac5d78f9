/*
 * Routes debug messages through five swappable delegates that stay no-ops until Monitoring is
 * switched on. When on, each delegate checks whether the category has an entry in
 * ActiveCategories, builds the text into the shared _message and _category fields and returns
 * true. The public method then passes those two fields to Debug.WriteLine, so filling them and
 * reading them must happen in that order within one call. LogStart and LogStop time work per
 * category with the Stopwatch stored for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZENDARO.Common.DebugTool
{
	public static class DebugOutput
	{
		/// <summary>
		/// When monitoring is switched on, a file here larger than 500000 bytes is deleted before
		/// the writer opens it for appending.
		/// </summary>
		private const string LogPath = @"\User\SystemMonitor.txt";
		/// <summary>
		/// Short labels passed as the Debug.WriteLine category. A category active in
		/// ActiveCategories but missing here throws KeyNotFoundException inside the process
		/// methods, which is caught and yields false.
		/// </summary>
		private static readonly Dictionary<CategoryEnum, string> DebugCategories = new Dictionary<CategoryEnum, string>()
		{
			{CategoryEnum.ActionQueue,"Action"}, 
			{CategoryEnum.Execution,"Exec"}, 
			{CategoryEnum.PostProcessing, "PP"},
			{CategoryEnum.RFCal,  "RFCal"},
			{CategoryEnum.System, "System"},
			{CategoryEnum.StateMachine,"SM"},
			{CategoryEnum.View, "View"},
			{CategoryEnum.SCPI, "SCPI"}
		};

			/// <summary>
			/// Having a key here is what enables a category. Its Stopwatch is the one LogStart
			/// restarts and LogStop reads.
			/// </summary>
			public static Dictionary<CategoryEnum, Stopwatch> ActiveCategories = new Dictionary<CategoryEnum, Stopwatch>(8);

		private static bool _monitoring;
		public static StreamWriter Sw;

		/// <summary>
		/// These defaults return false, so every public write call does nothing until Monitoring is
		/// set to true.
		/// </summary>
		private static Func<string, CategoryEnum, bool> _messageProcessDelegate = (t1, t2) => false;
		private static Func<Dictionary<string, string>, CategoryEnum, bool> _messageNameValuesProcessDeleagte = (t1, t2) => false;
		private static Func<string, object, CategoryEnum, bool> _messageNameValueProcessDeleagte = (t1, t2, t3) => false;
		private static Func<string, CategoryEnum, bool> _processStartDelegate = (t1, t2) => false;
		private static Func<string, CategoryEnum, bool> _processStopDelegate = (t1, t2) => false;

		/// <summary>
		/// Filled by the process delegate just before the Debug.WriteLine in the same public call.
		/// </summary>
		private static string _message;
		private static string _category;

		public static void WriteNameValues(Dictionary<string, string> nameValue, CategoryEnum category)
		{
			if (_messageNameValuesProcessDeleagte.Invoke(nameValue, category))
				Debug.WriteLine(_message, _category);
		}

		public static void WriteNameValue(string name, string value, CategoryEnum category)
		{
			if (_messageNameValueProcessDeleagte.Invoke(name, value, category))
				Debug.WriteLine(_message, _category);
		}

		/// <summary>
		/// The value's ToString is used. A null value throws inside processing, which is caught, so
		/// nothing is written.
		/// </summary>
		public static void WriteNameValue(string name, object value, CategoryEnum category)
		{ 
			if (_messageNameValueProcessDeleagte.Invoke(name, value, category))
				Debug.WriteLine(_message, _category);
		}

		public static void WriteLine(string message)
		{
			WriteLine(message, CategoryEnum.System);
		}

		public static void WriteLine(string message, CategoryEnum category)
		{
			if (_messageProcessDelegate.Invoke(message, category))
				Debug.WriteLine(_message, _category);
		}

		/// <summary>
		/// Writes nothing and ignores the result; it only resets and restarts the category's
		/// Stopwatch.
		/// </summary>
		public static void LogStart(string message, CategoryEnum category)
		{
			_processStartDelegate.Invoke(message, category);
		}

		/// <summary>
		/// Reports milliseconds since the last LogStart for the category, for example "Load
		/// Duration = 12; ".
		/// </summary>
		public static void LogStop(string message, CategoryEnum category)
		{
			if (_processStopDelegate.Invoke(message, category))
				Debug.WriteLine(_message, _category);
		}

		public static void CloseWriter()
		{
			if (Sw != null) Sw.Close();
		}

		#region Events and Event Handlers

		public static bool Monitoring
		{
			get { return _monitoring; }
			set
			{
				// Setting the current value again returns early, so the file is not reopened or
				// closed twice.
				if (_monitoring == value) return;
				try
				{
					// The flag changes before the file work. If opening the writer throws, the
					// exception is swallowed, Monitoring reads true and the delegates keep their
					// no-op forms.
					_monitoring = value;
					if (_monitoring)
					{
						if (File.Exists(LogPath))
						{
							var fInfo = new FileInfo(LogPath);
							if (fInfo.Length > 500000) fInfo.Delete();
						}

						Sw = new StreamWriter(LogPath, true);

						_messageProcessDelegate = ProcessMessage;
						_messageNameValuesProcessDeleagte = ProcessNameValuesMessage;
						_messageNameValueProcessDeleagte = ProcessNameValueMessage;
						_processStartDelegate = ProcessStartMessage;
						_processStopDelegate = ProcessStopMessage;
					}
					else
					{
						// Closes the writer; the delegates are then set back to no-ops returning
						// false.
						if (Sw != null) Sw.Close();
						_messageProcessDelegate = (t1, t2) => false;
						_messageNameValueProcessDeleagte = (t1, t2, t3) => false;
						_messageNameValuesProcessDeleagte = (t1, t2) => false;
						_processStartDelegate = (t1, t2) => false;
						_processStopDelegate = (t1, t2) => false;
					}

				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region Helper Methods
		/// <summary>
		/// For example ("Gain", "3") gives "Gain = 3; ", so repeated pairs join into one line.
		/// </summary>
		private static string FormatNameValueString(string name, string value)
		{
			return name + " = " + value + "; ";
		}
		#endregion

		#region Debug handler methods
		private static void WriteToFile(string text, string catergory)
		{
			try
			{
				// Each line is the local time, a tab, the label, a tab and the text, flushed at
				// once. Any failure, such as a null or closed writer, is swallowed.
				Sw.WriteLine(DateTime.Now.ToLocalTime() + "\t" + catergory + "\t" + text);
				Sw.Flush();
			}
			catch (Exception)
			{
			}
		}

		private static bool ProcessMessage(string text, CategoryEnum category)
		{
			try
			{
				if (ActiveCategories.ContainsKey(category))
				{
					_message = text;
					_category = DebugCategories[category];
					return true;
				}	
			}
			catch (Exception) { return false; }

			return false;

		}

		private static bool ProcessNameValueMessage(string name, object value, CategoryEnum category)
		{
			try
			{
				if (ActiveCategories.ContainsKey(category))
				{
					_message = FormatNameValueString(name, value.ToString());
					_category = DebugCategories[category];
					return true;
				}
			}
			catch (Exception) { return false; }

			return false;

		}

		private static bool ProcessNameValuesMessage(Dictionary<string, string> nameValues, CategoryEnum category)
		{
			try
			{
				if (ActiveCategories.ContainsKey(category))
				{
					string nameValue = String.Empty;
					// Pairs join in the dictionary's enumeration order. An empty dictionary still
					// returns true, with an empty message.
					foreach (var valuePair in nameValues)
					{
						nameValue += FormatNameValueString(valuePair.Key, valuePair.Value);
					}

					_message = nameValue;
					_category = DebugCategories[category];
					return true;
				}
			}
			catch (Exception) { return false; }

			return false;

		}

		private static bool ProcessStartMessage(string message, CategoryEnum category)
		{
			try
			{
				if (ActiveCategories.ContainsKey(category))
				{
					// Reset before Start, so the elapsed time counts only from this call.
					Stopwatch s = ActiveCategories[category];
					s.Reset();
					s.Start();

					return true;
				}
			}
			catch (Exception) { return false; }

			return false;

		}

		private static bool ProcessStopMessage(string message, CategoryEnum category)
		{
			try
			{
				if (ActiveCategories.ContainsKey(category))
				{
					Stopwatch s = ActiveCategories[category];
					s.Stop();

					_message = FormatNameValueString(message + " Duration", s.ElapsedMilliseconds.ToString());
					_category = DebugCategories[category];
					return true;
				}
			}
			catch (Exception) { return false; }

			return false;

		}
		#endregion

	}
}
