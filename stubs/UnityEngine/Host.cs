// A plain stand-in for the Unity engine (no rendering, physics or sound): the host that runs the scene's life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    internal sealed class Invocation { internal MonoBehaviour target; internal string name; internal MethodInfo method; internal float due, rate; internal bool gone; }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> comps = new List<Component>();
    internal static readonly List<Invocation> invokes = new List<Invocation>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static bool started;
    internal static int frame;
    const float Eps = 1e-4f;
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

    public static event Action Cleared;
    public static IEnumerable<GameObject> Objects { get { foreach (var g in objects.ToArray()) if (!g.destroyed) yield return g; } }

    // Awake (then OnEnable) of every component on active objects, in creation order, then one frame.
    public static void Start()
    {
        started = true;
        foreach (var c in comps.ToArray())
            if (!c.destroyed && !c.awakened && c.go.activeInHierarchy) Wake(c);
        Frame();
    }

    public static void Frame()
    {
        frame++;
        // Time advances a fixed 1/30 s per frame whatever real time passes, unlike Unity's clock;
        // frame 45 gives Time.time 1.5.
        Time.time = frame / 30f;
        objects.RemoveAll(g => g.destroyed);
        comps.RemoveAll(c => c.destroyed);
        var snap = comps.FindAll(c => c is MonoBehaviour);
        foreach (var c in snap)
            if (!c.started && Live(c)) { c.started = true; Send(c, "Start"); }
        // FixedUpdate runs exactly once per frame here, where Unity runs it zero or more times to
        // keep its fixed timestep.
        Pass(snap, "FixedUpdate");
        Pass(snap, "Update");
        RunInvokes();
        RunCoroutines();
        Pass(snap, "LateUpdate");
        // OnGUI is sent once per frame, where Unity sends it once per GUI event, several times a
        // frame.
        Pass(snap, "OnGUI");
        Input.down = Input.up = false;
    }

    public static void Run(float seconds)
    {
        int n = seconds > 0 ? Math.Max(1, (int)Math.Round(seconds * 30)) : 0;
        for (int i = 0; i < n; i++) Frame();
    }

    public static void Press(Vector3 screenPos) { Input.pos = screenPos; Input.down = Input.held = true; }
    public static void Move(Vector3 screenPos) => Input.pos = screenPos;
    public static void Release() { Input.up = true; Input.held = false; }

    public static void Quit()
    {
        foreach (var c in comps.ToArray())
            if (c is MonoBehaviour && !c.destroyed) Send(c, "OnApplicationQuit");
    }

    public static void Clear()
    {
        foreach (var g in objects.ToArray())
            if (!g.destroyed && g.transform.par == null) Kill(g);
        foreach (var c in comps) c.destroyed = true;
        foreach (var g in objects) g.destroyed = true;
        objects.Clear(); comps.Clear(); invokes.Clear(); coroutines.Clear();
        started = false; frame = 0; Time.time = 0f;
        Input.pos = Vector3.zero; Input.down = Input.held = Input.up = false;
        PlayerPrefs.Forget();
        if (Cleared != null) Cleared();
    }

    // ---- messages ----
    static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;
    static bool Live(Component c) => !c.destroyed && c.awakened && c.go.activeInHierarchy && Enabled(c);
    static void Pass(List<Component> snap, string msg) { foreach (var c in snap) if (c.started && Live(c)) Send(c, msg); }

    static void Wake(Component c)
    {
        c.awakened = true; Send(c, "Awake");
        if (!c.destroyed && c.go.activeInHierarchy && Enabled(c)) Send(c, "OnEnable");
    }

    // A parameterless method of that name on the type or a base type, any access level.
    internal static MethodInfo Find(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out var m)) return m;
        for (var t = type; t != null && m == null; t = t.BaseType)
            m = t.GetMethod(name, All, null, Type.EmptyTypes, null);
        return methods[(type, name)] = m;
    }

    internal static object Call(object target, MethodInfo m)
    {
        try { return m.Invoke(target, null); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (Exception e) { Debug.LogException(e); }
        return null;
    }

    internal static void Send(Component c, string msg)
    {
        var m = Find(c.GetType(), msg);
        // Any message method that returns IEnumerator is run as a coroutine, where Unity does this
        // for Start but not for Awake or Update.
        if (m != null && Call(c, m) is IEnumerator e && c is MonoBehaviour mb) StartCo(mb, e, null);
    }

    // ---- activation ----
    static void Gather(GameObject g, List<Component> list)
    {
        list.AddRange(g.comps);
        foreach (var ch in g.transform.children) if (ch.go.active) Gather(ch.go, list);
    }

    internal static void HierarchyChanged(GameObject g, bool was)
    {
        bool now = g.activeInHierarchy;
        if (was == now) return;
        var list = new List<Component>();
        Gather(g, list);
        foreach (var c in list)
        {
            if (c.destroyed || c.go.activeInHierarchy != now) continue;
            if (now)
            {
                if (!c.awakened) { if (started) Wake(c); }
                else if (Enabled(c)) Send(c, "OnEnable");
            }
            else
            {
                if (c.awakened && Enabled(c)) Send(c, "OnDisable");
                if (c is MonoBehaviour mb) StopCos(mb, null);
            }
        }
    }

    internal static Component Attach(GameObject g, Type type, bool life)
    {
        if (type == null) { Debug.LogError("AddComponent asking for invalid type"); return null; }
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = g; g.comps.Add(c); comps.Add(c);
        if (life && started && g.activeInHierarchy) Wake(c);
        return c;
    }

    // ---- destruction (immediate) ----
    internal static void Destroy(Object o)
    {
        if (ReferenceEquals(o, null) || o.destroyed) return;
        // A Transform is ignored without a word, where Unity logs an error for it; everything else
        // goes at once rather than at the end of the frame as in Unity.
        if (o is GameObject g) Kill(g);
        else if (o is Component c) { if (!(c is Transform)) KillComp(c, c.go.activeInHierarchy); }
        else o.destroyed = true;
    }

    static void Kill(GameObject g)
    {
        foreach (var ch in g.transform.children.ToArray()) Kill(ch.go);
        bool act = g.activeInHierarchy;
        foreach (var c in g.comps.ToArray()) KillComp(c, act);
        g.destroyed = true;
        g.transform.Link(null);
    }

    static void KillComp(Component c, bool active)
    {
        if (c.destroyed) return;
        if (c.awakened)
        {
            if (active && Enabled(c)) Send(c, "OnDisable");
            Send(c, "OnDestroy");
        }
        c.destroyed = true;
        c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
        if (c is MonoBehaviour mb) { CancelInvokes(mb, null); StopCos(mb, null); }
    }

    // ---- Invoke ----
    internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
    {
        var m = Find(mb.GetType(), name);
        if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
        invokes.Add(new Invocation { target = mb, name = name, method = m, due = Time.time + time, rate = rate });
    }

    internal static void CancelInvokes(MonoBehaviour mb, string name)
    {
        foreach (var i in invokes) if (ReferenceEquals(i.target, mb) && (name == null || i.name == name)) i.gone = true;
        invokes.RemoveAll(i => i.gone);
    }

    // Due calls in time order; a repeating one catches up when its rate is shorter than a frame.
    static void RunInvokes()
    {
        var snap = invokes.ToArray();
        while (true)
        {
            Invocation next = null;
            foreach (var i in snap)
                if (!i.gone && i.due <= Time.time + Eps && (next == null || i.due < next.due)) next = i;
            if (next == null) return;
            bool dead = next.target.destroyed;
            if (!dead && next.rate > 0) next.due += next.rate;
            else { next.gone = true; invokes.Remove(next); }
            if (!dead) Call(next.target, next.method);
        }
    }

    // ---- coroutines ----
    internal static bool CanStart(MonoBehaviour mb)
    {
        if (mb.go.activeInHierarchy) return true;
        Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
        return false;
    }

    internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine, string name)
    {
        if (routine == null || !CanStart(mb)) return null;
        var co = new Coroutine { owner = mb, name = name, routine = routine };
        coroutines.Add(co);
        Step(co);
        return co;
    }

    static void Step(Coroutine co)
    {
        object y;
        try { if (!co.routine.MoveNext()) { EndCo(co); return; } y = co.routine.Current; }
        catch (Exception e) { Debug.LogException(e); EndCo(co); return; }
        if (co.done) return;
        co.frame = frame; co.until = -1f; co.waitFor = null;
        if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
        else if (y is Coroutine c) co.waitFor = c;
        else if (y is IEnumerator e) co.waitFor = StartCo(co.owner, e, null);
    }

    static void EndCo(Coroutine co) { co.done = true; coroutines.Remove(co); }

    internal static void StopCos(MonoBehaviour mb, string name)
    {
        foreach (var co in coroutines.ToArray())
            if (ReferenceEquals(co.owner, mb) && (name == null || co.name == name)) EndCo(co);
    }

    static void RunCoroutines()
    {
        foreach (var co in coroutines.ToArray())
        {
            if (co.done) continue;
            if (co.owner.destroyed) { EndCo(co); continue; }
            if (co.frame >= frame || (co.waitFor != null ? !co.waitFor.done : Time.time + Eps < co.until)) continue;
            Step(co);
        }
    }

    // ---- Instantiate: copies the tree, then its serialized fields, inner references remapped ----
    internal static Object Clone(Object original)
    {
        GameObject src = original as GameObject ?? (original as Component)?.go;
        if (src == null) { var a = original.Copy(); a.name = original.name + "(Clone)"; return a; }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        // The clone is put under the original's parent, where Unity's Instantiate without a parent
        // argument leaves the clone at the scene root.
        var copy = CopyTree(src, src.transform.par, map);
        copy.name = src.name + "(Clone)";
        foreach (var kv in map)
            if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
        if (copy.activeInHierarchy) HierarchyChanged(copy, false);
        return original is Component ? map[original] : copy;
    }

    static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
    {
        var n = new GameObject(g.name) { active = g.active };
        Transform s = g.transform, t = n.transform;
        map[g] = n; map[s] = t;
        t.localPosition = s.localPosition; t.localEulerAngles = s.localEulerAngles; t.localScale = s.localScale;
        t.Link(parent);
        foreach (var c in g.comps) if (!(c is Transform)) map[c] = Attach(n, c.GetType(), false);
        foreach (var ch in g.transform.children) CopyTree(ch.go, n.transform, map);
        return n;
    }

    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        var type = from.GetType();
        if (!fields.TryGetValue(type, out var list))
        {
            var l = new List<FieldInfo>();
            for (var t = type; t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        l.Add(f);
            fields[type] = list = l.ToArray();
        }
        foreach (var f in list) f.SetValue(to, CopyValue(f.GetValue(from), map));
    }

    static bool Plain(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
    static bool Serializable(Type t)
    {
        if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
        return Plain(t);
    }

    static object CopyValue(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
        if (v is Array a)
        {
            var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
            return n;
        }
        if (v is IList l && !(v is string))
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (var x in l) n.Add(CopyValue(x, map));
            return n;
        }
        return v;
    }
}
