using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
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

    /// <summary>Sets (or, with null, removes) an appSetting of the test config, in the configuration that Mono's ConfigurationManager holds, until disposed.</summary>
    public sealed class Ajuste : IDisposable
    {
        readonly string clave, anterior;
        public Ajuste(string clave, string valor) { this.clave = clave; anterior = ConfigurationManager.AppSettings[clave]; Poner(valor); }
        void Poner(string valor)
        {
            object sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var config = (Configuration)sistema.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sistema);
            config.AppSettings.Settings.Remove(clave);
            if (valor != null)
                config.AppSettings.Settings.Add(clave, valor);
        }
        public void Dispose() { Poner(anterior); }
    }

    public static class Entorno
    {
        /// <summary>The folder that the test command lays out for the stand-ins (see tests/run.sh).</summary>
        public static string Run => Environment.GetEnvironmentVariable("SRO_RUN") ?? "";
    }
}
