using System.Collections.Generic;

namespace Pelledor
{
    /// <summary>
    /// The settings of a unit connection, such as an address or a port, by name.
    /// </summary>
    public class UnitConnectionProperties : Dictionary<string, object>
    {
    }
}
