/*
 * Shows any element centered over a half-transparent black 480 by 800 sheet hosted in a Popup. The
 * constructor builds the sheet and an inner content grid once, and ContentElement swaps the hosted
 * element. Show and Close attach and detach the sheet, so one instance can be opened repeatedly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SMSShow
{
    public class MaskLayer
    {
        private Popup pop;
        private Grid Mask;
        private Grid Content;
        private FrameworkElement _contentElement;
        public FrameworkElement ContentElement
        {
            get
            {
                return _contentElement;
            }
            set
            {
                // value must not be null; setting it replaces any earlier element, which is
                // cleared from the content grid first.
                _contentElement = value;
                _contentElement.HorizontalAlignment = HorizontalAlignment.Center;
                _contentElement.VerticalAlignment = VerticalAlignment.Center;
                Content.Children.Clear();
                Content.Children.Add(_contentElement);
            }
        }
        public double opacity = 1;

        public MaskLayer()
        {
            Mask = new Grid()
            {
                Background = new SolidColorBrush(Colors.Black) { Opacity = 0.5 },
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Height = 800,
                Width = 480
            };

            // Star heights split the 800-unit height 0.9 to 0.1, giving row 0 about 720 and row 1
            // about 80; the content sits in row 0.
            Mask.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.9, GridUnitType.Star) });
            Mask.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });

            Content = new Grid()
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Margin = new Thickness(0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            Mask.Children.Add(Content);
            Grid.SetRow(Content, 0);

            pop = new Popup() { VerticalOffset = 0 };
        }

        public void Show()
        {
            pop.Child = Mask;
            pop.IsOpen = true;
        }

        public void Close()
        {
            pop.Child = null;
            pop.IsOpen = false;
        }
    }
}
