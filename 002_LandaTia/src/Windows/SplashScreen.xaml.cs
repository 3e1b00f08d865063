/*
 * Splash window that puts the translated loading message in loadingText when it is built. A left
 * mouse press on the image drags the window with the pointer.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LandaTia.Windows
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
            loadingText.Text = I18n._("LandaTia.Windows.SplashScreen.loadingText");
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
