/*
 * Callbacks a view model receives when navigated to, with a parameter, and when navigated away
 * from.
 */
namespace POS.Contracts.ViewModels;

public interface INavigationAware
{
    void OnNavigatedTo(object parameter);
    void OnNavigatedFrom();
}
