/*
 * Code-behind that only loads this view's XAML-defined content.
 */
using System.Windows.Controls;

namespace WeltaBex.Views
{
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
