using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// The one component of type T, made on its own GameObject on first use of Instance.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        #region Fields

        private static T m_Instance;

        #endregion

        #region Properties

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so a new one takes its place.
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    m_Instance.Init();
                }
                return m_Instance;
            }
        }

        #endregion

        protected virtual void Init()
        {
        }

        #region MonoBehaviour Functions

        protected virtual void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }

        #endregion
    }
}
