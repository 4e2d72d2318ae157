using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace Miterex.Helpers;

public static class Extensions
{
    /// <summary>
    /// Two decimals in the current culture followed by " ECV", as in "1 250,00 ECV".
    /// </summary>
    public static string ToEscudos(this decimal montante) =>
        montante.ToString("N2", CultureInfo.CurrentCulture) + " ECV";

    /// <summary>
    /// The Name of the member's [Display] attribute, or the member name when it has none.
    /// </summary>
    public static string GetDisplayName(this Enum value) =>
        value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName()
        ?? value.ToString();
}
