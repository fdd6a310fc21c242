/*
 * Groups the front door units of one entrance. Removing a callable container clears the buttons
 * bound to it on every unit, and reports true whenever any unit exists.
 */
namespace DigitalIntercomLib
{
    public class FrontDoor : DigitalIntercomLib.Units.UnitsContainer<DigitalIntercomLib.Units.FrontDoorUnit>
    {
        public FrontDoor()
        {
        }
      public override bool RemoveObject(object obj)
        {
            if (obj is Units.FrontDoorUnit)
                return base.RemoveObject(obj);
            bool ret = false;
            if (obj is ICallableUnitsContainer)
            {
                for (int i = 0; i < Count; i++)
                {
                    ret = true;
                    this[i].unassignButton((ICallableUnitsContainer)obj);
                }
            }
            return ret;
        }

    }
}
