/*
 * Gives AnimationUtil the CompositeTransform and PlaneProjection it animates, installing each on
 * the element the first time it is needed.
 */
using System.Windows;
using System.Windows.Media;

namespace Ads.Util
{
    public class TransformUtil
    {
        /// <summary>
        /// 元素当前的 Y 平移，没有变换时为 0
        /// </summary>
        public static double getTranslateY(FrameworkElement element)
        {
            // Reading never installs a transform: a missing transform or one of another type reads
            // as 0.
            CompositeTransform transform = element.RenderTransform as CompositeTransform;
            return transform == null ? 0 : transform.TranslateY;
        }

        /// <summary>
        /// 元素的 CompositeTransform，没有时新建
        /// </summary>
        public static CompositeTransform getTransform(FrameworkElement element)
        {
            // An existing transform of another type is discarded, not wrapped.
            if (!(element.RenderTransform is CompositeTransform))
                element.RenderTransform = new CompositeTransform();
            return (CompositeTransform)element.RenderTransform;
        }

        /// <summary>
        /// 元素的 PlaneProjection，没有时新建
        /// </summary>
        public static PlaneProjection getProjection(FrameworkElement element)
        {
            // As with the transform, any projection other than a PlaneProjection is replaced.
            if (!(element.Projection is PlaneProjection))
                element.Projection = new PlaneProjection();
            return (PlaneProjection)element.Projection;
        }
    }
}
