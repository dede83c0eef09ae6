using System.Windows;
using System.Windows.Controls;
using WeltaBex.ViewModels;

namespace WeltaBex.Views
{
    public partial class TimerView : UserControl
    {
        private readonly TimerViewModel _timerVM;

        public TimerView()
        {
            InitializeComponent();
            _timerVM = new ViewModelLocator().TimerVM;
        }

        /// <summary>
        /// Click, not Checked: ShellView_OnLoaded sets IsSelected itself and starts the timer, so a
        /// Checked handler would start it a second time.
        /// </summary>
        private void StartTimer_OnClick(object sender, RoutedEventArgs e)
        {
            if (_timerVM.IsSelected) _timerVM.StartTimer();
        }
    }
}
