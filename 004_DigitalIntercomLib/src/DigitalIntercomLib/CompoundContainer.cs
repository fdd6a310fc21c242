/*
 * Generic container that finds or removes an object anywhere beneath it by handing the request to
 * each child in order, stopping at the first child that succeeds.
 */
using Pelledor.CSharpCommon;
namespace DigitalIntercomLib
{
    public class CompoundContainer<T, R> : ContainerBaseWithRoot<T, R>
        where T : class, ILabel, IXmlNodeInitializer, IObjectsIndex, new()
    {
        public override object GetObjectByName(string name)
        {
            if (name == Label)
                return this;
            foreach (T t in this)
            {
                object res = t.GetObjectByName(name);
                if (res != null)
                    return res;
            }
            return null;
        }

        public override bool RemoveObject(object obj)
        {
            // Only an exact runtime type match is removed directly; a subclass of T falls through
            // to the recursive search.
            if (typeof(T) == obj.GetType())
                if (Remove((T)obj))
                    return true;
            foreach (T t in this)
                if (t.RemoveObject(obj))
                    return true;
            return false;
        }
    }
}
