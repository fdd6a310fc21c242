/*
 * Counts and indexes units by Type, removes units, adds front-door units and exposes UniqueID.
 */
using DigitalIntercomLib.Units;

public interface ICallableUnitsContainer
{
    int UnitCount(System.Type t);
    object UnitAtIndex(System.Type t, int i);
    bool RemoveUnit(DigitalIntercomUnit unit);
    int UniqueID { get;}
    void AddFrontDoorUnit(FrontDoorUnit fdu);
}
