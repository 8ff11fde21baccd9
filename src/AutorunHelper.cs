/*
 * Turns starting the program at user logon on or off through a single named value under the
 * current user's Run registry key, which one property reads and writes.
 */
using System.Reflection;
using Microsoft.Win32;

namespace DradaLor
{
    public static class AutorunHelper
    {
        private const string AutorunRegistryPath = "SOFTWARE\\\\Microsoft\\\\Windows\\\\CurrentVersion\\\\Run";

        private const string AutorunKeyName = "DradaLor";

        public static bool IsAutorunning
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(AutorunRegistryPath, false))
                {
                    // Only whether the value exists counts, so a value that points at another path
                    // still reads as true.
                    if (key == null)
                        return false;
                    return key.GetValue(AutorunKeyName) != null;
                }
            }

            set
            {
                using (var key = Registry.CurrentUser.OpenSubKey(AutorunRegistryPath, true))
                {
                    // If the key cannot be opened for writing, the setter returns without changing
                    // anything or raising an error.
                    if (key == null)
                        return;

                    if (value)
                    {
                        // The assembly location is wrapped in quotes so paths with spaces stay one
                        // argument, and /minimized is added after it.
                        key.SetValue(AutorunKeyName, "\"" + Assembly.GetExecutingAssembly().Location + "\" /minimized");
                    }
                    else
                    {
                        // Passing false means deleting a value that does not exist raises no
                        // error.
                        key.DeleteValue(AutorunKeyName, false);
                    }
                }
            }
        }
    }
}
