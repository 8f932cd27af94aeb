using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// PoolManager and the engine stand-in hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelmeZa.Tests
{
    /// <summary>
    /// A poolable component that counts the copies made and records each pool event.
    /// </summary>
    public class PoolableProbe : MonoBehaviour, IPoolableObject
    {
        public static int m_Copies;
        public static readonly List<string> m_Events = new List<string>();

        private void Awake()
        {
            m_Copies++;
        }

        public void OnEnterPool()
        {
            m_Events.Add("Enter");
        }

        public void OnExitPool()
        {
            m_Events.Add("Exit");
        }
    }

    /// <summary>
    /// Plays the host's part: prefabs under resource paths, frames, the console.
    /// </summary>
    public static class Pools
    {
        private static int m_Count;

        public static string NewName()
        {
            return "Test" + (++m_Count);
        }

        /// <summary>
        /// A prefab with aProbes probe components, put under a new path.
        /// </summary>
        public static RData NewPrefab(int aProbes = 1)
        {
            GameObject lPrefab = new GameObject("Prefab");
            for (int i = 0; i < aProbes; i++)
            {
                lPrefab.AddComponent<PoolableProbe>();
            }
            string lPath = "Prefabs/" + NewName();
            Host.AddResource(lPath, lPrefab);
            return new RData(lPath);
        }

        /// <summary>
        /// A new group holding one pool of aPrefab, with frames run until it is loaded.
        /// </summary>
        public static PoolGroup LoadedGroup(RData aPrefab, int aQuantity, IPoolOption aPoolOption)
        {
            PoolGroup lGroup = PoolManager.Instance.GetPoolGroup(NewName());
            lGroup.AddPool(aPrefab, aQuantity, aPoolOption);
            lGroup.Load();
            while (!lGroup.IsLoaded)
            {
                Host.RunFrame();
            }
            PoolableProbe.m_Events.Clear();
            return lGroup;
        }

        /// <summary>
        /// What aAction writes to the console, where the engine's log goes.
        /// </summary>
        public static string Console(Action aAction)
        {
            TextWriter lOut = System.Console.Out;
            StringWriter lWriter = new StringWriter();
            System.Console.SetOut(lWriter);
            try
            {
                aAction();
            }
            finally
            {
                System.Console.SetOut(lOut);
            }
            return lWriter.ToString();
        }
    }
}
