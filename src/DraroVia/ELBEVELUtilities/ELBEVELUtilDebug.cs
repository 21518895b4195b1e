/*
 * Provides tracing helpers whose calls are removed at compile time unless the calling build
 * defines DEBUG or one of the ELBEVEL build symbols, plus a stack-trace formatter that works in
 * every build. ShowLog tags a message with the class, method and line of a caller several frames
 * up, then routes it to Trace by severity.
 */
using System.Diagnostics;

namespace DraroVia.ELBEVELUtilities;

public static class ELBEVELUtilDebug
{
    /// <summary>
    /// Any one of these symbols keeps a call in. When the call is removed, its argument expressions
    /// are not evaluated either.
    /// </summary>
    [Conditional("DEBUG")]
    [Conditional("ELBEVEL_BUILD_DEVELOPMENT")]
    [Conditional("ELBEVEL_BUILD_QA")]
    [Conditional("ELBEVEL_BUILD_HOTFIX")]
    private static void ShowLog(ETESVerbosity verbosity, string message)
    {
        // Frame 3 skips ShowLog and the two methods above it, so the reported caller is right only
        // when ShowLog is reached through exactly two calls. Without debug symbols the line number
        // is 0.
        var stackFrame = new StackFrame(3, true);

        var displayString = string.Format("{0}::{1}({2})\t{3}", stackFrame.GetMethod().ReflectedType.Name,
            stackFrame.GetMethod().Name, stackFrame.GetFileLineNumber(), message);

        // Display passes its name as the Trace category, while Warning and Error use Trace's
        // severity methods.
        switch (verbosity)
        {
            case ETESVerbosity.Display: Trace.WriteLine(displayString, verbosity.ToString()); break;
            case ETESVerbosity.Warning: Trace.TraceWarning(displayString); break;
            case ETESVerbosity.Error: Trace.TraceError(displayString); break;
            default: Trace.WriteLine(displayString); break;
        }
    }

    [Conditional("DEBUG")]
    [Conditional("ELBEVEL_BUILD_DEVELOPMENT")]
    [Conditional("ELBEVEL_BUILD_QA")]
    [Conditional("ELBEVEL_BUILD_HOTFIX")]
    private static void ShowLog(ETESVerbosity verbosity, string message, params object[] args)
    {
    }

    [Conditional("DEBUG")]
    [Conditional("ELBEVEL_BUILD_DEVELOPMENT")]
    [Conditional("ELBEVEL_BUILD_QA")]
    [Conditional("ELBEVEL_BUILD_HOTFIX")]
    public static void ShowLogDisplay(string message, params object[] args)
    {
    }

    [Conditional("DEBUG")]
    [Conditional("ELBEVEL_BUILD_DEVELOPMENT")]
    [Conditional("ELBEVEL_BUILD_QA")]
    [Conditional("ELBEVEL_BUILD_HOTFIX")]
    public static void ShowLogWarning(string message, params object[] args)
    {
    }

    [Conditional("DEBUG")]
    [Conditional("ELBEVEL_BUILD_DEVELOPMENT")]
    [Conditional("ELBEVEL_BUILD_QA")]
    [Conditional("ELBEVEL_BUILD_HOTFIX")]
    public static void ShowLogError(string message, params object[] args)
    {
    }

    /// <summary>
    /// Walks every frame, starting with this method, and puts Method and File each on its own line.
    /// Frames are separated by two spaces after the line number.
    /// </summary>
    public static string MakeAllStackTraceString()
    {
        var trace = new StackTrace(true);
        var makeString = "";

        for (var index = 0; index < trace.FrameCount; index++)
        {
            var frame = trace.GetFrame(index);

            makeString += string.Format(" Method: {0}", frame.GetMethod());
            makeString += "\n";

            makeString += " File: " + frame.GetFileName();
            makeString += "\n";

            makeString += string.Format(" Line Number: {0}", frame.GetFileLineNumber());
            makeString += "  ";
        }

        return makeString;
    }
}
