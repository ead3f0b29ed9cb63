// Stands in for NGUI's UICamera (the camera that renders the UI and sends it the player's touches).
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The camera beside the first active UICamera, else Camera.main.
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            Camera cam = ui != null ? ui.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    // Sends funcName to each script on go, with obj as its argument where it takes one (as
    // SendMessage does); an exception is logged and the others still get it.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        foreach (Component c in go.comps.ToArray())
        {
            MethodInfo m = c.GetType().GetMethod(funcName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (!(c is MonoBehaviour) || m == null) continue;
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { obj } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
