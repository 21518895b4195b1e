/*
 * Declares Win32 entry points from user32 and kernel32 for finding, focusing, showing and raising
 * windows, and for looking up a path's short form. The SetFocus(IntPtr) overload wraps a plain
 * handle in a HandleRef so callers need not build one.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DraroVia.ELBEVELUtilities;

public static class ELBEVELUtilExtern
{
    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr SetFocus(HandleRef hWnd);

    [DllImport("user32.dll")]
    public static extern IntPtr SetActiveWindow(IntPtr hwnd);

    [DllImport("user32.dll")]
    public static extern bool GetWindowPlacement(IntPtr hWnd, ref FTESWindowPlacement lpwndpl);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hwnd);

    [DllImport("user32.dll")]
    public static extern bool ShowWindowAsync(IntPtr hwnd, ETESShowWindowType howShow);

    [DllImport("user32.dll")]
    public static extern bool BringWindowToTop(IntPtr hwnd);

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int id);

    /// <summary>
    /// If the buffer is too small, returns the size it needs including the terminator; otherwise
    /// returns the copied length, or 0 on failure.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path,
        [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int shortPathLength);

    public static IntPtr SetFocus(IntPtr hwnd)
    {
        return SetFocus(new HandleRef(null, hwnd));
    }
}
