/*
 * Sends user feedback to a remote server as a GET query and reports the result. When the page
 * loads, device and app fields are formatted into a base URL and focus moves to the text box. A
 * send checks the text, appends it URL-encoded and requests the URL with WebClient. The progress
 * indicator's visibility is the in-flight flag that the send handler and the completion callback
 * share.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Xml.Linq;

namespace SMSShow.Pages
{
    public partial class Feedback :  MyPage
    {
        /// <summary>
        /// Empty until Feedback_Loaded fills it, so sending relies on Loaded having run first.
        /// </summary>
        string BackServerUrl = "";
        public Feedback()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Feedback_Loaded);
        }
        void Feedback_Loaded(object sender, RoutedEventArgs e)
        {
            BackServerUrl = string.Format("http://203.0.113.10/cpic/useradvise.aspx?phonename={0}&phonevs={1}&phonevsno={2}&keyvalue={3}&imei={4}&softvs={5}&flatid={6}&appid={7}&changekey={8}", App.ads.phonename, App.ads.phonevs, App.ads.phonevsno, App.ads.keyvalue, App.ads.imei, App.softvs, App.ads.flatid, App.Appid, App.channelkey);
            txt_content.Focus();
        }
        void Click_Send(object sender, EventArgs e)
        {
            // Ignores taps while a request is pending; the completion callback hides the indicator
            // again on every path.
            if (_progress.IsVisible)
            {
                return;
            }
            if (txt_content.Text.Length == 0)
            {
                MessageBox.Show("温馨提示:请填写反馈内容!");
                return;
            }
            // Accepted length is 1 to 99 characters; exactly 100 is refused.
            if (txt_content.Text.Length >= 100)
            {
                MessageBox.Show("温馨提示:请简洁填写,100字以内");
                return;
            }
            string url = BackServerUrl + "&content=" + HttpUtility.UrlEncode(txt_content.Text);
            WebClient wc = new WebClient();
            wc.OpenReadCompleted += ((s, ee) =>
            {
                if (ee.Error != null)
                {
                    MessageBox.Show("网络错误,请返回");
                    _progress.IsVisible = false;
                    return;
                }
                try
                {
                    using (System.IO.Stream stream = ee.Result)
                    {
                        // 载入XML文档加载xml文件
                        XElement xmlroot = XElement.Load(stream);
                        // XML读取,得到node的集合
                        var re = from el in xmlroot.Elements("resultinfo") select el;
                        // Because of the break only the first resultinfo element counts; a result
                        // other than 1 just hides the indicator and leaves the page open.
                        foreach (XElement el in re)
                        {
                            if (el.Attribute("result").Value == "1")//成功
                            {
                                MessageBox.Show("反馈成功!");
                                this.NavigationService.GoBack();
                            }
                            break;
                        }
                    }
                    _progress.IsVisible = false;
                }
                catch (Exception)
                {
                   // Malformed XML, or a resultinfo without a result attribute, throws and ends up
                   // here.
                   MessageBox.Show("反馈失败,请稍后再试!");
                _progress.IsVisible = false;
                }
            });
            _progress.IsVisible = true;
            wc.OpenReadAsync(new Uri(url));
        }
    }
}
