// Stands in for NGUI's UIWidget (the base of its drawn UI elements).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width;
    public int height;
}
