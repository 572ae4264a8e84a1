/*
 * Static helpers turn a format string with arguments, or an exception, into message text and send
 * it either to a caller-supplied IEventLog, wrapped in a CEventMessage with a severity level, or
 * to System.Diagnostics.Trace. The CC variants do nothing when the log is null, while the others
 * write to Trace directly. CEventMessage.Printf formats only when an argument array is given, so a
 * null array passes the text through verbatim.
 */
using System;
namespace LANTAVIA.Libraries.EventLog
{

	public class CTraceLog
	{
		private const int cMsgInfo = 1;
		private const int cMsgDebug = 2;
		private const int cMsgWarning = 3;
		private const int cMsgError = 4;
		private const int cMsgCritical = 5;

		private static readonly CTraceLog m_TraceLog = new CTraceLog();

		/// <summary>
		/// Builds a one-string summary of an exception for both exception-tracing paths.
		/// </summary>
		private static string ExceptionDescription(Exception ex, string additionalMsg)
		{
			string exFunction = ex.StackTrace; 
			if(exFunction != null)
			{
				// Splitting on each "at " and keeping the last piece keeps only the final stack
				// frame, e.g. "   at A.F()\n   at B.G()" yields "B.G()".
				exFunction = exFunction. Replace("at ", "§");
				string[] exchunk = exFunction.Split('§');
				exFunction = exchunk[exchunk.Length-1];
			}
			else
				exFunction=string.Empty;

			string exMsg = "Source: {0}.\n ExceptionType: {1}.\n TargetSite: {2}.\n Function: {3}{4}.";
			// An empty extra message appends nothing, so the summary then ends right after the
			// function text.
			if( additionalMsg != string.Empty)
				additionalMsg = " Message: " +  additionalMsg;

			return string.Format(exMsg, ex.Source, ex.Message, ex.TargetSite, exFunction, additionalMsg ); 
		}
		
		/// <summary>
		/// Reports at info level; a null log is silently ignored.
		/// </summary>
		public static void TraceCC(IEventLog eventLog, string format, params Object[] args)
		{
			if(eventLog != null)
				eventLog.Report( CEventMessage.Printf(EventLogLevel.lgInfo, format, args) );
		}

		/// <summary>
		/// Formatting happens here, so placeholders must match the arguments or string.Format
		/// throws.
		/// </summary>
		public static void Trace(string format, params Object[] args)
		{
			System.Diagnostics.Trace.TraceInformation(string.Format(format, args));
		}
		
		public  static void TraceDebugCC(IEventLog eventLog, string format, params Object[] args)
		{
			if(eventLog != null)
				eventLog.Report( CEventMessage.Printf(EventLogLevel.lgDebug, format, args) );
		}
		
		public static void TraceWarningCC(IEventLog eventLog, string format, params Object[] args)
		{
			if(eventLog != null)
				eventLog.Report( CEventMessage.Printf(EventLogLevel.lgWarning, format, args) );
		}


		public static void TraceWarning(string format, params Object[] args)
		{
			System.Diagnostics.Trace.TraceWarning(string.Format(format, args));
		}

		public static void TraceErrorCC(IEventLog eventLog, string format, params Object[] args)
		{
			if(eventLog != null)
				eventLog.Report( CEventMessage.Printf(EventLogLevel.lgError, format, args) );
		}


		public static void TraceError(string format, params Object[] args)
		{
			System.Diagnostics.Trace.TraceError(string.Format(format, args));
		}
		
		public static void TraceErrorExceptionCC(IEventLog eventLog, Exception ex)
		{
			if(eventLog != null)
				eventLog.Report( CEventMessage.Printf(EventLogLevel.lgError, ExceptionDescription(ex,string.Empty), null) );
		}


		public static void TraceErrorException(Exception ex)
		{
			System.Diagnostics.Trace.TraceError(ExceptionDescription(ex, string.Empty));
		}
		
	}

	public class CEventMessage
	{	
		private EventLogLevel m_Level;
		private int m_EventId;
		private string m_Text=string.Empty;

		private CEventMessage(){}

		public CEventMessage(EventLogLevel level, string text)
		{
			m_Level = level;
			m_Text = text;
		}
		/// <summary>
		/// Without this constructor EventId stays 0.
		/// </summary>
		public CEventMessage(EventLogLevel level, string text, int id):this(level,text)
		{
			m_EventId = id;
		}

		public EventLogLevel Level
		{
			get { return m_Level ; }
		}

		public string Text
		{
			get { return m_Text ; }
		}

		public int EventId
		{
			get { return m_EventId ; }
		}

		public static CEventMessage Printf(EventLogLevel level, int eventId,  string format, params Object[] args)
		{
			// A null argument array skips formatting, so the format is used as plain text.
			string  text =  args == null ? format : string.Format(format, args);
			return new CEventMessage(level, text, eventId);
		}


		public static CEventMessage Printf(EventLogLevel level, string format, params Object[] args)
		{	
			string  text =  args == null ? format : string.Format(format, args);
			return new CEventMessage(level, text);
		}
	}
        #region enum_EventLogLevel
	/// <summary>
	/// Values follow declaration order, lgNone being 0 and lgDebug 6, so numeric order places debug
	/// above emergency.
	/// </summary>
	public enum EventLogLevel
	{
            lgNone,			// do not use ( for NULL object )
            lgInfo,			// information
            lgWarning,		// warning condition
            lgError,		// error condition
            lgCritical,		// critical condition
            lgEmerg,		// emergency, system is unusable
            lgDebug,		// debug message
            lgConsole		// console
	}
	#endregion

	/// <summary>
	/// Implementations receive text that is already formatted, along with its level and event id.
	/// </summary>
	public interface IEventLog
	{
		void Report(CEventMessage eventMsg);
	}
}
