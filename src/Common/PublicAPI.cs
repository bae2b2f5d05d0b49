/*
 * Runs one command line in a hidden cmd.exe with redirected streams and returns everything it
 * writes to standard output.
 */
using System;
using System.Diagnostics;


namespace EvlaZo.Common
{
    class PublicAPI
    {
        public static void RunCMDCommand(String command , out string outPut)
        {
            Process proc = new Process();
            // Trailing '&' characters are trimmed before '&exit' is appended, so 'dir &&' becomes
            // 'dir &exit'. The shell then quits after the command, which lets ReadToEnd finish.
            command = command.Trim().TrimEnd(new char[] {'&'})+"&exit";
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.UseShellExecute = false;
            proc.Start();
            // Standard error is read asynchronously and, with no handler attached here, is not
            // returned.
            proc.BeginErrorReadLine();
            proc.StandardInput.WriteLine(command);
            proc.StandardInput.AutoFlush = true;
            outPut = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            proc.Close();
        } 
    }
}
