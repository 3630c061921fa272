// Stand-in for the Enterprise Library Logging block (not served by any registry here): each entry
// is written through System.Diagnostics.Trace, so the program's config decides where it goes.
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Message { get; set; }
        public TraceEventType Severity { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();
    }

    public static class Logger
    {
        public static void Write(LogEntry log)
        {
            Trace.WriteLine(log.Severity + ": " + log.Message, string.Join(",", log.Categories));
        }
    }
}
