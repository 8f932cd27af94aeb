/*
 * Option type for BasicPool that adds no settings; its typed Equals compares only the inherited
 * fields, and BasicPool.HasSameOption uses the type itself to tell these options apart from other
 * pool classes' options.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    public class BasicPoolOption : PoolSkeletonOption, IEquatable<BasicPoolOption>
    {
        #region Constructors

        public BasicPoolOption(Type aImplementation, bool aDeactivateGameObject, int aMaxInstantiatePerFrame, Vector3? aDeactivatedPosition)
            : base(aImplementation, aDeactivateGameObject, aMaxInstantiatePerFrame, aDeactivatedPosition)
        {
        }

        #endregion

        #region IEquatable Implementation

        public bool Equals(BasicPoolOption aOther)
        {
            return base.Equals(aOther);
        }

        #endregion
    }
}
