// Stands in for NGUI's UICamera (the camera that renders the UI).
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
}
