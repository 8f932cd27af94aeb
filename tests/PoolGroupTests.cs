using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    public class PoolGroupTests
    {
        #region J1 Load

        [Fact]
        public void Load_PreloadsInBatchesOfMaxInstantiatePerFrame_ThenCallsBack()
        {
            RData lPrefab = Pools.NewPrefab();
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup("J1");
            Assert.Same(lGroup, PoolManager.Instance.GetPoolGroup("J1"));
            lGroup.AddPool(lPrefab, 25, EPoolType.BasicPool.PoolOption);
            PoolGroup lLoaded = null;
            int lStart = PoolableProbe.m_Copies;

            lGroup.Load(aGroup => lLoaded = aGroup);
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
            Assert.NotNull(lGroup.Load());
            Assert.Throws<Exception>(() => lGroup.Load());

            Host.RunFrame();
            PoolGroup lLoaded = null;
            Assert.Null(lGroup.Load(aGroup => lLoaded = aGroup));
            Assert.Same(lGroup, lLoaded);
        }

        #endregion
    }
}
