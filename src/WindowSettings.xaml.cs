/*
 * Settings window that loads the application's persisted user settings into its controls on
 * construction and writes them back on save. The constructor and the save handler share the
 * Properties.Settings.Default instance held in MySettings. Values are assigned only after the
 * three graph numbers parse as positive, and Save persists them before the window closes. Two
 * folder pickers fill the two log path boxes, a selected index picks which path is used, and the
 * opacity slider mirrors its value into a two-decimal text box. Cancel closes without assigning
 * anything.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace WpfApp1
{
    /// <summary>
    /// Interaction logic for WindowSettings.xaml
    /// </summary>
    public partial class WindowSettings : Window
    {
        /// <summary>
        /// Refers to the shared default settings instance, so assignments in the save handler
        /// change the in-memory values other readers of Settings.Default see, and Save then
        /// persists them.
        /// </summary>
        Properties.Settings MySettings;

        public WindowSettings()
        {
            InitializeComponent();

            MySettings = Properties.Settings.Default;
            this.TextBox_CharName.Text = MySettings.charNameFull;
            this.LogPath.Text = MySettings.logDir;
            this.LogPath2.Text = MySettings.logDir2;
            this.SelectedLogPath.SelectedIndex = MySettings.usedLogDir;
            // Shows the opacity with two decimals in the current culture, so 0.85 appears as 0.85
            // or 0,85, while the slider holds the exact value.
            this.WindowAlpha.Text = MySettings.WindowOpacity.ToString("N2");
            this.WindowAlphaSlider.Value = MySettings.WindowOpacity;
            this.WindowTransparencyCheck.IsChecked = MySettings.WindowTransparencyEnabled;
            // Graph numbers are shown with default ToString formatting and parsed back in
            // Button_Save_Click.
            this.TextBox_Graph_Bar_Width.Text = MySettings.trackingGraphBarWidth.ToString();
            this.TextBox_Graph_Granularity.Text = MySettings.trackingGranularity.ToString();
            this.TextBox_Graph_Length.Text = MySettings.trackingWindow.ToString();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            int barWidth, graphLength;
            double granularity;
            // Empty, non-numeric or non-positive graph fields beep and keep the window open, with
            // nothing assigned or saved. The granularity is read with the current culture, as it is shown.
            if (!int.TryParse(this.TextBox_Graph_Bar_Width.Text, out barWidth) || barWidth <= 0
                || !double.TryParse(this.TextBox_Graph_Granularity.Text, out granularity) || granularity <= 0
                || !int.TryParse(this.TextBox_Graph_Length.Text, out graphLength) || graphLength <= 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            // Validation has passed, so every setting is assigned in one block. The name and path
            // texts are stored as typed, even when empty.
            MySettings.charNameFull = this.TextBox_CharName.Text;
            MySettings.logDir = this.LogPath.Text;
            MySettings.logDir2 = this.LogPath2.Text;
            // Stores which of the two log paths is chosen as an index, or -1 if nothing is
            // selected.
            MySettings.usedLogDir = this.SelectedLogPath.SelectedIndex;
            MySettings.trackingGraphBarWidth = barWidth;
            MySettings.trackingGranularity = granularity;
            MySettings.trackingWindow = graphLength;
            // IsChecked is a nullable bool, so reading .Value requires it to be true or false
            // rather than null.
            MySettings.WindowTransparencyEnabled = this.WindowTransparencyCheck.IsChecked.Value;
            // Opacity comes from the slider, not the WindowAlpha text, so the two-decimal display
            // does not change the stored value.
            MySettings.WindowOpacity = this.WindowAlphaSlider.Value;
            // After Save the window closes, so a Save click leaves it open only when validation
            // fails.
            MySettings.Save();
            this.Close();
        }

        /// <summary>
        /// Opens a Windows Forms folder picker. The first log path changes only on OK with a
        /// non-blank selection, so cancelling keeps the current text.
        /// </summary>
        private void Button_Folder_Click(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    this.LogPath.Text = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Works like Button_Folder_Click but fills the second log path box.
        /// </summary>
        private void Button_Folder_Click2(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    this.LogPath2.Text = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Keeps the opacity text in step with the slider, formatted as in the constructor, so
        /// 0.756 shows as 0.76.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.WindowAlpha.Text = this.WindowAlphaSlider.Value.ToString("N2");
        }
    }
}
