/*
 * Persistent singleton holding a name-keyed registry of PoolGroup components, each living on its
 * own child GameObject. GetPoolGroup returns the group for a name and creates it on first request.
 * DestroyPoolGroup clears the group, destroys its GameObject and drops the registry entry. Init
 * builds the dictionary, so every other call depends on it having run, and after OnDestroy the
 * dictionary is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [AllalorManager]
    public class PoolManager : MonoSingleton<PoolManager>
    {
        /// <summary>
        /// Static, assigned in Init and used by ReleasePoolGroup for its warning.
        /// </summary>
        static InternalLogWrapper m_Logger;

        Dictionary<string, PoolGroup> m_PoolGroups;

        protected override void Init()
        {
            // Children of a DontDestroyOnLoad object persist too, so every group parented below
            // also survives scene loads.
            DontDestroyOnLoad(this.gameObject);

            m_Logger = global::Debug.GetInternalLogger(global::Debug.GenerateLoggerName(typeof(PoolManager), ""));
            this.m_PoolGroups = new Dictionary<string, PoolGroup>();
        }

        protected override void OnDestroy()
        {
            this.m_PoolGroups = null;

            base.OnDestroy();
        }

        void CreateNewPoolGroup(string aPoolGroupName)
        {
            if (string.IsNullOrEmpty(aPoolGroupName))
            {
                // Both null and empty names are rejected with ArgumentNullException.
                throw new ArgumentNullException("aPoolGroupName");
            }

            if (this.m_PoolGroups.ContainsKey(aPoolGroupName))
            {
                throw new ArgumentException(string.Format("aPoolGroupName '{0}' already exist.", aPoolGroupName));
            }

            GameObject lPoolGroupGO = new GameObject(aPoolGroupName);
            // Parenting keeps the group under the persistent manager.
            lPoolGroupGO.transform.parent = this.transform; // Reparent
            PoolGroup lPoolGroup = lPoolGroupGO.AddComponent<PoolGroup>();
            lPoolGroup.Init(aPoolGroupName);

            this.m_PoolGroups.Add(aPoolGroupName, lPoolGroup);
        }

        public void DestroyPoolGroup(PoolGroup aPoolGroup)
        {
            if (aPoolGroup == null)
            {
                throw new ArgumentNullException("aPoolGroup");
            }

            // Removal goes by name, so the group's Name must match its registry key.
            this.DestroyPoolGroup(aPoolGroup.Name);
        }

        public void DestroyPoolGroup(string aPoolGroupName)
        {
            if (string.IsNullOrEmpty(aPoolGroupName))
            {
                throw new ArgumentNullException("aPoolGroupName");
            }

            if (!this.m_PoolGroups.ContainsKey(aPoolGroupName))
            {
                throw new ArgumentException(string.Format("aPoolGroupName '{0}' doesn't exist.", aPoolGroupName));
            }

            PoolGroup lPoolGroup = this.m_PoolGroups[aPoolGroupName];
            lPoolGroup.Clear();

            // Unity destroys the GameObject at the end of the frame, but the registry entry is
            // removed right away, so the name can be reused in the same frame.
            GameObject.Destroy(lPoolGroup.gameObject);

            this.m_PoolGroups.Remove(aPoolGroupName);
        }

        public PoolGroup GetPoolGroup(string aPoolGroupName)
        {
            // A null name makes Dictionary.ContainsKey throw ArgumentNullException; an empty name
            // reaches CreateNewPoolGroup and throws there.
            if (!this.m_PoolGroups.ContainsKey(aPoolGroupName))
            {
                this.CreateNewPoolGroup(aPoolGroupName);
            }
            return this.m_PoolGroups[aPoolGroupName];
        }

        [Obsolete("Use DestroyPoolGroup(PoolGroup) instead")]
        public void ReleasePoolGroup(PoolGroup aInstance)
        {
            if (aInstance == null)
            {
                throw new ArgumentNullException("aInstance");
            }

            this.ReleasePoolGroup(aInstance.Name);
        }

        [Obsolete("Use DestroyPoolGroup(string) instead")]
        public void ReleasePoolGroup(string aPoolGroupName)
        {
            if (string.IsNullOrEmpty(aPoolGroupName))
            {
                throw new ArgumentNullException("aPoolGroupName");
            }

            // Unlike DestroyPoolGroup, a missing name only logs a warning and returns.
            if (!this.m_PoolGroups.ContainsKey(aPoolGroupName))
            {
                m_Logger.WarnFormat("PoolGroup '{0}' not found.", aPoolGroupName);
                return;
            }

            this.DestroyPoolGroup(aPoolGroupName);
        }

        public bool HasPoolGroup(string aPoolGroupName)
        {
            return this.m_PoolGroups.ContainsKey(aPoolGroupName);
        }
    }

    // Attribute to define an EPoolType dropdown in the inspector
    public class PoolTypeAttribute : PropertyAttribute
    { }
}
