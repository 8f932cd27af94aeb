/*
 * Keeps a fixed set of prefab instances in a parked list and a handed-out list, filled through
 * PoolSkeleton's Store and UnStore hooks. The set holds only the StartQuantity instances made
 * while loading. SelectInstance never creates more, so when every instance is out it returns null.
 * GetInstance then passes that null back to the caller without activating anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [AddComponentMenu("")]
    public sealed class CappedPool : PoolSkeleton
    {
        #region Fields

        private List<GameObject> m_AvailableInstances = null;
        private List<GameObject> m_UsedInstances = null;

        #endregion

        #region Properties

        private CappedPoolOption PoolOption { get { return base.PoolOption as CappedPoolOption; } }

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

        protected override void Store(GameObject aInstance)
        {
            m_AvailableInstances.Add(aInstance);
            if (m_UsedInstances.Contains(aInstance))
            {
                m_UsedInstances.Remove(aInstance);
            }
        }

        /// <summary>
        /// Example: with StartQuantity 2 and both instances taken, Count is 0, lInstance stays
        /// null, and the request gets nothing.
        /// </summary>
        protected override GameObject SelectInstance()
        {
            GameObject lInstance = null;

            if (m_AvailableInstances.Count > 0)
            {
                // Last parked, first handed out.
                lInstance = m_AvailableInstances[m_AvailableInstances.Count - 1];
            }

            return lInstance;
        }

        protected override bool IsAvailable(GameObject aInstance)
        {
            return m_AvailableInstances.Contains(aInstance);
        }

        /// <summary>
        /// Handed-out instances are destroyed as well, even while callers still hold them.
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
        /// Options of any other pool class fail the cast, so they never match.
        /// </summary>
        public override bool HasSameOption(IPoolOption aPoolOption)
        {
            CappedPoolOption lOtherPoolOption = aPoolOption as CappedPoolOption;

            return lOtherPoolOption != null && PoolOption.Equals(lOtherPoolOption) && base.HasSameOption(aPoolOption);
        }
    }
}
