/*
 * A canvas whose rendering draws one picture scaled into a 150 by 150 square at the corner, a
 * second picture at its own pixel size offset by 10, and a black diagonal line.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Tanks
{
    public class MyCanvas : Canvas
    {
        public GameMap m_Map;

        protected override void OnRender(DrawingContext dc)
        {
            var img = new BitmapImage(new Uri(@"B:\img.png", UriKind.Absolute));
            var logo = new BitmapImage(new Uri(@"B:\img2.png", UriKind.Absolute));
            dc.DrawImage(img, new Rect(0,0,150,150));
            dc.DrawImage(logo, new Rect(10, 10, logo.PixelWidth, logo.PixelHeight));
            dc.DrawLine(
                new Pen(Brushes.Black, 5),
                new Point(5, 5),
                new Point(150, 150));
        }
    }
}
