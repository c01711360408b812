/*
 * Arg carries the loaded screenshot bitmaps and the tapped index from the detail page, through
 * App.obj, to the screenshot viewer.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using System.Windows.Media.Imaging;

namespace SMSShow.Pages
{
    public class Arg
    {
        public int selectIndex { get; set; }
        public List<BitmapImage> list { get; set; }
    }
}
