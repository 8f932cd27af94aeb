// Plays Unity's part for PoolGroupBehavior on the engine stand-in in stubs/: a prefab in a
// Resources folder, a scene object with the component, frames, the inspector's context menu.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BelmeZa.Example
{
    /// <summary>
    /// A numbered bullet that tells when it leaves and enters its pool.
    /// </summary>
    public class Bullet : MonoBehaviour, IPoolableObject
    {
        /// <summary>
        /// Shared by all bullets, so each component made, prefab or copy, takes the next number.
        /// </summary>
        private static int m_Count;
        private int m_Number;

        private void Awake()
        {
            // Instantiate copies the component field by field and then calls Awake, so a copy gets
            // its own number rather than its prefab's.
            m_Number = m_Count++;
        }

        public void OnExitPool()
        {
            Console.WriteLine("    " + this + " OnExitPool");
        }

        public void OnEnterPool()
        {
            Console.WriteLine("    " + this + " OnEnterPool");
        }

        public override string ToString()
        {
            return gameObject.name + " #" + m_Number;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            string[] lPoolTypes = { "Basic Pool", "Capped Pool", "Cycling Pool" };
            GameObject lScene = new GameObject("Scene");
            PoolGroupBehavior lBehavior = lScene.AddComponent<PoolGroupBehavior>();
            lBehavior.m_PoolGroupName = "Bullets";
            lBehavior.m_PoolInfos = new List<PoolGroupBehavior.PoolInfo>();
            foreach (string lPoolType in lPoolTypes)
            {
                // "Cycling Pool" gives a prefab named "Cycling Bullet".
                GameObject lPrefab = new GameObject(lPoolType.Split(' ')[0] + " Bullet");
                lPrefab.AddComponent<Bullet>();
                // Registers the prefab under the same path that the RData below names, so
                // Resources.Load finds it.
                Host.AddResource("Bullets/" + lPoolType, lPrefab);
                lBehavior.m_PoolInfos.Add(new PoolGroupBehavior.PoolInfo { Prefab = new RData("Bullets/" + lPoolType), StartQuantity = 2, PoolType = lPoolType });
            }

            bool lIsLoaded = false;
            lBehavior.OnPoolGroupLoadedEvent += aBehavior => lIsLoaded = true;
            int lFrames = 0;
            // Loading goes through coroutines that the host resumes one frame at a time, so frames
            // must run until the event fires.
            while (!lIsLoaded)
            {
                Host.RunFrame();
                lFrames++;
            }
            Console.WriteLine("OnPoolGroupLoadedEvent after {0} frame(s), 2 copies preloaded a pool", lFrames);

            string lGroupName = null;
            foreach (PoolGroupBehavior.PoolInfo lPoolInfo in lBehavior.m_PoolInfos)
            {
                Console.WriteLine("{0}, three copies taken:", lPoolInfo.PoolType);
                List<GameObject> lCopies = new List<GameObject>();
                // One more request than StartQuantity, so the third shows how each pool type
                // behaves once its preloaded copies are out.
                for (int i = 0; i < 3; i++)
                {
                    GameObject lCopy = lBehavior.GetInstance(lPoolInfo.Prefab, new Vector3(i, 0, 0), Quaternion.identity);
                    // A pool may answer with null, so the output is guarded.
                    Console.WriteLine("  got {0}", lCopy == null ? "null" : lCopy.GetComponents(typeof(Bullet))[0] + " at " + lCopy.transform.position);
                    lCopies.Add(lCopy);
                }
                // Nulls are skipped, and a copy handed out twice is released once.
                foreach (GameObject lCopy in lCopies.Where(aCopy => aCopy != null).Distinct())
                {
                    lBehavior.ReleaseInstance(lCopy);
                    // The name of the released copy's grandparent is what PoolManager is asked
                    // about below.
                    lGroupName = lCopy.transform.parent.parent.gameObject.name;
                }
            }

            Console.WriteLine("Access EPoolTypes:");
            lBehavior.AccessEPoolTypes();

            // Checked while the scene object still exists, to compare with the check after it is
            // destroyed.
            Console.WriteLine("PoolManager holds '{0}': {1}", lGroupName, PoolManager.Instance.HasPoolGroup(lGroupName));
            GameObject.Destroy(lScene);
            // Destroy waits for the end of a frame, so this frame carries it out, with OnDestroy,
            // before the second check.
            Host.RunFrame();
            Console.WriteLine("Scene object destroyed; PoolManager holds '{0}': {1}", lGroupName, PoolManager.Instance.HasPoolGroup(lGroupName));
        }
    }
}
