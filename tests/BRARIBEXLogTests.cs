/*
 * Checks that Reg's tag and text reach a trace listener in the category format that
 * Debug.WriteLine uses.
 */
using System.Diagnostics;
using System.IO;
using BRARIBEX.Debug.Log;
using Xunit;

namespace BRARIBEX.BubbleHint.Tests
{
    public class BRARIBEXLogTests
    {
        [Fact]
        public void RegWritesTagAndTextToTheDebugOutput() {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            // Debug output goes to the Trace.Listeners collection. Debug.WriteLine is only
            // compiled when DEBUG is defined, so this test needs that symbol.
            Trace.Listeners.Add(listener);
            try {
                new BRARIBEXLog("BRARIBEXBubbleHint").Reg("BRARIBEXBubbleHint, Version=1.0.0.0");
            } finally {
                Trace.Listeners.Remove(listener);
            }
            listener.Flush();

            // WriteLine(message, category) writes "category: message", so the tag
            // "BRARIBEXBubbleHint" comes first, followed by ": " and the text. Trim drops the line
            // break.
            Assert.Equal("BRARIBEXBubbleHint: BRARIBEXBubbleHint, Version=1.0.0.0", output.ToString().Trim());
        }
    }
}
