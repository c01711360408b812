/*
 * Starts one-off double animations on an element's height or opacity. Through the transform and
 * projection that TransformUtil installs, it also animates the element's Y translation, Y local
 * offset and Y rotation. Every public method passes to begin, which builds and starts a fresh
 * Storyboard for each call and can report its completion to a callback.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Ads.Util
{
    /// <summary>
    /// 动画：把元素的某个值从当前位置动画到 to，用时 msec 毫秒，完成后调用 callback（可为 null）
    /// </summary>
    public class AnimationUtil
    {
        public static void height(FrameworkElement element, double to, int msec, Action<object, EventArgs> callback)
        {
            // The start value is taken from the laid-out ActualHeight, because Height stays NaN
            // while it is unset.
            begin(element, "Height", element.ActualHeight, to, msec, callback);
        }

        public static void opacity(FrameworkElement element, double to, int msec, Action<object, EventArgs> callback)
        {
            // A null From makes the animation start from the property's current value.
            begin(element, "Opacity", null, to, msec, callback);
        }

        public static void translateY(FrameworkElement element, double to, int msec, Action<object, EventArgs> callback)
        {
            // getTransform replaces any RenderTransform that is not a CompositeTransform, so the
            // element loses any other transform it had.
            begin(TransformUtil.getTransform(element), "TranslateY", null, to, msec, callback);
        }

        public static void localOffsetY(FrameworkElement element, double to, int msec, Action<object, EventArgs> callback)
        {
            begin(TransformUtil.getProjection(element), "LocalOffsetY", null, to, msec, callback);
        }

        public static void RotationY(FrameworkElement element, double to, int msec, Action<object, EventArgs> callback)
        {
            begin(TransformUtil.getProjection(element), "RotationY", null, to, msec, callback);
        }

        private static void begin(DependencyObject target, string property, double? from, double to, int msec, Action<object, EventArgs> callback)
        {
            DoubleAnimation animation = new DoubleAnimation
            {
                From = from,
                To = to,
                Duration = new Duration(TimeSpan.FromMilliseconds(msec))
            };
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            // Completed is hooked only when a callback is given, and the handler passes the
            // storyboard's sender and args straight through.
            if (callback != null)
                storyboard.Completed += (s, e) => callback(s, e);
            storyboard.Begin();
        }
    }
}
