using System;
using System.Collections;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// A handle on a resource by its path under a Resources folder. Two RData with the same path
    /// are equal, so each caller can name a pool with its own RData.
    /// </summary>
    [Serializable]
    public class RData : IDisposable
    {
        #region Fields

        public string m_Path;

        #endregion

        #region Properties

        /// <summary>
        /// The last part of the path.
        /// </summary>
        public string name { get { return m_Path.Substring(m_Path.LastIndexOf('/') + 1); } }

        /// <summary>
        /// The loaded resource, null before Load and after Dispose.
        /// </summary>
        public UnityEngine.Object target { get; private set; }

        #endregion

        #region Constructors

        public RData(string aPath)
        {
            m_Path = aPath;
        }

        #endregion

        public static bool IsNullOrEmpty(RData aRData)
        {
            return aRData == null || string.IsNullOrEmpty(aRData.m_Path);
        }

        /// <summary>
        /// To be yielded from a coroutine; target holds the resource once it has finished.
        /// </summary>
        public IEnumerator Load()
        {
            target = Resources.Load(m_Path);
            yield break;
        }

        /// <summary>
        /// Lets go of target and keeps the path, so Load works again.
        /// </summary>
        public void Dispose()
        {
            target = null;
        }

        public override bool Equals(object aOther)
        {
            RData lOther = aOther as RData;
            return lOther != null && m_Path == lOther.m_Path;
        }

        public override int GetHashCode()
        {
            return m_Path == null ? 0 : m_Path.GetHashCode();
        }

        public override string ToString()
        {
            return m_Path;
        }
    }
}
