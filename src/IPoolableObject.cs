using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Objects managed by the pool must inherit from this interface.
    /// </summary>
    public interface IPoolableObject
    {
        /// <summary>
        /// Use this instead of Destroy or SetActive(false).
        /// </summary>
        void OnEnterPool();
        /// <summary>
        /// Called when an instance is taken from the pool; reset state here, because Awake/Start
        /// only run once per instance.
        /// </summary>
        void OnExitPool(); // Use this instead of Awake/Start.
    }
}
