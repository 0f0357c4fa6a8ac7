/// <summary>
/// Opens the in game menus of InGameMenuManager.
/// </summary>
public static class GameMenusStaticLibrary
{
    public static void ShowConfirmQuitMenu()
    {
        InGameMenuManager.Instance.SetMenuEnabled(true);
        InGameMenuManager.Instance.ShowConfirmQuitMenu();
    }

    public static void OpenInGameMenu()
    {
        InGameMenuManager.Instance.SetMenuEnabled(true);
    }

    public static void OpenGlobalMenu()
    {
        // Leaves the game for the headset's home.
        InGameMenuManager.Instance.BackToOculusMenu();
    }
}
