// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass): there is
// no Java on this platform, so nothing happens; a call answers an empty string for a string, an inert
// object for a Java object (so the game's call chains go on), else the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Nothing<ReturnType>();
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Nothing<ReturnType>();
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Nothing<FieldType>();
        }

        public void Dispose() { }

        static T Nothing<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(null);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
