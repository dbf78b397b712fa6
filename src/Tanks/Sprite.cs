/*
 * Wraps one bitmap and the file it came from. The static setImage overloads load a picture fully
 * into memory, and one of them also swaps a single exact colour for another by editing raw BGRA
 * pixels and re-encoding them as PNG. translateColour converts a WPF colour for that overload.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tanks
{
    // класс одиночного изображения некоторого объекта
    public class Sprite
    {
        
        // атрибуты
        public String m_strFileName               { get; set; }

        /// <summary>
        /// The parameterless constructor leaves this as an uninitialised BitmapImage, so only a
        /// sprite built from a file name has pixels.
        /// </summary>
        public BitmapImage m_bmpImage;

        /// <summary>
        /// These are the size in pixels, not in device-independent units.
        /// </summary>
        public int      Width       { get { return m_bmpImage.PixelWidth;  } }
        public int      Height      { get { return m_bmpImage.PixelHeight; } }
        
        public Sprite()
        {
            m_bmpImage = new BitmapImage();
        }

        public Sprite(String strImageName)
        {
            setImage(strImageName, ref m_bmpImage);
            m_strFileName = strImageName;
        }

        public void saveToFile(String strFileName)
        {
            var encoder = new PngBitmapEncoder();
            // The frame is decoded again from the image's source URI, so the PNG that is written
            // comes from that file.
            encoder.Frames.Add(BitmapFrame.Create(m_bmpImage.UriSource));

            using (var stream = new FileStream(strFileName, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Loads the picture from a file; a relative name is taken from the working folder.
        /// </summary>
        public static void setImage(String strFileName, ref BitmapImage bmpImage)
        {
            bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file is not kept open afterward.
            bmpImage.CacheOption = BitmapCacheOption.OnLoad;
            // The relative name is resolved against the working folder at this point.
            bmpImage.UriSource = new Uri(Path.GetFullPath(strFileName));
            bmpImage.EndInit();
        }

        /// <summary>
        /// Loads the picture from a file with every pixel of colour clFrom turned into clTo.
        /// </summary>
        public static void setImage(String strFileName, ref BitmapImage bmpImage, System.Drawing.Color clFrom, System.Drawing.Color clTo)
        {
            setImage(strFileName, ref bmpImage);

            FormatConvertedBitmap fcbBgra = new FormatConvertedBitmap(bmpImage, PixelFormats.Bgra32, null, 0);
            // Bgra32 uses 4 bytes per pixel: a 50 pixel wide picture has 200-byte rows, and a 50
            // by 50 picture needs 10000 bytes.
            int nStride = fcbBgra.PixelWidth * 4;
            byte[] arrPixels = new byte[nStride * fcbBgra.PixelHeight];
            fcbBgra.CopyPixels(arrPixels, nStride, 0);

            // пиксели в порядке B, G, R, A
            for (int i = 0; i < arrPixels.Length; i += 4)
            {
                // A pixel is replaced only when all four channels match, alpha included.
                if (arrPixels[i] == clFrom.B && arrPixels[i + 1] == clFrom.G && arrPixels[i + 2] == clFrom.R && arrPixels[i + 3] == clFrom.A)
                {
                    arrPixels[i] = clTo.B;
                    arrPixels[i + 1] = clTo.G;
                    arrPixels[i + 2] = clTo.R;
                    arrPixels[i + 3] = clTo.A;
                }
            }

            var encoder = new PngBitmapEncoder();
            // The rebuilt picture is given 96 DPI whatever the source had.
            encoder.Frames.Add(BitmapFrame.Create(BitmapSource.Create(fcbBgra.PixelWidth, fcbBgra.PixelHeight, 96, 96, PixelFormats.Bgra32, null, arrPixels, nStride)));
            MemoryStream stream = new MemoryStream();
            encoder.Save(stream);
            // The stream is rewound so that the decoder reads from its first byte.
            stream.Position = 0;

            bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            bmpImage.CacheOption = BitmapCacheOption.OnLoad;
            bmpImage.StreamSource = stream;
            bmpImage.EndInit();
        }

        /// <summary>
        /// Copies the alpha, red, green and blue channels into a System.Drawing colour, for use
        /// with the colour-replacing setImage overload.
        /// </summary>
        public static System.Drawing.Color translateColour(Color clColour)
        {
            return System.Drawing.Color.FromArgb(clColour.A, clColour.R, clColour.G, clColour.B);
        }
    }
}
