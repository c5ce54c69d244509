/*
 * Two response shapes: a status flag wrapping an ActiveAd whose only field is the integer
 * statusAction.
 */
namespace Torronor
{
    public class ActiveAdData
    {
        public bool status;
        public ActiveAd data;
    }

    public class ActiveAd
    {
        public int statusAction;
    }
}
