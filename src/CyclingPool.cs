/*
 * Keeps a fixed set of prefab instances, and when none is parked it takes back the one that has
 * been handed out longest. UnStore appends to m_UsedInstances, so index 0 is always the oldest
 * instance still out. Store and UnStore each check both lists before moving an instance, so
 * repeated calls leave each instance in a single list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [AddComponentMenu("")]
    public sealed class CyclingPool : PoolSkeleton
    {
        #region Fields
        
        private List<GameObject> m_AvailableInstances = null;
        private List<GameObject> m_UsedInstances = null;

        #endregion

        #region Properties

        private CyclingPoolOption PoolOption { get { return base.PoolOption as CyclingPoolOption; } }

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

        protected override void UnStore(GameObject aInstance)
        {
            // Moves only an instance that is parked and not already listed as in use; any other
            // call changes nothing.
            if (m_AvailableInstances.Contains(aInstance) && !m_UsedInstances.Contains(aInstance))
            {
                m_AvailableInstances.Remove(aInstance);
                m_UsedInstances.Add(aInstance);
            }
        }

        protected override void Store(GameObject aInstance)
        {
            // An instance that is already parked is ignored, so it cannot be listed twice.
            if (!m_AvailableInstances.Contains(aInstance))
            {
                if (m_UsedInstances.Contains(aInstance))
                {
                    m_UsedInstances.Remove(aInstance);
                }
                m_AvailableInstances.Add(aInstance);
            }
        }

        /// <summary>
        /// Example: with StartQuantity 3 and A, B, C taken, used is [A, B, C]. A fourth request
        /// runs enter-pool events on A and deactivates it, which parks it. GetInstance then
        /// activates it, and UnStore leaves used as [B, C, A].
        /// </summary>
        protected override GameObject SelectInstance()
        {
            if (m_AvailableInstances.Count > 0)
            {
                return m_AvailableInstances[m_AvailableInstances.Count - 1];
            }
            else
            {
                // With both lists empty, as before loading or with StartQuantity 0, null is
                // returned and GetInstance activates nothing.
                GameObject oldestInstance = m_UsedInstances.Count > 0 ? m_UsedInstances[0] : null;
                if (oldestInstance != null)
                {
                    // The current holder's components get OnEnterPool before the object is
                    // reclaimed, the same steps as a normal release.
                    CallOnEnterPoolEvents(oldestInstance);
                    DeactivatePoolableObject(oldestInstance);
                }
                return oldestInstance;
            }
        }

        protected override bool IsAvailable(GameObject aInstance)
        {
            return m_AvailableInstances.Contains(aInstance);
        }

        public override bool IsOwner(GameObject aInstance)
        {
            return m_UsedInstances.Contains(aInstance) || m_AvailableInstances.Contains(aInstance);
        }

        /// <summary>
        /// Destroys every instance, including ones still handed out.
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
        /// The cast fails for other pool classes' options, so those never match.
        /// </summary>
        public override bool HasSameOption(IPoolOption aPoolOption)
        {
            CyclingPoolOption lOtherPoolOption = aPoolOption as CyclingPoolOption;
            return lOtherPoolOption != null && PoolOption.Equals(lOtherPoolOption) && base.HasSameOption(aPoolOption);
        }
    }
}
