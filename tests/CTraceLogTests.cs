/*
 * Tests CTraceLog and CEventMessage with xUnit. The test class is itself the IEventLog, so the CC
 * methods get this and their reports collect in m_Messages, which starts empty in each test
 * because xUnit builds a new instance per test. Output of the non-CC methods is captured by
 * Listened, and the last test compares a reported text with what the listener received.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace LANTAVIA.Libraries.EventLog.Tests
{
	public class CTraceLogTests : IEventLog
	{
		private readonly List<CEventMessage> m_Messages = new List<CEventMessage>();

		void IEventLog.Report(CEventMessage eventMsg)
		{
			m_Messages.Add(eventMsg);
		}

		private static string Listened(Action trace)
		{
			StringWriter writer = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(writer);
			System.Diagnostics.Trace.Listeners.Add(listener);
			try
			{
				trace();
			}
			finally
			{
				// Removing the listener in finally keeps it off the global Trace.Listeners list,
				// so it catches no later output even when the action throws.
				System.Diagnostics.Trace.Listeners.Remove(listener);
			}
			return writer.ToString();
		}

		[Fact]
		public void CCMethodsReportTheFormattedTextAtTheirLevel()
		{
			CTraceLog.TraceCC(this, "Disk {0} is {1}% full", "C", 93);
			CTraceLog.TraceDebugCC(this, "Disk {0} is {1}% full", "C", 93);
			CTraceLog.TraceWarningCC(this, "Disk {0} is {1}% full", "C", 93);
			CTraceLog.TraceErrorCC(this, "Disk {0} is {1}% full", "C", 93);

			Assert.Equal(new[] { EventLogLevel.lgInfo, EventLogLevel.lgDebug, EventLogLevel.lgWarning, EventLogLevel.lgError }, m_Messages.Select(m => m.Level));
			Assert.All(m_Messages, m => Assert.Equal("Disk C is 93% full", m.Text));
		}

		[Fact]
		public void TraceErrorExceptionCCReportsTheCaughtException()
		{
			Exception caught = null;
			try
			{
				// Parsing "{x}" as an int throws a real FormatException, so the exception has a
				// stack trace and its Function names this test method.
				int.Parse("{x}");
			}
			catch (FormatException ex)
			{
				caught = ex;
				CTraceLog.TraceErrorExceptionCC(this, ex);
			}

			CEventMessage message = Assert.Single(m_Messages);
			Assert.Equal(EventLogLevel.lgError, message.Level);
			Assert.Contains("Source: " + caught.Source + ".", message.Text);
			Assert.Contains(caught.Message, message.Text);
			Assert.Contains("Function: " + GetType().FullName + "." + nameof(TraceErrorExceptionCCReportsTheCaughtException) + "(", message.Text);
		}

		[Fact]
		public void NullLogIsIgnored()
		{
			CTraceLog.TraceCC(null, "{0}", 1);
			CTraceLog.TraceDebugCC(null, "{0}", 1);
			CTraceLog.TraceWarningCC(null, "{0}", 1);
			CTraceLog.TraceErrorCC(null, "{0}", 1);
			CTraceLog.TraceErrorExceptionCC(null, new Exception());
		}

		[Fact]
		public void ExceptionNeverThrownHasAnEmptyFunction()
		{
			CTraceLog.TraceErrorExceptionCC(this, new Exception("Lost"));

			// An exception that is created but never thrown has no stack, so the expected text
			// ends with empty TargetSite and Function fields.
			Assert.EndsWith("ExceptionType: Lost.\n TargetSite: .\n Function: .", Assert.Single(m_Messages).Text);
		}

		[Fact]
		public void PrintfKeepsTheEventIdAndTakesArgsNullAsVerbatim()
		{
			CEventMessage withId = CEventMessage.Printf(EventLogLevel.lgWarning, 7, "Disk {0}", "C");
			// A null literal binds to the params array itself, not as one null element, so this is
			// the null-args case and "{0}" stays as written.
			CEventMessage verbatim = CEventMessage.Printf(EventLogLevel.lgInfo, "100% {0}", null);

			Assert.Equal(EventLogLevel.lgWarning, withId.Level);
			Assert.Equal(7, withId.EventId);
			Assert.Equal("Disk C", withId.Text);
			Assert.Equal("100% {0}", verbatim.Text);
		}

		[Fact]
		public void TraceMethodsWriteTheFormattedTextToTheListeners()
		{
			string written = Listened(() =>
			{
				// The argument "{C}" contains braces; finding it unchanged in the output shows
				// that arguments are inserted and not formatted again.
				CTraceLog.Trace("Disk {0} is {1}% full", "{C}", 93);
				CTraceLog.TraceWarning("Disk {0} is {1}% full", "{C}", 93);
				CTraceLog.TraceError("Disk {0} is {1}% full", "{C}", 93);
			});

			Assert.Contains("Information: 0 : Disk {C} is 93% full", written);
			Assert.Contains("Warning: 0 : Disk {C} is 93% full", written);
			Assert.Contains("Error: 0 : Disk {C} is 93% full", written);
		}

		[Fact]
		public void TraceErrorExceptionWritesTheDescriptionToTheListeners()
		{
			Exception ex = new FormatException("Bad {x}");
			CTraceLog.TraceErrorExceptionCC(this, ex);

			string written = Listened(() => CTraceLog.TraceErrorException(ex));

			Assert.Contains("Error: 0 : " + Assert.Single(m_Messages).Text, written);
		}
	}
}
