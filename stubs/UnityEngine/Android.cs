// Stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject, a plain device answering the calls the game makes (android_id from ANDROID_ID).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "getContentResolver")
                return (T)(object)new AndroidJavaObject("android.content.ContentResolver");
            // Any call not answered here throws NotSupportedException; Unity's AndroidJavaObject
            // would forward it to the Java object.
            throw Missing(methodName);
        }
        public void Call(string methodName, params object[] args) { throw Missing(methodName); }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw Missing(fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.provider.Settings$Secure" && methodName == "getString" && args.Length == 2 && (string)args[1] == "android_id")
            {
                string id = Environment.GetEnvironmentVariable("ANDROID_ID");
                return (T)(object)(string.IsNullOrEmpty(id) ? "0000000000000000" : id);
            }
            throw Missing(methodName);
        }

        Exception Missing(string member) { return new NotSupportedException("The device stand-in has no " + className + "." + member); }

        /// <summary>
        /// Empty here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
