/*
 * Shows the message categories under one parent type and opens a category's message list when one
 * is tapped. On first load it reads name and id from the query string, sets the title and requests
 * the type list URL with a bigtype parameter. The XML reply fills Items, which is bound to the
 * list box. Items also serves as the loaded flag, so coming back to the page reuses what was
 * already fetched.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Net;
using System.Xml.Linq;
using System.IO;

using System.Windows.Navigation;

namespace SMSShow.Pages
{
    public partial class Type :  MyPage
    {
        ObservableCollection<SMSType> Items = new ObservableCollection<SMSType>();
        public Type()
        {
            InitializeComponent();
            listbox.SelectionChanged += new SelectionChangedEventHandler(listbox_SelectionChanged);
            Loaded += new RoutedEventHandler(Type_Loaded);
        }

        #region ListBox
        void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listbox.SelectedItem == null)
            {
                return;
            }
            SMSType selected = listbox.SelectedItem as SMSType;//选中
            // The title is URL-encoded so characters such as & or spaces cannot break the query
            // string.
            NavigationService.Navigate(new Uri("/Pages/SMSList.xaml?id=" + selected.Id + "&name=" + HttpUtility.UrlEncode(selected.Text), UriKind.Relative));
        }
        #endregion 
        void Type_Loaded(object sender, RoutedEventArgs e)
        {
            if (Items.Count == 0)
            {
                GetData();
            }
        }
        private void GetData()
        {
            // Both name and id must be in the query string; the indexer throws if either is
            // missing.
            PageTitle.Text = NavigationContext.QueryString["name"];
            string id = NavigationContext.QueryString["id"];
            WebClient wc = new WebClient();
            wc.OpenReadCompleted += (sender, args) =>
            {
                // Hidden first, so every outcome, including a network error, clears the indicator.
                _progress.IsVisible = false;
                if (args.Error != null)
                {
                    MessageBox.Show("暂无数据！");
                    return;
                }
                using (Stream stream = args.Result)
                {
                    // 载入XML文档加载xml文件
                    XElement xmlroot = XElement.Load(stream);
                    // XML读取,得到node的集合
                    var re = from el in xmlroot.Elements("resultinfo") select el;
                    foreach(XElement e in re)
                    {
                        // A resultinfo whose result is not 1 shows the no-data message and stops
                        // without adding items.
                        if (e.Attribute("result").Value == "1")//成功
                        {
                            var result = from el in xmlroot.Elements("type") select el;
                            // Icons cycle through eight images starting at the second: i = 1 gives
                            // r_02, i = 7 gives r_08, i = 8 wraps to r_01.
                            int i = 1;
                            foreach (XElement g in result)
                            {
                                SMSType t = new SMSType();
                                t.Id = g.Element("typeid").Value;
                                t.Text = g.Element("title").Value;
                                t.Image = DataCom.LoadImage("/SMSShow;component/Images/r_0" + (i % 8 + 1) + ".png");
                                Items.Add(t);
                                i++;
                            }
                            listbox.DataContext = Items;
                        }
                        else
                        {
                            MessageBox.Show("暂无数据！");
                            return;
                        }
                    }
                }
            };
            string url = Com.MarkUrl(Urls.TypeList) + "&bigtype=" + id;
            _progress.IsVisible = true;
            wc.OpenReadAsync(new Uri(url), wc);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Clearing the selection lets the same category be tapped again after returning; the
            // null check in listbox_SelectionChanged ignores this reset.
            if (listbox.SelectedIndex != -1)
            {
                listbox.SelectedIndex = -1;
            }
            base.OnNavigatedFrom(e);
        }
    }
}
