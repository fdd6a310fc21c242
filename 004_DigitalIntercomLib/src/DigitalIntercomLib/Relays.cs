using DigitalIntercomLib.Units;

namespace DigitalIntercomLib
{
    /**
     * <summary>
     * Container for storing RelayUnits.
     * </summary>
     */
    public class Relays : UnitsContainer<RelayUnit>
    {
        /// <summary>
        /// Fixes the unit type to RelayUnit so relay configuration gets a concrete container type.
        /// </summary>
        public Relays() { }
    }
}
