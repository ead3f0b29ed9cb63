// A plain stand-in for the Unity engine (no rendering, physics or sound): camera, sprites, renderers, animator, audio, colliders.
namespace UnityEngine;

// Orthographic maths only, from its position, size and the screen's aspect.
public class Camera : Behaviour
{
    [SerializeField] bool m_Orthographic;
    [SerializeField] float m_OrthographicSize = 5f;
    public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
    public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    /// <summary>
    /// Returns the first enabled camera on an active object, unlike Unity, which picks the first
    /// enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main
    {
        get
        {
            foreach (var c in Host.comps)
                if (c is Camera cam && !c.destroyed && cam.enabled && c.go.activeInHierarchy) return cam;
            return null;
        }
    }
    static float Aspect => (float)Screen.width / Screen.height;
    public Vector3 ViewportToWorldPoint(Vector3 v)
    {
        Vector3 p = transform.position;
        return new Vector3(p.x + (v.x - 0.5f) * 2f * m_OrthographicSize * Aspect, p.y + (v.y - 0.5f) * 2f * m_OrthographicSize, p.z + v.z);
    }
    public Vector3 WorldToViewportPoint(Vector3 w)
    {
        Vector3 p = transform.position;
        return new Vector3((w.x - p.x) / (2f * m_OrthographicSize * Aspect) + 0.5f, (w.y - p.y) / (2f * m_OrthographicSize) + 0.5f, w.z - p.z);
    }
}

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Material : Object
{
    internal Material() { }
    public Texture mainTexture { get; set; }
}

// 100 pixels a unit.
public class Sprite : Object
{
    Rect r;
    Texture2D tex;
    Vector2 pivot;
    Sprite() { }
    public Texture2D texture => tex;
    public Bounds bounds => new Bounds(new Vector3((0.5f - pivot.x) * r.width / 100f, (0.5f - pivot.y) * r.height / 100f, 0f), new Vector3(r.width / 100f, r.height / 100f, 0f));
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { tex = texture, r = rect, pivot = pivot }; }
}

public class Renderer : Component
{
    [SerializeField] bool m_Enabled = true;
    [SerializeField] int m_SortingOrder, m_SortingLayerID;
    [SerializeField] Material m_Material;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public int sortingLayerID { get => m_SortingLayerID; set => m_SortingLayerID = value; }
    public Material material { get => m_Material ?? (m_Material = new Material()); set => m_Material = value; }
}

public class SpriteRenderer : Renderer
{
    [SerializeField] Sprite m_Sprite;
    [SerializeField] Color m_Color = Color.white;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public Color color { get => m_Color; set => m_Color = value; }
}

// Keeps the last state it was told to play (null before any Play).
public class Animator : Behaviour
{
    public string CurrentState { get; private set; }
    public void Play(string stateName) => CurrentState = stateName;
}

public class Rigidbody2D : Component
{
    [SerializeField] Vector2 m_Velocity;
    /// <summary>
    /// Velocity is only stored, unlike Unity, whose physics moves the body by it each step.
    /// </summary>
    public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
}

public class Collider : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
}

public class BoxCollider : Collider { }
public class Collider2D : Behaviour { }
public class BoxCollider2D : Collider2D { }

public class AudioClip : Object
{
    public AudioClip(string name) => this.name = name;
}

// Silent: isPlaying is true from Play until Stop.
public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1f;
    [SerializeField] bool m_Loop;
    bool playing;
    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public bool loop { get => m_Loop; set => m_Loop = value; }
    public bool isPlaying => playing;
    public void Play() => playing = true;
    public void Stop() => playing = false;
}
