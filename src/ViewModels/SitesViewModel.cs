/*
 * Lists sites from the retrieve service in an observable collection and lets the user pass the
 * selected ones to the update service with the value 1 or 2. Each command collects the Numbers of
 * the selected sites, reloads, calls UpdateSites with those numbers and the value, reloads again
 * and shows a toast. RetrieveData refills the same collection instance in place, so the bound view
 * updates through collection change events rather than through a new SiteList. Errors are caught,
 * shown as toasts and logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WeltaBex.Helper;
using WeltaBex.Models.Objects;
using WeltaBex.Models.Services.SiteRetrieve;
using WeltaBex.Models.Services.SiteRetrieve.Impl;
using WeltaBex.Models.Services.UpdateSite;
using WeltaBex.Models.Services.UpdateSite.Impl;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MySql.Data.MySqlClient;
using NLog;
using ToastNotifications.Messages;

namespace WeltaBex.ViewModels
{
    public class SitesViewModel : ViewModelBase
    {
        private readonly Logger _logger;
        private readonly ISiteRetrieveService _sitesRetrieveService;
        private readonly IUpdateSiteVatLevelService _sitesUpdate;
        private bool _canExecuteOn1Command;
        private bool _canExecuteOn2Command;
        /// <summary>
        /// Site Numbers that RetrieveData marks as selected on every reload.
        /// </summary>
        private List<int> _checkedNumbers;
        private ObservableCollection<Site> _siteList;
        private readonly ToastNotifier _toast = new ToastNotifier(ToastNotifications.Position.Corner.BottomRight, 10, 3);

        public SitesViewModel()
        {
            _logger = LogManager.GetLogger("SitesViewModel");
            _logger.Info("SitesViewModel started");
            _sitesRetrieveService = new SiteRetrieveService();
            _sitesUpdate = new UpdateSiteVatLevelService();
            _checkedNumbers = new List<int>();
            On1Command = new RelayCommand(
                ExeCute1Command,
                () => _canExecuteOn1Command = true);

            On2Command = new RelayCommand(
                ExeCute2Command,
                () => _canExecuteOn2Command = true);
            // The collection must exist before RetrieveData runs, since that method clears and
            // fills it.
            SiteList = new ObservableCollection<Site>();

            RetrieveData();
        }


        public RelayCommand On2Command { get; }

        public RelayCommand On1Command { get; }

        public ObservableCollection<Site> SiteList
        {
            get => _siteList;
            set
            {
                _siteList = value;
                RaisePropertyChanged(nameof(SiteList));
            }
        }

        private void ExeCute2Command()
        {
            // The selection is read before the reload because RetrieveData replaces every Site
            // object, and the new ones come back selected only if their Number is in
            // _checkedNumbers. With no site selected, an empty list is passed on.
            var numberList = SiteList
                .Where(x => x.IsSelected)
                .Select(x => x.Number)
                .ToList();
            try
            {
                RetrieveData();
                _sitesUpdate.UpdateSites(numberList, 2);
                RetrieveData();
                _toast.Toast.ShowSuccess("Konvertierung war erfolgreich!");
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

        private void ExeCute1Command()
        {
            var numberList = SiteList
                .Where(x => x.IsSelected)
                .Select(x => x.Number)
                .ToList();
            try
            {
                RetrieveData();
                _sitesUpdate.UpdateSites(numberList, 1);
                RetrieveData();
                _toast.Toast.ShowSuccess("Konvertierung war erfolgreich!");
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

        public void RetrieveData()
        {
            try
            {
                // Clearing comes first, so if ReadSites throws the list is left empty.
                SiteList.Clear();
                var sites = _sitesRetrieveService.ReadSites();
                // Example: with _checkedNumbers {4} and sites numbered 3 and 4, site 4 arrives in
                // SiteList with IsSelected true, while site 3 keeps whatever IsSelected the
                // service returned.
                foreach (var site in sites.Where(x => _checkedNumbers.Contains(x.Number))) site.IsSelected = true;
                foreach (var site in sites) SiteList.Add(site);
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
        /// Returns the live collection, so later reloads are visible through this reference.
        /// </summary>
        public ObservableCollection<Site> ActualCollectionSites()
        {
            return SiteList;
        }

        public List<Site> ActualListSites()
        {
            // Returns a new list holding the same Site objects, so later adds and removes on
            // SiteList do not affect it.
            return SiteList.ToList();
        }
    }
}
