/*
 * Busy states numbered from IDLE = 0 up to DOOR = 4.
 */
namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public enum ApartmentBusyStatus_E
    {
        IDLE = 0,
        BUSY_FDU,
        BUSY_EXTAU,
        BUSY_INTAU,
        DOOR
    }
}
