// Stand-in for the publisher SDK's game services and billing (the SDK is not on this machine).
// Game services start signed out and sign in on request; the leaderboard is printed, not shown.
// There is no store: a purchase is answered unpaid unless a test sets PaysPurchases.
using System;
using UnityEngine;

namespace TabTale
{
    public class PublisherSdk
    {
        public static bool PaysPurchases;

        public event Action<bool> SocialLoggedIn;
        public event Action<PurchaseIAPResult> BillingPurchased;

        public bool IsSignedIn { get; private set; }

        public void SignIn()
        {
            IsSignedIn = true;
            Debug.Log("[GameServices] signed in");
            SocialLoggedIn?.Invoke(true);
        }

        public void SignOut()
        {
            IsSignedIn = false;
            Debug.Log("[GameServices] signed out");
        }

        public void ShowLeaderboard()
        {
            Debug.Log("[GameServices] leaderboard");
        }

        public void Purchase(string itemId)
        {
            Debug.Log("[Billing] " + itemId + (PaysPurchases ? ": paid" : ": refused, unpaid"));
            var item = new InAppPurchasableItem { id = itemId };
            BillingPurchased?.Invoke(PaysPurchases ? new PurchaseIAPResult(item) : new PurchaseIAPResult(item, PurchaseIAPResultCode.Failed, BillerErrors.UNKNOWN_ERROR));
        }
    }
}
