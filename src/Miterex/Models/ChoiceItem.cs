using CommunityToolkit.Mvvm.ComponentModel;

namespace Miterex.Models;

/// <summary>
/// One choice of a single-choice list of images; IsSelected is observable so the list redraws the
/// chosen item.
/// </summary>
public partial class ChoiceItem : ObservableObject
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Image { get; set; } = string.Empty;

    [ObservableProperty]
    public partial bool IsSelected { get; set; }
}
