/*
 * Base class that gives each MonoBehaviour subclass T one cached static instance. The first read
 * of instance searches the scene with FindObjectOfType and stores the result. internalInstance and
 * debugInstance return the cache without searching, and OnDestroy clears it, so a subclass that
 * overrides OnDestroy must call the base to keep that reset.
 */
using UnityEngine;


namespace CustomTools {
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

        protected static T _instance;

        protected MonoSingleton() {
               
        }

        public static T instance {
            get {
                if (_instance == null) {
                    _instance = GameObject.FindObjectOfType<T>();
                }

                return _instance;
            }
        }
        public static T internalInstance {
            get {
                return _instance;
            }
        }

        public static object debugInstance {
            get {
                return _instance;
            }
        }

        protected virtual void OnDestroy() {
            _instance = null;
        }
        
    }
}
