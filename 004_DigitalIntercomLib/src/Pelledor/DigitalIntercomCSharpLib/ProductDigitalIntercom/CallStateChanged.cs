/*
 * Callback that receives the previous and the new DigitalIntercomState.
 */
namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public delegate void CallStateChanged(DigitalIntercomState oldState, DigitalIntercomState newState);
}
