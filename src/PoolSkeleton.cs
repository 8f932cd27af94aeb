/*
 * Supplies the shared life cycle of a pool component. Init records the prefab resource, start
 * quantity and options and builds the storage; Load fetches the prefab and makes the starting
 * instances over several frames. GetInstance and ReleaseInstance hand instances out and take them
 * back, and Clear empties everything. Subclasses decide where instances are kept and which one is
 * handed out, through the abstract hooks. Every move goes through ActivatePoolableObject, which
 * ends in UnStore, or DeactivatePoolableObject, which ends in Store, so subclass storage follows
 * each instance's state.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BelmeZa
{
    [AddComponentMenu("")]
    public abstract class PoolSkeleton : MonoBehaviour, IPool
    {
        #region Fields

        private bool m_IsInitialized;
        private PoolSkeletonOption m_PoolOption;
        private GameObject m_Prefab;
        private RData m_PrefabRData;
        private int m_StartQuantity;

        #endregion

        #region Properties

        protected RData PrefabRData { get { return m_PrefabRData; } }
        protected int StartQuantity { get { return m_StartQuantity; } }
        protected PoolSkeletonOption PoolOption { get { return m_PoolOption; } }
        protected GameObject Prefab { get { return m_Prefab; } }

        protected bool IsInitialized { get { return m_IsInitialized; } }

        /// <summary>
        /// Loaded means the prefab has been fetched; Clear resets this to not loaded.
        /// </summary>
        public virtual bool IsLoaded { get { return m_Prefab != null; } }

        #endregion

        #region IPool Implementation

        public virtual void Init(RData aPrefabRData, int aStartQuantity, IPoolOption aPoolOption)
        {
            if (m_IsInitialized)
            {
                throw new InvalidOperationException("Pool is already initialized.");
            }
            if (RData.IsNullOrEmpty(aPrefabRData))
            {
                throw new ArgumentNullException("aPrefabRData");
            }
            if (aPoolOption == null)
            {
                throw new ArgumentNullException("aPoolOption");
            }

            m_PrefabRData = aPrefabRData;
            m_StartQuantity = aStartQuantity;
            // Options of any other IPoolOption type cast to null and are rejected below; storage
            // is created only after every check passes.
            m_PoolOption = aPoolOption as PoolSkeletonOption;

            if (m_PoolOption == null)
            {
                throw new ArgumentException(string.Format("aPoolOption is null or not of type {0}.", typeof(PoolSkeletonOption)));
            }

            CreatePoolStorageContainers();

            // Set last, so an Init that throws leaves the pool uninitialized and lets Init be
            // called again.
            m_IsInitialized = true;
        }

        public virtual Coroutine Load()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Pool need to be initialized before you can call Load.");
            }

            return StartCoroutine(LoadPrefab());
        }

        public virtual GameObject GetInstance(Transform aParent = null)
        {
            return GetInstance(Vector3.zero, Quaternion.identity, Vector3.zero, aParent);
        }

        public virtual GameObject GetInstance(Vector3 aPosition, Quaternion aRotation, Transform aParent = null)
        {
            return GetInstance(aPosition, aRotation, Vector3.zero, aParent);
        }

        /// <summary>
        /// SelectInstance picks the instance; a null result skips activation and is returned as is.
        /// Activation runs before OnExitPool, so components see the object already placed and
        /// active.
        /// </summary>
        public virtual GameObject GetInstance(Vector3 aPosition, Quaternion aRotation, Vector3 aScale, Transform aParent = null)
        {
            GameObject lInstance = SelectInstance();
            if (lInstance != null)
            {
                ActivatePoolableObject(lInstance, aPosition, aScale, aRotation, aParent);
                CallOnExitPoolEvents(lInstance);
            }
            return lInstance;
        }

        public virtual void ReleaseInstance(GameObject aInstance)
        {
            if (!IsOwner(aInstance))
            {
                throw new ArgumentException("aInstance is not owned by this pool.");
            }
            if (IsAvailable(aInstance))
            {
                throw new ArgumentException("aInstance is already released.");
            }

            // Enter-pool events run before deactivation, so components react while the object is
            // still active and in place.
            CallOnEnterPoolEvents(aInstance);
            DeactivatePoolableObject(aInstance);
        }

        public virtual void Clear()
        {
            ClearStorage();
            ClearPrefab();
        }

        /// <summary>
        /// Compares only the shared option fields; subclasses add their own type check on top.
        /// </summary>
        public virtual bool HasSameOption(IPoolOption aPoolOption)
        {
            PoolSkeletonOption lPoolSkeletonOption = aPoolOption as PoolSkeletonOption;

            return lPoolSkeletonOption != null && PoolOption.Equals(lPoolSkeletonOption);
        }

        #endregion

        #region MonoBehaviour Functions

        private void OnDestroy()
        {
            FinalizePoolStorageContainers();

            m_PrefabRData = null;
            m_PoolOption = null;
            m_Prefab = null;
        }

        #endregion

        protected abstract void CreatePoolStorageContainers();

        protected abstract void FinalizePoolStorageContainers();

        /// <summary>
        /// Skipped when the prefab is already set, so a second Load makes no extra instances.
        /// Example: with StartQuantity 25 and MaxInstantiatePerFrame 10, it yields after the 10th
        /// and 20th instance, spreading the work over three frames.
        /// </summary>
        private IEnumerator LoadPrefab()
        {
            if (!IsLoaded)
            {
                yield return m_PrefabRData.Load();
                m_Prefab = m_PrefabRData.target as GameObject;
                m_PrefabRData.Dispose();

                for (int i = 1; i <= m_StartQuantity; i++)
                {
                    GameObject lInstance = Instantiate(m_Prefab) as GameObject;
                    // Called while the new instance is still a root object, before deactivation
                    // reparents it under the pool.
                    DontDestroyOnLoad(lInstance);
                    DeactivatePoolableObject(lInstance);
                    // The option's constructor rejects values below 1, so this modulo never
                    // divides by zero.
                    if ( i % m_PoolOption.MaxInstantiatePerFrame == 0)
                    {
                        yield return null;
                    }
                }
            }
        }

        private void ClearPrefab()
        {
            m_Prefab = null;
        }

        #region Utility

        /// <summary>
        /// Setting parent keeps the world transform, so the local scale is saved and restored to
        /// keep the new parent's scale from changing it. Position and rotation are then set
        /// relative to aParent, or in world space when it is null. A zero aScale keeps the old
        /// local scale.
        /// </summary>
        protected void ActivatePoolableObject(GameObject aPoolableObject, Vector3 aPosition, Vector3 aScale, Quaternion aRotation, Transform aParent)
        {
            Vector3 lOldScale = aPoolableObject.transform.localScale;
            aPoolableObject.transform.parent = aParent;
            aPoolableObject.transform.localScale = lOldScale;

            // When the option is false the object was never disabled, so it is not toggled here.
            if (m_PoolOption.DeactivateGameObject)
            {
                aPoolableObject.SetActive(true);
            }
            aPoolableObject.transform.localPosition = aPosition;
            aPoolableObject.transform.localRotation = aRotation;
            if (aScale != Vector3.zero)
            {
                aPoolableObject.transform.localScale = aScale;
            }
            UnStore(aPoolableObject);
        }

        protected void CallOnEnterPoolEvents(GameObject aGmObj)
        {
            // Only components on this object get the events, not those on its children.
            Component[] lComponents = aGmObj.GetComponents(typeof(IPoolableObject));
            foreach (IPoolableObject component in lComponents)
            {
                component.OnEnterPool();
            }
        }

        protected void CallOnExitPoolEvents(GameObject aGmObj)
        {
            Component[] lComponents = aGmObj.GetComponents(typeof(IPoolableObject));
            foreach (IPoolableObject component in lComponents)
            {
                component.OnExitPool();
            }
        }

        /// <summary>
        /// Disables the object first, then reparents it under the pool keeping its local scale,
        /// moves it to the world parking position when one is set, and Stores it last.
        /// </summary>
        protected void DeactivatePoolableObject(GameObject aPoolableObject)
        {
            if (m_PoolOption.DeactivateGameObject)
            {
                aPoolableObject.SetActive(false);
            }

            Vector3 lOldScale = aPoolableObject.transform.localScale;
            aPoolableObject.transform.parent = transform;
            aPoolableObject.transform.localScale = lOldScale;

            if (m_PoolOption.DeactivatedPosition != null)
            {
                aPoolableObject.transform.position = m_PoolOption.DeactivatedPosition.Value;
            }
            
            Store(aPoolableObject);
        }

        #endregion

        /// <summary>
        /// Storage hooks each subclass implements; Store and UnStore are called only from the
        /// deactivate and activate helpers above.
        /// </summary>
        public abstract bool IsOwner(GameObject aInstance);
        protected abstract void ClearStorage();
        protected abstract void UnStore(GameObject aInstance);
        protected abstract void Store(GameObject aInstance);
        protected abstract GameObject SelectInstance();
        protected abstract bool IsAvailable(GameObject aInstance);

        
    }
}
