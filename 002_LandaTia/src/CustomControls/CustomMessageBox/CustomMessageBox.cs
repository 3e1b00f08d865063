/*
 * Shows standard WPF message boxes through one entry point, with or without an owner window.
 */
using System.Windows;

namespace LandaTia.CustomControls.CustomMessageBox
{
    /// <summary>
    /// Message box of the program
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            // A null owner falls back to the ownerless overload, so callers without a window can
            // still pass null.
            return owner == null ? Show(text, caption, button, image) : MessageBox.Show(owner, text, caption, button, image);
        }
    }
}
