/*
 * Shows two pivot lists of advertised apps, newest (request type 1) and recommended (type 2),
 * loaded page by page through App.ads.GetAds. Every reply arrives on the single OnGetAdsRequest
 * event, so each handler subscribes just before its request and removes itself when it runs. The
 * newest list and its page number are static and outlive the page instance. The recommended list
 * is fetched the first time its pivot item is shown. Scrolling to a list's bottom loads the next
 * page, and tapping an item opens the detail page for its appid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Ads;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
namespace SMSShow.Pages
{
    public partial class Soft : PhoneApplicationPage
    {
        /// <summary>
        /// Its visibility is also the flag that a request is pending, which both scroll handlers
        /// check.
        /// </summary>
        ProgressIndicator _progress = new ProgressIndicator() { IsVisible = false, IsIndeterminate = true };
        /// <summary>
        /// Static, so once a load succeeds a new Soft page binds this cached list instead of
        /// requesting it again.
        /// </summary>
        static ObservableCollection<AdsModel> lists;//最新应用
        ObservableCollection<AdsModel> lists2;//推荐下载
        public Soft()
        {
            InitializeComponent();
            SystemTray.SetOpacity(this, 0.00001);//系统任务栏
            Loaded += Soft_Loaded;
            list.LayoutUpdated += new EventHandler(list_LayoutUpdated);
            list2.LayoutUpdated += new EventHandler(list_LayoutUpdated2);
            this.list.SelectionChanged += list_SelectionChanged;
            this.list2.SelectionChanged += list2_SelectionChanged;
        }
        void list2_SelectionChanged(object sender, SelectionChangedEventArgs e)//点击推荐下载跳转
        {
            // Skips the -1 set by OnNavigatedFrom; isad goes through the static AdsHelper field
            // because the query string carries only appid.
            if (list2.SelectedIndex >= 0)
            {
                AdsModel ads = list2.SelectedItem as AdsModel;
                AdsHelper.isad = ads.isad;
                this.NavigationService.Navigate(new Uri("/Pages/SoftDetail.xaml?appid=" + ads.appid, UriKind.Relative));
            }
        }

        void list_SelectionChanged(object sender, SelectionChangedEventArgs e)//点击最新应用跳转
        {
            if (list.SelectedIndex >= 0)
            {
                AdsModel ads = list.SelectedItem as AdsModel;
                AdsHelper.isad = ads.isad;
                this.NavigationService.Navigate(new Uri("/Pages/SoftDetail.xaml?appid=" + ads.appid, UriKind.Relative));
            }
        }
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Clearing both selections lets the same item be tapped again after coming back.
            list.SelectedIndex = list2.SelectedIndex = -1;
            base.OnNavigatedFrom(e);
        }
        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // lists2 stays null after an empty reply, so showing this pivot item again retries the
            // request.
            if (piv.SelectedIndex == 1 && lists2 == null)
            {
                SystemTray.ProgressIndicator = _progress;
                _progress.IsVisible = true;
                App.ads.OnGetAdsRequest += ads_OnGetAdsRequest2;
                App.ads.GetAds(0, 1, 2);
            }
        }
        void Soft_Loaded(object sender, RoutedEventArgs e)
        {
            if (lists==null)
            {
                SystemTray.ProgressIndicator = _progress;
                _progress.IsVisible = true;
                App.ads.OnGetAdsRequest += ads_OnGetAdsRequest;
                App.ads.GetAds(0, 1, 1);
            }
            else
            {
                this.list.DataContext = lists;
            }
        }
        void ads_OnGetAdsRequest(AdsModels ads)//最新更新
        {
            // On an empty reply lists stays null, so the next Loaded asks for the first page
            // again.
            if (ads == null || ads.list == null || ads.list.Count <= 0)
            {
                _progress.IsVisible = false;
                App.ads.OnGetAdsRequest -= ads_OnGetAdsRequest;
                return;
            }
            lists = new ObservableCollection<AdsModel>(ads.list);
            list.ItemsSource = lists;
            // p holds the page number the server reports; the scroll handler asks for p + 1.
            isNextPage = ads.isnextpage == "1";
            p = ads.p;
            _progress.IsVisible = false;
            App.ads.OnGetAdsRequest -= ads_OnGetAdsRequest;
        }
        void ads_OnGetAdsRequest2(AdsModels ads)//推荐下载
        {
            if (ads == null || ads.list == null || ads.list.Count <= 0)
            {
                _progress.IsVisible = false;
                s_loading2.Text = "暂无数据";
                App.ads.OnGetAdsRequest -= ads_OnGetAdsRequest2;
                return;
            }
            // The loading text gives way to the list only once, on the first non-empty reply.
            if (s_loading2.Visibility == System.Windows.Visibility.Visible)
            {
                s_loading2.Visibility = System.Windows.Visibility.Collapsed;
                list2.Visibility = System.Windows.Visibility.Visible;
            }
            lists2 = new ObservableCollection<AdsModel>(ads.list);
            list2.ItemsSource = lists2;
            isNextPage2 = ads.isnextpage == "1";
            p2 = ads.p;
            _progress.IsVisible = false;
            App.ads.OnGetAdsRequest -= ads_OnGetAdsRequest2;
        }






        bool isNextPage = true;//最新应用翻页
        static int p = 1;//与 lists 一起保留
        void list_LayoutUpdated(object sender, System.EventArgs e)//最新应用滑动
        {
            var scrollViewer = FindChildOfType<System.Windows.Controls.ScrollViewer>(list);
            // LayoutUpdated fires often, so a request needs a scroll viewer, at least one item, a
            // server reply that said more pages exist, no pending request and an offset at the
            // bottom. Example: after page 1 with isnextpage 1, reaching the bottom requests page
            // 2; if that reply has isnextpage 0, no more requests follow.
            if (scrollViewer != null && isNextPage && !_progress.IsVisible && scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight && list.Items.Count>0)//滑动结束 二页数据
            {
                _progress.IsVisible = true;
                App.ads.OnGetAdsRequest += ads_nextPage;
                App.ads.GetAds(0, p + 1, 1);
            }
        }
        void list_LayoutUpdated2(object sender, System.EventArgs e)//推荐下载   滑动
        {
            var scrollViewer = FindChildOfType<System.Windows.Controls.ScrollViewer>(list2);
            if (scrollViewer != null && isNextPage2 && !_progress.IsVisible && scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight && list2.Items.Count > 0)//滑动结束 二页数据
            {
                _progress.IsVisible = true;
                App.ads.OnGetAdsRequest += ads_nextPage2;
                App.ads.GetAds(0, p2 + 1, 2);
            }
        }
        /// <summary>
        /// Appends to the static lists collection in place; an empty reply turns paging off for
        /// this page instance, since isNextPage is an instance field.
        /// </summary>
        void ads_nextPage(AdsModels ads)
        {
            if (ads == null || ads.list == null || ads.list.Count <= 0)
            {
                _progress.IsVisible = false;
                isNextPage = false;
                App.ads.OnGetAdsRequest -= ads_nextPage;
                return;
            }
            p = ads.p;
            isNextPage = (ads.isnextpage == "1");
            foreach (AdsModel model in ads.list)
            {
                lists.Add(model);
            }
            _progress.IsVisible = false;
            App.ads.OnGetAdsRequest -= ads_nextPage;
        }

        bool isNextPage2 = true;//推荐下载翻页
        int p2 = 1;
        /// <summary>
        /// Same paging as ads_nextPage, for the recommended list and its instance page counter p2.
        /// </summary>
        void ads_nextPage2(AdsModels ads)
        {
            if (ads == null || ads.list == null || ads.list.Count <= 0)
            {
                _progress.IsVisible = false;
                isNextPage2 = false;
                App.ads.OnGetAdsRequest -= ads_nextPage2;
                return;
            }
            p2 = ads.p;//推荐下载
            isNextPage2 = (ads.isnextpage == "1");
            foreach (AdsModel model in ads.list)
            {
                lists2.Add(model);
            }
            _progress.IsVisible = false;
            App.ads.OnGetAdsRequest -= ads_nextPage2;
        }



        /// <summary>
        /// Breadth-first search of the visual tree that returns the shallowest descendant of type
        /// T, checking siblings from last to first; root itself is never tested, and null comes
        /// back when nothing matches.
        /// </summary>
        private static T  FindChildOfType<T>(DependencyObject root) where T : class
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);

            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                for (int i = VisualTreeHelper.GetChildrenCount(current) - 1; 0 <= i; i--)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    var typedChild = child as T;
                    if (typedChild != null)
                    {
                        return typedChild;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
