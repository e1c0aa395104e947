using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// Keeps the first instance of T; any later one destroys its own GameObject.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                InitOnAwake();
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Runs once on the kept instance, after its own set-up.
        /// </summary>
        protected virtual void InitOnAwake()
        {
        }
    }
}
