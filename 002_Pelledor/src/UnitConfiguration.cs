/*
 * Base for unit settings that subclasses must make comparable; by default, export returns a new
 * empty dictionary and import ignores its input.
 */
using System;
using System.Collections.Generic;

namespace Pelledor
{
    public abstract class UnitConfiguration : IComparable<UnitConfiguration>
    {
        public abstract int CompareTo(UnitConfiguration other);

        public virtual Dictionary<string, string> toDictionary()
        {
            return new Dictionary<string, string>();
        }

        public virtual void loadFromDictionary(Dictionary<string, string> dictionary)
        {
        }
    }
}
