/*
 * Checks the scene component that wraps a pool group. On its first frame it builds and loads a
 * group from its list of pool infos, raises its loaded event, and hands copies out and back
 * through that group. Destroying its object takes the group down with it. It also checks how a
 * pool info turns a pool type name into a registered EPoolType and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    public class PoolGroupBehaviorTests
    {
        #region The scene component

        [Fact]
        public void Start_BuildsAndLoadsAGroupFromPoolInfos_DestroyingTheComponentDestroysTheGroup()
        {
            RData lPrefab = Pools.NewPrefab();
            GameObject lScene = new GameObject("Scene");
            PoolGroupBehavior lBehavior = lScene.AddComponent<PoolGroupBehavior>();
            lBehavior.m_PoolGroupName = "Enemies";
            lBehavior.m_PoolInfos = new List<PoolGroupBehavior.PoolInfo> { new PoolGroupBehavior.PoolInfo { Prefab = lPrefab, StartQuantity = 1, PoolType = "Capped Pool" } };
            List<PoolGroupBehavior> lLoadedEvents = new List<PoolGroupBehavior>();
            lBehavior.OnPoolGroupLoadedEvent += lLoadedEvents.Add;

            // The first frame runs Start, which builds and loads the group; with a start quantity
            // of 1 on a capped pool, the second request below gets null.
            Host.RunFrame();
            Assert.Equal(new[] { lBehavior }, lLoadedEvents);
            Assert.True(lBehavior.IsLoaded);
            GameObject lCopy = lBehavior.GetInstance(lPrefab);
            Assert.Null(lBehavior.GetInstance(lPrefab));
            lBehavior.ReleaseInstance(lPrefab, lCopy);
            // A copy sits under its pool, which sits under the group object, so the grandparent's
            // name is the group name: the component's group name followed by a suffix, and the
            // same string the manager knows the group by.
            string lGroupName = lCopy.transform.parent.parent.gameObject.name;
            Assert.StartsWith("Enemies (", lGroupName);
            Assert.True(PoolManager.Instance.HasPoolGroup(lGroupName));
            lBehavior.Clear();
            Assert.False(lBehavior.IsLoaded);

            GameObject.Destroy(lScene);
            // Destroying the scene object removes the group from the manager and destroys even a
            // released copy, which shows only after a frame has run.
            Host.RunFrame();
            Assert.False(PoolManager.Instance.HasPoolGroup(lGroupName));
            Assert.True(lCopy == null);
        }

        #endregion

        #region Pool types by name

        [Fact]
        public void ActualPoolType_ResolvesTheName_AndItsSetterWritesTheRegisteredName()
        {
            PoolGroupBehavior.PoolInfo lInfo = new PoolGroupBehavior.PoolInfo { PoolType = "Cycling Pool" };
            Assert.Same(EPoolType.CyclingPool, lInfo.ActualPoolType);
            lInfo.PoolType = "No Such Pool";
            Assert.Same(EPoolType.DefaultPool, lInfo.ActualPoolType);
            lInfo.PoolType = null;
            Assert.Same(EPoolType.DefaultPool, lInfo.ActualPoolType);

            lInfo.ActualPoolType = EPoolType.CappedPoolDisabled;
            Assert.Equal("Capped Pool - Instances Disabled", lInfo.PoolType);
            Assert.Equal("Default Pool", new PoolGroupBehavior.PoolInfo(null, 1, (EPoolType)null).PoolType);
        }

        [Fact]
        public void NewEPoolType_RegistersByName_AndANameUsedTwiceOrALowMaxInstantiatePerFrameThrows()
        {
            // The type registry is static, so Test Pool stays registered after this test and shows
            // up at the end of the listed names.
            EPoolType lType = new EPoolType("Test Pool", new CappedPoolOption(typeof(CappedPool), true, 1, null));
            Assert.Same(lType, new PoolGroupBehavior.PoolInfo { PoolType = "Test Pool" }.ActualPoolType);
            Assert.Throws<ArgumentException>(() => new EPoolType("Test Pool", EPoolType.BasicPool.PoolOption));
            Assert.Throws<ArgumentOutOfRangeException>(() => new BasicPoolOption(typeof(BasicPool), true, 0, null));

            PoolGroupBehavior lBehavior = new GameObject("Menu").AddComponent<PoolGroupBehavior>();
            lBehavior.m_PoolInfos = new List<PoolGroupBehavior.PoolInfo>();
            Assert.Contains("Default Pool, Basic Pool, Capped Pool, Cycling Pool, ", Pools.Console(lBehavior.AccessEPoolTypes));
            Assert.Contains(", Test Pool", Pools.Console(lBehavior.AccessEPoolTypes));
        }

        #endregion
    }
}
