/*
 * Lists the states a map cell can be in.
 */
namespace Tanks
{
    public enum CellMode {Free, Blocked, Occupied, SpawnTank, BrokenTank}
}
