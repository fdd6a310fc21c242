/*
 * Holds units of type T under a Compound root, resolving a name to the container itself or one of
 * its units, and removing only objects whose runtime type is T or derives from it.
 */
using System.Collections.Generic;
using Pelledor.CSharpCommon;


namespace DigitalIntercomLib.Units
{
    /**
     * <summary>
     * Container for storing DigitalIntercomUnit.
     * </summary>
     * <param>
     * <typeparam name="T"> the type of the unit </typeparam>
     * </param>
     */
    public class UnitsContainer<T> : ContainerBaseWithRoot<T, Compound>, ILabel
        where T : DigitalIntercomUnit, IXmlNodeInitializer, new()
    {

        public UnitsContainer()
        { }

        public override object GetObjectByName(string name)
        {
            // The container's own label is checked first, so a unit with the same label is never
            // returned.
            if (name == Label)
                return this;

            foreach (DigitalIntercomUnit unit in this)
            {
                if (unit.Label == name) return unit;
            }
            return null;
        }

        public override bool RemoveObject(object obj)
        {
            // Any other type returns false and leaves the list unchanged.
            if ((typeof(T) == obj.GetType()) || (obj.GetType().IsSubclassOf(typeof(T))))
                return base.Remove((T)obj);
            else
                return false;
        }
    }
}
