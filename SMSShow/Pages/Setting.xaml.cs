/*
 * Lets the user pick one of two skins and applies it to the whole app. A skin changes the shared
 * background image and colour brushes in place, swaps each MainPage list item's icon for the
 * matching DataCom.img1 or img2 entry, saves the skin setting and sets App.skinTag. The
 * constructor restores the picker from the saved setting, and isLoad stops that restore from
 * applying the skin again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using System.ComponentModel;

namespace SMSShow.Pages
{
    public partial class Setting :  MyPage
    {
        /// <summary>
        /// Stays false until Loaded fires, so a selection change made while the page is being built
        /// is ignored.
        /// </summary>
        Boolean isLoad=false;//下拉列表加载完毕 是否切换皮肤
        public Setting()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Setting_Loaded);

            var skinBack = Com.GetSetting("skin");
            if (skinBack != null && skinBack.ToString() == "2")
            {
                picker.SelectedIndex = 1;
            }

        }

        void Setting_Loaded(object sender, RoutedEventArgs e)
        {
            isLoad = true;
        }
        private void picker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (picker == null || !isLoad) return;

            // One DoWork handler is attached for index 0 or 1; any other index runs a worker with
            // nothing to do.
            BackgroundWorker bw = new BackgroundWorker();
            if (picker.SelectedIndex == 0)
            {
                bw.DoWork += ((s, args) =>
                {
                    // Brush and list changes are queued back to the UI thread, while the setting
                    // and App.skinTag are written on the worker thread and may be set before the
                    // visuals change.
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        ImageBrush brush = (Application.Current.Resources["imageBg"] as ImageBrush);
                        brush.ImageSource = new BitmapImage(new Uri("bg.jpg", UriKind.Relative));
                        SolidColorBrush bgBrush = (Application.Current.Resources["bg_brush"] as SolidColorBrush);
                        bgBrush.Color = Com.HtmlToColor("#FF1596DE");
                        if (MainPage._listbox!=null)
                        {
                            // Treats MainPage.Items as index-aligned with the list box, and needs
                            // img1 to hold at least as many entries as the list box has items.
                            for (int i = 0; i < MainPage._listbox.Items.Count; i++)
                            {
                                SMSType g = MainPage._listbox.Items[i] as SMSType;
                                g.Image = DataCom.img1[i];
                                MainPage.Items[i] = g;
                            }
                        }
                    });

                    Com.SetSetting("skin","1");
                    App.skinTag = 1;
                });
            }
            if (picker.SelectedIndex == 1)
            {
                bw.DoWork += ((s, args) =>
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        SetSkin2();
                    });
                    Com.SetSetting("skin", "2");
                    App.skinTag = 2;

                });
            }

            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Static so it needs no Setting instance; it changes UI objects, so callers must run it on
        /// the UI thread, as picker_SelectionChanged does through the dispatcher.
        /// </summary>
        public static void SetSkin2()
        {

                        ImageBrush brush = (Application.Current.Resources["imageBg"] as ImageBrush);
                        brush.ImageSource = new BitmapImage(new Uri("bg2.jpg", UriKind.Relative));
                        SolidColorBrush bgBrush = (Application.Current.Resources["bg_brush"] as SolidColorBrush);
                        bgBrush.Color = Com.HtmlToColor("#f24280");

                        if (MainPage._listbox != null)
                        {
                            for (int i = 0; i < MainPage._listbox.Items.Count; i++)
                            {
                                SMSType g = MainPage._listbox.Items[i] as SMSType;
                                g.Image = DataCom.img2[i];
                                MainPage.Items[i] = g;
                            }
                        }
        }
    }
}
