// A plain stand-in for the Unity engine (no rendering, physics or sound): objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string objName = "";
    public virtual string name { get => objName; set => objName = value; }

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static implicit operator bool(Object o) => !Dead(o);
    public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name + " (" + GetType().FullName + ")";
    internal Object Copy() => (Object)MemberwiseClone();

    public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }
    public static void Destroy(Object obj) => Host.Destroy(obj);
    /// <summary>
    /// Does nothing here, unlike Unity, which keeps the object alive when a new scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (Component c in Host.comps)
            if (c is T t && !c.destroyed && c.go.activeInHierarchy) return t;
        return null;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool active = true;
    public Transform transform { get; private set; }

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        Host.objects.Add(this);
        transform = (Transform)Host.Attach(this, typeof(Transform), false);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.par == null || transform.par.go.activeInHierarchy);
    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        Host.HierarchyChanged(this, was);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type componentType) => Host.Attach(this, componentType, true);
    public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default(T); }
    /// <summary>
    /// Searches its own components whatever its active state; Unity returns a component only from
    /// an active object, so it gives null for an inactive one.
    /// </summary>
    public T GetComponentInChildren<T>() { var l = new List<T>(); Collect(l, false, true); return l.Count > 0 ? l[0] : default(T); }

    // Self always, then depth-first through the children (inactive ones only when asked).
    bool Collect<T>(List<T> list, bool inactive, bool first)
    {
        foreach (var c in comps)
            if (c is T t && !c.destroyed) { list.Add(t); if (first) return true; }
        foreach (var ch in transform.children)
            if ((inactive || ch.go.active) && ch.go.Collect(list, inactive, first)) return true;
        return false;
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awakened, started;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (awakened && !destroyed && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => Host.CancelInvokes(this, null);
    public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);
    public bool IsInvoking(string methodName) => Host.invokes.Exists(i => ReferenceEquals(i.target, this) && i.name == methodName);

    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCo(this, routine, null);
    public Coroutine StartCoroutine(string methodName)
    {
        var m = Host.Find(GetType(), methodName);
        if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
        if (!Host.CanStart(this)) return null;
        return Host.StartCo(this, Host.Call(this, m) as IEnumerator, methodName);
    }
    public void StopAllCoroutines() => Host.StopCos(this, null);
    public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner; internal string name; internal IEnumerator routine;
    internal bool done; internal int frame; internal float until; internal Coroutine waitFor;
    internal Coroutine() { }
}

// Rotation and scale are stored only; a child's world position is its parent's plus its local one.
public class Transform : Component
{
    Vector3 pos, euler, scale = Vector3.one;
    internal Transform par;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get => pos; set => pos = value; }
    public Vector3 position { get => par == null ? pos : par.position + pos; set => pos = par == null ? value : value - par.position; }
    public Vector3 localScale { get => scale; set => scale = value; }
    public Vector3 localEulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
    public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
    public Quaternion rotation { get => Quaternion.Euler(euler); set => localEulerAngles = value.eulerAngles; }
    static float Wrap(float a) { a -= (float)Math.Floor(a / 360f) * 360f; return a >= 360f ? 0f : a; }

    public Transform parent { get => par; set => SetParent(value); }
    public void SetParent(Transform p)
    {
        if (ReferenceEquals(p, par)) return;
        bool was = go.activeInHierarchy;
        Vector3 world = position;
        Link(p);
        position = world;
        Host.HierarchyChanged(go, was);
    }
    internal void Link(Transform p)
    {
        if (par != null) par.children.RemoveAll(t => ReferenceEquals(t, this));
        par = p;
        if (p != null) p.children.Add(this);
    }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
}
