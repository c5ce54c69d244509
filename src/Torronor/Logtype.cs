/*
 * Holds the event labels sent with log requests, each produced by EncryptManager.decode when the
 * class is first used. TorronorAdManager pairs a category label, such as GAME_AD_LOG or
 * EXIT_GAME_LOG, with an action label, VIEW_LOG or CLICK_LOG.
 */
namespace Torronor
{
    public class LogType
    {
        public static string MOREGAME_LOG = EncryptManager.decode ("DgAfSw0UABU=");
	    public static string GAME_AD_LOG = EncryptManager.decode ("BA4ASysR");
	    public static string ACTIVE_IN_DAY_LOG = EncryptManager.decode ("AgwZRxwQJB4tDx4=");
	    public static string INSTALL_IN_DAY_LOG = EncryptManager.decode ("CgEeWgsZATkHKgZX");
	
	
	    public static string CLICK_LOG = EncryptManager.decode ("AAMETQE=");
	    public static string CLICK_AD_IN_MOREGAME = EncryptManager.decode ("AAMETQE0CTkHIwhcBygYQxI=");
	    public static string VIEW_LOG = EncryptManager.decode ("FQYIWQ==");
	    public static string INSTALL_LOG = EncryptManager.decode ("CgEeWgsZAQ==");

	    public static string EXIT_GAME_LOG = EncryptManager.decode ("BhcEWi0UABU=");
	    public static string EXIT_GAME_CLICK_LOG = EncryptManager.decode ("AAMETQE8AzURBxNpAwIc");
    }
}
