/*
 * Shows bool values as localized yes/no text from LocalizationHelper when a string is requested.
 * Every other conversion, including parsing text back, is left to BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DradaLor
{
    /// <summary>
    /// Показывает логические значения как локализованные "Да"/"Нет"
    /// </summary>
    public class YesNoBoolConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is bool && destinationType == typeof(string))
            {
                return LocalizationHelper.GetLocalizedString((bool)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
