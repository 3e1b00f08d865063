using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Common;
using System.Windows.Media.Animation;
using LandaTia.Controls;

namespace LandaTia.Windows
{
    /// <summary>
    /// Interaction logic for PortalConfiguration.xaml
    /// </summary>
    public partial class PortalConfiguration : System.Windows.Window
    {
        #region Data Members

        /// <summary>
        /// The minimum is the window size at construction and the maximum is the work-area size.
        /// Both are captured once and drive restore, maximise and the header double-click test.
        /// </summary>
        private double _minWidth;
        private double _maxWidth;
        private double _minHeight;
        private double _maxHeight;

        #endregion Data Members
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PortalConfiguration" /> class.
        /// </summary>
        public PortalConfiguration()
        {
            InitializeComponent();
            // Must follow InitializeComponent so Width and Height already hold the values set in
            // XAML.
            InitDimensions();
            labelLanguage.Content = I18n._("LandaTia.Windows.PortalConfiguration.labelLanguage");
        }
        /// <summary>
        /// Wires the template parts by name, for example the close part "bouttonClose". A part that
        /// is missing or not of the expected type is skipped, and its action stays unwired.
        /// </summary>
        public override void OnApplyTemplate()
        {


            Button minimize = this.GetTemplateChild("buttonMinimize") as Button;
            if (null != minimize)
                minimize.Click += ButtonMinimizeClick;

            Button maxRestore = this.GetTemplateChild("buttonRestore") as Button;
            if (null != maxRestore)
                maxRestore.Click += ButtonRestoreClick;

            Button max = this.GetTemplateChild("buttonMax") as Button;
            if (null != max)
                max.Click += MaximizeButtonClick;

            Button close = this.GetTemplateChild("bouttonClose") as Button;
            if (null != close)
            {
                close.Click += CloseButtonClick;
            }

            Grid headerGrid = this.GetTemplateChild("HeaderGrid") as Grid;
            if (null != headerGrid)
                headerGrid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;

            base.OnApplyTemplate();
        }

        #region Methods

        /// <summary>
        /// Initialize screen and window size
        /// </summary>
        private void InitDimensions()
        {
            _minWidth = Width;
            _minHeight = Height;
            // The work area leaves out the taskbar. Later changes to the display are not picked
            // up.
            _maxWidth = SystemParameters.WorkArea.Width;
            _maxHeight = SystemParameters.WorkArea.Height;
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the HeaderGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double click only toggles when the size exactly equals one of the stored pairs.
            // After any other resize it does nothing.
            if (e.ClickCount == 2)
            {
                if (Height == _minHeight && Width == _minWidth)
                {
                    MaximizeButtonClick(sender, e);
                }
                else if (Height == _maxHeight && Width == _maxWidth)
                {
                    ButtonRestoreClick(sender, e);
                }
            }
            else
            {
                // DragMove needs the left button held, which this handler guarantees.
                DragMove();
            }

        }

        /// <summary>
        /// Handles the Click event of the CloseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Buttons the minimize click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonMinimizeClick(object sender, RoutedEventArgs e)
        {
            // Minimising uses WindowState, unlike maximise and restore, which set the size
            // directly.
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// Buttons the restore click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="routedEventArgs">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonRestoreClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Shows the maximise button and hides the restore button; Hidden keeps their layout
            // slots. The window is then centred on the work-area size. Work area 1920x1040 with
            // window 800x600 gives Left 560 and Top 220.
            try
            {
                Button maximum = GetTemplateChild("buttonMax") as Button;
                if (null != maximum)
                    maximum.Visibility = Visibility.Visible;
                Button minimum = GetTemplateChild("buttonRestore") as Button;
                if (null != minimum)
                    minimum.Visibility = Visibility.Hidden;
                Width = _minWidth;
                Height = _minHeight;
                Left = (_maxWidth / 2) - (_minWidth / 2);
                Top = (_maxHeight / 2) - (_minHeight / 2);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the window may stay partly updated.
                LogFileManager.Error("", this.GetType(), e);
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonMax control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void MaximizeButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Maximising sets the size to the work area and moves the window to 0,0.
                // WindowState is never set to Maximized here.
                Button maximum = GetTemplateChild("buttonMax") as Button;
                if (null != maximum)
                    maximum.Visibility = Visibility.Hidden;
                Button restore = GetTemplateChild("buttonRestore") as Button;
                if (null != restore)
                    restore.Visibility = Visibility.Visible;
                Width = _maxWidth;
                Height = _maxHeight;
                Left = 0;
                Top = 0;
            }
            catch (Exception ex)
            {
                LogFileManager.Error("", this.GetType(), ex);
            }
        }

        #endregion Events
    }
}
