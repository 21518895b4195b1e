/*
 * Collects the process's dash-prefixed command-line switches into a table keyed by lowercased
 * name, and answers lookups by key or by named families of alternative keys. Only ParseCommands
 * fills the switch table, so lookups made before it find nothing. Family lookups walk a family's
 * keys in registration order and return the value of the first key present.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DraroVia;

/// <summary>
/// Copies of this struct share one List, so keys added through any copy are seen by all of them.
/// </summary>
public struct FTESCommandFamilyData
{
    public FTESCommandFamilyData(string commandFamilyName, string[] commands)
    {
        _commandFamilyName = commandFamilyName;
        _commands = new List<string>();
        _commands.AddRange(commands);
    }

    public string _commandFamilyName;
    public List<string> _commands;
}

internal class CTESCommandManager : CTESGenericSingleton<CTESCommandManager>
{
    private Dictionary<string, string> _commands = new();
    private Dictionary<string, FTESCommandFamilyData> _commandFamilyDatas = new();


    /// <summary>
    /// Arguments without a leading dash are skipped, including the executable path at index 0.
    /// </summary>
    public void ParseCommands()
    {
        var commandLineArgs = System.Environment.GetCommandLineArgs();
        if (commandLineArgs.Length == 0) return;

        foreach (var command in commandLineArgs)
            if (command.StartsWith("-"))
            {
                // Only the first dash and the first equals sign split the argument. -Mode='fast'
                // gives key mode and value fast, -Verbose gives key verbose with an empty value,
                // and -a=b=c gives key a and value b=c.
                var commandInfo = command.Remove(0, 1).Split(new[] { '=' }, 2);
                switch (commandInfo.Length)
                {
                    case 1:
                        AddCommand(commandInfo[0].ToLower(), string.Empty);
                        break;
                    case 2:
                        AddCommand(commandInfo[0].ToLower(), commandInfo[1]);
                        break;
                }
            }
    }

    private void AddCommand(string commandKey, string commandValue)
    {
        // The first value for a key wins; later duplicates are only reported on the console.
        if (_commands.ContainsKey(commandKey))
            System.Console.WriteLine(string.Format("This command has already been added. : {0}", commandKey));
        else
            _commands.Add(commandKey, RemoveQuotationMarksFromBothSides(commandValue));
    }

    /// <summary>
    /// Strips at most one quote from each end, checking each end on its own, so mismatched quotes
    /// go too: 'abc" becomes abc, and a lone quote becomes empty.
    /// </summary>
    private string RemoveQuotationMarksFromBothSides(string targetString)
    {
        if (targetString.Length <= 0) return targetString;

        if (targetString.StartsWith("'") || targetString.StartsWith("\""))
            targetString = targetString.Substring(1, targetString.Length - 1);

        if (targetString.EndsWith("'") || targetString.EndsWith("\""))
            targetString = targetString.Substring(0, targetString.Length - 1);

        return targetString;
    }

    public void RegisterCommandFamilyData(string commandFamilyName, string[] commands)
    {
        // Indexing the dictionary returns a copy of the struct, but that copy holds the stored
        // List, so AddRange extends the registered family in place.
        if (_commandFamilyDatas.ContainsKey(commandFamilyName))
            _commandFamilyDatas[commandFamilyName]._commands.AddRange(commands);
        else
            _commandFamilyDatas.Add(commandFamilyName, new FTESCommandFamilyData(commandFamilyName, commands));
    }

    public string GetCommandValue(string commandKey)
    {
        commandKey = commandKey.ToLower();
        if (_commands.ContainsKey(commandKey)) return _commands[commandKey];

        return string.Empty;
    }

    /// <summary>
    /// Family names match case-sensitively while their keys are lowercased. An empty result means
    /// either no key is present or the first present key has no value.
    /// </summary>
    public string GetCommandValueByFamilyName(string commandFamilyName)
    {
        if (_commandFamilyDatas.ContainsKey(commandFamilyName))
            foreach (var command in _commandFamilyDatas[commandFamilyName]._commands)
                if (HasCommand(command))
                    return GetCommandValue(command);

        return string.Empty;
    }

    public bool HasCommand(string commandKey)
    {
        return _commands.ContainsKey(commandKey.ToLower());
    }

    /// <summary>
    /// Prints nothing when the table is empty; with isShowMessageBox, each entry opens its own
    /// modal box.
    /// </summary>
    public void DisplayHaveCommands(bool isShowMessageBox = false)
    {
        if (_commands.Count > 0)
        {
            System.Console.WriteLine("─────\tDisplayHaveCommands : ");

            foreach (var info in _commands)
                if (info.Value == string.Empty)
                    if (isShowMessageBox)
                        MessageBox.Show(string.Format("Key : {0}", info.Key));
                    else
                        System.Console.WriteLine(string.Format("Key : {0}", info.Key));
                else if (isShowMessageBox)
                    MessageBox.Show(string.Format("Key : {0}, Value : {1}", info.Key, info.Value));
                else
                    System.Console.WriteLine(string.Format("Key : {0}, Value : {1}", info.Key, info.Value));
        }
    }
}
