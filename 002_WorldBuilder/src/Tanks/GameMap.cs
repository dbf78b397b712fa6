using System.Windows;
using System.Windows.Controls;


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
    }

    // класс игровой карты
    public class GameMap
    {
    }
}
