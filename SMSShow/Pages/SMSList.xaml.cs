/*
 * Lists one category's messages: on load it hands itself to the embedded SMSListbox in category
 * mode, passes the id query value, calls Init and shows the name query value as the title.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace SMSShow.Pages
{
    /// <summary>
    /// 某类短信列表页
    /// </summary>
    public partial class SMSList : MyPage
    {
        public SMSList()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SMSList_Loaded);
            // The static field gives SMSListbox a place to write the total when pageName is
            // "SMSList".
            text = num;
        }
        //初始化
        private void SMSList_Loaded(object sender, RoutedEventArgs e)
        {
            this.list.page = this;
            this.list.isCollect = false;
            this.list.pageName = "SMSList";
            this.list.typeid = this.NavigationContext.QueryString["id"];
            this.list.Init();
            this.PageTitle.Text = this.NavigationContext.QueryString["name"];
        }
        public static TextBlock text;
    }
}
