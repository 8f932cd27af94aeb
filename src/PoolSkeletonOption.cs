/*
 * Holds the settings every pool shares: the pool class to build, whether parked instances are
 * disabled, how many starting instances are made per frame, and an optional world position for
 * parked instances. Values are checked once in the constructor. Equals compares them field by
 * field, and pools use it through HasSameOption.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    public class PoolSkeletonOption : IPoolOption, IEquatable<PoolSkeletonOption>
    {
        #region Properties

        public Type Implementation { get; protected set; }
        public bool DeactivateGameObject { get; protected set; }
        public int MaxInstantiatePerFrame { get; protected set; }
        public Vector3? DeactivatedPosition { get; protected set; }

        #endregion

        #region Constructors

        public PoolSkeletonOption(Type aImplementation, bool aDeactivateGameObject, int aMaxInstantiatePerFrame, Vector3? aDeactivatedPosition)
        {
            // Requiring at least 1 keeps the per-frame modulo in PoolSkeleton.LoadPrefab from
            // dividing by zero.
            if (aMaxInstantiatePerFrame < 1)
            {
                throw new ArgumentOutOfRangeException("aMaxInstantiatePerFrame", "Must be 1 or higher.");
            }

            Implementation = aImplementation;
            DeactivateGameObject = aDeactivateGameObject;
            MaxInstantiatePerFrame = aMaxInstantiatePerFrame;
            DeactivatedPosition = aDeactivatedPosition;
        }

        #endregion

        #region IEquatable Implementation

        /// <summary>
        /// Two null positions compare equal, and a null against a set position does not; set
        /// positions use Vector3's ==, which Unity treats as approximate equality.
        /// </summary>
        public bool Equals(PoolSkeletonOption aOther)
        {
            return 
                Implementation.Equals(aOther.Implementation) &&
                DeactivateGameObject == aOther.DeactivateGameObject &&
                MaxInstantiatePerFrame == aOther.MaxInstantiatePerFrame &&
                DeactivatedPosition == aOther.DeactivatedPosition;
        }

        #endregion

        #region IPoolOption Implementation

        /// <summary>
        /// PoolGroup.AddPool adds this type as a component, so it must derive from MonoBehaviour.
        /// </summary>
        public Type GetImplementationType()
        {
            return Implementation;
        }

        #endregion
    }
}
