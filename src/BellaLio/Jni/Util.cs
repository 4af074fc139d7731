using UnityEngine;

namespace BellaLio.Jni
{
    internal class Util
    {
        public static T StaticCall<T>(string methodName, string args, T defaultValue, string androidJavaClass)
        {
            if (Application.platform != RuntimePlatform.Android) 
                return defaultValue;

            try
            {
                using (AndroidJavaClass testClass = new AndroidJavaClass(androidJavaClass))
                {
                    if (testClass != null)
                    {
                        T val = testClass.CallStatic<T>(methodName, args);
                        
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
