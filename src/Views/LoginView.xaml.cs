/*
 * Code-behind for the login control. The constructor takes the login and main view models from the
 * locator and clears their flags, so every new instance starts locked. Opening the documentation
 * link enables the DokuBox checkbox, and ticking it sets LoginEnabler. Login passes the
 * PasswordBox to the view model, either from the button or from Enter once LoginEnabler is set. On
 * success it loads main data and swaps the parent TransitioningContentControl's content to
 * MainView.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using WeltaBex.ViewModels;
using MahApps.Metro.Controls;

namespace WeltaBex.Views
{
    /// <summary>
    ///     Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : UserControl
    {
        private readonly LoginViewModel _loginVM;
        private readonly MainViewModel _mainVM;
        private bool _passwordCheck;

        public LoginView()
        {
            InitializeComponent();
            _loginVM = new ViewModels.ViewModelLocator().LogInVM;
            _mainVM = new ViewModels.ViewModelLocator().MainVM;
            // These resets mean a view recreated after returning from the tray needs the link,
            // checkbox and password steps again.
            _loginVM.LoginSucceeded = false;
            _loginVM.IsSelectedToEnableLogin = false;

            _loginVM.LinkEnabler = false;
            _loginVM.LoginEnabler = false;
        }

        private void CheckThePW(object sender, RoutedEventArgs e)
        {
            Login();
        }

        private void Login()
        {
            // The control itself is handed over, and the view model reports the outcome by setting
            // LoginSucceeded.
            _loginVM.ExeCuteOnLogInCommand(PasswordBox);
            if (_loginVM.LoginSucceeded) GotoNextPage();
        }

        private void GotoNextPage()
        {
            // Data is requested before MainView is created.
            _mainVM.RetrieveData();
            var mainview = new MainView();
            // The direct cast throws if Parent is some other type; the null check only covers a
            // view with no parent.
            var transContentControl = (TransitioningContentControl) Parent;
            if (transContentControl != null)
            {
                // The 90-unit left margin applies only while MainView is shown; ShellView resets
                // it to 0 for its other views.
                transContentControl.Margin = new Thickness(90, 0, 0, 0);
                transContentControl.Content = mainview;
            }
        }

        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
            // Opening the link is what makes the DokuBox checkbox usable.
            _loginVM.LinkEnabler = true;
            DokuBox.IsEnabled = _loginVM.LinkEnabler;
        }

        private void EnableLogin(object sender, RoutedEventArgs e)
        {
            // The cast throws if the checkbox is ever in the indeterminate (null) state.
            _loginVM.LoginEnabler = (bool) DokuBox.IsChecked;
        }

        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is ignored until the checkbox has set LoginEnabler.
            if (e.Key == Key.Return && _loginVM.LoginEnabler) Login();
        }
    }
}
