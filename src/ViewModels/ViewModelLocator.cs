/*
 * Registers every view model once with the shared SimpleIoc container and hands them out through
 * properties that views bind to or read.
 */
using GalaSoft.MvvmLight.Ioc;

namespace WeltaBex.ViewModels
{
    /// <summary>
    /// Every ViewModelLocator hands out the same instance of each view model.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Static, so the registrations run once per AppDomain however many locators are created.
        /// </summary>
        static ViewModelLocator()
        {
            SimpleIoc.Default.Register<LoginViewModel>();
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<RegistryViewModel>();
            SimpleIoc.Default.Register<SitesViewModel>();
            SimpleIoc.Default.Register<TimerViewModel>();
            SimpleIoc.Default.Register<ShellViewModel>();
        }

        /// <summary>
        /// GetInstance without a key returns one cached instance per type, so every locator,
        /// including the one TimerView creates, yields the same view model.
        /// </summary>
        public LoginViewModel LogInVM => SimpleIoc.Default.GetInstance<LoginViewModel>();

        public MainViewModel MainVM => SimpleIoc.Default.GetInstance<MainViewModel>();

        public RegistryViewModel RegistryVM => SimpleIoc.Default.GetInstance<RegistryViewModel>();

        public SitesViewModel SitesVM => SimpleIoc.Default.GetInstance<SitesViewModel>();

        public TimerViewModel TimerVM => SimpleIoc.Default.GetInstance<TimerViewModel>();

        public ShellViewModel ShellVM => SimpleIoc.Default.GetInstance<ShellViewModel>();
    }
}
