/*
 * Runs the starter pack popup. Closing it by button or by Escape counts a close in PlayerPrefs,
 * refreshes the home screen button and closes the panel. A successful purchase or restore of the
 * starter pack item saves the purchase, grants coins and undos, and closes the same way.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class StarterPackManager : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs keys for the close count and the purchased flag, where 1 means bought.
    /// </summary>
    public const string PrefsStarterPackCloseCounter = "starterPackCloseCounter";
    public const string PrefsStarterPackPurchased = "purchasedStarterPack";
    public const string StarterPackItemId = "starterpack";

    /// <summary>
    /// Static, so it lasts for the whole session across panel instances, but it is not saved.
    /// </summary>
    public static bool StarterPackShowed;

    public HomeManager homeManager;
    public int coinAmount;
    public int undoAmount;

    void Awake(){
        // If the object is active when Awake runs, it is turned off and the homeManager lookup
        // below is skipped.
        if(this.gameObject.activeSelf){
            this.gameObject.SetActive(false);
            return;
        }

        homeManager = homeManager.GetComponent<HomeManager>();

    }

    void OnEnable(){
        // The handler is only attached while the panel is enabled. Purchase events that arrive
        // while it is hidden are not handled here.
        PublishingService.Instance.OnPurchaseOrRestoreSucceeded += OnPurchaseSucceeded;
    }

    void OnDisable(){
        PublishingService.Instance.OnPurchaseOrRestoreSucceeded -= OnPurchaseSucceeded;
    }

    public void OnClickCloseButton()
    {
        // Marks the pack as shown; Escape does the same through this button.
        StarterPackShowed = true;
        Close();
        
    }

    private void Close()
    {
        // The counter is raised before CheckStarterPackButton runs, so that check sees the new
        // count.
        IncreaseStarterPackCloseCounter();
        homeManager.CheckStarterPackButton();
        GameManager.Instance.PanelMngr.CloseStarterPackPanel();
    }

    void Update()
    {
        // Escape acts only when this panel is the topmost popup, so a popup stacked on top handles
        // its own Escape first.
        if(Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.PanelMngr.IsLastOpenedPopup(this.gameObject))
        {
            OnClickCloseButton();
        }
    }

    private void IncreaseStarterPackCloseCounter()
    {
        int counter = PlayerPrefs.GetInt(PrefsStarterPackCloseCounter, 0);
        // Pre-increment stores the new value, e.g. a stored 2 becomes 3.
        PlayerPrefs.SetInt(PrefsStarterPackCloseCounter, ++counter);
    }

    public void OnClickPurchaseButton(){
        PublishingService.Instance.PurchaseItem(StarterPackItemId);
    }

    void OnPurchaseSucceeded(InAppPurchasableItem item, bool isRestored){
        // The event fires for every item, so anything other than the starter pack is ignored.
        if(item.id != StarterPackItemId){
            return;
        }
        PlayerPrefs.SetInt(PrefsStarterPackPurchased, 1);
        homeManager.coinManager.Coin += coinAmount;
        // The reward is added to the current stored undo count, e.g. 3 stored plus an undoAmount
        // of 5 gives 8.
        PlayerPrefs.SetInt(UndoController.PrefsUndoQty, UndoController.UndoQty() + undoAmount);
        Close();
    }
}
