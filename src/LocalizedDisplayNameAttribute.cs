/*
 * Attribute whose display name is looked up in the application resources, using the constructor
 * argument as the resource key.
 */
using System.ComponentModel;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Заменяет отображаемое имя свойства на локализованный вариант
    /// </summary>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string resourceName) : base(resourceName) { }

        public override string DisplayName
        {
            get
            {
                string localizedResource = Resources.ResourceManager.GetString(DisplayNameValue);
                // A null or empty lookup result falls back to the raw key, so a missing
                // translation still shows text.
                return !string.IsNullOrEmpty(localizedResource) ? localizedResource : DisplayNameValue;
            }
        }
    }
}
