/*
 * Shortens paths in two ways: for display, by keeping the root and file name around an ellipsis,
 * or through the file system's short-name lookup. It also combines path pieces so that a bad
 * argument shows the exception and exits the application instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DraroVia.ELBEVELUtilities;

public static class ELBEVELUtilPath
{
    /// <summary>
    /// For example, C:\a\b\c.txt becomes C:\...\c.txt, and a path with no root gives ...\c.txt.
    /// </summary>
    public static string MakeShortPathByLongPath(string longPath)
    {
        var root = Path.GetPathRoot(longPath);
        var filename = Path.GetFileName(longPath);

        return SafeCombine(root, "...", filename);
    }

    /// <summary>
    /// Shortens only paths longer than limitedLength, and the result is not cut further, so it can
    /// still exceed the limit.
    /// </summary>
    public static string MakeShortPathByLongPath(string longPath, int limitedLength)
    {
        if (longPath.Length > limitedLength)
        {
            var root = Path.GetPathRoot(longPath);
            var filename = Path.GetFileName(longPath);

            return SafeCombine(root, "...", filename);
        }

        return longPath;
    }

    public static string MakeShortPath(string path)
    {
        // The first call, made with no buffer, returns the required size including the terminator;
        // 0 means lookup failed.
        var length = ELBEVELUtilExtern.GetShortPathName(path, null, 0);
        if (length == 0) return string.Empty;

        var stringBuilder = new System.Text.StringBuilder(length);
        length = ELBEVELUtilExtern.GetShortPathName(path, stringBuilder, length);
        if (length == 0)
        {
            System.Console.WriteLine(path + " is zero");

            return string.Empty;
        }

        return stringBuilder.ToString();
    }

    public static string SafeCombine(this string path1, string path2)
    {
        try
        {
            return Path.Combine(path1, path2);
        }
        catch (Exception e)
        {
            // Application.Exit only asks the message loops to close and then returns, so the
            // caller still receives the empty string.
            if (MessageBox.Show(e.ToString()) == DialogResult.OK) Application.Exit();

            return "";
        }
    }

    public static string SafeCombine(string path1, string path2, string path3)
    {
        try
        {
            return Path.Combine(path1, path2, path3);
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.ToString()) == DialogResult.OK) Application.Exit();

            return "";
        }
    }
}
