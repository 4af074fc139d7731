/*
 * Calls a static Java method on Android through a generic helper that does not let errors escape.
 * When not running on Android, or when any exception is thrown, it returns the caller's default
 * value, so callers can use it on every platform without guarding.
 */
using UnityEngine;

namespace BellaLio.Jni
{
    internal class Util
    {
        /// <summary>
        /// Passes args as the Java method's single string argument. T must be a type CallStatic can
        /// map from the Java return value; otherwise the call throws and the default comes back.
        /// </summary>
        public static T StaticCall<T>(string methodName, string args, T defaultValue, string androidJavaClass)
        {
            if (Application.platform != RuntimePlatform.Android) 
                return defaultValue;

            try
            {
                // The using block disposes the Java class reference on every exit, including the
                // early return.
                using (AndroidJavaClass javaClass = new AndroidJavaClass(androidJavaClass))
                {
                    if (javaClass != null)
                    {
                        T val = javaClass.CallStatic<T>(methodName, args);
                        
                        Debug.Log("--------------------------------------------------------------------");
                        Debug.Log(val + ": Wear Message");
                        Debug.Log("--------------------------------------------------------------------");
                        
                        return val;
                    }
                }
            }
            catch (System.Exception)
            {
                return defaultValue;
            }

            return defaultValue;
        }
    }
}
