/*
 * Shows a rotating ad banner. Load subscribes to AdsHelper.OnGetAdsRequest and requests a page of
 * ads; the handler stores the list, reveals the banner and starts a timer that flips it to the
 * next ad every changeTime milliseconds. A tap handled by Grid_Tap hides the banner, stops the
 * rotation and starts a second timer that reopens it after closerTime minutes. When item is set,
 * Show and Close also shift item and resize it to make room. Layout fields must be set before
 * Load, which fills any left at -1 from itemY.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System;
using System.Windows.Threading;

namespace Ads
{
    public partial class HomeAD : UserControl
    {
        /// <summary>
        /// Index of the ad on display; BtnAds_Click opens adss[AdNo].url.
        /// </summary>
        int AdNo = 0;
        public bool isClose = false;
        DispatcherTimer adTimer = null;
        public DispatcherTimer adTimerClose = null;
        public List<AdsModel> adss = new List<AdsModel>();
        public FrameworkElement item = null;    // 指定项
        public double changeTime=5000;          // 切换广告时间 默认5秒
        public double closerTime=30;            // 关闭后开启时间 默认30分钟
        public double itemY = 60;               // item内容页距离顶部高度
        public double itemHeight = -1;          // 设定 广告栏 高度，留空则使用 itemY
        public double canAdsY = -1;             // 设定 广告栏 位置，留空则使用 itemY
        public string way = "translateY";       // 控制方式，支持 translateY 与 localOffsetY

        AdsHelper _ads = null;

        public HomeAD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A value of -1 in itemHeight or canAdsY means unset, so both default to itemY here; for
        /// example, with itemY = 60 the banner slides to 60 and item shrinks by 60.
        /// </summary>
        public void Load(AdsHelper ads)
        {
            if (itemHeight == -1)
                itemHeight = itemY;
            if (canAdsY == -1)
                canAdsY = itemY;
            _ads = ads;
            // The handler removes this subscription after the first usable page, so later replies
            // from the same helper are not handled here; an empty or failed reply leaves the
            // subscription in place.
            ads.OnGetAdsRequest += new AdsHelper.GetAdsRequest(ads_OnGetIndexRequest);
            ads.GetAds(1, 1, 0);
        }

        #region 广告点击
        private void BtnAds_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Phone.Tasks.WebBrowserTask tsk = new Microsoft.Phone.Tasks.WebBrowserTask();
            // UriKind.Absolute makes the Uri constructor throw if the stored url is relative.
            tsk.Uri = new Uri(adss[AdNo].url, UriKind.Absolute);
            tsk.Show(); 
        }
        #endregion

        #region 显示关闭
        private void Show()
        {
            if (item != null)
            {
                MoveY(item, itemY, 300, null);
                // The new height is computed from the current ActualHeight, so Show and Close must
                // alternate; two Show calls in a row would shrink item twice.
                Ads.Util.AnimationUtil.height(item, item.ActualHeight - itemHeight, 300, null);
            }
            Util.AnimationUtil.opacity(canAds, 1, 300, null);
            Util.AnimationUtil.translateY(canAds, canAdsY, 300, null);
        }



        private void Close()
        {
            if (item != null)
            {
                MoveY(item, 0, 300, null);
                Ads.Util.AnimationUtil.height(item, item.ActualHeight + itemHeight, 300, null);
            }
            Util.AnimationUtil.opacity(canAds, 0, 300, null);
            Action<object, EventArgs> cb = (obj, ev) =>
            {
                this.canAds.Visibility = Visibility.Collapsed;
            };
            // The banner is collapsed only in the callback passed to this 350 ms slide, so it
            // stays laid out while fading and sliding.
            Util.AnimationUtil.translateY(canAds, 0, 350, cb);
        }
        #endregion

        #region 广告关闭
        private void Grid_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Close();
            if (adTimer != null)
                adTimer.Stop();
            isClose = true;
            AdNo = 0;
            if (adTimerClose != null)
                adTimerClose.Stop();
            // Any pending reopen timer is stopped and replaced, so repeated taps restart the
            // closerTime wait instead of stacking timers.
            adTimerClose = new DispatcherTimer();
            adTimerClose.Interval = TimeSpan.FromMinutes(closerTime);
            adTimerClose.Tick += (_, __) =>
            {
                adTimerClose.Stop();
                adTimerClose = null;
                isClose = false;
                this.canAds.Visibility = Visibility.Visible;
                Show();
                // Rotation resumes from AdNo 0, which was set when the banner closed.
                adTimer.Start();
            };
            adTimerClose.Start();
        }
        #endregion

        private void ads_OnGetIndexRequest(AdsModels ads)
        {

            // Replies with no ads or an empty isnextpage are ignored, including the empty result
            // GetAds sends on a network error.
            if (ads == null || ads.list == null || ads.list.Count <= 0 || string.IsNullOrEmpty(ads.isnextpage))
                return;
            adss = ads.list;
            adTimer = new DispatcherTimer();
            adTimer.Interval = TimeSpan.FromMilliseconds(changeTime);
            adTimer.Tick += (s, e) =>
            {
                #region 轮换施工
                // Wraps the index: with 3 ads, AdNo goes 0, 1, 2; then 2 >= 2 sets it to -1, and
                // the increment brings it back to 0.
                if (AdNo >= ads.list.Count - 1)
                    AdNo = -1;
                AdNo++;
                Action<object, EventArgs> callback = (obj, ev) =>
                {
                    BtnAds.Tag = ads.list[AdNo].imgUrl;
                    Util.AnimationUtil.RotationY(canAds, 0, 300, null);
                };
                // Rotates the banner to 90 first; the callback given to that animation swaps
                // BtnAds.Tag to the next image URL and then rotates back to 0.
                Util.AnimationUtil.RotationY(canAds, 90, 300, callback);
                #endregion

            };
            // The first ad is shown right away; the timer's first tick moves to index 1.
            BtnAds.Tag = ads.list[0].imgUrl;
            this.canAds.Visibility = Visibility.Visible;
            Show();
            adTimer.Start();
            // A new delegate for the same method and instance compares equal to the one added in
            // Load, so this removes that subscription.
            _ads.OnGetAdsRequest -= new AdsHelper.GetAdsRequest(ads_OnGetIndexRequest);
        }

        /// <summary>
        /// Any value of way other than the two handled here leaves _item unmoved.
        /// </summary>
        private void MoveY(FrameworkElement _item, double toY, int msec, Action<object, EventArgs> callback)
        {
            if (this.way == "translateY")
            {
                Util.AnimationUtil.translateY(_item, toY, msec, callback);
            }
            else if (this.way == "localOffsetY")
            {
                Util.AnimationUtil.localOffsetY(_item, toY, msec, callback);
            }
        }
    }
}
