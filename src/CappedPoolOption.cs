/*
 * Option type for CappedPool that adds no settings; its typed Equals compares only the inherited
 * fields, and CappedPool.HasSameOption relies on the type to keep these options apart from other
 * pool classes' options.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    public class CappedPoolOption : PoolSkeletonOption, IEquatable<CappedPoolOption>
    {
        #region Constructors

        public CappedPoolOption(Type aImplementation, bool aDeactivateGameObject, int aMaxInstantiatePerFrame, Vector3? aDeactivatedPosition)
            : base(aImplementation, aDeactivateGameObject, aMaxInstantiatePerFrame, aDeactivatedPosition)
        {
        }

        #endregion

        #region IEquatable Implementation

        public bool Equals(CappedPoolOption aOther)
        {
            return base.Equals(aOther);
        }

        #endregion
    }
}
