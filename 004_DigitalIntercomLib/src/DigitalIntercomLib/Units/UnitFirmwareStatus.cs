namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Gets triggered everytime a Unit is being upgraded
    /// </summary>
    public delegate void UnitFirmwareUpdateStatus(DigitalIntercomUnit unit, string message);
}
