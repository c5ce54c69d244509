// Stands in for the Google Play Games services manager (sign-in and leaderboard).
using UnityEngine;

public class GPSManager : Torronor.Singleton<GPSManager>
{
    public void AuthenticateAndShowLeaderBoard()
    {
        Debug.Log("[GPS] AuthenticateAndShowLeaderBoard");
    }
}
