/*
 * Holds the timer form's tick box, mail address and moment for binding and, when ticked, hands the
 * currently selected outlets to the timer service. It then reports the outcome as a toast and logs
 * failures. StartTimer awaits until the moment has passed; a second start cancels the first, whose
 * SetTimer returns false and shows nothing.
 */
using System;
using System.Linq;
using WeltaBex.Helper;
using WeltaBex.Models.Objects;
using WeltaBex.Models.Services.Timer;
using WeltaBex.Models.Services.Timer.Impl;
using GalaSoft.MvvmLight;
using MySql.Data.MySqlClient;
using NLog;
using ToastNotifications.Messages;

namespace WeltaBex.ViewModels
{
    /// <summary>
    /// Switches the selected outlets to their other VAT level at Moment and mails the result to
    /// Email.
    /// </summary>
    public class TimerViewModel : ViewModelBase
    {
        private readonly Logger _logger;
        private readonly ITimerUpdateService _timerUpdateService;
        private readonly ToastNotifier _toast = new ToastNotifier(ToastNotifications.Position.Corner.BottomRight, 10, 3);

        private string _email;
        private bool _isSelected;
        private DateTime _moment;

        public TimerViewModel()
        {
            _logger = LogManager.GetLogger("TimerViewModel");
            _logger.Info("TimerViewModel started");
            _timerUpdateService = new TimerUpdateService();
            // Midnight today has already passed, so starting without changing Moment switches the
            // outlets at once.
            Moment = DateTime.Today;
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        public DateTime Moment
        {
            get => _moment;
            set
            {
                _moment = value;
                RaisePropertyChanged(nameof(Moment));
            }
        }

        /// <summary>
        /// async void: no caller can await it or see its exceptions, so every failure is caught
        /// here and shown as a toast.
        /// </summary>
        public async void StartTimer()
        {
            if (!IsSelected)
            {
                return;
            }

            try
            {
                // ToList copies the selection at the start, so outlets selected later do not join
                // this timer; false means a later start cancelled it.
                if (await _timerUpdateService.SetTimer(Moment, Site.selectedSites.ToList(), Email))
                {
                    // Unticked, so that the next start does not switch the outlets back.
                    IsSelected = false;
                    _toast.Toast.ShowSuccess("Zeitgesteuerte Umstellung der Filialen war erfolgreich!");
                }
            }
            catch (MySqlException e)
            {
                // A MySqlException from reading or updating sites gets its own message; any other
                // exception reaches the general handler below.
                _toast.Toast.ShowError("Fehler mit Datenbankverbindung aufgetreten!");
                _logger.Error(e);
            }
            catch (Exception e)
            {
                _toast.Toast.ShowError("Unbekannter Fehler aufgetreten");
                _logger.Error(e);
            }
        }
    }
}
