// Stands in for the Google+ plug-in: the page is opened through Application.OpenURL.
using UnityEngine;

public static class GooglePlus2x
{
    public static void showGooglePlus(string url)
    {
        Debug.Log("[GooglePlus] showGooglePlus " + url);
        Application.OpenURL(url);
    }

    public static void showGooglePlus()
    {
        Debug.Log("[GooglePlus] showGooglePlus");
    }
}
