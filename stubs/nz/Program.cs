// Stand-in for nz.exe, the 7-Zip 9.x console archiver the program runs from its own folder;
// used because that Windows binary cannot be had here. It hands its arguments on to Debian's
// 7z (p7zip-full), prints the test listing in the 9.x layout the program parses
// ("Testing" + 5 spaces + entry name) and returns 7z's exit code.
using System;
using System.Diagnostics;
using System.Threading;

namespace Nz
{
    class Program
    {
        static int Main(string[] args)
        {
            string[] passed = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                // The program builds Windows paths (StartupPath + "\\temp\\..."); 7z needs '/'.
                passed[i] = args[i].Replace('\\', '/');
            }
            bool test = args.Length > 0 && args[0] == "t";

            Process p = new Process();
            p.StartInfo.FileName = "7z";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.Arguments = (test ? "-bb1 " : "") + Quote(passed);
            p.Start();
            // 7z is stopped if it has not ended in two minutes, so that nz always ends.
            Timer limit = new Timer(_ => { try { p.Kill(); } catch (InvalidOperationException) { } }, null, 120000, Timeout.Infinite);
            string line;
            while ((line = p.StandardOutput.ReadLine()) != null)
            {
                if (test && line.StartsWith("Testing archive: "))
                    line = "Processing archive: " + line.Substring(17);
                else if (test && line.StartsWith("T "))
                    line = "Testing     " + line.Substring(2);
                Console.Write(line + "\r\n");
            }
            p.WaitForExit();
            limit.Dispose();
            return p.ExitCode;
        }

        static string Quote(string[] args)
        {
            string[] quoted = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                quoted[i] = "\"" + args[i] + "\"";
            return string.Join(" ", quoted);
        }
    }
}
