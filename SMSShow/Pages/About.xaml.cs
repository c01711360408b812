/*
 * Shows the about page; its hyperlink button opens the phone's web browser at a fixed absolute
 * address through a launcher task.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace SMSShow.Pages
{
    public partial class About :  MyPage
    {
        public About()
        {
            InitializeComponent();
        }

        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            var task = new WebBrowserTask
            {
                Uri = new Uri("http://Elvatec.com", UriKind.Absolute)
            };

            // Show hands control to the system browser.
            task.Show();
        }
    }
}
