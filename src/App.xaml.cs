using System.Windows;

namespace WeltaBex
{
    public partial class App : Application
    {
    }
}
