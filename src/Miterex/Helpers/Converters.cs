/*
 * Value converters for bindings: one turns a true flag green and everything else red, the other
 * negates a boolean.
 */
using System.Globalization;

namespace Miterex.Helpers;

/// <summary>
/// A credit (true) shows in green, a debit in red.
/// </summary>
public class BoolToColorConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is true ? Colors.Green : Colors.Red;

    /// <summary>
    /// Writing back through this converter throws, so bind it one-way only.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

public class InverseBooleanConverter : IValueConverter
{
    /// <summary>
    /// Null or any non-bool value gives true, since only a real true counts as true.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
}
