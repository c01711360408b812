/*
 * Gathers shared helpers for the phone pages: visual-tree searches down and up from an element,
 * reads and writes of values kept in the application's isolated settings, and parsing of #RRGGBB
 * or #AARRGGBB color strings. It also builds service query strings from device properties, shows
 * toast messages and pins Start tiles. The three value converters at the end serve one-way XAML
 * bindings, and StarConv relies on HtmlToColor for its two brush colors. Settings writes are saved
 * at once, so callers need no separate save step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using Microsoft.Phone.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.IO;

using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using System.Collections;

using Coding4Fun.Phone.Controls;
using System.Text.RegularExpressions;
using Ads;

namespace SMSShow
{
    public class Com
    {
        public static IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
        
        /// <summary>
        /// Breadth-first search that returns the shallowest descendant of type T; within one parent
        /// the children are tested from last to first, the root itself is never tested, and null
        /// means no match.
        /// </summary>
        static public T FindChildOfType<T>(DependencyObject root) where T : class
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                for (int i = VisualTreeHelper.GetChildrenCount(current) - 1; 0 <= i; i--)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    var typedChild = child as T;
                    if (typedChild != null)
                    {
                        return typedChild;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        #region 存储
        static public object GetSetting(string key)
        {
            // A missing key and a stored null both return null, so callers cannot tell them apart.
            if (settings.Contains(key))
            {
                return settings[key];
            }
            return null;
        }

        static public void SetSetting(string key,object value)
        {
            if (settings.Contains(key))
            {
                settings[key] = value;
            }
            else
            {
                settings.Add(key, value);
            }
            // Saving on every call writes the store at once, so the value survives even if the app
            // ends right after.
            settings.Save();
        }
        #endregion


        public static Color HtmlToColor(string htmlColr)
        {
            // Index 1 skips the leading '#'; only a 9-character string is read as #AARRGGBB, and
            // any other length is read as #RRGGBB with alpha 0xFF.
            int idx = 1;
            byte Alpha = 0xFF;
            if (htmlColr.Length == 9)
            {
                Alpha = Convert.ToByte(htmlColr.Substring(idx, 2), 16);
                idx += 2;
            }
            byte R = Convert.ToByte(htmlColr.Substring(idx, 2), 16);
            // idx is advanced inside the argument before Substring runs, so G and B read the next
            // two pairs; #33FFFFFF gives A=0x33 and R=G=B=0xFF, and strings shorter than 7
            // characters throw from Substring.
            byte G = Convert.ToByte(htmlColr.Substring(idx += 2, 2), 16);
            byte B = Convert.ToByte(htmlColr.Substring(idx += 2, 2), 16);

            return Color.FromArgb(Alpha, R, G, B);
        }


        /// <summary>
        /// Depth-first, pre-order search returning the first descendant of type T in child-index
        /// order; a non-matching child's whole subtree is searched before its next sibling, and the
        /// parent itself is never tested.
        /// </summary>
        public static T FindFirstElementInVisualTree<T>(DependencyObject parentElement) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(parentElement);
            if (count == 0)
                return null;

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    var result = FindFirstElementInVisualTree<T>(child);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
    
  


    /// <summary>
    /// 查找childern
    /// </summary>
    public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
    {
        DependencyObject child = null;
        T grandChild = null;

        // Depth-first search for a descendant of type T whose Name equals name; a null or empty
        // name accepts the first T found, and Anm.Show_Hide uses it to reach grd, grd2 and line
        // inside a list item.
        for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
        {
            child = VisualTreeHelper.GetChild(obj, i);

            if (child is T)
            {
                T t = (T)child;
                if (t.Name == name || string.IsNullOrEmpty(name))
                {
                    return t;
                }
            }

            grandChild = GetChildObject<T>(child, name);

            if (grandChild != null)
            {
                return grandChild;
            }

        }
        return null;
    }

    /// <summary>
    /// 查找父Object
    /// </summary>
    public static T GetParentObject<T>(DependencyObject obj, string name)
        where T : FrameworkElement
    {
        // Starts at the parent, so obj itself is never tested, and returns the nearest ancestor of
        // type T with a matching Name, or any T when name is null or empty; null once the root is
        // passed.
        DependencyObject parent = VisualTreeHelper.GetParent(obj);

        while (parent != null)
        {
            if (parent is T)
            {
                var parentObj = (T)parent;
                if (parentObj.Name == name || string.IsNullOrEmpty(name))
                {
                    return parentObj;
                }
            }

            parent = VisualTreeHelper.GetParent(parent);
        }
        return null;
    }

    /// <summary>
    /// Same depth-first pre-order search as FindFirstElementInVisualTree, except the child count is
    /// re-read on every loop pass.
    /// </summary>
    public static childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(obj, i);
            if (child != null && child is childItem)
                 return (childItem)child;
            else
            {
                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
        }
     return null;
    }

    public static VisualStateGroup FindVisualState(FrameworkElement element, string name)
    {
        if (element == null)
            return null;

        // Only groups declared on this element are searched, not those of its children; the first
        // group with the given name wins.
        IList groups = VisualStateManager.GetVisualStateGroups(element);
        foreach (VisualStateGroup group in groups)
            if (group.Name == name)
                return group;
        return null;
    }

    /// <summary>
    /// Appends the device and app query pairs to url without adding a separator first, so url must
    /// already end in '?' or '&amp;'; DeviceName fills both phonename and phonevs.
    /// </summary>
    public static string MarkUrl(string url)
    {
        url = url + "phonename=" + DeviceExtendedProperties.GetValue("DeviceName").ToString();
        url = url + "&phonevsno=WindowsPhone";
        url = url + "&phonevs=" + DeviceExtendedProperties.GetValue("DeviceName").ToString();
        url = url + "&keyvalue=" + App.keyvalue;
        // The DeviceUniqueId bytes become hyphen-separated hex text, such as 0A-1B-..., before
        // going to MD5Helper.GetMd5String.
        url = url + "&imei=" + MD5Helper.GetMd5String(BitConverter.ToString(((byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId"))));
        url = url + "&downclassid=0";
        url = url + "&downinfoid=0";
        url = url + "&channelkey=" + App.channelkey;
        url = url + "&softvs=" + App.softvs;
        return url;
    }

    /// <summary>
    /// 提示语
    /// </summary>
    /// <param name="str"></param>
    public static void Msg(string str)
    {
        // The background brush comes from the application resource bg_brush; if that resource is
        // not a SolidColorBrush, the cast yields null.
        new ToastPrompt
        {
            Title = str,
            FontSize = 20,
            Background = Application.Current.Resources["bg_brush"] as SolidColorBrush,
            Foreground = new SolidColorBrush(Colors.White)
        }.Show();
    }

    

    /// <summary>
    /// 固定到开始屏幕
    /// </summary>
    /// <param name="url"></param>
    public static void PinToStart(string title, string image, string backTitle,string backContent,string backImage,string url)
    {
        //查找与此站点相关的Tile
        Microsoft.Phone.Shell.ShellTile TileToFind = Microsoft.Phone.Shell.ShellTile.ActiveTiles.FirstOrDefault(e => e.NavigationUri.ToString().Contains(url));
        // Matching uses Contains, so a tile whose URI merely includes url counts as this one; only
        // the first match is deleted before the new tile is created.
        if (TileToFind != null)
            TileToFind.Delete();

        StandardTileData NewTileData = new StandardTileData {
            BackgroundImage = new Uri(image, UriKind.Relative),
            Title = title,
            Count = 0,
            BackTitle = backTitle,
            BackContent = backContent,
            BackBackgroundImage = new Uri(backImage, UriKind.Relative),
        };
        Microsoft.Phone.Shell.ShellTile.Create(new Uri(url, UriKind.Relative), NewTileData);
    }






 
    }

    /// <summary>
    /// Colors one star of a rating row: parameter is the star's position as a string from "1" to
    /// "5" and value is the rating; for rating 3, stars "1" to "3" get #B2FFFFFF while "4" and "5"
    /// keep #33FFFFFF.
    /// </summary>
    public class StarConv : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt32 turns a null value into 0, which leaves every star dim; a parameter
            // outside "1" to "5" also stays dim.
            int star = System.Convert.ToInt32(value);
            string lv=(string)parameter;

            SolidColorBrush _br = new SolidColorBrush(Com.HtmlToColor("#33FFFFFF"));

            if (lv == "1" && star >= 1)
            {
                _br.Color = Com.HtmlToColor("#B2FFFFFF");
            }
            if (lv == "2" && star >= 2)
            {
                _br.Color = Com.HtmlToColor("#B2FFFFFF");
            }
            if (lv == "3" && star >= 3)
            {
                _br.Color = Com.HtmlToColor("#B2FFFFFF");
            }
            if (lv == "4" && star >= 4)
            {
                _br.Color = Com.HtmlToColor("#B2FFFFFF");
            }
            if (lv == "5" && star >= 5)
            {
                _br.Color = Com.HtmlToColor("#B2FFFFFF");
            }

            return _br;
        }
        /// <summary>
        /// Every converter here is one-way; a binding that writes back gets NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class SearchText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str=parameter.GetType().ToString();
            string text = value.ToString();

                // Each occurrence of the fixed pattern is wrapped, through the $1 group, in Run
                // markup with a red foreground; the result is a string, not parsed elements.
                text = Regex.Replace(text, "(美国)", "<Run Text=\"$1\" Foreground=\"Red\" />");
            
            return text;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }




    /// <summary>
    /// Unwraps an ImageBrush binding value into its ImageSource so it can feed an Image.Source.
    /// </summary>
    public class ImgConv : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageBrush obj = value as ImageBrush;
            return obj.ImageSource;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
