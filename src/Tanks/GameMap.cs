using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Tanks
{
    // класс клетки игровой карты
    public class MapCell
    {
        /// <summary>
        /// A cell holds one background sprite and at most one object.
        /// </summary>
        public int m_nX;
        public int m_nY;
        public Sprite m_sprBackground;   // фоновая текстура
        public GameObject m_Object;      // может содержаться объект на этой клетке карты
        public Image m_ImgImage;         // изображение клетки на холсте, Tag - её CellCoord

        public CellMode cmMode { get; set; }

        // режим клетки и её фон: препятствие для Blocked, свободная земля для остальных
        public void setMode(CellMode cmNewMode)
        {
            cmMode = cmNewMode;
            m_sprBackground = new Sprite(Consts.strResWorldPath + (cmNewMode == CellMode.Blocked ? "block.png" : "ground.png"));
        }

        public void setObject(GameObject goObject)
        {
            m_Object = goObject;
        }

        public void delObject()
        {
            m_Object = null;
            cmMode = CellMode.Free;
        }

        // вид клетки: стартовая точка держит объект StartPoint, остальные - ничего
        public void setKind(CellMode cmKind)
        {
            delObject();
            setMode(cmKind);
            if (cmKind == CellMode.SpawnTank)
                setObject(new StartPoint());
        }
    }

    // класс игровой карты
    public class GameMap
    {
        private Canvas m_cnvCanvas;
        private int m_nWidth;
        private int m_nHeight;
        private int m_nPlayers;

        public Dictionary<CellCoord, MapCell> MapCells { get; private set; }

        public int nWidth { get { return m_nWidth; } }
        public int nHeight { get { return m_nHeight; } }
        // число стартовых точек карты
        public int nPlayers { get { return m_nPlayers; } }
        public bool bNeedRefresh { get; set; }
        public String strDescription { get; set; }

        public GameMap(Canvas cnvCanvas)
        {
            m_cnvCanvas = cnvCanvas;
            MapCells = new Dictionary<CellCoord, MapCell>();
        }

        /// <summary>
        /// File: the map signature, description, number of players, width, height, then every
        /// cell's CellMode as an int, row by row. Returns 1 on success, -1 when the signature does
        /// not match, and 0 on any other failure; the cells change only on success.
        /// </summary>
        public int loadFromFile(String strFileName)
        {
            try
            {
                using (BinaryReader mReader = new BinaryReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read)))
                {
                    if (!mReader.ReadString().Equals(Consts.strMapsSign)) return -1;

                    String strDescr = mReader.ReadString();
                    mReader.ReadInt32();                    // число игроков считается по стартовым точкам
                    int nWidth = mReader.ReadInt32();
                    int nHeight = mReader.ReadInt32();

                    CellMode[] arrModes = new CellMode[nWidth * nHeight];
                    for (int i = 0; i < arrModes.Length; i++)
                        arrModes[i] = (CellMode)mReader.ReadInt32();

                    strDescription = strDescr;
                    build(nWidth, nHeight, arrModes);
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // пустая карта: все клетки свободны
        public void createEmpty(int nWidth, int nHeight)
        {
            strDescription = "";
            build(nWidth, nHeight, new CellMode[nWidth * nHeight]);
        }

        /// <summary>
        /// Writes the format that loadFromFile reads; the number of players is the number of
        /// SpawnTank cells.
        /// </summary>
        public void saveToFile(String strFileName)
        {
            int nSpawns = 0;
            foreach (MapCell mcCell in MapCells.Values)
                if (mcCell.cmMode == CellMode.SpawnTank)
                    nSpawns++;

            using (BinaryWriter mWriter = new BinaryWriter(new FileStream(strFileName, FileMode.Create, FileAccess.Write)))
            {
                mWriter.Write(Consts.strMapsSign);
                mWriter.Write(strDescription);
                mWriter.Write(nSpawns);
                mWriter.Write(m_nWidth);
                mWriter.Write(m_nHeight);
                for (int y = 0; y < m_nHeight; y++)
                    for (int x = 0; x < m_nWidth; x++)
                        mWriter.Write((int)MapCells[new CellCoord(x, y)].cmMode);
            }
        }

        // раскладывает клетки по холсту: одно изображение 50 x 50 на клетку
        private void build(int nWidth, int nHeight, CellMode[] arrModes)
        {
            m_cnvCanvas.Children.Clear();
            MapCells.Clear();
            m_nWidth = nWidth;
            m_nHeight = nHeight;
            m_nPlayers = 0;

            for (int y = 0; y < nHeight; y++)
            {
                for (int x = 0; x < nWidth; x++)
                {
                    CellCoord ccCell = new CellCoord(x, y);
                    MapCell mcCell = new MapCell();
                    mcCell.m_nX = x;
                    mcCell.m_nY = y;
                    mcCell.setKind(arrModes[y * nWidth + x]);
                    if (mcCell.cmMode == CellMode.SpawnTank)
                        m_nPlayers++;

                    mcCell.m_ImgImage = new Image();
                    mcCell.m_ImgImage.Width = 50;
                    mcCell.m_ImgImage.Height = 50;
                    mcCell.m_ImgImage.Tag = ccCell;
                    Canvas.SetLeft(mcCell.m_ImgImage, 50 * x);
                    Canvas.SetTop(mcCell.m_ImgImage, 50 * y);
                    m_cnvCanvas.Children.Add(mcCell.m_ImgImage);

                    MapCells.Add(ccCell, mcCell);
                }
            }
        }

        /// <summary>
        /// Redraws every cell with the chosen layers: background, objects, effects. An object is
        /// drawn turned toward its odDirection; an effect is drawn once, then dropped.
        /// </summary>
        public void Repaint(bool bBackground, bool bObjects, bool bEffects)
        {
            Rect rcCell = new Rect(0, 0, 50, 50);
            foreach (MapCell mcCell in MapCells.Values)
            {
                DrawingGroup dgLayers = new DrawingGroup();
                if (bBackground && mcCell.m_sprBackground != null)
                    dgLayers.Children.Add(new ImageDrawing(mcCell.m_sprBackground.m_bmpImage, rcCell));
                if (bObjects && mcCell.m_Object != null)
                {
                    DrawingGroup dgObject = new DrawingGroup();
                    dgObject.Children.Add(new ImageDrawing(mcCell.m_Object.m_Sprite.m_bmpImage, rcCell));
                    dgObject.Transform = new RotateTransform(getAngle(mcCell.m_Object.odDirection), 25, 25);
                    dgLayers.Children.Add(dgObject);
                }
                if (bEffects && mcCell.m_Object != null && mcCell.m_Object.m_sprEffect != null)
                {
                    dgLayers.Children.Add(new ImageDrawing(mcCell.m_Object.m_sprEffect.m_bmpImage, rcCell));
                    mcCell.m_Object.m_sprEffect = null;
                }
                mcCell.m_ImgImage.Source = new DrawingImage(dgLayers);
            }
        }

        /// <summary>
        /// A picture faces up the screen. Moving North adds 1 to Y (down the screen), East takes 1
        /// from X, West adds 1 to X, South takes 1 from Y.
        /// </summary>
        private static double getAngle(ObjDirection odDirection)
        {
            switch (odDirection)
            {
                case ObjDirection.North: return 180;
                case ObjDirection.East: return 270;
                case ObjDirection.West: return 90;
                default: return 0;
            }
        }

        // описание из заголовка файла карты; пустая строка, если это не файл карты
        public static String getDescription(String strFileName)
        {
            String strDescr;
            readHead(strFileName, out strDescr);
            return strDescr;
        }

        // число игроков из заголовка файла карты; 0, если это не файл карты
        public static int getPlayerAmount(String strFileName)
        {
            String strDescr;
            return readHead(strFileName, out strDescr);
        }

        private static int readHead(String strFileName, out String strDescr)
        {
            strDescr = "";
            try
            {
                using (BinaryReader mReader = new BinaryReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read)))
                {
                    if (!mReader.ReadString().Equals(Consts.strMapsSign)) return 0;
                    String strRead = mReader.ReadString();
                    int nPlayers = mReader.ReadInt32();
                    strDescr = strRead;
                    return nPlayers;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
