/*
 * Lazily creates one instance of T by invoking its non-public parameterless constructor through
 * reflection. Double-checked locking makes concurrent first calls build the instance only once.
 */
using System;
using System.Reflection;

public static class Singleton<T> where T : class
{
    private static volatile T _instance;

    private static object _lock = new object();

    public static T GetInstance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        ConstructorInfo ctor = null;

                        try
                        {
                            ctor = typeof(T).GetConstructor(
                                BindingFlags.NonPublic | BindingFlags.Instance,
                                null, new Type[0], null);
                        }
                        catch (Exception)
                        {
                            return null;
                        }

                        // Returns null without caching when T has no non-public parameterless
                        // constructor or has only an internal one, so the next call tries again.
                        if (ctor == null || ctor.IsAssembly)
                        {
                            return null;
                        }

                        _instance = (T)ctor.Invoke(null);
                    }
                }
            }

            return _instance;

        }
    }
}
