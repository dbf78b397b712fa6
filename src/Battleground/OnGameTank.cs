/*
 * A tank that a script drives over a GameMap grid. The constructor loads the tank file and
 * recolours its sprite, and setMap must then be called, because movement, sensing and damage all
 * go through m_gmMap.MapCells keyed by CellCoord. Facing is turned into a unit grid step: North is
 * (0,1), East (-1,0), West (1,0) and South (0,-1). Left and right probes use the step of the
 * direction that turnLeft or turnRight would give. Each game tick calls Next, which runs the
 * script only while the tank is alive. attack hits the first occupied cell ahead, and attacked on
 * the target applies defence and turns its cell into a blocked wreck on death.
 */
using System.IO;
using Tanks;
namespace Battleground
{
    public class OnGameTank : Tank
    {
        private string m_strCommander;
        /// <summary>
        /// Starts true and is cleared only in attacked; no setter exists, so a destroyed tank stays
        /// destroyed.
        /// </summary>
        private bool m_bIsAlive = true;
        private int m_nDestroyed = 0;
        private GameMap m_gmMap;
        private Script m_sScript;
        /// <summary>
        /// Must equal the key of the cell holding this tank; move updates the cell contents and
        /// this value together.
        /// </summary>
        private CellCoord m_ccPosition;

        public string strCommander
        {
            get { return m_strCommander; }
            set { m_strCommander = value; }
        }
        public int nDestroyed
        {
            get { return m_nDestroyed; }
            set { m_nDestroyed = value; }
        }
        public bool bIsAlive
        {
            get { return m_bIsAlive; }
        }
        public CellCoord ccPosition
        {
            get { return m_ccPosition; }
            set { m_ccPosition = value; }
        }

        public OnGameTank(string strTankFile, string strCommName, string strScriptFile, System.Windows.Media.Color cColour)
        {
            m_sScript = new Script(strScriptFile, this);
            // Any result other than 1 from loadFromFile is a failure, and the exception carries
            // the tank file name.
            if (loadFromFile(strTankFile, false) != 1) throw new System.Exception(string.Format("Не удалось открыть танк: {0}", strTankFile));
            m_strCommander = strCommName;
            // Recolouring reads m_Sprite.m_strFileName, so it must run after loadFromFile has
            // filled it in.
            Tanks.Sprite.setImage(this.m_Sprite.m_strFileName, ref this.m_Sprite.m_bmpImage, System.Drawing.Color.Black, Tanks.Sprite.translateColour(cColour));
        }

        /// <summary>
        /// Must run before move, the is*Free probes, attack or attacked, since each of them reads
        /// m_gmMap.
        /// </summary>
        public void setMap(GameMap gmMap)
        {
            m_gmMap = gmMap;
        }
        /// <summary>
        /// Shared by move, enemyVisible and getEnemyPos. isForwardFree repeats the same table, so
        /// the two must stay in agreement. A direction outside the four cases yields (0,0).
        /// </summary>
        private void getFWDDXY(out int nX, out int nY)
        {
            nX = 0;
            nY = 0;
            switch(this.odDirection)
            {
                case  ObjDirection.North:
                    nX = 0;
                    nY = 1;
                    break;
                case  ObjDirection.East:
                    nX = -1;
                    nY = 0;
                    break;
                case  ObjDirection.West:
                    nX = 1;
                    nY = 0;
                    break;
                case  ObjDirection.South:
                    nY = -1;
                    nX = 0;
                    break;
            }
        }
        /// <summary>
        /// Takes up to m_nVelocity single steps and checks the cell ahead before each one. Example:
        /// velocity 3, facing North at (2,2), with (2,4) not free: the tank stops at (2,3), and the
        /// later iterations recheck the same blocked cell and do nothing.
        /// </summary>
        public void move()
        {
            int nX, nY;
            getFWDDXY(out nX, out nY);
            for (int i = 0; i < m_nVelocity; ++i)
            {
                if (this.isForwardFree())
                {
                    // Built from the current position, so ccPosition must be updated at the end of
                    // each step or the next step would target the same cell again.
                    CellCoord newPos = new CellCoord(this.ccPosition.nX + nX, this.ccPosition.nY + nY);
                    m_gmMap.MapCells[this.ccPosition].delObject();
                    m_gmMap.MapCells[newPos].setObject(this);
                    m_gmMap.MapCells[newPos].cmMode = CellMode.Occupied;
                    this.ccPosition = newPos;
                }
            }
        }
        /// <summary>
        /// Rotates North→West→South→East→North. turnRight runs the reverse cycle, so one left turn
        /// and one right turn restore the facing.
        /// </summary>
        public void turnLeft()
        {
            switch(this.odDirection)
            {
                case ObjDirection.North:
                    this.odDirection = ObjDirection.West;
                    break;
                case ObjDirection.East:
                    this.odDirection = ObjDirection.North;
                    break;
                case ObjDirection.West:
                    this.odDirection = ObjDirection.South;
                    break;
                case ObjDirection.South:
                    this.odDirection = ObjDirection.East;
                    break;
            }
        }
        public void turnRight()
        {
            switch (this.odDirection)
            {
                case ObjDirection.North:
                    this.odDirection = ObjDirection.East;
                    break;
                case ObjDirection.East:
                    this.odDirection = ObjDirection.South;
                    break;
                case ObjDirection.West:
                    this.odDirection = ObjDirection.North;
                    break;
                case ObjDirection.South:
                    this.odDirection = ObjDirection.West;
                    break;
            }
        }
        /// <summary>
        /// Scans distances 1 to m_nAttackDist-1 ahead. Example: with attack distance 4 it checks 1,
        /// 2 and 3. The first Occupied cell returns true, and the first coordinate missing from the
        /// map ends the scan with false. A destroyed tank's cell is Blocked, so a wreck is not seen
        /// as a target.
        /// </summary>
        public bool enemyVisible()
        {
            int nDX, nDY;
            getFWDDXY(out nDX, out nDY);
            for (int i = 1; i < m_nAttackDist; ++i)
            {
                CellCoord cCheck = new CellCoord(this.ccPosition.nX + i * nDX, this.ccPosition.nY + i * nDY);
                if (m_gmMap.MapCells.ContainsKey(cCheck))
                {
                    if (m_gmMap.MapCells[cCheck].cmMode == CellMode.Occupied)
                        return true;
                }
                else
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Repeats the enemyVisible scan without the ContainsKey check. attack calls it only after
        /// enemyVisible returned true, so this scan meets the same Occupied cell before any missing
        /// key. If no cell is found, the tank's own position comes back.
        /// </summary>
        public CellCoord getEnemyPos()
        {
            int nDX, nDY;
            getFWDDXY(out nDX, out nDY);
            for (int i = 1; i < m_nAttackDist; ++i)
            {
                CellCoord cCheck = new CellCoord(this.ccPosition.nX + i * nDX, this.ccPosition.nY + i * nDY);
                if (m_gmMap.MapCells[cCheck].cmMode == CellMode.Occupied)
                    return new CellCoord(this.ccPosition.nX + i * nDX, this.ccPosition.nY + i * nDY);
            }
            return this.ccPosition;
        }
        public void attack()
        {
            if (!this.enemyVisible()) return;
            // The occupant is cast to OnGameTank. A true result means the hit was fatal, and the
            // kill is credited to this tank.
            if((m_gmMap.MapCells[this.getEnemyPos()].m_Object as OnGameTank).attacked(this.nAttack))
            {
                ++m_nDestroyed;
            }
            // Tells wndBattle's tick handler to refresh the stat labels after this repaint.
            m_gmMap.bNeedRefresh = true;
        }
        public bool attacked(int nHarm)
        {
            // The ONDAMAGE routine is set on every hit, fatal or not.
            this.m_sScript.setRoutine("ONDAMAGE");
            double dHarm = nHarm;
            // Defence is a percentage reduction, and the damage is floored. Example: harm 30 with
            // defence 25 gives 22.5, so 22 is taken. At health 20 that leaves -2 and destroys the
            // tank; health reaching exactly 0 also counts as destroyed.
            dHarm *= (1 - this.nDefence / 100.0);
            int nNewHealth = m_nHealth - (int)System.Math.Floor(dHarm);
            if (nNewHealth > 0)
            {
                m_nHealth = nNewHealth;
                m_gmMap.MapCells[this.ccPosition].m_Object.setEffect(Consts.strResWorldPath + "blast.png");
                return false;
            }
            else
            {
                m_nHealth = nNewHealth;
                m_bIsAlive = false;
                // A Blocked cell is not Free, so other tanks cannot move onto the wreck. It is not
                // Occupied either, so enemy scans skip it.
                m_gmMap.MapCells[this.ccPosition].cmMode = CellMode.Blocked;
                m_gmMap.MapCells[this.ccPosition].m_Object.setImage(Consts.strResWorldPath + "broken.png");
                return true;
            }
        }
        /// <summary>
        /// The offset matches the forward step of the direction turnLeft would give. Example:
        /// facing North, the probe is (1,0), which is West's forward step. Cells off the map count
        /// as not free.
        /// </summary>
        public bool isLeftFree()
        {
            int dx = 0;
            int dy = 0;
            switch(this.odDirection)
            {
                case  ObjDirection.North:
                    dx = 1;
                    dy = 0;
                    break;
                case  ObjDirection.East:
                    dy = 1;
                    dx = 0;
                    break;
                case  ObjDirection.West:
                    dy = -1;
                    dx = 0;
                    break;
                case  ObjDirection.South:
                    dx = -1;
                    dy = 0;
                    break;
            }
            CellCoord cCheck = new CellCoord(m_ccPosition.nX + dx, m_ccPosition.nY + dy);
            if (m_gmMap.MapCells.ContainsKey(cCheck))
                return m_gmMap.MapCells[cCheck].cmMode == CellMode.Free;
            return false;
        }
        public bool isForwardFree()
        {
            int dx = 0;
            int dy = 0;
            switch (this.odDirection)
            {
                case ObjDirection.North:
                    dx = 0;
                    dy = 1;
                    break;
                case ObjDirection.East:
                    dy = 0;
                    dx = -1;
                    break;
                case ObjDirection.West:
                    dy = 0;
                    dx = 1;
                    break;
                case ObjDirection.South:
                    dx = 0;
                    dy = -1;
                    break;
            }
            // Only a cell that exists and is in Free mode is passable. Occupied, Blocked or spawn
            // modes all stop movement.
            CellCoord cCheck = new CellCoord(m_ccPosition.nX + dx, m_ccPosition.nY + dy);
            if (m_gmMap.MapCells.ContainsKey(cCheck))
                return m_gmMap.MapCells[cCheck].cmMode == CellMode.Free;
            return false;
        }
        /// <summary>
        /// The offset matches the forward step of the direction turnRight would give. Example:
        /// facing North, the probe is (-1,0), which is East's forward step.
        /// </summary>
        public bool isRightFree()
        {
            int dx = 0;
            int dy = 0;
            switch (this.odDirection)
            {
                case ObjDirection.North:
                    dx = -1;
                    dy = 0;
                    break;
                case ObjDirection.East:
                    dy = -1;
                    dx = 0;
                    break;
                case ObjDirection.West:
                    dy = 1;
                    dx = 0;
                    break;
                case ObjDirection.South:
                    dx = 1;
                    dy = 0;
                    break;
            }
            CellCoord cCheck = new CellCoord(m_ccPosition.nX + dx, m_ccPosition.nY + dy);
            if (m_gmMap.MapCells.ContainsKey(cCheck))
                return m_gmMap.MapCells[cCheck].cmMode == CellMode.Free;
            return false;
        }
        public void Next()
        {
            // A destroyed tank's script is no longer advanced, so within a tick a tank killed
            // earlier in the order does not act.
            if(m_bIsAlive)m_sScript.Next();
        }
        public string getScriptName()
        {
            // Only the file name, without its directory, is returned. wndBattle uses it as the key
            // when it records wins and defeats.
            FileInfo f = new FileInfo(m_sScript.strFileName);
            return f.Name;
        }
    }
}
