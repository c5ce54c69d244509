/*
 * Holds one route string, produced by EncryptManager.decode when the class is first used.
 */
namespace Torronor
{
    public class HTTPRoutes
    {
	    public static string GET_FRIEND_LIST = EncryptManager.decode ("FhwIXBlaCxIFAQBHDA==");
    }	
}
