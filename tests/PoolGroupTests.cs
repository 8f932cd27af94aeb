/*
 * Exercises a pool group obtained from the manager: loading preloads copies spread over frames,
 * copies are handed out and parked again, and the pool type chosen for a prefab decides what
 * happens when no copy is free. It also covers adding and removing pools, and clearing a group so
 * it can load again. PoolableProbe counts the copies made and logs the enter and exit calls its
 * copies receive, and the assertions read both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    public class PoolGroupTests
    {
        #region Load

        [Fact]
        public void Load_PreloadsInBatchesOfMaxInstantiatePerFrame_ThenCallsBack()
        {
            RData lPrefab = Pools.NewPrefab();
            // Asking twice for the same name returns the same group, so a name identifies one
            // group.
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup("Load");
            Assert.Same(lGroup, PoolManager.Instance.GetPoolGroup("Load"));
            lGroup.AddPool(lPrefab, 25, EPoolType.BasicPool.PoolOption);
            PoolGroup lLoaded = null;
            int lStart = PoolableProbe.m_Copies;

            lGroup.Load(aGroup => lLoaded = aGroup);
            // The first entry is taken before any frame runs, so it holds the batch that Load
            // makes at once. With 25 copies and a batch of 10, the counts go 10, then 20 after one
            // frame, then 25 after the second frame, when the callback fires and ends the loop.
            List<int> lCopies = new List<int> { PoolableProbe.m_Copies - lStart };
            while (lLoaded == null)
            {
                Host.RunFrame();
                lCopies.Add(PoolableProbe.m_Copies - lStart);
            }

            Assert.Equal(new[] { 10, 20, 25 }, lCopies);
            Assert.Same(lGroup, lLoaded);
            Assert.True(lGroup.IsLoaded);
        }

        [Fact]
        public void Load_ThrowsWhileRunning_AndCallsBackAtOnceWhenLoaded()
        {
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup(Pools.NewName());
            lGroup.AddPool(Pools.NewPrefab(), 15, EPoolType.BasicPool.PoolOption);
            // While loading, Load returns a non-null value and a second call throws. The 15 copies
            // are the 10 made at once plus 5 made in one frame, so after that frame Load returns
            // null and calls back at once.
            Assert.NotNull(lGroup.Load());
            Assert.Throws<Exception>(() => lGroup.Load());

            Host.RunFrame();
            PoolGroup lLoaded = null;
            Assert.Null(lGroup.Load(aGroup => lLoaded = aGroup));
            Assert.Same(lGroup, lLoaded);
        }

        #endregion
        #region Take and return

        [Fact]
        public void GetInstance_PlacesTheCopyAndCallsOnExitPool_ReleaseCallsOnEnterPoolAndParksIt()
        {
            // The prefab is built with 2, and every hand-out and return below logs its event
            // twice.
            RData lPrefab = Pools.NewPrefab(2);
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.BasicPool.PoolOption);
            GameObject lParent = new GameObject("Parent");
            lParent.transform.position = new Vector3(10, 0, 0);
            Quaternion lRotation = new Quaternion(0, 1, 0, 0);

            // A new RData with the same path finds the same pool. The position is applied as local
            // to the parent, so (1,2,3) under a parent at (10,0,0) ends at (11,2,3).
            GameObject lCopy = lGroup.GetInstance(new RData(lPrefab.m_Path), new Vector3(1, 2, 3), lRotation, lParent.transform);
            Assert.True(lCopy.activeSelf);
            Assert.Same(lParent.transform, lCopy.transform.parent);
            Assert.Equal(new Vector3(11, 2, 3), lCopy.transform.position);
            Assert.Equal(lRotation, lCopy.transform.localRotation);
            Assert.Equal(new Vector3(1, 1, 1), lCopy.transform.localScale);
            Assert.Equal(new[] { "Exit", "Exit" }, PoolableProbe.m_Events);

            lGroup.ReleaseInstance(lCopy);
            Assert.Equal(new[] { "Exit", "Exit", "Enter", "Enter" }, PoolableProbe.m_Events);
            Assert.False(lCopy.activeSelf);
            Assert.Equal(new Vector3(-1000, -1000, -1000), lCopy.transform.position);

            // The pool holds one copy, so the copy released above is the one handed out here and
            // in the next two calls. Giving only a parent puts it at the parent's origin.
            Assert.Equal(new Vector3(10, 0, 0), lGroup.GetInstance(lPrefab, lParent.transform).transform.position);
            lGroup.ReleaseInstance(lPrefab, lCopy);
            Assert.Equal(new Vector3(2, 2, 2), lGroup.GetInstance(lPrefab, Vector3.zero, Quaternion.identity, new Vector3(2, 2, 2)).transform.localScale);
        }

        [Fact]
        public void Release_KeepsTheCopyActiveWhereTheOptionSays_AndANullPositionLeavesItInPlace()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.CappedPoolDisabled.PoolOption);
            GameObject lCopy = lGroup.GetInstance(lPrefab);
            lGroup.ReleaseInstance(lCopy);
            Assert.True(lCopy.activeSelf);
            Assert.Equal(new Vector3(-1000, -1000, -1000), lCopy.transform.position);

            // A null park position leaves the released copy where it was, while this option still
            // deactivates it.
            PoolGroup lUnparked = Pools.LoadedGroup(lPrefab, 1, new BasicPoolOption(typeof(BasicPool), true, 10, null));
            GameObject lOther = lUnparked.GetInstance(lPrefab, new Vector3(5, 6, 7), Quaternion.identity);
            lUnparked.ReleaseInstance(lOther);
            Assert.False(lOther.activeSelf);
            Assert.Equal(new Vector3(5, 6, 7), lOther.transform.position);
        }

        [Fact]
        public void Release_TwiceOrOfAForeignCopy_Throws_ButTheGroupIgnoresACopyNoPoolOwns()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.BasicPool.PoolOption);
            GameObject lCopy = lGroup.GetInstance(lPrefab);
            lGroup.ReleaseInstance(lPrefab, lCopy);
            Assert.Throws<ArgumentException>(() => lGroup.ReleaseInstance(lCopy));

            GameObject lForeign = new GameObject("Foreign");
            Assert.Throws<ArgumentException>(() => lGroup.ReleaseInstance(lPrefab, lForeign));
            // Without the prefab, the group looks for a pool that owns the object and, finding
            // none, leaves it as it is.
            lGroup.ReleaseInstance(lForeign);
            Assert.True(lForeign.activeSelf);
            Assert.Equal(new[] { "Exit", "Enter" }, PoolableProbe.m_Events);
        }

        #endregion

        #region Strategies

        [Fact]
        public void WhenNothingIsFree_BasicMakesANewCopy()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.BasicPool.PoolOption);
            GameObject lFirst = lGroup.GetInstance(lPrefab);
            GameObject lSecond = lGroup.GetInstance(lPrefab);
            Assert.NotNull(lSecond);
            Assert.NotSame(lFirst, lSecond);
        }

        [Fact]
        public void WhenNothingIsFree_CappedReturnsNullAndFiresNothing()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 1, EPoolType.CappedPool.PoolOption);
            Assert.NotNull(lGroup.GetInstance(lPrefab));
            Assert.Null(lGroup.GetInstance(lPrefab));
            // The failed request made no new copy and fired no exit call.
            Assert.Equal(new[] { "Exit" }, PoolableProbe.m_Events);
        }

        [Fact]
        public void WhenNothingIsFree_CyclingTakesBackTheCopyHandedOutLongestAgo()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 2, EPoolType.CyclingPool.PoolOption);
            GameObject lFirst = lGroup.GetInstance(lPrefab);
            GameObject lSecond = lGroup.GetInstance(lPrefab);
            PoolableProbe.m_Events.Clear();

            // With both copies out, the oldest one is reclaimed. It first gets its enter call, as
            // if released, and then its exit call as it goes out again.
            Assert.Same(lFirst, lGroup.GetInstance(lPrefab));
            Assert.Equal(new[] { "Enter", "Exit" }, PoolableProbe.m_Events);
            Assert.Same(lSecond, lGroup.GetInstance(lPrefab));
        }

        #endregion

        #region Pools of a group

        [Fact]
        public void AddPool_Again_WithEqualOptionsWarnsAndKeepsThePool_WithOtherOrNoOptionsThrows()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup(Pools.NewName());
            lGroup.AddPool(lPrefab, 1, EPoolType.CappedPool.PoolOption);

            IPoolOption lEqual = new CappedPoolOption(typeof(CappedPool), true, 10, new Vector3(-1000, -1000, -1000));
            // A second AddPool with equal options only warns, and the first call's start quantity
            // of 1 stays. That is why the second request after loading gets null.
            Assert.Contains("same options", Pools.Console(() => lGroup.AddPool(new RData(lPrefab.m_Path), 5, lEqual)));
            Assert.Throws<ArgumentException>(() => lGroup.AddPool(lPrefab, 1, EPoolType.CappedPoolDisabled.PoolOption));
            Assert.Throws<ArgumentException>(() => lGroup.AddPool(lPrefab, 1, EPoolType.BasicPool.PoolOption));
            Assert.Throws<ArgumentException>(() => lGroup.AddPool(lPrefab));

            lGroup.Load();
            Assert.NotNull(lGroup.GetInstance(lPrefab));
            Assert.Null(lGroup.GetInstance(lPrefab));
        }

        [Fact]
        public void AddPool_OfAnImplementationThatIsNoMonoBehaviour_Throws()
        {
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup(Pools.NewName());
            RData lPrefab = Pools.NewPrefab();
            Assert.Throws<InvalidOperationException>(() => lGroup.AddPool(lPrefab, 1, new BasicPoolOption(typeof(string), true, 10, null)));
            // A failed AddPool leaves no pool behind for the prefab.
            Assert.False(lGroup.HasPool(lPrefab));
        }

        [Fact]
        public void RemovePool_ClearsAndDestroysThePool_ThenItsResourceIsUnknown()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 2, EPoolType.BasicPool.PoolOption);
            GameObject lCopy = lGroup.GetInstance(lPrefab);
            GameObject lIdle = lGroup.GetInstance(lPrefab);
            lGroup.ReleaseInstance(lIdle);
            // The idle copy's parent is the pool's own object, kept so the test can check that
            // RemovePool destroys it too.
            GameObject lPool = lIdle.transform.parent.gameObject;
            Assert.True(lGroup.HasPool(lPrefab));

            lGroup.RemovePool(lPrefab);
            Host.RunFrame();
            Assert.False(lGroup.HasPool(lPrefab));
            Assert.True(lCopy == null);
            Assert.True(lPool == null);
            // Once removed, the prefab is unknown to the group, so getting a copy and removing the
            // pool again both throw.
            Assert.Throws<ArgumentException>(() => lGroup.GetInstance(lPrefab));
            Assert.Throws<ArgumentException>(() => lGroup.RemovePool(lPrefab));
        }

        #endregion

        #region Clear and reload

        [Fact]
        public void Clear_DestroysTheCopies_ThenLoadReloadsAndPreloadsAgain()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = Pools.LoadedGroup(lPrefab, 2, EPoolType.BasicPool.PoolOption);
            GameObject lCopy = lGroup.GetInstance(lPrefab);

            lGroup.Clear();
            Assert.False(lGroup.IsLoaded);
            Host.RunFrame();
            // Clear unloads at once, but the copy compares equal to null only after a frame,
            // because Unity destroys objects at the end of the frame.
            Assert.True(lCopy == null);

            int lStart = PoolableProbe.m_Copies;
            lGroup.Load();
            Assert.True(lGroup.IsLoaded);
            // Two copies fit in the first batch, so this Load finishes without a frame and the
            // group is loaded again right away.
            Assert.Equal(2, PoolableProbe.m_Copies - lStart);
            Assert.NotNull(lGroup.GetInstance(lPrefab));
        }

        #endregion
    }
}
