/*
 * Shows text messages in one of three modes: one category's messages, keyword search results, or
 * the saved favourites. A host page sets page, pageName, typeid or search_word and isCollect, then
 * calls Init. Init picks an item template and either binds App.collects or fetches page 1 through
 * GetData. GetData downloads an XML result, appends each message to Items and stores the server's
 * paging state in p and isnextpage. listbox_LayoutUpdated then asks for page p + 1 once the user
 * scrolls to the bottom. Tapping an item toggles its button row, whose handlers copy, send, or add
 * and remove favourites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Controls;
using SMSShow.Util;
using Microsoft.Phone.Shell;

namespace SMSShow
{
    /// <summary>
    /// 短信列表框类
    /// </summary>
    public partial class SMSListbox : UserControl
    {
        #region 变量
        /// <summary>
        /// 短信数据载体
        /// </summary>
        public ObservableCollection<SMSs> Items = new ObservableCollection<SMSs>();

        /// <summary>
        /// Host page whose _progress indicator is visible while a download runs;
        /// listbox_LayoutUpdated requests no further page while it shows. It must be set before
        /// Init in category and search mode, because GetData uses it unconditionally.
        /// </summary>
        public MyPage page;

        public string typeid=null;

        /// <summary>
        /// When true, Init binds App.collects with the favourites template and never downloads or
        /// pages.
        /// </summary>
        public bool isCollect = false;

        /// <summary>
        /// 是否为搜索结果列表
        /// </summary>
        public bool isSearch = false;

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string search_word = "";
        #endregion
        /// <summary>
        /// The server's isnextpage flag from the last response; scroll loading continues only while
        /// it is 1, so a response carrying 0 ends paging.
        /// </summary>
        private int isnextpage = 1;
        #region 初始化
        public SMSListbox()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SMSListbox_Loaded);
            this.listbox.SelectionChanged += new SelectionChangedEventHandler(listbox_SelectionChanged);
        }
        /// <summary>
        /// Makes sure the LayoutUpdated handler is attached only on the first search Init, so
        /// repeated searches do not add a second handler.
        /// </summary>
        bool isSearchFrist = true;
        /// <summary>
        /// Last page number returned by the server; the next scroll load asks for p + 1.
        /// </summary>
        int p = 1;
        /// <summary>
        /// "SMSList" or "Search" picks which page's static text block receives the result total,
        /// and "Search" also makes scroll loads reuse search_word.
        /// </summary>
        public string pageName = "";
        //滚动事件
        private void listbox_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass, so it acts only when more pages exist, the list is not
            // favourites and no download is in flight.
            ScrollViewer scroll = Com.FindChildOfType<ScrollViewer>(listbox);
            if (scroll != null && isnextpage == 1 && !isCollect && page != null)
            {
                if (!page._progress.IsVisible)
                {
                    // Bottom check with one pixel of tolerance: with ScrollableHeight 800, an
                    // offset of 799.5 triggers a load and 798 does not; the offset > 0 test keeps
                    // an unscrolled list from loading by itself.
                    if (scroll.VerticalOffset > 0 && scroll.ScrollableHeight > 1 && scroll.VerticalOffset >= scroll.ScrollableHeight - 1)
                    {
                        if (this.listbox.Items.Count > 0)
                        {
                            if (pageName == "Search")
                            {
                                this.GetData(p + 1, search_word);
                            }
                            else
                            {
                                this.GetData(p + 1, null);
                            }
                        }
                    }
                }
            }
            this.Loaded -= new RoutedEventHandler(SMSListbox_Loaded);
            this.Loaded += new RoutedEventHandler(SMSListbox_Loaded);
        }
        //listbox选择
        private void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises this event again with no selection, and
            // this return ends that second call.
            if (listbox.SelectedItem == null) { return; }

            SMSs item = listbox.SelectedItem as SMSs;
            // Tapping an item whose buttons are already open closes them and clears the selection,
            // so the same item can be tapped again.
            if (Anm.ShowBtns.Contains(item))
            {
                Anm.Show_Hide(item, false, listbox, Anm.ShowBtns);
                listbox.SelectedIndex = -1;
                return;
            }
            // Otherwise each item already in Anm.ShowBtns is passed to Show_Hide with false before
            // the tapped item is passed with true.
            foreach (SMSs i in Anm.ShowBtns)
            {
                if (Anm.ShowBtns.Contains(i))
                {
                    Anm.Show_Hide(i, false, listbox, Anm.ShowBtns);
                }
            }
            listbox.SelectedIndex = -1;

            Anm.Show_Hide(item, true, listbox, Anm.ShowBtns);

        }
        private void SMSListbox_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Each Init starts with an empty Anm.ShowBtns, so no item from an earlier list counts
            // as open.
            Anm.ShowBtns = new List<object>();
            if (isCollect)
            {
                this.listbox.ItemTemplate = this.Resources["DataTemplate2"] as DataTemplate;
                this.listbox.DataContext = App.collects;
            }
            else if (!isSearch && this.Items.Count == 0 && page != null && typeid != null)
            {
                // Category mode loads only while Items is empty, so a second Init after returning
                // to the page keeps the pages already loaded.
                this.listbox.ItemTemplate = this.Resources["DataTemplate1"] as DataTemplate;
                this.GetData(1, null);
                listbox.LayoutUpdated += new EventHandler(listbox_LayoutUpdated);
            }
            else if (isSearch && search_word != "" && page != null)
            {
                // Search mode fetches page 1 for search_word on every Init.
                this.listbox.ItemTemplate = this.Resources["DataTemplate3"] as DataTemplate;
                GetData(1, search_word);
                if (isSearchFrist)
                {
                    listbox.LayoutUpdated += new EventHandler(listbox_LayoutUpdated);
                    isSearchFrist = !isSearchFrist;
                }
            }
        }
        //下载数据
        private void GetData(int _p, string word)
        {
            WebClient web = new WebClient();
            web.OpenReadCompleted += new OpenReadCompletedEventHandler((sender, args) =>
            {
                // Hidden before anything else, so both the error path and the success path release
                // the paging guard in listbox_LayoutUpdated.
                this.page._progress.IsVisible = false;
                if (args.Error != null)
                {
                    MessageBox.Show("暂无数据！");
                    return;
                }
                using (Stream s = args.Result)
                {
                    // Expected response: a root element holding resultinfo with result "1", one
                    // content element per message, and a page element with isnextpage, p and total
                    // attributes.
                    XElement root = XElement.Load(s);
                    var els = from el in root.Elements("resultinfo")
                              select el;
                    foreach (var el in els)
                    {
                        // Any result other than "1" shows the no-data message and returns without
                        // touching Items or the paging state.
                        if (el.Attribute("result").Value == "1")
                        {
                            var els2 = from el2 in root.Elements("content")
                                       select el2;
                            foreach (var el2 in els2)
                            {
                                // Appends rather than replaces, so page 2 follows page 1 in the
                                // same list.
                                Items.Add(new SMSs { Text = el2.Value, Img = "Images/1.jpg" });
                            }
                            this.listbox.DataContext = Items;


                            var els3 = from el2 in root.Elements("page")
                                       select el2;
                            foreach (var el2 in els3)
                            {
                                // Example: p="3" with isnextpage="1" makes the next scroll load
                                // request page 4.
                                isnextpage = Convert.ToInt32(el2.Attribute("isnextpage").Value);
                                p = Convert.ToInt32(el2.Attribute("p").Value);
                                if (pageName != "")
                                {
                                    string t = "找到" + el2.Attribute("total").Value + "个";
                                    if (pageName == "SMSList")
                                    {
                                        SMSShow.Pages.SMSList.text.Text = t; 
                                    }
                                    else if (pageName == "Search")
                                    {
                                        // The not-found text appears only while Items is still
                                        // empty.
                                        if (Items.Count == 0)
                                        {
                                            SMSShow.Pages.Search.text.Text = "对不起，没有找到关于“" + search_word + "”的短信。";
                                        }
                                        else 
                                        {
                                            SMSShow.Pages.Search.text.Text = t;
                                        }
                                    }
                                }
                            }
                            
                        }
                        else
                        {
                            MessageBox.Show("暂无数据！");
                            return;
                        }
                    }
                }
            });

            // Shown before the request starts, so no further load is issued until the completion
            // handler hides it.
            page._progress.IsVisible = true;
            string str = "";
            // A null word selects the category listing by typeid; any other word selects the
            // search listing, and both get the page number appended.
            if (word == null)
            {
                str = Com.MarkUrl(Urls.ContentList) + "&typeid=" + typeid + "&p=" + _p;
            }
            else 
            {
                str = Com.MarkUrl(Urls.Search) + "&keyword="+ HttpUtility.UrlEncode(word) +"&p=" + _p;
            }
            web.OpenReadAsync(new Uri(str), web);
        }
        #endregion

        #region 发送，收藏
        /// <summary>
        /// 复制到剪切板
        /// </summary>
        private void BtnClick_Copy(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(GetSmsOfItems(sender).Text);
            Com.Msg("复制成功");
        }
        /// <summary>
        /// 发信息
        /// </summary>
        private void BtnClick_Send(object sender, RoutedEventArgs e)
        {
            SmsComposeTask smsComposeTask = new SmsComposeTask();
            smsComposeTask.Body = GetSmsOfItems(sender).Text;
            smsComposeTask.Show();
        }
        /// <summary>
        /// 得到当前短信对象
        /// </summary>
        public SMSs GetSmsOfItems(object o)
        {
            // Climbs from the button through the ancestors Com.GetParentObject finds for "grd" and
            // "pan" to the enclosing ListBoxItem, whose Content is the bound SMSs; the item
            // templates must keep this nesting for copy, send and favourite to work.
            Button btns = o as Button;
            Grid grd = Com.GetParentObject<Grid>(btns, "grd");
            StackPanel st = Com.GetParentObject<StackPanel>(grd, "pan");
            ListBoxItem ly = Com.GetParentObject<ListBoxItem>(st, "");
            return ly.Content as SMSs;
        }
        /// <summary>
        /// 短信收藏
        /// </summary>
        private void BtnClick_Collect(object sender, RoutedEventArgs e)
        {
            // Index 0 puts the newest favourite first; the whole collection is saved under the
            // "collect" setting after each change.
            App.collects.Insert(0, GetSmsOfItems(sender));//插入到第一个位置
            Com.SetSetting("collect", App.collects);
            Com.Msg("收藏成功");
        }
        /// <summary>
        /// 删除收藏
        /// </summary>
        private void BtnClick_Collect_Canel(object sender, RoutedEventArgs e)
        {
            // Remove matches by reference, which works because the favourites template binds the
            // SMSs instances held in App.collects.
            App.collects.Remove(GetSmsOfItems(sender));
            Com.SetSetting("collect", App.collects);
            Com.Msg("删除成功");
        }
        #endregion


    }
    /// <summary>
    /// 短信类
    /// </summary>
    public class SMSs
    {
        /// <summary>
        /// 短信内容
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public string Img { get; set; }

    }
}
