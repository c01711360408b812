/*
 * Turns a vertical move into an animation duration of half a unit per unit of distance, scaled by
 * a ratio.
 */
namespace SMSShow.Util
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using Ads.Util;

    public class CommonUtil
    {
        public static int calcAnimateYTime(FrameworkElement item, double destPosition)
        {
            return calcAnimateYTime(item, destPosition, 1);
        }

        public static int calcAnimateYTime(FrameworkElement item, double destPosition, double ratio)
        {
            double currentPosition = TransformUtil.getTranslateY(item);
            // Example: moving from Y 40 to 240 with ratio 1 gives 50 * 200 / 100 = 100.
            return (int)(50 * Math.Abs(destPosition - currentPosition) / 100 * ratio);
        }
    }
}
