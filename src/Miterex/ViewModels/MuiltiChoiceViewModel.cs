/*
 * Builds four sample choices and a command that marks the tapped item selected by name, clears the
 * others, then records it as SelectedItem.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Miterex.Models;

namespace Miterex.ViewModels;

public partial class MuiltiChoiceViewModel : ObservableObject
{
    [ObservableProperty]
    public ChoiceItem? selectedItem;

    public MuiltiChoiceViewModel()
    {
        Items = new ObservableCollection<ChoiceItem>
        {
            new ChoiceItem { Id = 1, Name = "Apple" , Image = "miterex.png" },
            new ChoiceItem { Id = 2, Name = "Banana", Image = "miterex.png"  },
            new ChoiceItem { Id = 3, Name = "Cherry", Image = "miterex.png"  },
            new ChoiceItem { Id = 4, Name = "Grapes", Image = "miterex.png"  }
        };
    }
    [RelayCommand]
    void ToggleSelection(ChoiceItem? item)
    {
        // A null parameter leaves every flag and SelectedItem unchanged.
        if (item is null)
            return;

        // Matching is by Name rather than reference, so items sharing a name would all end up
        // selected.
        foreach (var i in Items)
            i.IsSelected = i.Name == item.Name; // ONLY one true
        this.SelectedItem = item;
    }
    public ObservableCollection<ChoiceItem> Items { get; set; }
}
