/*
 * Lets property-grid categories show text from the resource file, using the given name both as the
 * resource key and as the fallback.
 */
using System.ComponentModel;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Заменяет название категории на локализованный вариант
    /// </summary>
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string resourceName) : base(resourceName) { }

        protected override string GetLocalizedString(string resourceName)
        {
            string localizedResource = Resources.ResourceManager.GetString(resourceName);
            // A missing or empty resource shows the raw resource name, so the category is never
            // blank.
            return !string.IsNullOrEmpty(localizedResource) ? localizedResource : resourceName;
        }
    }
}
