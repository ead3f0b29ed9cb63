using UnityEngine;

/// <summary>
/// Base of every window: WindowManager shows and hides it by its type.
/// </summary>
public class WindowBase : MonoBehaviour
{
    public WINDOWSTYPES myWindowType;

    public virtual void Initialize()
    {
        // Windows start hidden; WindowManager.ShowWindow opens them.
        gameObject.SetActive(false);
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void Close()
    {
        Singleton<WindowManager>.GetInstance().HideWindow(myWindowType);
    }
}
