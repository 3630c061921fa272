// Stand-in for SRO Masivo, the desktop program that SROPreMasivo updates and starts (not in this
// repository): it appends its version and the arguments it was started with to SROMasivo.log
// beside it, and exits.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SROMasivo
{
    static class Program
    {
        static void Main(string[] args)
        {
            string exe = Assembly.GetExecutingAssembly().Location;
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "SROMasivo.log"),
                FileVersionInfo.GetVersionInfo(exe).ProductVersion + " " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}
