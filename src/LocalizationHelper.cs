using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Содержит методы для облегчения поддержки интернационализации
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// Formats a flag as the localized "yes" or "no" text.
        /// </summary>
        public static string GetLocalizedString(bool value)
        {
            return value ? Resources.Yes : Resources.No;
        }
    }
}
