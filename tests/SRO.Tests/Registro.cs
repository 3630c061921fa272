using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SRO.Tests
{
    /// <summary>Collects what the code writes through System.Diagnostics.Trace while it is in use.</summary>
    public sealed class Registro : TraceListener
    {
        public readonly List<string> Lineas = new List<string>();
        string parcial = "";

        public Registro() { Trace.Listeners.Add(this); }
        public override void Write(string message) { parcial += message; }
        public override void WriteLine(string message) { Lineas.Add(parcial + message); parcial = ""; }
        protected override void Dispose(bool disposing) { Trace.Listeners.Remove(this); base.Dispose(disposing); }
    }

    public static class Entorno
    {
        /// <summary>The folder that the test command lays out for the stand-ins (see tests/run.sh).</summary>
        public static string Run => Environment.GetEnvironmentVariable("SRO_RUN") ?? "";
    }
}
