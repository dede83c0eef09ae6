/*
 * Backs the login view by taking the password from the PasswordBox passed as the command
 * parameter, handing user name and password to the login service and publishing the outcome
 * through LoginSucceeded. Failures surface as toasts at the bottom right corner and as log
 * entries. Validate and GetErrors implement INotifyDataErrorInfo for the Message property only,
 * using a dictionary that holds at most one error text per property name. The other properties are
 * plain notifying fields the view binds to, and LoginEnabler and LinkEnabler start as false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WeltaBex.Helper;
using WeltaBex.Models.Services.LoginService;
using WeltaBex.Models.Services.LoginService.Impl;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MySql.Data.MySqlClient;
using NLog;
using ToastNotifications.Messages;

namespace WeltaBex.ViewModels
{
    public class LoginViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly Logger _logger;
        private readonly ILoginService _loginService;
        private readonly ToastNotifier _toast = new ToastNotifier(ToastNotifications.Position.Corner.BottomRight, 10, 7);

        /// <summary>
        /// Maps a property name to its single error text; HasErrors stays true while any entry
        /// exists.
        /// </summary>
        private readonly Dictionary<string, string> _validationErrors =
            new Dictionary<string, string>();

        private bool _canExecuteOnLogInCommand;
        private string _dokuLink;
        private bool _isSelectedToEnableLogin;
        private bool _linkEnabler;
        private bool _loginEnabler;
        private string _message;
        private string _password;
        private string _userName;
        private bool _loginSucceeded;


        public LoginViewModel()
        {
            _logger = LogManager.GetLogger("LoginViewModel");
            _logger.Info("LoginViewModel started");
            _loginService = new LoginService();
            // The handler takes an object parameter because it expects the PasswordBox itself, not
            // a bound password string.
            OnCheckLogInCommand =
                new RelayCommand<object>(
                    ExeCuteOnLogInCommand, _canExecuteOnLogInCommand = true);
            DokuLink = "https://support.example/a/solutions/articles/36000231208";
            LoginEnabler = false;
            LinkEnabler = false;
        }

        public string DokuLink
        {
            get => _dokuLink;
            set
            {
                _dokuLink = value;
                RaisePropertyChanged(nameof(DokuLink));
            }
        }


        public bool IsSelectedToEnableLogin
        {
            get => _isSelectedToEnableLogin;
            set
            {
                _isSelectedToEnableLogin = value;
                RaisePropertyChanged(nameof(IsSelectedToEnableLogin));
            }
        }


        public bool LinkEnabler
        {
            get => _linkEnabler;
            set
            {
                _linkEnabler = value;
                RaisePropertyChanged(nameof(LinkEnabler));
            }
        }

        public bool LoginEnabler
        {
            get => _loginEnabler;
            set
            {
                _loginEnabler = value;
                RaisePropertyChanged(nameof(LoginEnabler));
            }
        }
        public bool LoginSucceeded
        {
            get => _loginSucceeded;
            set
            {
                _loginSucceeded = value;
                RaisePropertyChanged(nameof(LoginSucceeded));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        public RelayCommand<object> OnCheckLogInCommand { get; }

        /// <summary>
        /// Returns a one-element list with the stored text, or null when the property has no entry;
        /// a null propertyName makes TryGetValue throw.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (_validationErrors.TryGetValue(propertyName, out var error))
                return new List<string> {error};
            return null;
        }

        public bool HasErrors => _validationErrors.Count > 0;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// A parameter that is not a PasswordBox fails the cast, and a null parameter fails on
        /// reading Password; both end in the general catch and show the unknown-error toast.
        /// </summary>
        public void ExeCuteOnLogInCommand(object param)
        {
            try
            {
                var passwordBox = (System.Windows.Controls.PasswordBox) param;
                Password = passwordBox.Password;
                // LoginSucceeded is set on every completed attempt, true or false, so bindings see
                // either outcome; an exception from Login leaves the previous value in place.
                LoginSucceeded = _loginService.Login(UserName, Password);
                if (!LoginSucceeded)
                {
                    _toast.Toast.ShowError(
                        "Der eingegebene Benutzername oder das Passwort stimmen nicht überein. Bitte probieren sie es noch einmal.");
                }

                // When an exception is thrown above, this step is skipped, so after a database
                // error the user name stays in the field.
                UserName = string.Empty;
            }
            catch (MySqlException e)
            {
                _toast.Toast.ShowError("Fehler mit Datenbankverbindung aufgetreten!");
                _logger.Error(e);
            }
            catch (Exception e)
            {
                _toast.Toast.ShowError("Unbekannter Fehler aufgetreten");
                _logger.Error(e);
            }
        }

        /// <summary>
        /// The error entry is added while Message is empty and removed once it has text.
        /// </summary>
        public void Validate()
        {
            var hasMessage = !string.IsNullOrEmpty(_message);
            var hasMessageError = _validationErrors.ContainsKey(nameof(Message));

            // The ContainsKey check keeps Add from throwing when Validate runs again while Message
            // is still empty, and stops Remove from running when there is nothing to remove.
            if (!hasMessage && !hasMessageError)
                _validationErrors.Add(nameof(Message), "Der eingegebene Benutzername oder das Passwort stimmen nicht überein.");
            else if (hasMessage && hasMessageError) _validationErrors.Remove(nameof(Message));

            // ErrorsChanged is raised on every call, even when the dictionary did not change.
            if (ErrorsChanged != null) ErrorsChanged(this, new DataErrorsChangedEventArgs(nameof(Message)));
        }
    }
}
