/*
 * About window whose bindings read from a new AboutWindowViewModel set as data context.
 */
using LandaTia.ViewModel;
using System.Windows;

namespace LandaTia.Windows
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            DataContext = new AboutWindowViewModel();
        }
    }
}
