/*
 * Bindable holder for a list of site numbers, a timer flag, an email text and a point in time.
 * Each setter stores the value and then raises PropertyChanged with the property's name, so bound
 * views refresh. The types match the parameters of ITimerUpdateService.SetTimer.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace WeltaBex.Models.Objects
{
    public class RegistryCollectionItem : ObservableObject
    {
        #region Felder

        private List<int> _listSite;
        private bool _timerSelected;
        private string _email;
        private DateTime _moment;
        #endregion

        #region Properties

        public List<int> ListSite
        {
            // Only replacing the list raises a notification; adding to or removing from the same
            // list instance does not.
            get => _listSite;
            set
            {
                _listSite = value;
                RaisePropertyChanged("ListSite");
            }
        }

        public bool TimerSelected
        {
            get => _timerSelected;
            set
            {
                _timerSelected = value;
                RaisePropertyChanged("TimerSelected");
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        public DateTime Moment
        {
            get => _moment;
            set
            {
                _moment = value;
                RaisePropertyChanged("Moment");
            }
        }

        #endregion
    }
}
