/*
 * Scene component that builds a private pool group from inspector-configured PoolInfo entries and
 * exposes it to other scripts. In Start it makes a name unique with a fresh GUID, has PoolManager
 * create a group under that name, adds one pool per entry, then loads the group and raises
 * OnPoolGroupLoadedEvent when loading completes. Every instance request or release is forwarded to
 * that group. The group only exists between Start and OnDestroy, which clears it and unregisters
 * it from the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BelmeZa
{
    public class PoolGroupBehavior : MonoBehaviour
    {
        public string m_PoolGroupName = string.Empty;

        [Serializable]
        public struct PoolInfo
        {
            /// <summary>
            /// Stores a key into EPoolType.m_EPoolTypes; the attribute gives it a dropdown in the
            /// inspector.
            /// </summary>
            [PoolType]
            public string PoolType;
            public RData Prefab;
            public int StartQuantity;

            public PoolInfo(RData aPrefab, int aStartQuantity = 10, EPoolType aPoolType = null)
            {
                this.Prefab = aPrefab;
                this.StartQuantity = aStartQuantity;
                // A struct constructor cannot use an instance member until every field is
                // assigned, so PoolType is set first; the ActualPoolType setter then overwrites it
                // if a matching entry exists.
                this.PoolType = "";
                this.ActualPoolType = aPoolType ?? EPoolType.DefaultPool;
            }

            public PoolInfo(RData aPrefab, int aStartQuantity = 10, string aPoolType = null)
            {
                this.Prefab = aPrefab;
                this.StartQuantity = aStartQuantity;
                this.PoolType = aPoolType;
            }

            public EPoolType ActualPoolType
            {
                get
                {
                    // A null key or one missing from the registry falls back to DefaultPool; for
                    // example a PoolType of "Foo" that was never registered yields
                    // EPoolType.DefaultPool.
                    return this.PoolType != null && EPoolType.m_EPoolTypes.ContainsKey(this.PoolType)? EPoolType.m_EPoolTypes[this.PoolType] : EPoolType.DefaultPool;
                }
                set
                {
                    // Reverse lookup by value; if no entry matches, PoolType keeps its previous
                    // value.
                    foreach (KeyValuePair<string, EPoolType> entry in EPoolType.m_EPoolTypes)
                    {
                        if (value == entry.Value)
                        {
                            this.PoolType = entry.Key;
                            break;
                        }
                    }
                }
            }
        }

        private PoolGroup m_PoolGroup;
        private string m_PoolGroupUniqueName; // If we want to avoid collisions between pools, we need to have an unique name (When switching from a scene to another, for example). 

        public List<PoolInfo> m_PoolInfos;

        public bool IsLoaded
        {
            get
            {
                if (m_PoolGroup == null)
                    return false;
                return m_PoolGroup.IsLoaded;
            }
        }

        private Action<PoolGroupBehavior> m_OnPoolGroupLoaded;
        /// <summary>
        /// Explicit accessors over the private delegate, so only this class can invoke it.
        /// </summary>
        public event Action<PoolGroupBehavior> OnPoolGroupLoadedEvent
        {
            add
            {
                this.m_OnPoolGroupLoaded += value;
            }

            remove
            {
                this.m_OnPoolGroupLoaded -= value;
            }
        }

        void Start()
        {
            // For a group name "Enemies" this gives "Enemies (" followed by the GUID and ")", so
            // two components with the same group name never share a group.
            this.m_PoolGroupUniqueName = string.Format("{0} ({1})", m_PoolGroupName, Guid.NewGuid());
            // The name is new, so GetPoolGroup creates and registers the group here.
            this.m_PoolGroup = PoolManager.Instance.GetPoolGroup(this.m_PoolGroupUniqueName);

            foreach (PoolInfo poolInfo in this.m_PoolInfos)
            {
                // ActualPoolType resolves the inspector string, so an unknown PoolType still gets
                // DefaultPool's option.
                this.m_PoolGroup.AddPool(poolInfo.Prefab, poolInfo.StartQuantity, poolInfo.ActualPoolType.PoolOption);
            }
            // OnPoolGroupLoaded is the completion callback that relays the event to subscribers.
            this.m_PoolGroup.Load(this.OnPoolGroupLoaded);
        }

        void OnDestroy()
        {
            if (this.m_PoolGroup != null)
            {
                this.m_PoolGroup.Clear();
                // DestroyPoolGroup looks the group up by its Name, so that name must still be
                // registered in PoolManager or it throws ArgumentException.
                PoolManager.Instance.DestroyPoolGroup(this.m_PoolGroup);
            }
            this.m_PoolGroup = null;
        }

        void OnPoolGroupLoaded(PoolGroup aPoolGroup)
        {
            if (this.m_OnPoolGroupLoaded != null)
                this.m_OnPoolGroupLoaded(this);
        }

        public GameObject GetInstance(RData aType, Transform aParent = null)
        {
            // The shorter overloads both funnel into the full one with Vector3.zero as the scale;
            // this one also passes the origin and identity rotation.
            return this.GetInstance(aType, Vector3.zero, Quaternion.identity, Vector3.zero, aParent);
        }

        public GameObject GetInstance(RData aType, Vector3 aPosition, Quaternion aRotation, Transform aParent = null)
        {
            return this.GetInstance(aType, aPosition, aRotation, Vector3.zero, aParent);
        }

        public GameObject GetInstance(RData aType, Vector3 aPosition, Quaternion aRotation, Vector3 aScale, Transform aParent = null)
        {
            // m_PoolGroup is null before Start and after OnDestroy, so calls outside that window
            // throw NullReferenceException.
            return this.m_PoolGroup.GetInstance(aType, aPosition, aRotation, aScale, aParent);
        }

        public void ReleaseInstance(GameObject aInstance)
        {
            this.m_PoolGroup.ReleaseInstance(aInstance);
        }

        public void ReleaseInstance(RData aType, GameObject aInstance)
        {
            this.m_PoolGroup.ReleaseInstance(aType, aInstance);
        }

        public void Clear()
        {
            this.m_PoolGroup.Clear();
        }

        /// <summary>
        /// Adds an inspector context menu entry that logs all registered EPoolType keys,
        /// comma-separated.
        /// </summary>
        [ContextMenu("Access EPoolTypes")]
        public void AccessEPoolTypes()
        {
            UnityEngine.Debug.Log(String.Join(", ", EPoolType.m_EPoolTypes.Keys.ToArray()));
        }
    }
}
