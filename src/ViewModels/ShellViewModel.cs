/*
 * Holds the shell window's title, set once from the executing assembly's version, and a taskbar
 * flag that starts true; both raise change notifications when set.
 */
using System.Reflection;
using GalaSoft.MvvmLight;
using NLog;

namespace WeltaBex.ViewModels
{
    public class ShellViewModel : ViewModelBase
    {
        private readonly Logger _logger;
        private bool _showTaskbar;
        private string _title;

        public ShellViewModel()
        {
            _logger = LogManager.GetLogger("ShellViewModel");
            _logger.Info("ShellViewModel started");
            _showTaskbar = true;
            // Fields are set directly here, so no change notification is raised for these initial
            // values.
            _title = $"WeltaBex {Assembly.GetExecutingAssembly().GetName().Version}";
        }

        public bool ShowTaskbar
        {
            get => _showTaskbar;
            set
            {
                _showTaskbar = value;
                RaisePropertyChanged(nameof(ShowTaskbar));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
    }
}
