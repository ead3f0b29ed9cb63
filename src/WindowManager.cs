using UnityEngine;

/// <summary>
/// Opens and closes the scene's windows by type.
/// </summary>
public class WindowManager : Singleton<WindowManager>
{
    public WindowBase[] Windows;
    public PickCharacter_Window AllCharactersWindow;

    /// <summary>
    /// Set before showing a window that should appear without its entry tweens; the window clears it.
    /// </summary>
    public static bool NoTweens = false;

    public void Initialize()
    {
        foreach (WindowBase window in Windows)
        {
            window.Initialize();
        }
    }

    WindowBase GetWindow(WINDOWSTYPES type)
    {
        foreach (WindowBase window in Windows)
        {
            if (window.myWindowType == type)
                return window;
        }
        Debug.LogWarning("No window of type " + type);
        return null;
    }

    public void ShowWindow(WINDOWSTYPES type)
    {
        WindowBase window = GetWindow(type);
        if (window == null)
            return;

        window.gameObject.SetActive(true);
        window.OnEnter();
    }

    public void HideWindow(WINDOWSTYPES type)
    {
        WindowBase window = GetWindow(type);
        if (window == null)
            return;

        // OnExit may open another window (the shop opens the main menu), so it runs first.
        window.OnExit();
        window.gameObject.SetActive(false);
    }
}
