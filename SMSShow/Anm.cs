/*
 * Expands or collapses an extra section inside one ListBox item. It finds the item's generated
 * container and locates the elements named grd, grd2 and line under its first StackPanel with Com
 * helpers. It then animates them through Ads.Util.AnimationUtil and records the item in the
 * caller's list while it is shown.
 */
using System.Collections.Generic;

using System.Windows;

using System.Xml.Linq;
using System.Windows.Controls;

namespace SMSShow
{
    public class Anm
    {
        public static List<object> ShowBtns = new List<object>();
        public static void Show_Hide(object o, bool isShow,ListBox list,List<object> ShowBtns)
        {
            if (o == null)
                return;
            // Items without a generated container yield null here, so the call silently does
            // nothing.
            ListBoxItem _item = list.ItemContainerGenerator.ContainerFromItem(o) as ListBoxItem;
            if (_item == null)
                return;
            StackPanel sp = Com.FindFirstElementInVisualTree<StackPanel>(_item);
            Grid grd = Com.GetChildObject<Grid>(sp, "grd");
            Grid grd2 = Com.GetChildObject<Grid>(sp, "grd2");
            Image line = Com.GetChildObject<Image>(sp, "line");

            if (isShow)
            {
                Ads.Util.AnimationUtil.height(grd2, grd2.ActualHeight + 31, 150, null);
                Ads.Util.AnimationUtil.translateY(line, 31, 150, null);
                Ads.Util.AnimationUtil.translateY(grd, 31, 150, null);
                grd.Visibility = Visibility.Visible;
                Ads.Util.AnimationUtil.opacity(grd, 1, 150, null);
                ShowBtns.Add(o);
            }
            else
            {
                Ads.Util.AnimationUtil.translateY(line, 0, 150, null);
                Ads.Util.AnimationUtil.opacity(grd, 0, 150, delegate { grd.Visibility = Visibility.Collapsed;});
                Ads.Util.AnimationUtil.translateY(grd, 0, 150, null);
                // Removal from the list is passed as the callback to the height animation rather
                // than done immediately.
                Ads.Util.AnimationUtil.height(grd2, grd2.ActualHeight - 31, 200, delegate { ShowBtns.Remove(o);});
            }
        }
    }
}
