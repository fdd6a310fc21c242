/*
 * Callback that carries a relay unit and a boolean door status.
 */
namespace DigitalIntercomLib.Units
{
    public delegate void RelayDoorLockStatusEvent(RelayUnit unit, bool doorStatus);
}
