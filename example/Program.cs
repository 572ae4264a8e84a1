/*
 * Runs a command-line demo: the first argument is a format string and the rest are its arguments,
 * passed to each CTraceLog method in turn. The CC calls report to a CConsoleEventLog, and the
 * others go to System.Diagnostics trace listeners, so both routes print to the console.
 */
using System;
using System.Diagnostics;

namespace LANTAVIA.Libraries.EventLog.Example
{
	// A caller's own event log: writes each message to the console.
	public class CConsoleEventLog : IEventLog
	{
		public void Report(CEventMessage eventMsg)
		{
			Console.WriteLine("{0} {1}: {2}", eventMsg.Level, eventMsg.EventId, eventMsg.Text);
		}
	}

	public static class CProgram
	{
		public static void Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("Usage: Example <format> [args...]");
				return;
			}
			IEventLog eventLog = new CConsoleEventLog();
			Trace.Listeners.Add(new ConsoleTraceListener());
			string format = args[0];
			// Slicing gives a string[] that array covariance lets stand as object[]; with a single
			// argument it is empty.
			object[] formatArgs = args[1..];
			try
			{
				CTraceLog.TraceCC(eventLog, format, formatArgs);
				CTraceLog.TraceDebugCC(eventLog, format, formatArgs);
				CTraceLog.TraceWarningCC(eventLog, format, formatArgs);
				CTraceLog.TraceErrorCC(eventLog, format, formatArgs);
				CTraceLog.Trace(format, formatArgs);
				CTraceLog.TraceWarning(format, formatArgs);
				CTraceLog.TraceError(format, formatArgs);
			}
			catch (FormatException ex)
			{
				CTraceLog.TraceErrorExceptionCC(eventLog, ex);
				CTraceLog.TraceErrorException(ex);
			}
		}
	}
}
