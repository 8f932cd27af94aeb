/*
 * Contract for a pool that is set up with a prefab, a start quantity and an option, loaded through
 * a coroutine, then hands out and takes back GameObject instances.
 */
using UnityEngine;

namespace BelmeZa
{
    public interface IPool
    {
        bool IsLoaded { get; }

        void Init(RData aPrefabRData, int aStartQuantity, IPoolOption aPoolOption);

        /// <summary>
        /// Returns a Coroutine, so callers can wait on it; IsLoaded reports when loading has
        /// finished.
        /// </summary>
        Coroutine Load();

        GameObject GetInstance(Transform aParent = null);

        GameObject GetInstance(Vector3 aPosition, Quaternion aRotation, Transform aParent = null);

        GameObject GetInstance(Vector3 aPosition, Quaternion aRotation, Vector3 aScale, Transform aParent = null);

        void ReleaseInstance(GameObject aInstance);

        bool IsOwner(GameObject aInstance);

        void Clear();

        bool HasSameOption(IPoolOption aPoolOption);
    }
}
