/*
 * Lazily creates one shared T on first read of Instance and returns that same object on every
 * later read.
 */
using System;

namespace DraroVia;

internal class CTESGenericSingleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null) _instance = Activator.CreateInstance<T>();
            return _instance;
        }
    }
}
