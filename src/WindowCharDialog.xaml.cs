/*
 * Dialog window that shows a text box prefilled with the given name, selects all of it once the
 * content is rendered, and exposes the edited text through Answer. Setting DialogResult to true in
 * the OK handler ends a dialog opened with ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfApp1
{
    /// <summary>
    /// Interaction logic for WindowCharDialog.xaml
    /// </summary>
    public partial class WindowCharDialog : Window
    {
        public WindowCharDialog(string defaultName)
        {
            InitializeComponent();
            ResponseTextBox.Text = defaultName;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ResponseTextBox.SelectAll();
            ResponseTextBox.Focus();
        }

        private void Button_Click_OK(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Reads the text box live, so it returns whatever text is present when read, including
        /// after Cancel.
        /// </summary>
        public string Answer
        {
            get { return ResponseTextBox.Text; }
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
        }
    }
}
