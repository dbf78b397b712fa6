/*
 * Packs a list of files into one gzip-compressed XML archive and unpacks such an archive into a
 * folder. CompressFiles writes each existing file's name and Base64 content as an Item element
 * into a staging file named dest + ".tmp", gzips it into dest with Compress and then deletes it.
 * DeCompressFiles reverses this with Decompress, an XmlDocument and B64ToFile. ArrayToString and
 * StringToArray join and split name lists by one separator character.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Tanks
{
    public class Compressor
    {
        // сжатие файла
        public static void Compress(string src, string dest)
        {
            // берем файл
            // если не скрытый и не GZ

            FileInfo f1 = new FileInfo(src);
            // The source is opened before the attribute check, so a missing source throws even
            // when it would have been skipped.
            using (FileStream fStream = f1.OpenRead())
            {
                // Hidden files and files whose extension is exactly ".gz" (case-sensitive) produce
                // no output: dest is neither created nor changed, and no error is raised.
                if((File.GetAttributes(f1.FullName) & FileAttributes.Hidden) != FileAttributes.Hidden & f1.Extension != ".gz")
                {
                    // создаем выходной файл
                    using (FileStream fCompressedStream = File.Create(dest))
                    {
                        // архивируем и сохраняем
                        using (GZipStream gz = new GZipStream(fCompressedStream, CompressionMode.Compress))
                        {
                            // The GZipStream is disposed before the outer file stream, so the gzip
                            // trailer is written before the file closes.
                            fStream.CopyTo(gz);
                        }
                    }
                }
            }
        }

        //разжатие файла
        public static void Decompress(string src, string dest)
        {
            FileInfo fileToDecompress = new FileInfo(src);
            using (FileStream fCompressedStream = fileToDecompress.OpenRead())
            {
                // dest is created or truncated before decoding starts, so input that is not valid
                // gzip throws and leaves an empty or partial dest.
                using (FileStream fNewFileStream = File.Create(dest))
                {
                    using (GZipStream decompressionStream = new GZipStream(fCompressedStream, CompressionMode.Decompress))
                    {
                        decompressionStream.CopyTo(fNewFileStream);
                    }
                }
            }
        }

        /// <summary>
        /// The whole file is read into memory, and Base64 makes it a third larger: 300 bytes become
        /// 400 characters.
        /// </summary>
        private static String FileToB64(String src)
        {
            Byte[] bytes = File.ReadAllBytes(src);
            return Convert.ToBase64String(bytes);
        }
        private static Byte[] B64ToFile(String src)
        {
             return System.Convert.FromBase64String(src);
        }

        public static void CompressFiles(String[] fls, String dest)
        {

            XmlWriterSettings en_settings = new XmlWriterSettings();
            en_settings.OmitXmlDeclaration = false;
            en_settings.Indent = true;
            en_settings.IndentChars = "\t";
            
            // The XML is staged in dest + ".tmp", which is replaced if it exists.
            // The using declaration releases the staging file even when reading a listed file throws.
            using XmlWriter writer = XmlWriter.Create(dest + ".tmp");
            writer.WriteStartElement("Archive");
            // This counts every listed name, including those skipped below; DeCompressFiles
            // ignores it and counts the Item elements instead.
            writer.WriteAttributeString("fAmount", Convert.ToString(fls.GetLength(0))); // количество файлов

            for (int i = 0; i < fls.GetLength(0); i++)
            {
                if (File.Exists(fls[i]))
                {
                    // Only the bare file name is stored, so two listed files with the same name in
                    // different folders are extracted to one target, and the later one wins.
                    FileInfo f = new FileInfo(fls[i]);

                    writer.WriteStartElement("Item");
                        writer.WriteAttributeString("fName", f.Name);
                        writer.WriteElementString("Content", FileToB64(fls[i]));
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
            writer.Flush();
            // Closing here finishes and releases the staging file before Compress reads it.
            writer.Close();

            Compress(dest + ".tmp", dest);
            File.Delete(dest + ".tmp");
        }

        public static void DeCompressFiles(String arc, String fldr)
        {
            Decompress(arc, arc + ".tmp");
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            xmlDoc.XmlResolver = null;

            xmlDoc.Load(arc + ".tmp");

            Int32 fAmount;
            XmlNodeList arrItems = xmlDoc.GetElementsByTagName("Item");
            fAmount = arrItems.Count;

            if (!Directory.Exists(fldr))
            {
                Directory.CreateDirectory(fldr);
            }

            String baseDir = Path.GetFullPath(fldr);
            // A trailing separator makes the prefix test compare whole folder names: with base
            // "C:\out\", the target "C:\outside\a" does not match, whereas it would match
            // "C:\out".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            for (int i = 0; i < fAmount; i++)
            {
                String name = arrItems.Item(i).Attributes["fName"].InnerText;
                String target = Path.GetFullPath(Path.Combine(baseDir, name));
                // Names that resolve outside the folder, such as "..\x", are skipped; the
                // comparison ignores case.
                if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // The first child is taken as the Content element, the only child that
                // CompressFiles writes. The indentation whitespace is not kept, because
                // XmlDocument drops it by default.
                Byte[] content = B64ToFile(arrItems.Item(i).ChildNodes.Item(0).InnerText);
                File.WriteAllBytes(target, content);
            }
            // The staging file is deleted only when every item has been written; an exception
            // leaves it in place.
            File.Delete(arc + ".tmp");
        }

        public static String ArrayToString(String[] arr, char sep = ';') 
        {
            String str = "";
            for (int i = 0; i < arr.GetLength(0); i++)
            {
                // A separator follows every element, including the last: {"a","b"} becomes "a;b;".
                str += arr[i] + sep;
            }
            return str;
        }

        public static String[] StringToArray(String str, char sep = ';')
        {
            // Splitting the output of ArrayToString yields an extra empty last element: "a;b;"
            // becomes {"a","b",""}.
            return str.Split(sep);
        }
        
    }//end Compressor
}
