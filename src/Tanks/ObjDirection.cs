/*
 * Lists the four directions an object can face.
 */
namespace Tanks
{
    public enum ObjDirection { North, East, West, South }
}
