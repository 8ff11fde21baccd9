/*
 * Returns the simple name and the version of the assembly that contains this class, read by
 * reflection; this need not be the process's entry assembly.
 */
using System;
using System.Reflection;

namespace DradaLor.Helpers
{
    /// <summary>
    /// Сведения о сборке программы
    /// </summary>
    public static class AssemblyInfoHelper
    {
        public static string GetAssemblyName()
        {
            return typeof(AssemblyInfoHelper).Assembly.GetName().Name;
        }

        public static Version GetAssemblyVersion()
        {
            return typeof(AssemblyInfoHelper).Assembly.GetName().Version;
        }
    }
}
