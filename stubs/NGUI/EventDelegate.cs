// Stands in for NGUI's EventDelegate (a method of a behaviour called by name).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    // An argument read from a field of an object when the delegate runs.
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value { get { return obj.GetType().GetField(this.field).GetValue(obj); } }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool isValid { get { return target != null && !string.IsNullOrEmpty(methodName); } }

    public void Clear()
    {
        target = null;
        methodName = null;
    }

    // Calls the method (any access level, base types too) with the values of its parameters; those
    // not given get their defaults.
    public void Execute()
    {
        // Unlike NGUI's Execute, which returns whether it ran, this one returns nothing; an
        // invalid delegate is skipped without a log.
        if (!isValid) return;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    args[i] = i < parameters.Length ? parameters[i].value : ps[i].HasDefaultValue ? ps[i].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                }
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
        Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
    }

    public override bool Equals(object obj)
    {
        EventDelegate d = obj as EventDelegate;
        return d != null && ReferenceEquals(d.target, target) && d.methodName == methodName;
    }

    public override int GetHashCode()
    {
        return (ReferenceEquals(target, null) ? 0 : target.GetHashCode()) ^ (methodName == null ? 0 : methodName.GetHashCode());
    }
}
