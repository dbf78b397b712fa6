using System;
using System.Windows;
using System.Windows.Controls;

using System.IO;

namespace Tanks
{
    // базовый класс игрового объекта на игровой карте
    // объекты могут быть статичны или активны
    public abstract class GameObject
    {
        // координаты верхнего левого угла
        public int m_nX { get; set; }
        public int m_nY { get; set; }

        // атрибуты
        public Sprite m_Sprite;
        public Sprite m_sprEffect;       // эффект поверх объекта (взрыв), рисуется один раз

        // куда обращён объект
        public ObjDirection odDirection { get; set; }

        protected GameObject()
        {
        }

        public void setImage(String strFileName)
        {
            m_Sprite = new Sprite(strFileName);
        }

        // эффект покажет следующая перерисовка слоя эффектов, после чего он исчезнет
        public void setEffect(String strFileName)
        {
            m_sprEffect = new Sprite(strFileName);
        }
    }

    public class Tank : GameObject
    {
        public String m_strTankName        { get; set; }
        public String m_strTankDescr       { get; set; }

        public int m_nHealth               { get; set; }
        public int m_nAttack               { get; set; }
        public int m_nDefence              { get; set; }
        public int m_nAttackDist           { get; set; }
        public int m_nVelocity             { get; set; }

        public String strTankName          { get { return m_strTankName; } }
        public int nHealth                 { get { return m_nHealth; } }
        public int nAttack                 { get { return m_nAttack; } }
        public int nDefence                { get { return m_nDefence; } }
        public int nVelocity               { get { return m_nVelocity; } }

        public Tank() { }
        public Tank(String strFileName)
        {
            if (loadFromFile(strFileName) != 1) throw new Exception(String.Format("Не удалось открыть танк: {0}", strFileName));
        }

        /// <summary>
        /// Returns 1 on success, -1 when the signature does not match, and 0 on any exception, such
        /// as a missing or truncated file. Fields read before a failure keep their new values.
        /// </summary>
        public int loadFromFile(String strFileName)
        {
            return loadFromFile(strFileName, true);
        }

        /// <summary>
        /// With bLoadImage false the sprite only keeps the picture's file name, for a caller that
        /// loads the picture itself.
        /// </summary>
        public int loadFromFile(String strFileName, bool bLoadImage)
        {
            try
            {
                using (BinaryReader tReader = new BinaryReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read)))
                {
                    // ReadString reads a length-prefixed string, matching
                    // BinaryWriter.Write(string) in saveToFile.
                    String strChankSign = tReader.ReadString();
                    if (!strChankSign.Equals(Consts.strTanksSign)) return -1;

                    m_strTankName = tReader.ReadString();
                    m_strTankDescr = tReader.ReadString();

                    // This read order (attack, distance, defence, health, velocity) must match the
                    // write order in saveToFile, not the order in which the properties are
                    // declared.
                    m_nAttack = tReader.ReadInt32();
                    m_nAttackDist = tReader.ReadInt32();
                    m_nDefence = tReader.ReadInt32();
                    m_nHealth = tReader.ReadInt32();
                    m_nVelocity = tReader.ReadInt32();

                    // загрузка ассоциированного изображения
                    String sPath = (Consts.strResTanksPath); // место положения "ресурсов"
                    FileInfo fInfo = new FileInfo(strFileName);                     // получим имя файла из того, что прочитали
                    // The image is always looked up in the resources folder, whatever folder the
                    // tank file is in. For example, C:\x\T1.tank gives Resources\T1.png.
                    sPath += strFileName.Substring(strFileName.IndexOf(fInfo.Name));// вырежем имя файла
                    sPath = sPath.Replace(fInfo.Extension, "") + ".png";            // поменяем у файла расширение на ".png"
                    if (bLoadImage)
                        m_Sprite = new Sprite(sPath);                               // создадим спрайт
                    else
                        m_Sprite = new Sprite() { m_strFileName = sPath };
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // описание танка из файла; пустая строка, если файл не прочитан
        public static String getDescr(String strFileName)
        {
            Tank tTank = new Tank();
            return tTank.loadFromFile(strFileName, false) == 1 ? tTank.m_strTankDescr : "";
        }

        public void saveToFile(String strFileName)
        {
            // FileMode.Create replaces an existing tank file.
            using (BinaryWriter tWriter = new BinaryWriter(new FileStream(strFileName, FileMode.Create, FileAccess.Write)))
            {
                // The signature comes first so that loadFromFile can reject other files before
                // reading any fields.
                tWriter.Write(Consts.strTanksSign);             // запись метки файла
                tWriter.Write(m_strTankName);                   
                tWriter.Write(m_strTankDescr);

                tWriter.Write(m_nAttack);
                tWriter.Write(m_nAttackDist);
                tWriter.Write(m_nDefence);
                tWriter.Write(m_nHealth);
                tWriter.Write(m_nVelocity);
            }

            // запись файла изображения танка
            String sPath =(Consts.strResTanksPath); // место положения "ресурсов"
            FileInfo fInfo = new FileInfo(strFileName);                     // получим имя файла из того, что прочитали
            sPath += strFileName.Substring(strFileName.IndexOf(fInfo.Name));// вырежем имя файла
            sPath = sPath.Replace(fInfo.Extension, "") + ".png";            // поменяем у файла расширение на ".png"

            // An existing picture is replaced; a picture that already is that file is left as it is.
            if (!Path.GetFullPath(m_Sprite.m_strFileName).Equals(Path.GetFullPath(sPath), StringComparison.OrdinalIgnoreCase))
                File.Copy(m_Sprite.m_strFileName, sPath, true);
        }
    }
}
