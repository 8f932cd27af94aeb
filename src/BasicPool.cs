/*
 * Keeps a growing pool of prefab instances in two lists, one of parked instances and one of
 * handed-out instances, behind PoolSkeleton's storage hooks. PoolSkeleton moves an instance into
 * the parked list through Store when it deactivates it, and into the handed-out list through
 * UnStore when it activates it. When nothing is parked, SelectInstance makes a new instance from
 * the prefab. Once the prefab is loaded, a request is never refused, and the pool keeps every
 * instance it has made.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [AddComponentMenu("")]
    public sealed class BasicPool : PoolSkeleton
    {
        #region Fields

        /// <summary>
        /// Parked instances; the last entry is handed out first.
        /// </summary>
        private List<GameObject> m_AvailableInstances = null;
        private List<GameObject> m_UsedInstances = null;

        #endregion

        #region Properties

        private BasicPoolOption PoolOption { get { return base.PoolOption as BasicPoolOption; } }

        #endregion

        protected override void CreatePoolStorageContainers()
        {
            m_AvailableInstances = new List<GameObject>(StartQuantity);
            m_UsedInstances = new List<GameObject>(StartQuantity);
        }

        protected override void FinalizePoolStorageContainers()
        {
            m_AvailableInstances = null;
            m_UsedInstances = null;
        }

        /// <summary>
        /// Linear search over both lists, so the cost grows with pool size; ReleaseInstance relies
        /// on this to reject objects from elsewhere.
        /// </summary>
        public override bool IsOwner(GameObject aInstance)
        {
            return m_UsedInstances.Contains(aInstance) || m_AvailableInstances.Contains(aInstance);
        }

        protected override void UnStore(GameObject aInstance)
        {
            m_UsedInstances.Add(aInstance);
            if (m_AvailableInstances.Contains(aInstance))
            {
                m_AvailableInstances.Remove(aInstance);
            }
        }

        /// <summary>
        /// The Add is unguarded, so only ReleaseInstance's IsAvailable check keeps a parked
        /// instance from being listed twice.
        /// </summary>
        protected override void Store(GameObject aInstance)
        {
            m_AvailableInstances.Add(aInstance);
            if (m_UsedInstances.Contains(aInstance))
            {
                m_UsedInstances.Remove(aInstance);
            }
        }

        protected override GameObject SelectInstance()
        {
            // We do not have a "free" instance, we need to instantiate a new
            // one from the prefab.
            if (m_AvailableInstances.Count == 0)
            {
                GameObject lInstance = Instantiate(Prefab) as GameObject; 
                // Deactivation ends in Store, which appends the new instance to
                // m_AvailableInstances, so the index below returns it.
                DeactivatePoolableObject(lInstance);
            }

            return m_AvailableInstances[m_AvailableInstances.Count - 1];
        }

        protected override bool IsAvailable(GameObject aInstance)
        {
            return m_AvailableInstances.Contains(aInstance);
        }

        /// <summary>
        /// Handed-out instances are destroyed too, even while callers still hold them.
        /// </summary>
        protected override void ClearStorage()
        {
            foreach (GameObject lGameObject in m_UsedInstances)
            {
                Destroy(lGameObject);
            }
            m_UsedInstances.Clear();
            foreach (GameObject lGameObject in m_AvailableInstances)
            {
                Destroy(lGameObject);
            }
            m_AvailableInstances.Clear();
        }

        /// <summary>
        /// The type check rejects options meant for another pool class before any fields are
        /// compared.
        /// </summary>
        public override bool HasSameOption(IPoolOption aPoolOption)
        {
            BasicPoolOption lOtherPoolOption = aPoolOption as BasicPoolOption;

            return lOtherPoolOption != null && PoolOption.Equals(lOtherPoolOption) && base.HasSameOption(aPoolOption);
        }
    }
}
