namespace Torronor
{
    /// <summary>
    /// Which image an ItemAd slot shows: the small one or the big one.
    /// </summary>
    public enum DisplayTypeAd
    {
        Small,
        Big
    }

    /// <summary>
    /// Screen orientation of the more-games list, which picks its item prefab.
    /// </summary>
    public enum ScreenType
    {
        Landscape,
        Portrait
    }
}
