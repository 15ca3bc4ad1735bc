/// <summary>
/// Global switch, off by default, that a hidden tap sequence toggles at runtime.
/// </summary>
public static class AppConfig
{
    public static bool CheatCode_UnlockAll = false;
}
