/*
 * Base page for the app's pages. It owns an indeterminate progress indicator that SMSListbox shows
 * during downloads, and it sets system tray opacity and the tilt effect. On each navigation it
 * colours the application bar by App.skinTag.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Ink;

namespace SMSShow
{
    public class MyPage : PhoneApplicationPage
    {
        public ProgressIndicator _progress;

        public MyPage()
        {
            _progress = new ProgressIndicator
            {
                IsVisible = false,
                IsIndeterminate = true
            };
            this.SetValue(SystemTray.OpacityProperty, 0.00001);
            this.SetValue(Microsoft.Phone.Controls.TiltEffect.IsTiltEnabledProperty, true);
            this.Loaded += (_, __) =>
            {
                // Assigned on Loaded, so each page puts its own indicator into the system tray
                // when it appears.
                SystemTray.ProgressIndicator = _progress;
            };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (this.ApplicationBar != null) 
            {
                // skinTag 2 selects the alternate bar colour, and any other value uses the default
                // one.
                if (App.skinTag == 2)
                {
                    this.ApplicationBar.BackgroundColor = Com.HtmlToColor("#f24280");
                }
                else 
                {
                    this.ApplicationBar.BackgroundColor = Com.HtmlToColor("#FF1596DE");
                }
            }
            base.OnNavigatedTo(e);
        }
    }
}
