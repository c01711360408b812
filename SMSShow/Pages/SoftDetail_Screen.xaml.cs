/*
 * Displays one image from a list handed over through App.obj and lets the user swipe between
 * images. On load it reads the Arg, shows arg.list at selectIndex and keeps index as the current
 * position. Dragging moves the image horizontally. On release, a drag beyond 90 in either
 * direction plays an out storyboard, swaps the source, then plays an in storyboard, while a
 * shorter drag snaps back.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Shell;
using SMSShow;

namespace SMSShow.Pages
{
    public partial class SoftDetail_Screen : PhoneApplicationPage
    {
        public SoftDetail_Screen()
        {
            InitializeComponent();

            this.SetValue(SystemTray.OpacityProperty, 0.00001);

            this.Loaded += new RoutedEventHandler(SoftDetail_Screen_Loaded);
        }
        ProgressIndicator _progress = new ProgressIndicator { IsVisible = false, IsIndeterminate = true };
        Arg arg = new Arg();
        private void SoftDetail_Screen_Loaded(object sender, RoutedEventArgs e)
        {
            SystemTray.ProgressIndicator = _progress;
            _progress.IsVisible = true;

            if (App.obj == null)
            {
                // Without a handed-over Arg there is nothing to show, so the page returns to the
                // previous one.
                MessageBox.Show("暂无图片，请返回！"); this.NavigationService.GoBack(); return;
            }
            arg = (Arg)App.obj;
            img.Source = arg.list[arg.selectIndex];
            index = arg.selectIndex;

            _progress.IsVisible = false;
        }



        double initialAngle;
        double initialScale;
        private int index;

        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
        }

        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
        }


        private void GestureListener_DoubleTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
        }

        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
        }


        //拖动
        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            transform.TranslateX += e.HorizontalChange;
        }

         private void GestureListener_DragCompleted(object sender, DragCompletedGestureEventArgs e)
        {
            //平移动画

            //img1 向左平移 动画
            DoubleAnimation da_img1 = (DoubleAnimation)sto_left.Children[0];
            double pixelWidth = ((BitmapImage)img.Source).PixelWidth;

            //img2 从右向左平移 动画
            DoubleAnimation da_img2 = (DoubleAnimation)sto_right.Children[0];
            double pixelWidth1;
            
            // Wraps around the list: with 5 images, a right swipe from index 0 goes to 4, and a
            // left swipe from index 4 goes to 0 because 5 < 4 + 2.
            if (transform.TranslateX > 90)
                index = (index == 0 ? arg.list.Count : index) - 1;
            else if (transform.TranslateX >= -90)
                transform.TranslateX = 0;
            else if (arg.list.Count < index + 2)
                index = 0;
            else
                index++;

            //从右往左划动
            if (transform.TranslateX < -90)
            {
                // For a 400-pixel-wide image this target is -(400 + 40) = -440; the in animation
                // below starts from the mirrored value.
                da_img1.To = -(pixelWidth + (480 - pixelWidth) / 2);
                sto_left.Begin();
                EventHandler slideOut = null;
                // Each handler removes itself when it runs, so repeated swipes do not stack
                // handlers on the shared storyboards; the source is swapped only after the out
                // animation completes.
                sto_left.Completed += slideOut = delegate
                {
                    sto_left.Completed -= slideOut;
                    img.Source = arg.list[index];
                    pixelWidth1 = arg.list[index].PixelWidth;
                    da_img2.To = 0;da_img2.From = pixelWidth1 + (480 - pixelWidth1) / 2;
                    EventHandler slideIn = null;
                    // TranslateX returns to 0 only after the in storyboard completes.
                    sto_right.Completed += slideIn = delegate { sto_right.Completed -= slideIn; transform.TranslateX = 0; };
                    sto_right.Begin();
                };
                return;
            }


            if (transform.TranslateX > 90)
            {
                // A right swipe mirrors the left one: the image leaves toward positive X and the
                // next one enters from negative X.
                da_img1.To = (pixelWidth + (480 - pixelWidth) / 2);
                sto_left.Begin();
                EventHandler slideOut = null;
                sto_left.Completed += slideOut = delegate
                {
                    sto_left.Completed -= slideOut;
                    img.Source = arg.list[index];
                    pixelWidth1 = arg.list[index].PixelWidth;
                    da_img2.To = 0; da_img2.From = -(pixelWidth1 + (480 - pixelWidth1) / 2);
                    sto_right.Begin();
                    EventHandler slideIn = null;
                    sto_right.Completed += slideIn = delegate { sto_right.Completed -= slideIn; transform.TranslateX = 0; };
                };
                return;
            }
        }
    }
}
