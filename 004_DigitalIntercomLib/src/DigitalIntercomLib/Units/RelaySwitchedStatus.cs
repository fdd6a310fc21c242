namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Declaret a local delegate used for relay switches public events
    /// </summary>
    public delegate void RelaySwitchedStatusEvent(RelayUnit unit, byte[] switches);
}
