/*
 * Bindable site row (number, name, VAT level) whose selection is mirrored into the static
 * selectedSites list, which all instances share. Setting IsSelected adds or removes the site's
 * number, so the selection survives when SiteRetrieveService loads fresh Site objects and
 * reapplies it.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace WeltaBex.Models.Objects
{
    [System.Serializable]
    public class Site : ObservableObject
    {
        /// <summary>
        /// Holds each selected number at most once. Entries are keyed by Number, so two sites with
        /// the same number share one entry.
        /// </summary>
        public static List<int> selectedSites = new List<int>();

        private bool _isSelected;
        private string _name;

        private int _number;
        private int _vatLevel;

        public int Number
        {
            get => _number;
            set
            {
                _number = value;
                RaisePropertyChanged("Number");
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public int VatLevel
        {
            get => _vatLevel;
            set
            {
                _vatLevel = value;
                RaisePropertyChanged("VatLevel");
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // The list is updated before the notification, so handlers already see the changed
                // list.
                UpdateList();
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Uses the current _number; if Number changes after selection, the old number stays in the
        /// list.
        /// </summary>
        private void UpdateList()
        {
            if (_isSelected)
            {
                if (!selectedSites.Contains(_number))
                {
                    selectedSites.Add(_number);
                }
            }
            else
            {
                if (selectedSites.Contains(_number))
                    selectedSites.Remove(_number);
            }
        }
    }
}
