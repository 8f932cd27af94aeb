// Stand-in for the Unity engine, which is the host of these scripts and is not rebuilt here. It
// holds only the members that src/, the example and the tests call. Host plays the engine's player
// loop: RunFrame runs one frame, and AddResource puts an asset where Resources.Load finds it, as
// the editor does for a prefab in a Resources folder. Transforms only translate: parent rotation
// and scale are not applied to children, and no scenes are loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #pragma warning disable 660, 661
    public class Object
    {
        private bool m_IsDestroyed;

        public string name { get; set; }

        /// <summary>
        /// As in the engine, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object aLeft, Object aRight)
        {
            bool lLeftIsNull = (object)aLeft == null || aLeft.m_IsDestroyed;
            bool lRightIsNull = (object)aRight == null || aRight.m_IsDestroyed;
            return lLeftIsNull || lRightIsNull ? lLeftIsNull && lRightIsNull : ReferenceEquals(aLeft, aRight);
        }

        public static bool operator !=(Object aLeft, Object aRight)
        {
            return !(aLeft == aRight);
        }

        public static Object Instantiate(Object aOriginal)
        {
            return ((GameObject)aOriginal).Clone();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object aObject)
        {
            Host.m_PendingDestroys.Add(aObject);
        }

        public static void DontDestroyOnLoad(Object aTarget)
        {
            // No scene is ever unloaded in the stand-in, so every object already survives.
        }

        internal virtual void DestroyNow()
        {
            m_IsDestroyed = true;
        }
    }
    #pragma warning restore 660, 661

    public class GameObject : Object
    {
        private readonly List<Component> m_Components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string aName)
        {
            name = aName;
            activeSelf = true;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool aValue)
        {
            activeSelf = aValue;
        }

        /// <summary>
        /// Awake runs at once; Start runs before the component's first frame.
        /// </summary>
        public Component AddComponent(Type aType)
        {
            Component lComponent = (Component)Activator.CreateInstance(aType);
            Attach(lComponent);
            return lComponent;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component[] GetComponents(Type aType)
        {
            return m_Components.Where(aType.IsInstanceOfType).ToArray();
        }

        private void Attach(Component aComponent)
        {
            aComponent.gameObject = this;
            m_Components.Add(aComponent);
            Host.SendMessage(aComponent, "Awake");
            Host.m_PendingStarts.Add(aComponent);
        }

        /// <summary>
        /// Copies the object with its components, field by field, and its children.
        /// </summary>
        internal GameObject Clone()
        {
            GameObject lCopy = new GameObject(name);
            lCopy.activeSelf = activeSelf;
            lCopy.transform.localPosition = transform.localPosition;
            lCopy.transform.localRotation = transform.localRotation;
            lCopy.transform.localScale = transform.localScale;
            foreach (Component lComponent in m_Components)
            {
                if (lComponent != transform)
                {
                    lCopy.Attach(lComponent.Copy());
                }
            }
            foreach (Transform lChild in transform.m_Children)
            {
                GameObject lChildCopy = lChild.gameObject.Clone();
                lChildCopy.transform.parent = lCopy.transform;
                lChildCopy.transform.localPosition = lChild.localPosition;
            }
            return lCopy;
        }

        /// <summary>
        /// Takes the children along and calls OnDestroy on each component.
        /// </summary>
        internal override void DestroyNow()
        {
            if (this == null)
            {
                return;
            }
            base.DestroyNow();
            foreach (Transform lChild in transform.m_Children.ToArray())
            {
                lChild.gameObject.DestroyNow();
            }
            if (transform.parent != null)
            {
                transform.parent.m_Children.Remove(transform);
            }
            foreach (Component lComponent in m_Components)
            {
                lComponent.DestroyNow();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        internal override void DestroyNow()
        {
            if (this != null)
            {
                base.DestroyNow();
                Host.SendMessage(this, "OnDestroy");
            }
        }
    }

    public class Transform : Component
    {
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }

        public Transform()
        {
            localRotation = Quaternion.identity;
            localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Moves the object under another one (null: the scene root), keeping its world position.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 lPosition = position;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Add(this);
                }
                position = lPosition;
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            Coroutine lCoroutine = new Coroutine(this, aRoutine);
            lCoroutine.MoveNext();
            return lCoroutine;
        }

        public Coroutine StartCoroutine(string aMethodName)
        {
            MethodInfo lMethod = GetType().GetMethod(aMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)lMethod.Invoke(this, null));
        }
    }

    /// <summary>
    /// A running routine: yielding null resumes it next frame, and yielding a Coroutine or an
    /// IEnumerator resumes it once that one has finished.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        private Coroutine m_Waiter;
        private bool m_IsDone;

        internal Coroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            m_Owner = aOwner;
            m_Routine = aRoutine;
        }

        /// <summary>
        /// Runs up to the next yield; a coroutine stops with its destroyed owner.
        /// </summary>
        internal void MoveNext()
        {
            if (m_Owner == null)
            {
                return;
            }
            while (m_Routine.MoveNext())
            {
                Coroutine lAwaited = m_Routine.Current as Coroutine;
                if (m_Routine.Current is IEnumerator)
                {
                    lAwaited = m_Owner.StartCoroutine((IEnumerator)m_Routine.Current);
                }
                if (lAwaited == null)
                {
                    Host.m_NextFrame.Add(this);
                    return;
                }
                if (!lAwaited.m_IsDone)
                {
                    lAwaited.m_Waiter = this;
                    return;
                }
            }
            m_IsDone = true;
            if (m_Waiter != null)
            {
                m_Waiter.MoveNext();
            }
        }
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public static Vector3 operator +(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(aLeft.x + aRight.x, aLeft.y + aRight.y, aLeft.z + aRight.z);
        }

        public static Vector3 operator -(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(aLeft.x - aRight.x, aLeft.y - aRight.y, aLeft.z - aRight.z);
        }

        public static bool operator ==(Vector3 aLeft, Vector3 aRight)
        {
            return aLeft.x == aRight.x && aLeft.y == aRight.y && aLeft.z == aRight.z;
        }

        public static bool operator !=(Vector3 aLeft, Vector3 aRight)
        {
            return !(aLeft == aRight);
        }

        public override bool Equals(object aOther)
        {
            return aOther is Vector3 && this == (Vector3)aOther;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }
    }

    public static class Debug
    {
        public static void Log(object aMessage)
        {
            Console.WriteLine(aMessage);
        }

        public static void LogWarning(object aMessage, Object aContext = null)
        {
            Console.WriteLine("Warning: " + aMessage);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        /// <summary>
        /// Null when no asset is under aPath.
        /// </summary>
        public static Object Load(string aPath)
        {
            Object lAsset;
            m_Assets.TryGetValue(aPath, out lAsset);
            return lAsset;
        }
    }

    /// <summary>
    /// The player loop and the editor's asset import, which the example and the tests play.
    /// </summary>
    public static class Host
    {
        internal static readonly List<Component> m_PendingStarts = new List<Component>();
        internal static readonly List<Coroutine> m_NextFrame = new List<Coroutine>();
        internal static readonly List<Object> m_PendingDestroys = new List<Object>();

        public static void AddResource(string aPath, Object aAsset)
        {
            Resources.m_Assets[aPath] = aAsset;
        }

        /// <summary>
        /// Runs pending Starts, then resumes the coroutines waiting for this frame, then carries
        /// out the Destroys, including those that OnDestroy asks for.
        /// </summary>
        public static void RunFrame()
        {
            foreach (Component lComponent in Take(m_PendingStarts))
            {
                if (lComponent != null)
                {
                    SendMessage(lComponent, "Start");
                }
            }
            foreach (Coroutine lCoroutine in Take(m_NextFrame))
            {
                lCoroutine.MoveNext();
            }
            while (m_PendingDestroys.Count > 0)
            {
                foreach (Object lObject in Take(m_PendingDestroys))
                {
                    lObject.DestroyNow();
                }
            }
        }

        /// <summary>
        /// Calls the parameterless message method, even one declared private on a base class.
        /// </summary>
        internal static void SendMessage(Component aComponent, string aMessage)
        {
            for (Type lType = aComponent.GetType(); lType != null; lType = lType.BaseType)
            {
                MethodInfo lMethod = lType.GetMethod(aMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (lMethod != null)
                {
                    lMethod.Invoke(aComponent, null);
                    return;
                }
            }
        }

        private static List<T> Take<T>(List<T> aList)
        {
            List<T> lTaken = new List<T>(aList);
            aList.Clear();
            return lTaken;
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string aMenuName)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string aItemName)
        {
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public struct Rect
    {
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string aText)
        {
            text = aText;
        }
    }
}
