/*
 * Shows toast notifications at a corner of the application's main window through the
 * ToastNotifications library. The default constructor places toasts at the bottom right, closes
 * each after 6 seconds and shows at most 10 at once. The other constructor takes the corner, the
 * seconds and the count from its caller. Both constructors build the Notifier into the Toast
 * property. Its setter raises a change notification through MvvmLight's ObservableObject, so
 * bindings pick up a replaced notifier.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using NLog;
using ToastNotifications;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace WeltaBex.Helper
{
    public class ToastNotifier : ObservableObject
    {
        private readonly Logger _logger;
        private Notifier _toast;

        public ToastNotifier()
        {
            // Both constructors log under the same "ToastNotifier" logger name, so their start
            // messages can't be told apart.
            _logger = LogManager.GetLogger("ToastNotifier");
            _logger.Info("ToastNotifier started");
            Toast = new Notifier(cfg =>
            {
                // Toasts sit 10 units in from the bottom-right corner of the main window, which
                // must already be set on Application.Current.
                cfg.PositionProvider = new WindowPositionProvider(
                    parentWindow: Application.Current.MainWindow,
                    corner: Corner.BottomRight,
                    offsetX: 10,
                    offsetY: 10);

                // Each toast is removed after 6 seconds, and no more than 10 are kept on screen at
                // once.
                cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(
                    TimeSpan.FromSeconds(6),
                    MaximumNotificationCount.FromCount(10));

                // Uses the application's UI dispatcher so the toasts are created on the thread
                // that owns the window.
                cfg.Dispatcher = Application.Current.Dispatcher;
            });
        }

        /// <summary>
        /// For example, (Corner.TopRight, 2.5, 5) gives toasts at the top right that close after
        /// 2.5 seconds, with at most 5 shown. Fractional seconds work because TimeSpan.FromSeconds
        /// takes a double.
        /// </summary>
        public ToastNotifier(Corner cornerToastPosition, double notificationTimeSpanInSeconds,
            int maximumNotificationCount)
        {
            _logger = LogManager.GetLogger("ToastNotifier");
            _logger.Info("ToastNotifier started");
            Toast = new Notifier(cfg =>
            {
                cfg.PositionProvider = new WindowPositionProvider(
                    parentWindow: Application.Current.MainWindow,
                    corner: cornerToastPosition,
                    offsetX: 10,
                    offsetY: 10);

                cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(
                    TimeSpan.FromSeconds(notificationTimeSpanInSeconds),
                    MaximumNotificationCount.FromCount(maximumNotificationCount));

                cfg.Dispatcher = Application.Current.Dispatcher;
            });
        }

        public Notifier Toast
        {
            get => _toast;
            set
            {
                _toast = value;
                // The lambda names the property for RaisePropertyChanged.
                RaisePropertyChanged(() => Toast);
            }
        }

        private async void ToastNote()
        {
            await Task.Run(() =>
            {
                Toast = new Notifier(cfg =>
                {
                    cfg.PositionProvider = new WindowPositionProvider(
                        parentWindow: Application.Current.MainWindow,
                        corner: Corner.BottomRight,
                        offsetX: 10,
                        offsetY: 10);

                    cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(
                        TimeSpan.FromSeconds(3),
                        MaximumNotificationCount.FromCount(5));

                    cfg.Dispatcher = Application.Current.Dispatcher;
                });
            });
        }
    }
}
