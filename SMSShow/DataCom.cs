/*
 * Holds two fixed sets of eight icon images, created from package-relative paths when the class is
 * first used. img starts null and is not filled here.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;

namespace SMSShow
{
    public class DataCom
    {
        public static ImageSource[] img = null;
        public static ImageSource[] img1 = new ImageSource[]{
            LoadImage("Images/h_icona_01.png"),
            LoadImage("Images/h_icona_02.png"),
            LoadImage("Images/h_icona_03.png"),
            LoadImage("Images/h_icona_04.png"),
            LoadImage("Images/h_icona_05.png"),
            LoadImage("Images/h_icona_06.png"),
            LoadImage("Images/h_icona_07.png"),
            LoadImage("Images/h_icona_08.png")};

        public static ImageSource[] img2 = new ImageSource[]{
            LoadImage("Images/h_iconb_01.png"),
            LoadImage("Images/h_iconb_02.png"),
            LoadImage("Images/h_iconb_03.png"),
            LoadImage("Images/h_iconb_04.png"),
            LoadImage("Images/h_iconb_05.png"),
            LoadImage("Images/h_iconb_06.png"),
            LoadImage("Images/h_iconb_07.png"),
            LoadImage("Images/h_iconb_08.png")};

        /// <summary>
        /// Wraps the path as a relative Uri in a new BitmapImage, so each call creates a separate
        /// instance.
        /// </summary>
        public static ImageSource LoadImage(string str)
        {
            return new BitmapImage(new Uri(str, UriKind.Relative));
        }
    }
}
