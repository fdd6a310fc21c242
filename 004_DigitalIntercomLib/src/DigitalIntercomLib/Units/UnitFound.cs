namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Gets triggered every time a new unit is being discovered on the network
    /// </summary>
    public delegate void UnitFoundDelegate(DigitalIntercomUnit unit);
}
