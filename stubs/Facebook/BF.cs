// Stands in for the RenbeDor Facebook helper (friend invites).
using UnityEngine;

namespace RenbeDor
{
    public static class BF
    {
        public static void InviteFB()
        {
            Debug.Log("[BF] InviteFB");
        }
    }
}
