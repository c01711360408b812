/*
 * Plain data holders for the ad service's replies. AdsModel holds one ad: AdsHelper.GetAds fills
 * some of its properties for list entries, and GetDetail fills others for a full record. AdsModels
 * holds one page of ads together with its paging values. No property validates or converts what it
 * is given.
 */
using System.Collections.Generic;

namespace Ads
{
    public class AdsModel
    {
        #region 变量－－广告实体字段
        private string _url;
        private string _imgurl;
        private string _title;
        private string _size;
        private int _scores;
        private string _text;
        private string _appid;
        private string _simpletxt;
        private string _downcount;
        private List<string> _screen;
        private string _isad;

        /// <summary>
        /// For list entries this is an address built from the ad's appid; for detail records it is
        /// either the reply's downurl or that built address.
        /// </summary>
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string imgUrl
        {
            get { return _imgurl; }
            set { _imgurl = value; }
        }

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Both requests parse this with Convert.ToInt32 from the reply text.
        /// </summary>
        public int scores
        {
            get { return _scores; }
            set { _scores = value; }
        }

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string appid
        {
            get { return _appid; }
            set { _appid = value; }
        }

        public string simpletxt
        {
            get { return _simpletxt; }
            set { _simpletxt = value; }
        }

        public string downcount
        {
            get { return _downcount; }
            set { _downcount = value; }
        }

        /// <summary>
        /// Null until GetDetail assigns it.
        /// </summary>
        public List<string> screen
        {
            get { return _screen; }
            set { _screen = value; }
        }

        public string isad
        {
            get { return _isad; }
            set { _isad = value; }
        }
        #endregion
    }

    public class AdsModels
    {
        #region 变量－－广告实体组字段
        private string _isnextpage;
        private int _p;
        private List<AdsModel> _list;

        /// <summary>
        /// Holds the raw attribute text; HomeAD only checks that it is non-empty.
        /// </summary>
        public string isnextpage
        {
            get { return _isnextpage; }
            set { _isnextpage = value; }
        }

        public int p
        {
            get { return _p; }
            set { _p = value; }
        }

        /// <summary>
        /// Null in the empty AdsModels that GetAds sends on a network failure.
        /// </summary>
        public List<AdsModel> list
        {
            get { return _list; }
            set { _list = value; }
        }
        #endregion

    }
}
