/*
 * End-to-end tests that run SROPreMasivo.exe under Mono in a fresh folder and check the files it
 * leaves there. Carpeta copies the built launcher and one SROMasivo build into a unique folder and
 * adds empty UpdateTemp and UpdateBack folders. Iniciar starts the launcher in that folder, and
 * Log waits for SROMasivo.log and returns its text. The three cases are an installed build equal
 * to the server's, a build that gets replaced, and an update whose temp folder is a file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SRO.Tests
{
    /// <summary>
    /// SROPreMasivo.exe run under Mono on the X display of tests/run.sh, against the stub server,
    /// whose update folder holds SROMasivo 2.0.0.
    /// </summary>
    public class SROPreMasivoTests
    {
        /// <summary>
        /// The solution root is two levels above the run folder, and the launcher's Debug net48
        /// output is found under it.
        /// </summary>
        static string Raiz => Path.GetFullPath(Path.Combine(Entorno.Run, "..", ".."));

        /// <summary>Lays out a run folder with SROPreMasivo and the given SROMasivo build installed.</summary>
        static string Carpeta(string sroMasivo)
        {
            // A new GUID per call keeps each test's files apart.
            string carpeta = Path.Combine(Entorno.Run, "app-" + Guid.NewGuid().ToString("N"));
            // The launcher files are copied first and the SROMasivo build second, overwriting any
            // file with the same name. CreateDirectory returns the existing folder after the first
            // copy.
            foreach (string origen in new[] { Path.Combine(Raiz, "SROPreMasivo", "bin", "Debug", "net48"), Path.Combine(Entorno.Run, sroMasivo) })
                foreach (string archivo in Directory.GetFiles(origen))
                    File.Copy(archivo, Path.Combine(Directory.CreateDirectory(carpeta).FullName, Path.GetFileName(archivo)), true);
            Directory.CreateDirectory(Path.Combine(carpeta, "UpdateTemp"));
            Directory.CreateDirectory(Path.Combine(carpeta, "UpdateBack"));
            return carpeta;
        }

        static Process Iniciar(string carpeta)
        {
            return Process.Start(new ProcessStartInfo("mono", "SROPreMasivo.exe") { WorkingDirectory = carpeta, UseShellExecute = false });
        }

        static string Log(string carpeta)
        {
            string log = Path.Combine(carpeta, "SROMasivo.log");
            // The log is polled up to 50 times, 100 ms apart, which is about five seconds, and an
            // empty string means it never appeared.
            for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        [Fact]
        public void VersionesIguales_OnlyStartsSROMasivo()
        {
            // The "update" folder holds the same build the server offers, so no replacement is
            // expected.
            string carpeta = Carpeta("update");
            byte[] instalado = File.ReadAllBytes(Path.Combine(carpeta, "SROMasivo.exe"));
            // A comment among SROMasivo's settings is passed over when the proxy data is read.
            string config = Path.Combine(carpeta, "SROMasivo.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("<appSettings>", "<appSettings><!-- proxy -->"));
            using (Process p = Iniciar(carpeta))
                Assert.True(p.WaitForExit(60000));
            // The launcher's only visible effect is starting SROMasivo, whose log line holds its
            // version and launch argument.
            Assert.Equal("2.0.0 LAUNCH_KEY_PLACEHOLDER" + Environment.NewLine, Log(carpeta));
            Assert.Equal(instalado, File.ReadAllBytes(Path.Combine(carpeta, "SROMasivo.exe")));
        }

        [Fact]
        public void VersionNueva_ReplacesSROMasivo_CleansFolders_AndStartsIt()
        {
            string carpeta = Carpeta("sromasivo-1");
            using (Process p = Iniciar(carpeta))
                Assert.True(p.WaitForExit(120000));
            Assert.Equal("2.0.0 LAUNCH_KEY_PLACEHOLDER" + Environment.NewLine, Log(carpeta));
            // The installed exe must now match the server's update byte for byte, and the next
            // asserts check its version and that both work folders were emptied.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Entorno.Run, "update", "SROMasivo.exe")), File.ReadAllBytes(Path.Combine(carpeta, "SROMasivo.exe")));
            Assert.Equal("2.0.0", FileVersionInfo.GetVersionInfo(Path.Combine(carpeta, "SROMasivo.exe")).ProductVersion);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(carpeta, "UpdateTemp")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(carpeta, "UpdateBack")));
        }

        [Fact]
        public void ActualizacionFallida_DoesNotStartSROMasivo_AndKeepsTheInstalledFiles()
        {
            string carpeta = Carpeta("sromasivo-1");
            byte[] instalado = File.ReadAllBytes(Path.Combine(carpeta, "SROMasivo.exe"));
            // The temp folder is a file, so it cannot be cleaned; the errors are traced to trace.log.
            File.WriteAllText(Path.Combine(carpeta, "NoEsCarpeta"), "");
            string config = Path.Combine(carpeta, "SROPreMasivo.exe.config");
            // The temp-folder setting is pointed at the file, and a trace listener with autoflush
            // writes trace.log so the lines can be read while the process is still running.
            File.WriteAllText(config, File.ReadAllText(config)
                .Replace("value=\"UpdateTemp\"", "value=\"NoEsCarpeta\"")
                .Replace("</configuration>", "<system.diagnostics><trace autoflush=\"true\"><listeners><add name=\"archivo\" type=\"System.Diagnostics.TextWriterTraceListener\" initializeData=\"trace.log\" /></listeners></trace></system.diagnostics></configuration>"));
            string traza = Path.Combine(carpeta, "trace.log");
            using (Process p = Iniciar(carpeta))
            {
                // The loop waits up to 600 times 100 ms, which is about a minute, for two
                // "Exception Policy UI" lines in the trace.
                for (int i = 0; i < 600 && !(File.Exists(traza) && File.ReadAllText(traza).Split('\n').Count(l => l.StartsWith("Exception Policy UI")) == 2); i++)
                    Thread.Sleep(100);
                // If the process is still alive two seconds later, a message is holding it open.
                // It is then killed so the test does not hang.
                Thread.Sleep(2000);
                bool mensajeEnPantalla = !p.HasExited;
                if (mensajeEnPantalla) p.Kill();
                Assert.True(mensajeEnPantalla);
            }
            Assert.Contains("Exception Policy UI", File.ReadAllText(traza));
            // No log means SROMasivo was never started.
            Assert.False(File.Exists(Path.Combine(carpeta, "SROMasivo.log")));
            Assert.Equal(instalado, File.ReadAllBytes(Path.Combine(carpeta, "SROMasivo.exe")));
        }
    }
}
