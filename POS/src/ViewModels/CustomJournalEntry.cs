/*
 * Wraps a journal entry with a selectable flag that raises change notifications, so bound views
 * can show and toggle selection.
 */
using Api.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace POS.ViewModels;

public class CustomJournalEntry : ObservableObject
{
    public JournalEntryModel JournalEntry { get; set; }

    private bool isSelected { get; set; }

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            isSelected = value;
            // Notification is raised even when the value is unchanged.
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}
