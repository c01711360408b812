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
            CompositeTransform composite = element.RenderTransform as CompositeTransform;
            if (composite != null)
                return composite.TranslateY;
            TranslateTransform translate = element.RenderTransform as TranslateTransform;
            return translate == null ? 0 : translate.Y;
        }

        /// <summary>
        /// 元素的平移变换及其 Y 属性名，没有时新建 CompositeTransform
        /// </summary>
        public static DependencyObject getTranslate(FrameworkElement element, out string property)
        {
            TranslateTransform translate = element.RenderTransform as TranslateTransform;
            if (translate != null)
            {
                property = "Y";
                return translate;
            }
            property = "TranslateY";
            if (!(element.RenderTransform is CompositeTransform))
                element.RenderTransform = new CompositeTransform();
            return element.RenderTransform;
        }

        /// <summary>
        /// 元素的 PlaneProjection，没有时新建
        /// </summary>
        public static PlaneProjection getProjection(FrameworkElement element)
        {
            if (!(element.Projection is PlaneProjection))
                element.Projection = new PlaneProjection();
            return (PlaneProjection)element.Projection;
        }
    }
}
