using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Tanks
{
    // класс одиночного изображения некоторого объекта
    public class Sprite
    {
        
        // атрибуты
        public String m_strFileName               { get; set; }

        public BitmapImage m_bmpImage;

        public int      Width       { get { return m_bmpImage.PixelWidth;  } }
        public int      Height      { get { return m_bmpImage.PixelHeight; } }
        
        public Sprite()
        {
            m_bmpImage = new BitmapImage();
        }

        public Sprite(String strImageName)
        {
            m_bmpImage = new BitmapImage(new Uri(strImageName, UriKind.Relative));
            // Keeps the path exactly as given, because Tank.saveToFile copies the image from it.
            m_strFileName = strImageName;
        }

        /// <summary>
        /// Reads the image again from its source URI and writes it as PNG. FileMode.Create replaces
        /// an existing file.
        /// </summary>
        public void saveToFile(String strFileName)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(m_bmpImage.UriSource));

            using (var stream = new FileStream(strFileName, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }
    }
}
