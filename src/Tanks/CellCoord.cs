/*
 * Holds a grid cell position as a mutable pair of integer coordinates.
 */
namespace Tanks
{
    public struct CellCoord
    {
        private int m_nX;
        private int m_nY;

        #region Properties

        /// <summary>
        /// Column and row are plain read/write values with no range check.
        /// </summary>
        public int nX {
            get { return m_nX; }
            set { m_nX = value; }
        }

        public int nY {
            get { return m_nY; }
            set { m_nY = value; }
        }

        #endregion Properties

        public CellCoord(int nX, int nY) {
            m_nX = nX;
            m_nY = nY;
        }
    }
}
