// Stand-in for the Enterprise Library Exception Handling block (not served by any registry here):
// each handled exception is written through System.Diagnostics.Trace under its policy name.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        public static void HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.WriteLine(TraceEventType.Error + ": " + exceptionToHandle, policyName);
        }
    }
}
