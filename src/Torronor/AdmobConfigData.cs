/*
 * Response shapes for ad settings: a status flag wrapping an AdmobConfig that holds banner and
 * interstitial show flags, a show type, count and time values, and the two unit ids.
 */
namespace Torronor
{
    public class AdmobConfigData
    {
        public bool status;
        public AdmobConfig data;
    }

    [System.Serializable]
    public class AdmobConfig
    {
        public bool bannerShow;
        public bool interShow;
        public int showType;
        public int interNumberShow;
        public int interTimeShow;
        public string bannerId;
        public string interId;
    }
}
