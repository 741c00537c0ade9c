/*
 * Contract for string-keyed page navigation within a WPF Frame passed to Initialize, with back
 * navigation, history clearing and a Navigated event carrying a string.
 */
using System.Windows.Controls;

namespace POS.Contracts.Services;

public interface INavigationService
{
    event EventHandler<string> Navigated;

    bool CanGoBack { get; }
    void Initialize(Frame shellFrame);
    bool NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false);
    void GoBack();
    void UnsubscribeNavigation();
    void CleanNavigation();
}
