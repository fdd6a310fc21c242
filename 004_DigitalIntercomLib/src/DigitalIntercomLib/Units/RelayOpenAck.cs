/*
 * Callback that carries a relay unit and the number of a relay.
 */
namespace DigitalIntercomLib.Units
{
    public delegate void RelayOpenAckEvent(RelayUnit unit, int numRelay);
}
