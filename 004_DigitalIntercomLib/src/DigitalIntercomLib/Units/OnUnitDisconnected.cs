namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Gets triggered everytime a communication with a digital Intercom unit
    /// has been lost
    /// </summary>
    public delegate void OnUnitDisconnected(string ip);
}
