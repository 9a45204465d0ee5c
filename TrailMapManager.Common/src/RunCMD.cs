/*
 * Runs a program without the shell and without a window, and returns its standard output once the
 * program exits.
 */
using System.Diagnostics;

namespace TrailMapManager.Common
{
    class RunCMD
    {
        public static string Run(string program, string args)
        {

            var process = new Process();
            var startInfo =
            new ProcessStartInfo
            {
                FileName = program,
                Arguments = args,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            process.StartInfo = startInfo;
            process.Start();

            var response = "";

            // Output is read to the end before WaitForExit. Lines are joined with no separator
            // into one string, and standard error is not captured.
            while (!process.StandardOutput.EndOfStream)
            {
                response += process.StandardOutput.ReadLine();
            }
            process.WaitForExit();
            process.Dispose();
            return response;
        }
    }
}
