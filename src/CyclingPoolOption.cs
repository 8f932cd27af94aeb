/*
 * Option type for CyclingPool that adds no settings; its typed Equals compares only the inherited
 * fields, and CyclingPool.HasSameOption uses the type to tell these options apart from other pool
 * classes' options.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    public class CyclingPoolOption : PoolSkeletonOption, IEquatable<CyclingPoolOption>
    {
        #region Constructors

        public CyclingPoolOption(Type aImplementation, bool aDeactivateGameObject, int aMaxInstantiatePerFrame, Vector3? aDeactivatedPosition)
            : base(aImplementation, aDeactivateGameObject, aMaxInstantiatePerFrame, aDeactivatedPosition)
        {
        }

        #endregion

        #region IEquatable Implementation

        public bool Equals(CyclingPoolOption aOther)
        {
            return base.Equals(aOther);
        }

        #endregion
    }
}
