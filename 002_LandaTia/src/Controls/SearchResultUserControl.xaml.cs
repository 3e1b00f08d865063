/*
 * Sets the search result label and the grid's column headers to translated texts once the XAML has
 * built them.
 */
using Common;
using System.Windows.Controls;

namespace LandaTia.Controls
{
    /// <summary>
    /// Interaction logic for SearchResultUserControl.xaml
    /// </summary>
    public partial class SearchResultUserControl : UserControl
    {
        public SearchResultUserControl()
        {
            InitializeComponent();
            // When a key has no translation in either language, I18n._ returns the key itself, so
            // that key is what appears on screen.
            labelSearchedText.Content = I18n._("LandaTia.Controls.SearchResultUserControl.labelSearchedText");
            columnName.Header = I18n._("LandaTia.Controls.SearchResultUserControl.columnName");
            columnExtension.Header = I18n._("LandaTia.Controls.SearchResultUserControl.columnExtension");
            columnPath.Header = I18n._("LandaTia.Controls.SearchResultUserControl.columnPath");
            columnDate.Header = I18n._("LandaTia.Controls.SearchResultUserControl.columnDate");
        }
    }
}
