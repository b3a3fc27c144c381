/*
 * Runs a PowerShell script that sits beside the executable, chosen by the executable's own name,
 * passes every command-line argument through to it, and returns the script's exit code. Name
 * checks run in order, so a name containing both "updater" and "setup" picks updater.ps1, and any
 * other name falls back to launcher.ps1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public static class LauncherStub
{
    public static int Main(string[] args)
    {
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        // Lowercased so the checks below ignore case; "MyUpdater.exe" becomes "myupdater".
        string exeName = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName).ToLowerInvariant();
        string scriptName = exeName.Contains("updater") ? "updater.ps1" :
                            exeName.Contains("setup") ? "setup.ps1" :
                            "launcher.ps1";

        string scriptPath = Path.Combine(baseDir, scriptName);

        // When the script is missing, PowerShell is never started and the stub returns 1.
        if (!File.Exists(scriptPath))
        {
            Console.Error.WriteLine("VALVOBEX component is incomplete: " + scriptName);
            return 1;
        }

        StringBuilder arguments = new StringBuilder();
        foreach (string arg in args)
        {
            // Each argument is quoted separately, with the backslashes before a quote or at its end
            // doubled and quotes escaped, so spaces stay inside one argument.
            arguments.Append(" \"");
            arguments.Append(Regex.Replace(arg, @"(\\+)(?=""|\z)", "$1$1").Replace("\"", "\\\""));
            arguments.Append("\"");
        }

        ProcessStartInfo startInfo = new ProcessStartInfo(
            "powershell.exe",
            "-NoLogo -NoProfile -ExecutionPolicy Bypass -File \"" + scriptPath + "\"" + arguments.ToString()
        );
        startInfo.UseShellExecute = false;
        startInfo.WorkingDirectory = baseDir;

        using (Process process = Process.Start(startInfo))
        {
            // Blocks until PowerShell ends, so Main returns the script's exit code.
            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
