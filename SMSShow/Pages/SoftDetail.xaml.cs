/*
 * Shows the details of one promoted app whose id arrives in the page's query string. On load it
 * subscribes to the shared App.ads detail event and requests the detail. When the callback arrives
 * it fills the title, description, size, score, star images and screenshot list. The fetched
 * AdsModel is kept in the ad field, which the app-bar button later reads to open either the store
 * page or a browser. Tapping a screenshot copies the loaded bitmaps and the tapped index into
 * App.obj, then navigates to the screenshot page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using Ads;
using Microsoft.Phone.Tasks;

namespace SMSShow.Pages
{
    public partial class SoftDetail : PhoneApplicationPage
    {
        public SoftDetail()
        {
            InitializeComponent();
            // Leaves the system tray in place but almost fully transparent, so the progress
            // indicator attached on load still has somewhere to appear.
            this.SetValue(Microsoft.Phone.Shell.SystemTray.OpacityProperty, 0.00001);
            this.Loaded += new RoutedEventHandler(SoftDetail_Loaded);
        }

        Microsoft.Phone.Shell.ProgressIndicator _progress = new Microsoft.Phone.Shell.ProgressIndicator { IsVisible = false, IsIndeterminate = true };
        String appid = "";
        /// <summary>
        /// Holds an empty model until a successful callback replaces it; the app-bar button that
        /// reads its url is enabled only in that same callback.
        /// </summary>
        AdsModel ad = new AdsModel();
        private void SoftDetail_Loaded(object sender, RoutedEventArgs e)
        {

            Microsoft.Phone.Shell.SystemTray.ProgressIndicator = this._progress;
            this._progress.IsVisible = true;
            // The page must be navigated to with an appid query parameter; the dictionary indexer
            // throws if it is absent.
            this.appid = this.NavigationContext.QueryString["appid"];
            // Subscribe before requesting, so a response raised during GetDetail is still caught.
            App.ads.OnGetAdDetailRequest += new AdsHelper.GetAdsDetail(ads_OnGetAdDetailRequest);

            App.ads.GetDetail(appid);
           
        }

        void ads_OnGetAdDetailRequest(AdsModel _ad)
        {

            // A null model means the request failed; the else branch collapses the detail fields
            // and puts an error text in both loading placeholders.
            if (_ad != null)
            {
                this.ad = _ad;
                //应用详情界面设置
                s_img.Source = new BitmapImage(new Uri(ad.imgUrl, UriKind.Absolute));
                s_title.Text = ad.title;
                // HTML line breaks become newlines: "<br>" turns into a space plus a newline, and
                // "<br/>" into a plain newline.
                s_desc.Text = ad.text.Replace("<br>", " \n").Replace("<br/>", "\n");
                s_size.Text = ad.size + "MB";
                s_sores.Text = ad.scores.ToString() + "分";
                SetStar();
                //网址按钮
                ((Microsoft.Phone.Shell.ApplicationBarIconButton)ApplicationBar.Buttons[0]).IsEnabled = true;
                s_loading1.Visibility = System.Windows.Visibility.Collapsed;
                g_content.Visibility = System.Windows.Visibility.Visible;

                //截图设置
                if (ad.screen.Count == 0)
                {
                    // With no screenshots the second placeholder stays visible and its text
                    // becomes a no-screenshots message.
                    this.s_loading2.Text = "暂无截图";
                }
                else
                {

                    this.s_loading2.Visibility = System.Windows.Visibility.Collapsed;
                    this.g_content2.Visibility = System.Windows.Visibility.Visible;
                    list.ItemsSource = ad.screen;
                }
                this._progress.IsVisible = false;
                // Removing a freshly built delegate works because delegates to the same method on
                // the same instance compare equal; a failed load removes it the same way.
                App.ads.OnGetAdDetailRequest -= new AdsHelper.GetAdsDetail(ads_OnGetAdDetailRequest);
            }
            else
            {
                this.s_loading1.Text = this.s_loading2.Text = "网络错误，请返回。";
                this.s_title.Visibility =
                this.s1.Visibility =
                this.s2.Visibility =
                this.s3.Visibility =
                this.s4.Visibility =
                this.s5.Visibility =
                this.s_sores.Visibility =
                this.s_size.Visibility =
                this.s_desc.Visibility = System.Windows.Visibility.Collapsed;

                this._progress.IsVisible = false;
                App.ads.OnGetAdDetailRequest -= new AdsHelper.GetAdsDetail(ads_OnGetAdDetailRequest);
            }
        }
        /// <summary>
        /// Greys out trailing stars by score and never changes s1: 0 to 1 greys s2 to s5, above 1
        /// up to 2 greys s3 to s5, up to 3 greys s4 and s5, up to 4 greys s5, and scores above 4 or
        /// below 0 grey none. For example, 2.5 fails the first two tests, matches the third, and
        /// greys s4 and s5.
        /// </summary>
        private void SetStar() {


            ImageSource starg = new BitmapImage(new Uri("/Images/Star-g.png", UriKind.Relative));

            if (ad.scores <= 1 && ad.scores >= 0)
            {
                this.s2.Source = starg;
                this.s3.Source = starg;
                this.s4.Source = starg;
                this.s5.Source = starg;
            }
            else if (ad.scores <= 2 && ad.scores > 1)
            {
                this.s3.Source = starg;
                this.s4.Source = starg;
                this.s5.Source = starg;
            }
            else if (ad.scores <= 3 && ad.scores > 1)
            {

                this.s4.Source = starg;
                this.s5.Source = starg;
            }
            else if (ad.scores <= 4 && ad.scores > 1)
            {
                this.s5.Source = starg;
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // A 36-character value with a hyphen at index 8 has the shape of a GUID (8-4-4-4-12),
            // so it is opened as a Marketplace content id; any other value must parse as an
            // absolute URI.
            if (ad.url.Length == 36 && ad.url.Substring(8, 1) == "-")
            {
                var task = new MarketplaceDetailTask();
                task.ContentIdentifier = ad.url;
                task.ContentType = MarketplaceContentType.Applications;
                task.Show();

            }
            else
            {
                var task = new WebBrowserTask();
                task.Uri = new Uri(ad.url, UriKind.Absolute);
                task.Show();
            }
        }

        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e) {

            // The reset to -1 in OnNavigatedFrom also raises this event, and that case is skipped
            // here.
            if (list.SelectedIndex >= 0) {
                List<BitmapImage> t = new List<BitmapImage>();


                // Collects the bitmap shown in each item's container, in list order, so the
                // screenshot page receives the already loaded images together with the tapped
                // position.
                foreach (var im in this.list.Items)
                {
                    Image image = Com.FindVisualChild<Image>(this.list.ItemContainerGenerator.ContainerFromItem(im));
                    t.Add((BitmapImage)image.Source);
                }

                App.obj = new Arg { 
                    list = t,
                    selectIndex = list.SelectedIndex
                };

                this.NavigationService.Navigate(new Uri("/Pages/SoftDetail_Screen.xaml", UriKind.Relative));
                
            }
        }
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Clearing the selection lets the same screenshot be tapped again after coming back,
            // because re-selecting the item that is already selected raises no event.
            list.SelectedIndex = -1;
            base.OnNavigatedFrom(e);
        }
    }
}
