/*
 * Hosts every page of the application inside one TransitioningContentControl and runs startup,
 * tray and shutdown handling. The constructor shows an error view if another process has the same
 * name or if the database check throws a MySqlException. Otherwise it resolves the view models,
 * marks the window as started and shows the login view. On load, saved site and timer settings are
 * read back from the registry view model. Closing saves them, cancels the close and hides the
 * window to a tray icon. Clicking the icon restores the window to the login view, and the icon's
 * menu item saves again and shuts the application down.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using WeltaBex.Models.Helper;
using WeltaBex.Models.Objects;
using WeltaBex.ViewModels;
using MahApps.Metro.Controls;
using MySql.Data.MySqlClient;
using NLog;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using ContextMenu = System.Windows.Forms.ContextMenu;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using MenuItem = System.Windows.Forms.MenuItem;

namespace WeltaBex.Views
{
    /// <summary>
    ///     Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : MetroWindow
    {
        private readonly Logger _logger;
        private readonly MainViewModel _mainVM;
        private readonly ShellViewModel _shellVM;
        private readonly RegistryViewModel _registVM;
        private readonly SitesViewModel _siteVM;
        /// <summary>
        /// Set only after the database check and every view-model lookup succeed. It gates the
        /// registry writes, because the view-model fields stay null otherwise.
        /// </summary>
        private readonly bool _started;
        private readonly NotifyIcon nIcon;
        private readonly TimerViewModel _timerVM;

        public ShellView()
        {
            _logger = LogManager.GetLogger("Shellview");
            _logger.Info("Shellview started");
            nIcon = new NotifyIcon();
            InitializeComponent();

            // The count includes this process, so more than one means another copy is running.
            // Returning here leaves _started false and every view model null.
            if (System.Diagnostics.Process.GetProcessesByName("WeltaBex").Length > 1)
            {
                _logger.Info("WeltaBex läuft bereits!");
                ShowProcessAlreadyRunningException();
                return;
            }

            try
            {
                // This runs first, so a MySqlException skips all view-model setup.
                DbHelper.GetOrg();
                _registVM = new ViewModels.ViewModelLocator().RegistryVM;
                _siteVM = new ViewModels.ViewModelLocator().SitesVM;
                _timerVM = new ViewModels.ViewModelLocator().TimerVM;
                _mainVM = new ViewModels.ViewModelLocator().MainVM;
                _shellVM = new ViewModels.ViewModelLocator().ShellVM;
                _started = true;
                LoadLoginView();
            }
            catch (MySqlException e)
            {
                _logger.Error(e);
                ShowDbConnectionException();
            }
        }

        private void ShowDbConnectionException()
        {
            var connectEx = new ConnectionExceptionView();
            // The margin is reset to 0 because LoginView sets it to 90 when it shows MainView.
            Transitioning.Margin = new Thickness(0, 0, 0, 0);
            Transitioning.Content = connectEx;
        }

        private void ShowProcessAlreadyRunningException()
        {
            var runningEx = new ProcessAlreadyRunningView();
            Transitioning.Margin = new Thickness(0, 0, 0, 0);
            Transitioning.Content = runningEx;
        }

        private void LoadLoginView()
        {
            var login = new LoginView();
            Transitioning.Margin = new Thickness(0, 0, 0, 0);
            Transitioning.Content = login;
        }

        private void MainView_OnClick(object sender, RoutedEventArgs e)
        {
            var main = new MainView();
            Transitioning.Content = main;
            // The view is shown first and its data requested afterwards, the reverse of the order
            // after login.
            _mainVM.RetrieveData();
        }


        private void Sites_OnClick(object sender, RoutedEventArgs e)
        {
            var site = new SitesView();
            Transitioning.Content = site;
            _siteVM.RetrieveData();
        }

        private void Timer_OnClick(object sender, RoutedEventArgs e)
        {
            var timer = new TimerView();
            Transitioning.Content = timer;
        }

        private void CloseShellView()
        {
            // When startup failed, _siteVM and _timerVM are null, so saving is skipped.
            if (_started)
            {
                var regList = new System.Collections.Generic.List<RegistryCollectionItem>();

                // The registry holds a single item: the Number of each selected site, plus the
                // timer's flag, email and moment.
                regList.Add(new RegistryCollectionItem()
                {
                    ListSite = _siteVM.ActualListSites().Where(s => s.IsSelected)
                        .Select(x => x.Number).ToList(),
                    TimerSelected = _timerVM.IsSelected,
                    Email = _timerVM.Email,
                    Moment = _timerVM.Moment
                });

                _registVM.WriteListToRegistry(regList);
            }

            // Disposing the icon removes it from the tray before the application exits.
            nIcon.Dispose();
            Application.Current.Shutdown();
        }

        private void ShellView_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If startup failed, _registVM is null. The resulting exception is only logged, so
                // the window still shows its error view.
                var regList = _registVM.LoadRegValue();
                if (regList != null && regList.Count > 0)
                {
                    var regItem = regList.First();
                    // Only the first saved item is used, and duplicate site numbers are dropped:
                    // [3, 3, 5] becomes [3, 5].
                    Site.selectedSites = regItem.ListSite.Distinct().ToList();
                    _timerVM.Email = regItem.Email;
                    _timerVM.Moment = regItem.Moment;
                    _timerVM.IsSelected = regItem.TimerSelected;
                    if (regItem.TimerSelected)
                    {
                        // The timer restarts only if it was selected when the settings were last
                        // saved.
                        _timerVM.StartTimer();
                    }

                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
            }
        }

        /// <summary>
        /// Runs on every close; the Click handler is detached first, so it stays attached once, and
        /// the context menu is replaced each time the window is hidden.
        /// </summary>
        private void NotifyIcon()
        {
            WindowState = WindowState.Minimized;
            using (var iconStream = Application.GetResourceStream(new Uri("pack://application:,,,/weltabex;component/skins/Verify_Logo_Klein.ico"))?.Stream)
                if (iconStream != null)
                    nIcon.Icon = new System.Drawing.Icon(iconStream);
            nIcon.Visible = true;

            // The balloon timeout is given in milliseconds, here 5000.
            nIcon.ShowBalloonTip(5 * 1000, "WeltaBex", "WeltaBex wurde minimiert", ToolTipIcon.Info);
            nIcon.Click -= NIcon_Click;
            nIcon.Click += NIcon_Click;
            nIcon.ContextMenu = new ContextMenu(new[]
            {
                new MenuItem("Beenden",
                    delegate(object sender, EventArgs args)
                    {
                        // This path saves the settings and then ends the application.
                        CloseShellView();
                    })
            });
            // Cleared here and set back in NIcon_Click when the window is restored.
            _shellVM.ShowTaskbar = false;
        }

        private void NIcon_Click(object sender, EventArgs e)
        {
            Visibility = Visibility.Visible;
            WindowState = WindowState.Normal;
            _shellVM.ShowTaskbar = true;
            // Restoring always lands on a fresh login view, so the user must log in again.
            LoadLoginView();
        }

        /// <summary>
        /// When startup failed, NotifyIcon throws on the null _shellVM. The catch logs the error
        /// and CloseShellView exits instead of minimizing.
        /// </summary>
        private void ShellView_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_started)
                {
                    var regList = new System.Collections.Generic.List<RegistryCollectionItem>();
                    regList.Add(new RegistryCollectionItem()
                    {
                        ListSite = _siteVM.ActualListSites().Where(s => s.IsSelected)
                            .Select(x => x.Number).ToList(),
                        TimerSelected = _timerVM.IsSelected,
                        Email = _timerVM.Email,
                        Moment = _timerVM.Moment
                    });

                    _registVM.WriteListToRegistry(regList);
                }

                NotifyIcon();
                // Cancelling keeps the window alive behind the tray icon rather than closing it.
                e.Cancel = true;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                CloseShellView();
            }
        }
    }
}
