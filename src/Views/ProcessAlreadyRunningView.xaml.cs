/*
 * Code-behind that only loads this view's XAML-defined content, nothing else.
 */
using System.Windows.Controls;

namespace WeltaBex.Views
{
    public partial class ProcessAlreadyRunningView : UserControl
    {
        public ProcessAlreadyRunningView()
        {
            InitializeComponent();
        }
    }
}
