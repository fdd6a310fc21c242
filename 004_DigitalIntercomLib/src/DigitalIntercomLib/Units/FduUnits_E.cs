/*
 * Single-bit values: push buttons 0 to 7 use bits 0 to 7, internal buttons are 256, the address
 * book is 512, and None is 0.
 */
namespace DigitalIntercomLib.Units
{
    public enum FduUnits_E
    {
        AddressBook = 1 << 9,
        InternalButtons = 1 << 8,
        None = 0,
        PushButton0 = 1 << 0,
        PushButton1 = 1 << 1,
        PushButton2 = 1 << 2,
        PushButton3 = 1 << 3,
        PushButton4 = 1 << 4,
        PushButton5 = 1 << 5,
        PushButton6 = 1 << 6,
        PushButton7 = 1 << 7
    }
}
