/*
 * Starts, finds, kills and focuses processes; SafeExecuteProcess and SafeKillProcess show a
 * message box on failure instead of throwing. GetProcessesByName is the single lookup behind
 * IsRunningProcess, CheckForAlreadyRunningProcess and CheckForDuplicateRunningProcesses, and it
 * also matches programs hosted by a mono process. FocusProcess restores or maximizes a window and
 * raises it through the Win32 calls in ELBEVELUtilExtern, and OpenPage chooses xdg-open on Unix.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DraroVia.ELBEVELUtilities;

public static class CTESUtilProcess
{
    /// <summary>
    /// Each argument is appended with a trailing space, so {"-a", "b"} becomes "-a b ". A null
    /// array starts the program with no arguments.
    /// </summary>
    public static bool SafeExecuteProcess(string filename, string[] args = null)
    {
        if (args == null) return SafeExecuteProcess(filename, new StringBuilder());

        var arguments = new StringBuilder();

        foreach (var arg in args) arguments.Append(arg + " ");

        return SafeExecuteProcess(filename, arguments);
    }

    /// <summary>
    /// An extension method; if Kill throws, the error text is shown and the whole application exits
    /// once the box returns OK.
    /// </summary>
    public static void SafeKillProcess(this Process process)
    {
        try
        {
            process.Kill();
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    /// <summary>
    /// The file must exist at the given path, so a bare program name found only on PATH fails here
    /// with a message naming it; any exception from Start is shown and turned into false.
    /// </summary>
    public static bool SafeExecuteProcess(string filename, StringBuilder arguments)
    {
        if (new FileInfo(filename).Exists)
        {
            try
            {
                // A builder of length 0 or 1 counts as no arguments, while any argument from the
                // array overload passes, since "x" becomes "x " with length 2. Process.Start may
                // return null, hence the ?.; Dispose only releases this handle, and the started
                // program keeps running.
                if (arguments.Length > 1)
                    Process.Start(filename, arguments.ToString())?.Dispose();
                else
                    Process.Start(filename)?.Dispose();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Execute Failed : {0}", e));

                return false;
            }
        }

        MessageBox.Show(string.Format("Execute Failed : {0}", filename));

        return false;
    }

    /// <summary>
    /// Process.GetProcessesByName that also finds the programs Mono runs: Mono names every other
    /// managed process after the runtime (mono-sgen), so the program is read from the first ".exe"
    /// on the command line of a mono process in /proc, where there is one.
    /// </summary>
    public static Process[] GetProcessesByName(string processName)
    {
        // A process that throws while being inspected is skipped by the catch rather than failing
        // the whole lookup.
        return Process.GetProcesses().Where(process =>
        {
            try
            {
                var commandLineFile = $"/proc/{process.Id}/cmdline";
                // The cmdline file separates arguments with NUL characters. Where it does not
                // exist, as on Windows, the array is one empty string and Path.GetFileName gives
                // "", which does not start with "mono", so only the ProcessName comparison can
                // match.
                var arguments = File.Exists(commandLineFile) ? File.ReadAllText(commandLineFile).Split('\0') : new[] { "" };
                var program = Path.GetFileName(arguments[0]).StartsWith("mono") ? arguments.FirstOrDefault(arg => arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) : null;
                // Both comparisons ignore case, and the mono case drops the extension, so "Game"
                // matches a process named game or a mono process running /opt/x/Game.exe.
                return string.Equals(process.ProcessName, processName, StringComparison.OrdinalIgnoreCase)
                       || (program != null && string.Equals(Path.GetFileNameWithoutExtension(program), processName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }).ToArray();
    }

    /// <summary>
    /// Opens a web page in the user's browser. Mono 6.6 and later no longer hand a URL to the
    /// desktop through Process.Start, so on Linux the page goes to xdg-open.
    /// </summary>
    public static void OpenPage(string url)
    {
        if (Environment.OSVersion.Platform == PlatformID.Unix)
            Process.Start("xdg-open", url);
        else
            Process.Start(url);
    }

    public static bool IsRunningProcess(string processName)
    {
        var processList = GetProcessesByName(processName);
        if (processList.Length != 0) return true;

        return false;
    }

    /// <summary>
    /// Returns the first match in Process.GetProcesses order, or null.
    /// </summary>
    public static Process CheckForAlreadyRunningProcess(string processName)
    {
        var processList = GetProcessesByName(processName);
        if (processList.Length != 0) return processList[0];

        return null;
    }

    /// <summary>
    /// The current process matches its own name, so at least two entries are needed; the first
    /// entry with a different Id is returned.
    /// </summary>
    public static Process CheckForDuplicateRunningProcesses()
    {
        var current = Process.GetCurrentProcess();
        var processList = GetProcessesByName(current.ProcessName);

        if (processList.Length > 1)
            for (var index = 0; index < processList.Length; index++)
                if (processList[index].Id != current.Id)
                    return processList[index];

        return null;
    }

    public static void FocusProcess(Process process)
    {
        var placement = new FTESWindowPlacement();
        // GetWindowPlacement requires the length field to hold the structure size before the call.
        placement.length = Marshal.SizeOf(placement);
        ELBEVELUtilExtern.GetWindowPlacement(process.MainWindowHandle, ref placement);
        if (placement.showCmd == (int)ETESShowWindowType.ShowMinimized)
        {
            // For a minimized window, a flags value of 0 restores it to normal and any other value
            // maximizes it.
            if (placement.flags == 0)
                ELBEVELUtilExtern.ShowWindowAsync(process.MainWindowHandle, ETESShowWindowType.ShowNormal);
            else
                ELBEVELUtilExtern.ShowWindowAsync(process.MainWindowHandle, ETESShowWindowType.ShowMaximized);
        }
        else
        {
            ELBEVELUtilExtern.ShowWindowAsync(process.MainWindowHandle, ETESShowWindowType.ShowNormal);
        }

        // The window is shown first, then raised and given the foreground.
        ELBEVELUtilExtern.BringWindowToTop(process.MainWindowHandle);
        ELBEVELUtilExtern.SetForegroundWindow(process.MainWindowHandle);
    }
}
