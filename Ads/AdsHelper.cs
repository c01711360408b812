/*
 * Talks to a remote ad service over HTTP. The constructor fills the device and app identifiers.
 * Each of AdsInit, GetAds and GetDetail then formats those fields, plus its own arguments, into a
 * query string, starts an asynchronous WebClient read, and parses the XML reply inside the
 * completion lambda. Results reach callers only through the OnInitRequest, OnGetAdsRequest and
 * OnGetAdDetailRequest events, so callers must subscribe before calling. The public fields are
 * shared state read by every request, so changing one affects all requests built afterwards.
 */
using System.IO;
using System.Net;
using System.Windows;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using Microsoft.Phone.Info;
using System.Linq;
using Ads;  

namespace Ads
{
    public class AdsHelper
    {
        public delegate void InitRequest();
        /// <summary>
        /// Raised at most once per AdsInit call, and only when the reply has a root-level display
        /// element whose value is "1"; a network error raises nothing.
        /// </summary>
        public event InitRequest OnInitRequest;
        public delegate void GetAdsRequest(AdsModels ads);
        /// <summary>
        /// Raised with an empty AdsModels on a network failure and with a filled page when the
        /// reply's first resultinfo has result "1"; any other reply raises nothing.
        /// </summary>
        public event GetAdsRequest OnGetAdsRequest;
        public delegate void GetAdsDetail(AdsModel ad);
        /// <summary>
        /// Raised with null on a network failure or a result other than "1"; otherwise raised with
        /// a model built from the content and imgfile elements.
        /// </summary>
        public event GetAdsDetail OnGetAdDetailRequest;

        #region 变量－－初始化参数
        public string phonename = "";                        // 手机型号	String
        public string phonevs = "WindowsPhone";              // 手机操作系统	String	必填参数
        public string phonevsno = "";                        // 手机操作系统版本	String	必填参数
        public string keyvalue = "";                         // sdk时间戳	String	第三方参数
        public string imei = "";                             // SDK识别码	String	必填参数
        public int downclassid = 0;                          // 下载类型代码	String	第三方参数 接口获得
        public int downinfoid = 0;                           // 下载内容代码	String	第三方参数 接口获得
        public string channelkey = "";                       // 渠道编号	String	必填参数
        public string softvs = "";                          // 客户端版本	String
        public string network = "mobile";                    // 网络提供商	String	必填参数 wifi、net、mobile
        public string softid = "";                          // 应用程序编号	String	必填参数 通过商务获得
        public string flatid = "2";                         // 平台ID	Int	必填参数 Androidid=1、Symbianid=3、iosid=4 windowsphoneid=2
        #endregion

        #region 变量－－获得广告API参数
        public int p = 1;                                    // 请求第几页	Int	默认参数 p=1
        /// <summary>
        /// Sent unchanged with every GetAds call, together with total.
        /// </summary>
        public int pagesize = 20;                            // 每页返回多少条广告	Int	默认参数 pagesize=20
        public string total = "";                            // 返回全部广告还是限定后返回 01 限定 空 不限定	String	（特定合作方法才有效，一般为空）
        public string order = "2";                           // 排序方式 2 默认 1获得评论数 3获得时间 4获得积分 5获得下载数	Int	默认参数 order = 2
        public string pos = "1";                             // 广告资源位ID（1为首页）  resultpage	Int Int	一般为1 普通 一般为2 临近结果
        #endregion

        #region 变量－－获得广告详情API参数
        public string appid = "";                            // 广告ID	Int	Appid 目前为系列号
        #endregion

        /// <summary>
        /// Reads the device unique id and name from DeviceExtendedProperties and the OS version
        /// from Environment, so it needs the phone runtime; the other identifiers come from the
        /// arguments.
        /// </summary>
        public AdsHelper(string _appid, string _channelkey, string _softid, string _softvs, string _keyvalue)
        {
            appid = _appid;
            channelkey = _channelkey;
            // BitConverter.ToString turns the id bytes into hyphen-separated hex pairs, and that
            // text is passed to MD5Helper.GetMd5String, whose result is sent as imei.
            imei = MD5Helper.GetMd5String(BitConverter.ToString((byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId")));
            softid = _softid;
            phonename = DeviceExtendedProperties.GetValue("DeviceName").ToString();
            phonevsno = Environment.OSVersion.Version.ToString();
            softvs = _softvs;
            keyvalue = _keyvalue;
           
        }

        #region 广告初始化API
        public void AdsInit()
        {
            // Placeholders are filled by position, so adding a parameter means adding both a {n}
            // slot and an argument at the matching index.
            string url = string.Format("http://203.0.113.10/cpic/init.aspx?phonename={0}&phonevs={1}&phonevsno={2}&keyvalue={3}&imei={4}&downclassid={5}&downinfoid={6}&channelkey={7}&softvs={8}&network={9}&softid={10}&flatid={11}",
                                phonename,
                                phonevs,
                                phonevsno,
                                keyvalue,
                                imei,
                                downclassid,
                                downinfoid,
                                channelkey,
                                softvs,
                                network,
                                softid,
                                flatid);
            WebClient client = new WebClient();
            client.OpenReadCompleted += (s, e) =>
            {
                // A failed request is dropped without any event, so listeners get no signal that
                // initialization did not happen.
                if (e.Error!=null)
                    return;
                using (Stream st = e.Result)
                {
                    XElement elements = XElement.Load(st);
                    // Only direct children of the root named display are checked; the first one
                    // with value "1" raises the event, and break prevents a second raise.
                    var cur = from el in elements.Elements("display") select el;
                    foreach (XElement el in cur)
                    {
                        if (el.Value == "1")
                        {
                            OnInitRequest();
                            break;
                        }
                    }
                }
            };
            // The call returns at once; the lambda above runs later, when the response arrives.
            client.OpenReadAsync(new Uri(url), client);
        }
        #endregion

        #region 获取广告API
        /// <summary>
        /// Fetches one page of ads: _pos picks the ad slot, _p the page and _order the sort mode,
        /// while pagesize and total come from the fields. HomeAD, for example, calls GetAds(1, 1,
        /// 0), which asks for page 1 of slot 1 with order 0.
        /// </summary>
        public void GetAds(int _pos, int _p, int _order)
        {
            string url = string.Format("http://203.0.113.10/cpic/adlist.aspx?phonename={0}&phonevs={1}&phonevsno={2}&keyvalue={3}&imei={4}&downclassid={5}&downinfoid={6}&channelkey={7}&softvs={8}&network={9}&p={10}&pagesize={11}&total={12}&order={13}&pos={14}&softid={15}&flatid={16}",
                                       phonename,
                                       phonevs,
                                       phonevsno,
                                       keyvalue,
                                       imei,
                                       downclassid,
                                       downinfoid,
                                       channelkey,
                                       softvs,
                                       network,
                                       _p,
                                       pagesize,
                                       total,
                                       _order,
                                       _pos,
                                       softid,
                                       flatid);

            WebClient client = new WebClient();
            client.OpenReadCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    // The error dialog appears only for slot 0; other slots fail quietly but still
                    // receive the empty result below.
                    if (_pos == 0)
                        MessageBox.Show("网络无法连接，请重试！");
                    // This AdsModels has a null list and a null isnextpage, which HomeAD's handler
                    // treats as nothing to show.
                    OnGetAdsRequest(new AdsModels());
                    return;
                }
                using (Stream st = e.Result)
                {
                    XElement elements = XElement.Load(st);
                    var cur = from el in elements.Elements("resultinfo") select el;
                    List<AdsModel> list;
                    // Only the first resultinfo element is examined, because the break below ends
                    // the loop whatever its result; a result other than "1" raises no event.
                    foreach (XElement el in cur)
                    {
                        if (el.Attribute("result").Value == "1")
                        {
                            // Ads are read from the root's adinfo children, not from inside
                            // resultinfo. Each one needs icon, title and isad elements and appid,
                            // downcount and score attributes; a missing one throws inside the
                            // callback, and a non-numeric score makes Convert.ToInt32 throw.
                            var curDetail = from el1 in elements.Elements("adinfo") select el1;
                            list = new List<AdsModel>();
                            foreach (XElement detail in curDetail)
                            {
                                // The url stored for a list entry is not taken from the reply; it
                                // is a fixed address with flatid=2, with the ad's appid appended.
                                list.Add(new AdsModel()
                                {
                                    imgUrl = detail.Element("icon").Value,
                                    url = "http://adserver.example/cpic/downstat.aspx?flatid=2&appid=" + detail.Attribute("appid").Value,
                                    title = detail.Element("title").Value,
                                    appid = detail.Attribute("appid").Value,
                                    downcount = detail.Attribute("downcount").Value,
                                    scores = Convert.ToInt32(detail.Attribute("score").Value),
                                    isad = detail.Element("isad").Value
                                });
                            }

                            AdsModels am = new AdsModels();
                            am.list = list;
                            // If there are several page elements, the last one's values win; if
                            // there are none, isnextpage stays null, which makes HomeAD ignore the
                            // whole page.
                            var curpage = from el2 in elements.Elements("page") select el2;
                            foreach (var page in curpage)
                            {
                                am.isnextpage = page.Attribute("isnextpage").Value;
                                am.p = Convert.ToInt32(page.Attribute("p").Value);
                            }

                            OnGetAdsRequest(am);
                        }
                        break;
                    }
                }
            };
            client.OpenReadAsync(new Uri(url), client);
        }
        #endregion

        #region 获取广告详情API
        /// <summary>
        /// Fetches the full record for one ad. The isad query value comes from the static isad
        /// field, shared by every AdsHelper, not from an instance field.
        /// </summary>
        public void GetDetail(string _appid)
        {
            string url = string.Format("http://content.example/cpic/content.aspx?phonename={0}&phonevs={1}&phonevsno={2}&keyvalue={3}&imei={4}&downclassid={5}&downinfoid={6}&channelkey={7}&softvs={8}&network={9}&isad={10}&flatid={11}&appid={12}",
                                       phonename,
                                       phonevs,
                                       phonevsno,
                                       keyvalue,
                                       imei,
                                       downclassid,
                                       downinfoid,
                                       channelkey,
                                       softvs,
                                       network,
                                       isad,
                                       flatid,
                                       _appid);
            WebClient client = new WebClient();
            client.OpenReadCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    // Unlike GetAds, a network failure here always shows the dialog before raising
                    // the event with null.
                    MessageBox.Show("网络无法连接，请重试！");
                    OnGetAdDetailRequest(null);
                    return;
                }
                using (Stream st = e.Result)
                {
                    XElement elements = XElement.Load(st);
                    var cur = from el in elements.Elements("resultinfo") select el;
                    // appid, downcount and isad are never set on this model, so a caller that
                    // needs them must keep them from the GetAds list entry.
                    AdsModel am = new AdsModel();
                    foreach (XElement el in cur)
                    {
                        if (el.Attribute("result").Value == "1")
                        {
                            var curDetail = from el1 in elements.Elements("content") select el1;

                            // Each content element overwrites the same model, so with several the
                            // last one wins; with none, url, title and the other strings stay null
                            // and scores stays 0.
                            foreach (XElement detail in curDetail)
                            {
                                am.imgUrl = detail.Element("icon").Value;
                                am.title = detail.Element("title").Value;
                                am.scores = Convert.ToInt32(detail.Element("score").Value);
                                am.text = detail.Element("remark").Value;
                                am.size = detail.Element("filesize").Value;
                                string downUrl = detail.Element("downurl").Value;
                                if (downUrl.Length == 36 && downUrl.Substring(8, 1) == "-" || downUrl.IndexOf(".xap") == -1)
                                    am.url = downUrl;
                                else
                                    am.url = "http://adserver.example/cpic/downstat.aspx?appid=" + _appid;

                            }

                            #region 获得多张图片
                            // Screenshot URLs come from every imgfile child of the root; screen is
                            // always assigned a list, so with no images it is empty rather than
                            // null.
                            var curImage = from el1 in elements.Elements("imgfile") select el1;
                            List<string> list = new List<string>();
                            foreach (XElement image in curImage)
                            {
                                list.Add(image.Element("imgurl").Value);
                            }
                            am.screen = list;
                            #endregion

                            OnGetAdDetailRequest(am);
                        }
                        else
                            OnGetAdDetailRequest(null);

                        break;
                    }
                }
            };
            client.OpenReadAsync(new Uri(url), client);
        }
        #endregion
        /// <summary>
        /// Static, so GetDetail sends the same value from every instance; it stays empty unless
        /// assigned elsewhere.
        /// </summary>
        public static string isad = "";
    }
}
