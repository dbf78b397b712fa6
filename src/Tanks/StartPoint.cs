/*
 * Gives a map start point a sprite drawn from the world resource folder.
 */
using System.Windows;

namespace Tanks
{
    public class StartPoint : GameObject
    {
        public StartPoint()
        {
            m_Sprite = new Sprite();
            
            Sprite.setImage(Consts.strResWorldPath + "startpoint.png", ref m_Sprite.m_bmpImage);
        }
    }
}
