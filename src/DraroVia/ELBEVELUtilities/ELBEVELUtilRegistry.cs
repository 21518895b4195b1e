/*
 * Reads and writes registry values and converts the values it reads to the caller's type. A write
 * tries the path as a full hive-qualified name first and falls back to a subkey of
 * HKEY_CURRENT_USER. A read always treats the path as a subkey of HKEY_CURRENT_USER.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DraroVia.ELBEVELUtilities;

public static class ELBEVELUtilRegistry
{
    public static void SetRegistryValue(string registryKeyPath, string registryValueName, object registryValue)
    {
        try
        {
            Registry.SetValue(registryKeyPath, registryValueName, registryValue);
        }
        catch (Exception)
        {
            // Registry.SetValue rejects a path without a recognised hive name, so a relative path
            // such as Software\App ends up here.
            var registryKey = Registry.CurrentUser.CreateSubKey(registryKeyPath);
            registryKey.SetValue(registryValueName, registryValue);
            registryKey.Close();
        }
    }

    public static T GetRegistryValue<T>(string registryKeyPath, string registryValueName)
    {
        try
        {
            using var registryKey = Registry.CurrentUser.OpenSubKey(registryKeyPath);
            if (registryKey == null)
                return default;

            var registryValue = registryKey.GetValue(registryValueName);
            if (registryValue == null)
                return default;

            // A stored DWORD 1 becomes true for bool, and a string "5" becomes 5 for int. A
            // conversion that fails shows a message and returns default.
            return (T)Convert.ChangeType(registryValue, typeof(T));
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);

            return default;
        }
    }
}
