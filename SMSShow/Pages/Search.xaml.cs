/*
 * Keyword search page whose text box is capped at 14 characters. The search button, the app-bar
 * action and the Enter key all do the same thing: they clear the result list, hand it the keyword
 * and the page name "Search", and call its Init to load results. The list is told on load which
 * page hosts it and that it is in search mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Input;

namespace SMSShow.Pages
{
    public partial class Search : MyPage
    {
        public Search()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Search_Loaded);
            txt.TextChanged += new TextChangedEventHandler(text_TextChanged);
            // Static handle to this page's num text block, overwritten by each new Search
            // instance.
            text = this.num;
        }

        void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning the trimmed text raises TextChanged again, but the length is then 14, so
            // the handler stops there; the caret is moved to the end.
            if (txt.Text.Length > 14) { txt.Text = txt.Text.Substring(0, 14); txt.SelectionStart = 14; }
        }
        public static TextBlock text;
        

        private void Search_Loaded(object sender, RoutedEventArgs e)
        {
            this.list.page = this;
            list.isSearch = true;
            txt.Focus();
        }
       

        private void Click_Re(object sender, EventArgs e) {
            // Does nothing while the inherited _progress indicator is visible.
            if (!this._progress.IsVisible)
            {
                this.list.Items.Clear();
                this.list.search_word = txt.Text;
                list.pageName = "Search";
                list.Init();
                // Moves focus off the text box onto the page.
                this.Focus();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!this._progress.IsVisible)
            {
                this.list.Items.Clear();
                this.list.search_word = txt.Text;
                list.pageName = "Search";
                list.Init();
                this.Focus();
            }
        }

        private void Input_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter runs the same search; both arguments are unused, so null is passed.
                Button_Click(null,null);
            }
        }
    }
}
