/*
 * Lazily creates one shared instance of T on first access to Instance; the lock makes concurrent
 * first accesses build only one object.
 */
using UnityEngine;

public class SingletonNoMono<T> where T : new()
{
    static T mInstance = default(T);
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
            }
            return mInstance;
        }
    }

    static object _lock = new object();
}
