using System;
using System.IO;

namespace Devart.AdoNetWrapper
{
	/// <summary>
	/// High-level interface to tracing facility.
	/// Supports log file.
	/// </summary>
	internal static class Trace
	{
		private static readonly object syncObj = new object();

    private static string logFileName = null;
		
		public static object SyncObj { get { return syncObj; } }

    /// <summary>
    /// Accesses to the log file. If null, no log file is used.
    /// </summary>
    public static string LogFileName 
    { 
      get 
      { 
        return logFileName;
      } 
      set 
      {
        logFileName = value; 
      }
    }

    /// <summary>
    /// Indicates whether tracing is disabled.
    /// </summary>
    public static bool Disabled { get { return (string.IsNullOrEmpty(logFileName)); } }

    /// <summary>
		/// Returns a duration represented as a string.
		/// </summary>
		/// <param name="duration">Time span to convert to a string.</param>
		/// <returns>Duration.</returns>
		public static string GetDuration(TimeSpan duration)
		{
		  // Only minutes, seconds and milliseconds are summed. For example, 1 min 2 s 345 ms gives
		  // 62.345.
		  double seconds = duration.Minutes * 60 + duration.Seconds + duration.Milliseconds/1000.0;
			string s = seconds.ToString("0.000");
			// Cultures that format with a comma would give "62,345", so the separator is forced to
			// a dot.
			return s.Replace(',', '.');
		}
		
		public static void WriteLog(string value)
		{
      WriteLog(new string[] { value });
		}

    /// <summary>
    /// Does nothing when no log file is set. Each value becomes one line prefixed with "  ADO.NET:
    /// ".
    /// </summary>
    public static void WriteLog(params string[] values)
    {
      if (string.IsNullOrEmpty(logFileName))
        return;
      try
      {
        StreamWriter sw;
        if (!File.Exists(logFileName))
          sw = File.CreateText(logFileName);
        else
          sw = File.AppendText(logFileName);
        try
        {
          for (int i = 0; i < values.Length; i++)
            sw.WriteLine("  ADO.NET: " + values[i]);
          sw.Flush();
        }
        finally
        {
          sw.Close();
        }
      }
      catch
      {
        // Ignore
      }
    }
	}
}
