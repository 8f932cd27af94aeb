/*
 * Builds a fixed set of named pool presets, each pairing a pool class with its options, and
 * records every preset in a shared registry keyed by name. The constructor adds each new instance
 * to m_EPoolTypes, so creating another one with an existing name throws ArgumentException from
 * Dictionary.Add. PoolGroup.AddPool uses DefaultPool's options when it is given none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    [Serializable]
    public class EPoolType
    {
        #region Fields

        /// <summary>
        /// Declared before the presets so static initialization fills it first; if it were moved
        /// after them, their constructors would meet a null dictionary.
        /// </summary>
        public static readonly Dictionary<string, EPoolType> m_EPoolTypes = new Dictionary<string, EPoolType>();

        /// <summary>
        /// DefaultPool and BasicPool hold equal options, so HasSameOption treats pools built from
        /// either preset as the same.
        /// </summary>
        public static readonly EPoolType DefaultPool = new EPoolType("Default Pool", new BasicPoolOption(typeof(BasicPool), true, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType BasicPool = new EPoolType("Basic Pool", new BasicPoolOption(typeof(BasicPool), true, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType CappedPool = new EPoolType("Capped Pool", new CappedPoolOption(typeof(CappedPool), true, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType CyclingPool = new EPoolType("Cycling Pool", new CyclingPoolOption(typeof(CyclingPool), true, 10, new Vector3(-1000, -1000, -1000)));

        /// <summary>
        /// These presets pass false for DeactivateGameObject, so parked instances stay active and
        /// are only reparented under the pool and moved to the parking position.
        /// </summary>
        public static readonly EPoolType DefaultPoolDisabled = new EPoolType("Default Pool - Instances Disabled", new BasicPoolOption(typeof(BasicPool), false, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType BasicPoolDisabled = new EPoolType("Basic Pool - Instances Disabled", new BasicPoolOption(typeof(BasicPool), false, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType CappedPoolDisabled = new EPoolType("Capped Pool - Instances Disabled", new CappedPoolOption(typeof(CappedPool), false, 10, new Vector3(-1000, -1000, -1000)));
        public static readonly EPoolType CyclingPoolDisabled = new EPoolType("Cycling Pool - Instances Disabled", new CyclingPoolOption(typeof(CyclingPool), false, 10, new Vector3(-1000, -1000, -1000)));

        #endregion

        #region Properties

        public IPoolOption PoolOption { get; private set; }

        #endregion

        #region Constructors

        public EPoolType(string aPoolTypeName, IPoolOption aPoolOption)
        {
            PoolOption = aPoolOption;

            m_EPoolTypes.Add(aPoolTypeName, this);
        }

        #endregion
    }
}
