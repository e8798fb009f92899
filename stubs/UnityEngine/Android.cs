// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): there is no Android runtime here, so every use throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        internal static Exception NoRuntime(string what)
        {
            return new AndroidJavaException(what + ": there is no Android runtime here");
        }

        /// <summary>
        /// Unity's AndroidJavaObject also has a public constructor taking a Java class name and
        /// arguments; here one can only come through AndroidJavaClass.
        /// </summary>
        protected AndroidJavaObject()
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw NoRuntime("AndroidJavaObject.Call " + methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            throw NoRuntime("AndroidJavaObject.CallStatic " + methodName);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            throw NoRuntime("AndroidJavaObject.Get " + fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw NoRuntime("AndroidJavaObject.GetStatic " + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NoRuntime("AndroidJavaClass " + className);
        }
    }
}
