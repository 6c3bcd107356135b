/// <summary>
/// The game's name for the IW config store: one store, the shipped defaults and the saved values.
/// </summary>
public static class ConfigManager
{
    public static IWConfigManager Instance { get { return IWConfigManager.Instance; } }
}
