/*
 * Checks that the manager destroys a group given either its name or the group itself, and how it
 * treats unknown and empty names.
 */
using System;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    public class PoolManagerTests
    {
        #region Groups

        [Fact]
        public void DestroyPoolGroup_ByNameOrByGroup_ClearsAndDestroysIt()
        {
            PoolManager lManager = PoolManager.Instance;
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.BasicPool.PoolOption);
            GameObject lCopy = lGroup.GetInstance(lPrefab);
            string lName = lGroup.Name;
            Assert.True(lManager.HasPoolGroup(lName));

            lManager.DestroyPoolGroup(lName);
            Assert.False(lManager.HasPoolGroup(lName));
            Host.RunFrame();
            // The group and its handed-out copy compare equal to null only after a frame has run,
            // as destroyed Unity objects do.
            Assert.True(lGroup == null);
            Assert.True(lCopy == null);

            PoolGroup lOther = lManager.GetPoolGroup(Pools.NewName());
            lName = lOther.Name;
            lManager.DestroyPoolGroup(lOther);
            Assert.False(lManager.HasPoolGroup(lName));
        }

        [Fact]
        public void DestroyPoolGroup_OfAnUnknownOrEmptyNameThrows_ReleasePoolGroupOnlyWarns()
        {
            PoolManager lManager = PoolManager.Instance;
            Assert.Throws<ArgumentException>(() => lManager.DestroyPoolGroup("Unknown"));
            Assert.Throws<ArgumentNullException>(() => lManager.DestroyPoolGroup(""));
#pragma warning disable 618
            // Warning 618 is turned off because ReleasePoolGroup is marked obsolete. Unlike
            // DestroyPoolGroup, it only logs that the group was not found.
            Assert.Contains("PoolGroup 'Unknown' not found.", Pools.Console(() => lManager.ReleasePoolGroup("Unknown")));
#pragma warning restore 618
        }

        #endregion
    }
}
