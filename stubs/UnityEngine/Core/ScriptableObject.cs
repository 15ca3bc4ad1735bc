// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data object outside the scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Cloner.CreateInstance(type);
            so.name = "";
            return Register(so);
        }

        internal static ScriptableObject Register(ScriptableObject so)
        {
            EngineLoop._scriptables.Add(so);
            EngineLoop.SendAwakeAndEnable(so);
            return so;
        }
    }
}
