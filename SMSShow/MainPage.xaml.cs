/*
 * Start page with three lists: eight fixed message categories, the favourites shown through an
 * SMSListbox in collection mode, and a "more" menu. Tapping a category opens SMSList for Id "0" or
 * the Type page for any other, passing id and name in the query string. Menu entries navigate by
 * matching their Text. On first load it starts ad setup, whose callback adds an extra menu entry
 * at the top. Leaving the page clears all three selections, and a context menu pins a category to
 * the start screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace SMSShow
{
    public partial class MainPage : MyPage
    {
        /// <summary>
        /// Entries of the "more" menu; listbox3_SelectionChanged dispatches on their Text, so
        /// titles added here must match the strings tested there.
        /// </summary>
        private ObservableCollection<More> items3 = new ObservableCollection<More>();

        public static ObservableCollection<SMSType> Items = new ObservableCollection<SMSType>();

        public static ListBox _listbox = null;

        // 构造函数
        public MainPage()
        {
            InitializeComponent();

            #region 短信类型

            // Each Id matches the DataCom.img index of its image. Id "0" goes straight to SMSList
            // when tapped or pinned, and all other Ids go to the Type page.
            Items.Add(new SMSType { Id = "0", Text = "热门推荐", Image = DataCom.img[0], Background = new SolidColorBrush(Com.HtmlToColor("#5dbff6")) });
            Items.Add(new SMSType { Id = "1", Text = "节日短信", Image = DataCom.img[1], Background = new SolidColorBrush(Com.HtmlToColor("#f39800")) });
            Items.Add(new SMSType { Id = "2", Text = "搞笑短信", Image = DataCom.img[2], Background = new SolidColorBrush(Com.HtmlToColor("#aa89db")) });
            Items.Add(new SMSType { Id = "3", Text = "生日短信", Image = DataCom.img[3], Background = new SolidColorBrush(Com.HtmlToColor("#8fc31f")) });
            Items.Add(new SMSType { Id = "4", Text = "祝福短信", Image = DataCom.img[4], Background = new SolidColorBrush(Com.HtmlToColor("#d4b401")) });
            Items.Add(new SMSType { Id = "5", Text = "爱情短信", Image = DataCom.img[5], Background = new SolidColorBrush(Com.HtmlToColor("#f19ec2")) });
            Items.Add(new SMSType { Id = "6", Text = "整人短信", Image = DataCom.img[6], Background = new SolidColorBrush(Com.HtmlToColor("#38b34c")) });
            Items.Add(new SMSType { Id = "7", Text = "经典短信", Image = DataCom.img[7], Background = new SolidColorBrush(Com.HtmlToColor("#88abda")) });

            listbox.DataContext = Items;

            #endregion

            #region 收藏

            // page must be set before Init; with isCollect true, Init binds App.collects and
            // downloads nothing.
            list.page = this;
            list.isCollect = true;
            list.Init();
            #endregion

            #region 更多
            items3.Add(new More { Text = "设置", Image = "Images/more_04.png", Background = new SolidColorBrush(Com.HtmlToColor("#f39800")) });
            items3.Add(new More { Text = "关于", Image = "Images/more_03.png", Background = new SolidColorBrush(Com.HtmlToColor("#aa89db")) });
            items3.Add(new More { Text = "意见反馈", Image = "Images/more_02.png", Background = new SolidColorBrush(Com.HtmlToColor("#8fc31f")) });
            listbox3.DataContext = items3;
            listbox3.SelectionChanged += new SelectionChangedEventHandler(listbox3_SelectionChanged);
            #endregion
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
            _listbox = this.listbox;
        }

        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // App.isListBtnADS is null only before the first ShowAds, which sets it to false at
            // once, so returning to this page does not start ad setup again.
            if (!App.isListBtnADS.HasValue)
            {
                ShowAds();
            }
        }
        private void ShowAds()
        {
            // The handler is subscribed before AdsInit runs. It sets pos, marks the flag true,
            // inserts the extra entry first, and then hands listbox and App.ads to homeAD.
            App.ads.OnInitRequest += new Ads.AdsHelper.InitRequest(() =>
            {
                App.ads.pos = "1";
                App.isListBtnADS = true;
                items3.Insert(0, new More { Text = "精品软件", Image = "Images/more_01.png", Background = new SolidColorBrush(Com.HtmlToColor("#5dbff6")) });
                homeAD.item = listbox;
                homeAD.Load(App.ads);
            });
            App.isListBtnADS = false;
            App.ads.AdsInit();
        }
        #region 搜索点击

        private void Click_Search(object o, EventArgs e) 
        {
            NavigationService.Navigate(new Uri("/Pages/Search.xaml", UriKind.Relative));
        }
        #endregion

        #region listbox选择"精品软件"和"设置"
        private void listbox3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listbox3.SelectedItem == null) { return; }
            More li = listbox3.SelectedItem as More;
            // The "精品软件" entry exists only after the ad callback has inserted it.
            if (li.Text == "精品软件")
            {
                NavigationService.Navigate(new Uri("/Pages/Soft.xaml", UriKind.Relative));
            }
            else if(li.Text=="意见反馈")
            {
                NavigationService.Navigate(new Uri("/Pages/Feedback.xaml", UriKind.Relative));
            }
            else if (li.Text == "关于") 
            {
                NavigationService.Navigate(new Uri("/Pages/About.xaml", UriKind.Relative));
            }
            else if (li.Text == "设置")
            {
                NavigationService.Navigate(new Uri("/Pages/Setting.xaml", UriKind.Relative));
            }
        }
        #endregion

        #region listbox选择
        private void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listbox.SelectedItem == null) { return; }
            SMSType li = listbox.SelectedItem as SMSType;
            if (li.Id == "0")
            {
                NavigationService.Navigate(new Uri("/Pages/SMSList.xaml?id=" + li.Id + "&name=" + li.Text, UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Pages/Type.xaml?id=" + li.Id + "&name=" + li.Text, UriKind.Relative));
            }
        }
        #endregion

        #region 导航事件
        /// <summary>
        /// 跳转到其他窗口时清除列表选择
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Clearing every selection before leaving makes a tap on the same entry after coming
            // back raise SelectionChanged again.
            if (listbox.SelectedIndex != -1)
            {
                listbox.SelectedIndex = -1;
            }
            if (list.listbox.SelectedIndex != -1) 
            {
                list.listbox.SelectedIndex = -1;
            }
            if (listbox3.SelectedIndex != -1) 
            {
                listbox3.SelectedIndex = -1;
            }
            base.OnNavigatedFrom(e);
        }
        #endregion

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag must hold the SMSType; any other Tag returns without pinning.
            SMSType item = (sender as MenuItem).Tag as SMSType;
            if (item == null) { return; }
            string n = item.Text;
            // Only the tile title changes for the hot category, and the url still carries the
            // original Text as name.
            if (n == "热门推荐")
            {
                n = "热门短信";
            }
            string url = "/Pages/" + (item.Id == "0" ? "SMSList" : "Type") + ".xaml?id=" + item.Id + "&name=" + item.Text;
            // The tile image path comes from the category's BitmapImage source, made absolute with
            // a leading slash.
            BitmapImage image = item.Image as BitmapImage;
            Com.PinToStart(n, "/" + image.UriSource.ToString(), "", "", "", url);
        }
    }
    /// <summary>
    /// 短信类
    /// </summary>
    public class SMSType
    {
        /// <summary>
        /// 表示某类短信ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 短信分类标题
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 背景
        /// </summary>
        public Brush Background { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource Image { get; set; }

    }
    /// <summary>
    /// 更多
    /// </summary>
    public class More
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// 背景
        /// </summary>
        public Brush Background { get; set; }
    }
}
