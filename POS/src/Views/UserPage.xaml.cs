/*
 * Page bound to its injected UserViewModel. A saved password is copied into the password box in
 * code, because PasswordBox.Password cannot be data-bound.
 */
using System.Windows.Controls;
using POS.ViewModels;


namespace POS.Views;
public partial class UserPage : Page
{
    public UserPage(ViewModels.UserViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;

        if (DataContext is UserViewModel vm &&
            !string.IsNullOrEmpty(vm.SavedPassword))
        {
            txtPassword.Password = vm.SavedPassword;
        }
    }
}
