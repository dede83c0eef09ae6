/*
 * Drives the VAT conversion screen, loading the VAT rows into TaxList on construction and offering
 * four commands that each move references from one VAT row to another through the update service.
 * Every conversion first runs the undefined-state step, which on its first successful run per
 * instance asks the creation service to create VATs and reloads the list. It then reloads again,
 * picks the first row whose Factor matches the source value and the first that matches the target
 * value, and passes both Ids to UpdateVats. The list is reloaded afterwards so the bound view
 * shows the new state. Each method catches database and other exceptions and reports them as
 * toasts plus log entries, so no command throws to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeltaBex.Helper;
using WeltaBex.Models.Objects;
using WeltaBex.Models.Services.UpdateVatReferences;
using WeltaBex.Models.Services.UpdateVatReferences.Impl;
using WeltaBex.Models.Services.VatCreate;
using WeltaBex.Models.Services.VatCreate.Impl;
using WeltaBex.Models.Services.VatRetrieve;
using WeltaBex.Models.Services.VatRetrieve.Impl;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MySql.Data.MySqlClient;
using NLog;
using ToastNotifications.Messages;

namespace WeltaBex.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private readonly Logger _logger;
        private readonly IUpdateVatReferencesService _updateVatReferencesService;
        private readonly IVatCreationService _vatCreationService;
        private readonly IVatRetrieveService _vatRetrieveService;

        private bool _canExecuteOn19To16Command;
        private bool _canExecuteOn5To7Command;
        private bool _canExecuteOn7To5Command;
        private bool _canExecuteOn16To19Command;
        private bool _canExecuteOnUndefinedTaxStateCommand;
        /// <summary>
        /// Counts calls of the undefined-state step; that step creates VATs only while this is
        /// zero.
        /// </summary>
        private int counter;

        private List<Vat> _taxList;

        /// <summary>
        /// Factor values the conversions compare against; each command matches rows by exact
        /// equality with one of these.
        /// </summary>
        private readonly int _tax05 = 5_000_000;
        private readonly int _tax07 = 7_000_000;
        private readonly int _tax16 = 16_000_000;
        private readonly int _tax19 = 19_000_000;
        private readonly ToastNotifier _toast = new ToastNotifier(ToastNotifications.Position.Corner.BottomRight, 10, 3);


        public MainViewModel()
        {
            _logger = LogManager.GetLogger("MainViewModel");
            _logger.Info("MainViewModel started");
            _vatRetrieveService = new VatRetrieveService();
            _vatCreationService = new VatCreationService();
            _updateVatReferencesService = new UpdateVatReferencesService();
            On19To16Command =
                new RelayCommand(ExeCuteOn19To16Command, () => _canExecuteOn19To16Command = true);
            On16To19Command =
                new RelayCommand(ExeCuteOn16To19Command, () => _canExecuteOn16To19Command = true);
            On7To5Command =
                new RelayCommand(ExeCuteOn7To5Command, () => _canExecuteOn7To5Command = true);
            On5To7Command =
                new RelayCommand(ExeCuteOn5To7Command, () => _canExecuteOn5To7Command = true);
            OnUndefinedTaxStateCommand =
                new RelayCommand(ExeCuteOnUndefinedTaxStateCommand, () => _canExecuteOnUndefinedTaxStateCommand = true);

            // Loading here fills TaxList before the view binds, or leaves it null after a caught
            // error.
            RetrieveData();
        }

        public RelayCommand On19To16Command { get; }

        public RelayCommand On16To19Command { get; }

        public RelayCommand On7To5Command { get; }

        public RelayCommand On5To7Command { get; }

        public RelayCommand OnUndefinedTaxStateCommand { get; }

        public List<Vat> TaxList
        {
            get => _taxList;
            set
            {
                _taxList = value;
                RaisePropertyChanged(nameof(TaxList));
            }
        }

        /// <summary>
        /// Replaces TaxList with a fresh list from the service. On failure TaxList keeps its old
        /// value, which is null if no load has succeeded yet, and callers carry on because the
        /// exception is handled here.
        /// </summary>
        public void RetrieveData()
        {
            try
            {
                TaxList = _vatRetrieveService.ReadVats();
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

        private void ExeCuteOnUndefinedTaxStateCommand()
        {
            try
            {
                // Runs once per instance: reload, create, then reload so TaxList holds the new
                // rows. If CreateVats throws, the increment below is skipped and the next
                // conversion tries again; after one success, later calls only increment counter.
                if (counter == 0)
                {
                    RetrieveData();
                    _vatCreationService.CreateVats();
                    RetrieveData();
                }

                counter++;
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

        private void ExeCuteOn5To7Command()
        {
            try
            {
                // The undefined-state step handles its own exceptions, so a failure there does not
                // stop this conversion.
                ExeCuteOnUndefinedTaxStateCommand();
                // Reloads so the Id lookup below sees any rows created by that step.
                RetrieveData();
                // Example: with rows {Id 3, Factor 5_000_000} and {Id 8, Factor 7_000_000},
                // sourceIds yields 3, targetIds yields 8, and the call below becomes UpdateVats(8,
                // 3). If no row matches, First throws InvalidOperationException and the general
                // catch shows the unknown-error toast; a null TaxList fails on Where the same way.
                IEnumerable<int> sourceIds =
                    TaxList.Where(x => x.Factor == _tax05)
                        .Select(x => x.Id);
                IEnumerable<int> targetIds =
                    TaxList.Where(x => x.Factor == _tax07)
                        .Select(x => x.Id);
                // The target Id comes first in the argument order, and only the first match of
                // each factor is used when several rows share it.
                _updateVatReferencesService.UpdateVats(targetIds.First(), sourceIds.First()
                );
                RetrieveData();
                // This toast is reached only if UpdateVats returned without throwing.
                _toast.Toast.ShowSuccess("Konvertierung des Steuersatzes von 5% nach 7% erfolgreich!");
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

        private void ExeCuteOn7To5Command()
        {
            try
            {
                ExeCuteOnUndefinedTaxStateCommand();
                RetrieveData();
                // Same flow as the 5-to-7 conversion with source and target swapped: the first row
                // at 7_000_000 is the source and the first at 5_000_000 is the target.
                IEnumerable<int> sourceIds =
                    TaxList.Where(x => x.Factor == _tax07)
                        .Select(x => x.Id);
                IEnumerable<int> targetIds =
                    TaxList.Where(x => x.Factor == _tax05)
                        .Select(x => x.Id);
                _updateVatReferencesService.UpdateVats(targetIds.First(), sourceIds.First()
                );
                RetrieveData();
                _toast.Toast.ShowSuccess("Konvertierung des Steuersatzes von 7% nach 5% erfolgreich!");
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

        private void ExeCuteOn16To19Command()
        {
            try
            {
                ExeCuteOnUndefinedTaxStateCommand();
                RetrieveData();
                // The source is the first row at 16_000_000 and the target the first at
                // 19_000_000.
                IEnumerable<int> sourceIds =
                    TaxList.Where(x => x.Factor == _tax16)
                        .Select(x => x.Id);
                IEnumerable<int> targetIds =
                    TaxList.Where(x => x.Factor == _tax19)
                        .Select(x => x.Id);
                _updateVatReferencesService.UpdateVats(targetIds.First(), sourceIds.First()
                );
                RetrieveData();
                _toast.Toast.ShowSuccess("Konvertierung des Steuersatzes von 16% nach 19% erfolgreich!");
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

        private void ExeCuteOn19To16Command()
        {
            try
            {
                ExeCuteOnUndefinedTaxStateCommand();
                RetrieveData();
                // Reverse of the 16-to-19 conversion, with the source at 19_000_000 and the target
                // at 16_000_000.
                IEnumerable<int> sourceIds =
                    TaxList.Where(x => x.Factor == _tax19)
                        .Select(x => x.Id);
                IEnumerable<int> targetIds =
                    TaxList.Where(x => x.Factor == _tax16)
                        .Select(x => x.Id);
                _updateVatReferencesService.UpdateVats(targetIds.First(), sourceIds.First()
                );
                RetrieveData();
                _toast.Toast.ShowSuccess("Konvertierung des Steuersatzes von 19% nach 16% erfolgreich!");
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
    }
}
