// Stand-in for the TabTale publishing SDK types (the SDK is not on this machine). Nothing here
// can buy anything: there is no store.
namespace TabTale
{
    public class InAppPurchasableItem
    {
        public string id;
    }

    public enum PurchaseIAPResultCode
    {
        Success,
        Failed,
        Cancelled
    }

    public enum BillerErrors
    {
        NO_ERROR,
        UNKNOWN_ERROR
    }
}
