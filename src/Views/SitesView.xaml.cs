/*
 * Code-behind that only loads this view's XAML-defined content.
 */
using System.Windows.Controls;

namespace WeltaBex.Views
{
    public partial class SitesView : UserControl
    {
        public SitesView()
        {
            InitializeComponent();
        }
    }
}
