/*
 * Shows the About panel, whose bindings read from the AboutViewModel that the constructor sets as
 * data context.
 */
using LandaTia.ViewModel;
using System.Windows.Controls;

namespace LandaTia.Controls
{
    /// <summary>
    /// Interaction logic for AboutUserControl.xaml
    /// </summary>
    public partial class AboutUserControl : UserControl
    {
        public AboutUserControl()
        {
            InitializeComponent();
            DataContext = new AboutViewModel();
        }
    }
}
