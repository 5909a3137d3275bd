/// <summary>
/// Application settings holder; DailyNPCManager names it through an alias only.
/// </summary>
public static class AppConfig
{
}
