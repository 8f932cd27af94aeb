/*
 * Owns a set of pools keyed by resource data, each one a pool component on its own child
 * GameObject, and routes instance requests to the matching pool. Init must run first, because it
 * creates the dictionary that every other member uses. Pools are added with AddPool and loaded
 * together through Load, whose coroutine loads them one after another and then calls the stored
 * callback. Clear empties the pools and RemovePool removes one. Releasing an instance can either
 * name its pool or let the group search for the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [AddComponentMenu("")]
    public class PoolGroup : MonoBehaviour
    {
        #region Fields

        private Action<PoolGroup> m_Callback;
        private string m_Name;
        /// <summary>
        /// One pool per key; keys are matched with the key type's Equals and GetHashCode.
        /// </summary>
        private Dictionary<RData, IPool> m_RDataPools;
        /// <summary>
        /// Blocks a second Load while LoadPools is still running; LoadPools resets it when it
        /// finishes.
        /// </summary>
        private bool m_LoadIsRunning;

        private readonly InternalLogWrapper m_Log = global::Debug.GetInternalLogger(global::Debug.GenerateLoggerName(typeof(PoolGroup), ""));
        #endregion

        #region Properties

        public string Name { get { return m_Name; } }
        /// <summary>
        /// True when there are no pools, so Load on an empty group calls back at once.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                foreach (KeyValuePair<RData, IPool> pool in m_RDataPools)
                    if (!pool.Value.IsLoaded)
                        return false;
                return true;
            }
        }

        #endregion

        internal void Init(string aName)
        {
            m_Name = aName;
            m_Callback = null;
            m_RDataPools = new Dictionary<RData, IPool>();
        }

        #region MonoBehaviour Functions

        /// <summary>
        /// Pools are not cleared here; their GameObjects are children of this one, so Unity
        /// destroys them with it.
        /// </summary>
        private void OnDestroy()
        {
            m_Name = null;
            m_RDataPools.Clear();
            m_RDataPools = null;
            m_Callback = null;
        }

        #endregion

        #region API functions

        /// <summary>
        /// Adding a key that already exists does nothing when the options match and throws when
        /// they differ. A null aPoolOption never matches in HasSameOption, so adding an existing
        /// key again without options throws.
        /// </summary>
        public void AddPool(RData aType, int aStartQuantity = 10, IPoolOption aPoolOption = null)
        {
            if (RData.IsNullOrEmpty(aType))
            {
                throw new ArgumentNullException("aType");
            }

            if (HasPool(aType))
            {
                if (m_RDataPools[aType].HasSameOption(aPoolOption))
                {
                    // Even if nothing will happen, the log will be displayed for a logger if the LogLevel is set high enough.
                    m_Log.Warn("The PoolGroup already contains a pool of type: " + aType + " with the same options.", this);
                    return;
                }
                else
                {
                    throw new ArgumentException("The PoolGroup already contains a pool of type: " + aType + " with different options.");
                }
            }

            IPoolOption lPoolOption = aPoolOption != null ? aPoolOption : EPoolType.DefaultPool.PoolOption;

            // Each pool sits on its own child object named after the resource, so destroying the
            // group also destroys the pool.
            GameObject lPoolMbObj = new GameObject(aType.name);
            lPoolMbObj.transform.parent = transform;

            // AddComponent needs a component type, so an implementation that is not a
            // MonoBehaviour is turned into an InvalidOperationException here.
            if (typeof(MonoBehaviour).IsAssignableFrom(lPoolOption.GetImplementationType()))
            {
                IPool lPool = lPoolMbObj.AddComponent(lPoolOption.GetImplementationType()) as IPool;
                lPool.Init(aType, aStartQuantity, lPoolOption);
                m_RDataPools.Add(aType, lPool);
            }
            else
            {
                throw new InvalidOperationException("Pool type must extends MonoBehaviour. Type: " + lPoolOption.GetImplementationType());
            }
        }

        public void RemovePool(RData aType)
        {
            if (RData.IsNullOrEmpty(aType))
            {
                throw new ArgumentNullException("aType");
            }

            if (!HasPool(aType))
            {
                throw new ArgumentException("The PoolGroup doesn't contain a pool of type: " + aType);
            }

            IPool lPool = m_RDataPools[aType];
            // The pool is unregistered first; Clear then destroys its instances and drops its
            // prefab, and finally its object is destroyed.
            m_RDataPools.Remove(aType);
            lPool.Clear();
            Destroy(((Component)lPool).gameObject);
        }

        public bool HasPool(RData aType)
        {
            return m_RDataPools.ContainsKey(aType);
        }

        public Coroutine Load(Action<PoolGroup> aCallback = null)
        {
            if (m_LoadIsRunning)
                throw new Exception("Load() is already running. You do not call Load() while it is running.");

            // If everything is already loaded, the callback runs synchronously and null is
            // returned instead of a coroutine.
            if (IsLoaded)
            {
                if (aCallback != null)
                    aCallback(this);
                return null;
            }
            else
            {
                m_Callback = aCallback;
                m_LoadIsRunning = true;
                // The coroutine is started by method name, so renaming LoadPools breaks this call
                // only at run time.
                return StartCoroutine("LoadPools");
            }
        }

        private System.Collections.IEnumerator LoadPools()
        {
            foreach (KeyValuePair<RData, IPool> pool in m_RDataPools)
            {
                // Waits for each pool's load coroutine before starting the next, so pools load one
                // at a time in dictionary order.
                yield return pool.Value.Load();
            }
            // The flag is cleared before the callback, so the callback may call Load again.
            m_LoadIsRunning = false;
            if (m_Callback != null)
            {
                m_Callback(this);
            }
        }

        /// <summary>
        /// A zero scale means the instance keeps its current local scale; see
        /// PoolSkeleton.ActivatePoolableObject.
        /// </summary>
        public GameObject GetInstance(RData aType, Transform aParent = null)
        {
            return GetInstance(aType, Vector3.zero, Quaternion.identity, Vector3.zero, aParent);
        }

        public GameObject GetInstance(RData aType, Vector3 aPosition, Quaternion aRotation, Transform aParent = null)
        {
            return GetInstance(aType, aPosition, aRotation, Vector3.zero, aParent);
        }

        public GameObject GetInstance(RData aType, Vector3 aPosition, Quaternion aRotation, Vector3 aScale, Transform aParent = null)
        {
            if (!HasPool(aType))
            {
                throw new ArgumentException("The PoolGroup doesn't contain a pool of type: " + aType);
            }
            // May return null when the pool has nothing to hand out, as CappedPool and an empty
            // CyclingPool can.
            return m_RDataPools[aType].GetInstance(aPosition, aRotation, aScale, aParent);
        }

        /// <summary>
        /// Asks each pool in turn and releases the instance to the first owner; an instance that no
        /// pool owns is ignored without error.
        /// </summary>
        public void ReleaseInstance(GameObject aInstance)
        {
            foreach (KeyValuePair<RData, IPool> pool in m_RDataPools)
            {
                if (pool.Value.IsOwner(aInstance))
                {
                    pool.Value.ReleaseInstance(aInstance);
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the searching overload, this one lets the pool throw if it does not own the
        /// instance or the instance is already parked.
        /// </summary>
        public void ReleaseInstance(RData aType, GameObject aInstance)
        {
            if (!HasPool(aType))
            {
                throw new ArgumentException("The PoolGroup doesn't contain a pool of type: " + aType);
            }
            m_RDataPools[aType].ReleaseInstance(aInstance);
        }

        /// <summary>
        /// Pools stay registered; each loses its instances and prefab, so IsLoaded turns false and
        /// Load builds them again. The null check covers calls made before Init or after OnDestroy.
        /// </summary>
        public void Clear()
        {
            if (m_RDataPools != null)
            {
                foreach (KeyValuePair<RData, IPool> pool in m_RDataPools)
                {
                    pool.Value.Clear();
                }
            }
        }
        #endregion
    }
}
