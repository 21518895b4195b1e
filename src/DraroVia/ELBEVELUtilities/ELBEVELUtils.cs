/*
 * Shared helpers for clamping values, parsing enums, deleting directories recursively, running
 * background tasks, calling delegates with exceptions caught, marshalling calls onto a control's
 * UI thread, and parsing JSON. Most guarded helpers report a caught exception in a message box
 * instead of rethrowing it. The SafeInvoke family also exits the application once that box is
 * closed.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace DraroVia.ELBEVELUtilities;

public static class ELBEVELUtils
{
    /// <summary>
    /// 15.Clamp(0, 10) gives 10 and -3.Clamp(0, 10) gives 0. The min check runs first, so min wins
    /// whenever the two checks would disagree.
    /// </summary>
    public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
    {
        if (val.CompareTo(min) < 0) return min;

        if (val.CompareTo(max) > 0) return max;

        return val;
    }

    /// <summary>
    /// Matching ignores case. Unlike GetEnumFromString, this throws on an unknown name and also
    /// accepts numeric strings such as "2".
    /// </summary>
    public static T GetStringAsEnum<T>(this string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// The input is trimmed and lowercased before it is compared with each name, so " Warning "
    /// matches Warning. A numeric string or an unknown name returns defaultValue.
    /// </summary>
    public static T GetEnumFromString<T>(string value, T defaultValue = default) where T : Enum
    {
        if (string.IsNullOrEmpty(value)) return defaultValue;

        var values = Enum.GetValues(typeof(T));
        foreach (T enum_value in values)
            if (enum_value.ToString().ToLower().Equals(value.Trim().ToLower()))
                return enum_value;

        return defaultValue;
    }

    /// <summary>
    /// Removes the last occurrence of the character wherever it sits, not only at the end:
    /// ("a,b,c", ',') gives "a,bc".
    /// </summary>
    public static string RemoveLastCharacterFromString(string sourceString, char separatorChar)
    {
        var index = sourceString.LastIndexOf(separatorChar);
        if (index >= 0) return sourceString.Remove(index, 1);

        return sourceString;
    }

    /// <summary>
    /// Works depth-first. Subdirectories are emptied and removed before this directory's files and
    /// then the directory itself, because a non-recursive Directory.Delete needs an empty
    /// directory. A file that cannot be removed leaves its directory non-empty, so
    /// SafeDeleteDirectory shows a box for that directory and for each parent.
    /// </summary>
    public static void DeleteDirectory(string directoryName)
    {
        if (!Directory.Exists(directoryName))
            return;

        var dirInfo = new DirectoryInfo(directoryName);

        var directories = dirInfo.GetDirectories();
        foreach (var directory in directories) DeleteDirectory(directory.FullName);

        var fileInfos = dirInfo.GetFiles();
        foreach (var fileInfo in fileInfos) SafeDeleteFile(fileInfo.FullName);

        SafeDeleteDirectory(dirInfo.FullName);
    }

    public static bool SafeDeleteDirectory(string directoryName)
    {
        if (Directory.Exists(directoryName))
        {
            try
            {
                Directory.Delete(directoryName);

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Not Exists Directory : {0}, Exception : {1}", directoryName,
                    e.ToString()));

                return false;
            }
        }

        // Reached when the directory does not exist at call time.
        MessageBox.Show(string.Format("Not Exists Directory : {0}", directoryName));

        return false;
    }

    public static bool SafeDeleteFile(string fileName)
    {
        if (File.Exists(fileName))
        {
            try
            {
                var userName = Environment.UserName;

                var folderName = Path.GetDirectoryName(fileName);
                try
                {
                    // Lifts a full-control deny rule for the current user on the containing folder
                    // before deleting. If no such rule exists, the folder's rules stay unchanged.
                    var directoryInfo = Directory.GetAccessControl(folderName);
                    var fileSecurity = new FileSystemAccessRule(userName, FileSystemRights.FullControl,
                        AccessControlType.Deny);
                    directoryInfo.RemoveAccessRule(fileSecurity);
                    Directory.SetAccessControl(folderName, directoryInfo);
                }
                catch (PlatformNotSupportedException)
                {
                    // Mono has no access control lists, so there is no deny rule to lift.
                }

                var fileInfo = new FileInfo(fileName);
                // File.Delete fails on read-only files, so the attribute is cleared first.
                fileInfo.IsReadOnly = false;

                File.Delete(fileName);

                return true;
            }
            catch (Exception)
            {
                // Any other failure, including ACL errors other than
                // PlatformNotSupportedException, returns false without a message.
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Exceptions from onAction are caught inside the task, so the returned task does not fault
    /// from them. The message box opens on a thread-pool thread.
    /// </summary>
    public static Task SafeTaskStart(Action onAction)
    {
        Action action = delegate
        {
            try
            {
                onAction.Invoke();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        };

        return Task.Factory.StartNew(action);
    }

    /// <summary>
    /// A null builder is ignored. Appending "a" and "b" here and then "c" with AppendFinish gives
    /// "a b c".
    /// </summary>
    public static void AppendEndBlank(this StringBuilder stringBuilder, string str)
    {
        if (stringBuilder != null) stringBuilder.Append(str + " ");
    }

    public static void AppendFinish(this StringBuilder stringBuilder, string str)
    {
        if (stringBuilder != null) stringBuilder.Append(str);
    }

    /// <summary>
    /// A null action is skipped. An exception shows its message and then exits the application once
    /// the box is closed.
    /// </summary>
    public static void SafeInvoke(this Action action)
    {
        try
        {
            if (action != null) action.Invoke();
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    public static void SafeInvoke<T>(this Action<T> action, T arg)
    {
        try
        {
            if (action != null) action.Invoke(arg);
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        try
        {
            if (action != null) action.Invoke(arg1, arg2);
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        try
        {
            if (action != null) action.Invoke(arg1, arg2, arg3);
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    public static void SafeInvoke(this Control control, Action actionCallback)
    {
        try
        {
            // Off the UI thread, Invoke waits until the callback has run on the control's thread
            // and rethrows its exceptions here, where they are caught.
            if (control.InvokeRequired)
                control.Invoke(actionCallback);
            else if (actionCallback != null) actionCallback.Invoke();
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }


    /// <summary>
    /// Unlike SafeInvoke, this does not wait. Off the UI thread the callback is queued, so any
    /// exception it throws later is not caught here.
    /// </summary>
    public static void SafeBeginInvoke(this Control control, Action actionCallback)
    {
        try
        {
            // A control without a handle marshals through its top-level form, as .NET does; Mono does not.
            if (!control.IsHandleCreated) control = control.TopLevelControl ?? control;

            if (control.InvokeRequired)
                control.BeginInvoke(actionCallback);
            else if (actionCallback != null) actionCallback.Invoke();
        }
        catch (Exception e)
        {
            if (MessageBox.Show(e.Message) == DialogResult.OK) Application.Exit();
        }
    }

    /// <summary>
    /// Strips carriage returns, newlines and tabs before parsing, even inside string values. Null
    /// or empty input returns null, but malformed JSON throws from JObject.Parse.
    /// </summary>
    public static JObject TryParseJson(string jsonText)
    {
        if (string.IsNullOrEmpty(jsonText)) return null;

        jsonText = jsonText.Replace("\r", "");
        jsonText = jsonText.Replace("\n", "");
        jsonText = jsonText.Replace("\t", "");

        return JObject.Parse(jsonText);
    }
}
