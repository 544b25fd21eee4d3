/*
 * Bundles the outcome of an in-app purchase: the item, a result code and a biller error,
 * defaulting to success with no error.
 */
namespace TabTale
{
    public class PurchaseIAPResult
    {
        public InAppPurchasableItem purchasedItem;
        public PurchaseIAPResultCode result;
        public BillerErrors error;



        /// <summary>
        /// Callers passing only the item get Success and NO_ERROR.
        /// </summary>
        public PurchaseIAPResult( InAppPurchasableItem purchasedItem, PurchaseIAPResultCode result = PurchaseIAPResultCode.Success , BillerErrors error = BillerErrors.NO_ERROR)
        {
            this.purchasedItem = purchasedItem;
            this.result = result;
            this.error = error;
        }
    }
}
