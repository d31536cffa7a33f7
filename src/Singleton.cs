using System;

/// <summary>
/// A plain class with one instance, made on first use. Its users keep their constructors private,
/// so the instance is made through reflection.
/// </summary>
public class Singleton<T> where T : class
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return instance;
        }
    }
}
