/*
 * Hosts the main window. Once loaded, it stores today's date in a static property, shows a green
 * "Ready" status and navigates the frame to the home page. Menu items navigate the frame to the
 * relative URI held in their Tag, and any failure is shown as red status text instead of being
 * thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CoolStatGen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static DateTime CurrentDate { get; set; }
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += MainWindow_Loaded;
            Utils.MinimizeToTray.Enable(this);
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CurrentDate = DateTime.Today;
            DisplayStatusMessage("Ready");
            LoadHomePage();
        }

        private void uxSubMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked element's Tag must hold a relative page path. A non-element source
                // or a null Tag throws here, and the catch below reports it in red.
                uxMainFrame.Source = new Uri(((e.Source as FrameworkElement).Tag).ToString(), UriKind.Relative);
                DisplayStatusMessage("Ready");
            }
            catch (Exception ex)
            {
                DisplayStatusMessage(ex.Message, true);
            }

        }

        public void LoadHomePage()
        {
            uxMainFrame.Source = new Uri("/Views/Home.xaml", UriKind.Relative);
        }

        public void DisplayStatusMessage(string messageText, bool alertFlag = false)
        {
            uxStatusMessage.Text = messageText;

            if (alertFlag)
                uxStatusMessage.Foreground = new SolidColorBrush(Colors.Red);
            else
                uxStatusMessage.Foreground = new SolidColorBrush(Colors.Green);
        }
    }
}
