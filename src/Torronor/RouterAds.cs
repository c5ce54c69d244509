/*
 * Holds the server route paths that TorronorAdManager and MoreGameManager pass as the first
 * argument of HTTPClientMain.Instance.GET. Each path is produced by EncryptManager.decode when the
 * class is first used.
 */
namespace Torronor
{
    public class RouterAds
    {
        public static string GET_ALL_ADS = EncryptManager.decode ("TAgIWisZATENHUg=");
	
	
	    public static string GET_ACTIVE_GAME = EncryptManager.decode ("TAgIWisWGRkfCyBPDwpW");
	    public static string AD_GAME_LOGS = EncryptManager.decode ("TA4JSiYaCgNG");
	    public static string GET_ADMOB_CONFIG = EncryptManager.decode ("TAgIWisRAB8LLQhABAYeAQ==");
	    public static string GET_MOREGAMES = EncryptManager.decode ("TAgIWicaHxUuDwpLEUA=");
	    public static string GET_AD_SERVER_CONFIG = EncryptManager.decode ("TAgIWisRPhUbGAJcIQAXSB4IXQ==");
	    public static string GET_GAME_INFO = EncryptManager.decode ("TAgIWi0UABUgAAFBTQ==");
    }
}
