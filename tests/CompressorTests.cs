/*
 * Round-trip tests for Compressor: files are written into a random folder under the temp path,
 * packed or gzipped, then unpacked, and their bytes or text must match the originals.
 */
using System.IO;
using Tanks;
using Xunit;

namespace Battleground.Tests
{
    public class CompressorTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// random folder.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CompressorTests()
        {
            Directory.CreateDirectory(m_strFolder);
        }

        [Fact]
        public void SeveralFilesComeBackFromAnArchive()
        {
            string strFirst = Path.Combine(m_strFolder, "T1.tank");
            string strSecond = Path.Combine(m_strFolder, "T1.png");
            // Bytes 0 and 255 check that binary content survives, and the Cyrillic text checks
            // that the encoding survives the round trip.
            File.WriteAllBytes(strFirst, new byte[] { 0, 1, 2, 255 });
            File.WriteAllText(strSecond, "картинка");
            string strArchive = Path.Combine(m_strFolder, "pack.arc");

            Compressor.CompressFiles(new[] { strFirst, strSecond }, strArchive);
            string strOut = Path.Combine(m_strFolder, "out");
            // The files are expected back under their own names inside the output folder.
            Compressor.DeCompressFiles(strArchive, strOut);

            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(strOut, "T1.tank")));
            Assert.Equal("картинка", File.ReadAllText(Path.Combine(strOut, "T1.png")));
        }

        [Fact]
        public void AFileComesBackFromGZip()
        {
            string strSource = Path.Combine(m_strFolder, "a.map");
            File.WriteAllText(strSource, "карта карта карта");

            Compressor.Compress(strSource, strSource + ".z");
            Compressor.Decompress(strSource + ".z", strSource + ".back");

            Assert.Equal("карта карта карта", File.ReadAllText(strSource + ".back"));
        }
    }
}
