/*
 * Two lazy singleton bases for Unity components. Instance first looks for an existing T in the
 * loaded scenes and, if there is none, creates a new GameObject that holds T. Singleton also keeps
 * an object it created alive across scene loads and destroys a duplicate in Awake. SingletonGame
 * does neither, so an object it creates belongs to the current scene.
 */
using UnityEngine;

namespace Torronor
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // With more than one T in the scene, one of the found objects is returned and
                    // nothing is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = EncryptManager.decode("SxwEQA0ZCAQGAE4=") + typeof(T).ToString();

                        // Only objects created here survive scene loads; an instance placed in the
                        // scene is not marked.
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }

        public virtual void Awake()
        {
            // Destroys only the object at index 1 of the results; which copy that is follows the
            // order FindObjectsOfType returns, not which copy is running Awake.
            T[] managers = FindObjectsOfType<T>();
            if (managers.Length > 1)
                Destroy(managers[1].gameObject);
        }
    }

    public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                // Unity's null check treats a destroyed object as null, so after its scene unloads
                // the cached instance is looked up or created again.
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = EncryptManager.decode("SxwEQA0ZCAQGAE4=") + typeof(T).ToString();
                    }
                }
                return _instance;
            }
        }
    }
}
