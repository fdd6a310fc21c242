/*
 * Board roles numbered from PRIMARY_FDU = 0 to UNKNOWN_PLACE = 6.
 */
namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public enum BoardType_E
    {
        PRIMARY_FDU = 0,
        SECONDARY_FDU,
        INTERNAL_AU,
        EXTERNAL_AU,
        GUARD_UNIT,
        LOCAL_SWITCH_BUTTON,
        UNKNOWN_PLACE
    }


}
