/*
 * Shop panel whose coin pack pays 25 coins after a rewarded video; Escape closes it only while it
 * is the top popup.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
	public CoinManager coinManager;
    public Button coinPack0Button;
    
	[HideInInspector]
	public string shopSource;
	[HideInInspector]
	public string shopSourceType;
    
	void Awake()
	{
	}
	
	public void OnClickCloseButton()
	{
		GameManager.Instance.PanelMngr.CloseShopPanel();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.PanelMngr.IsLastOpenedPopup(this.gameObject))
		{
			GameManager.Instance.PanelMngr.CloseShopPanel();
		}
	}

    public void OnClickCoinPack0() {
        // The button stays off until the callback, blocking a second request; any result
        // re-enables it and closes the shop, and only success pays.
        coinPack0Button.interactable = false;
	    MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD,ADSpot.AddCoin,
	        AddCoinCallBack);
    }
	
	private void AddCoinCallBack(bool result)
	{
	    coinPack0Button.interactable = true;
        GameManager.Instance.PanelMngr.CloseShopPanel();
	    if (result)
	    {
	        coinManager.Coin += 25;
	    }
	}
}
