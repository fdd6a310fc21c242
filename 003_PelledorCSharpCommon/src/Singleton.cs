using System;
using System.Reflection;

/// <summary>
/// Singleton factory, with a built in type checking.
/// </summary>
/// <typeparam name="T">An abstraction of a singleton type</typeparam>
public class Singleton<T> where T : class
{
    /// <summary>
    /// Gets the single instance.
    /// </summary>
    public static T Instance
    {
        // The instance is created once in the static constructor, so this lock only guards a read
        // of a field that never changes afterwards.
        get
        {
            lock (singleton_lock)
            {
                return instance;
            }
        }
    }

    /// <summary>
    /// This protected constructor prevents a line like 'new T()' 
    /// which cause the app to fail with MissingMethodException.
    /// Make sure that you have a private or protected constructor.
    /// </summary>
    protected Singleton() { }

    /// <summary>
    /// This static constructor initializes the singleton.
    /// </summary>
    static Singleton()
    {
        singleton_lock = new Object();
        try
        {
            // Looks only for a parameterless non-public constructor; a type with only a public one
            // fails here.
            ConstructorInfo constructor_info = typeof(T).GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic, Type.DefaultBinder,
                Type.EmptyTypes, null); // This as a code contract

            if (constructor_info == null)
            {
                throw new Exception(
                    string.Format("A private or protected constractor is missing for '{0}'.", typeof(T).Name));
            }

            // We avoid using the Activator class because of the Reflection permissions zone set restrictions.
            instance = (T)constructor_info.Invoke(null);
        }
        catch (Exception exc)
        {
            // Reflection wraps a throwing constructor in TargetInvocationException, so the inner
            // exception is rethrown to surface the real cause.
            if (exc.InnerException != null) throw exc.InnerException;
            throw new Exception(exc.Message);
        }
    }

    /// <summary>
    /// The single instance that will be initialized.
    /// </summary>
    private static T instance;

    /// <summary>
    /// Lock for thread synsynchronization
    /// </summary>
    private static readonly object singleton_lock;
}
