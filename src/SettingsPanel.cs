/*
 * Settings panel that toggles game-services sign-in and keeps its button sprite in step with
 * PublishingService events. Handlers are added in Awake and removed in OnDestroy, so
 * PublishingService.Instance must exist for the panel's whole life.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    public GameObject restorePurchase;
    public Image GpgsButton;
    public Sprite SignInImage;
    public Sprite SignOutImage;
    void Awake()
    {
        PublishingService.Instance.OnGameServicesLoginSucceeded += UpdateGpgsButtonState;
        PublishingService.Instance.OnGameServicesLoginFailed += UpdateGpgsButtonState;
        PublishingService.Instance.OnGameServicesLogout += UpdateGpgsButtonState;
    }

    private void OnDestroy()
    {
        PublishingService.Instance.OnGameServicesLoginSucceeded -= UpdateGpgsButtonState;
        PublishingService.Instance.OnGameServicesLoginFailed -= UpdateGpgsButtonState;
        PublishingService.Instance.OnGameServicesLogout -= UpdateGpgsButtonState;
    }

    private void OnEnable()
    {
        this.restorePurchase.SetActive(false);
    }
   
    public void OnClickGPGSButton()
    {
        // Without a connection, neither sign-in nor sign-out is attempted; a warning panel is
        // shown instead.
        if(InternetChecker.Status())
        {
            PublishingService service = PublishingService.Instance;

            if (service.IsLoggedInGameServices())
            {
                service.LogoutGameServices();
            }
            else
            {
                service.LoginGameServices();
            }
        }else
        {
            GameManager.Instance.PanelMngr.ShowWarningPanel(WarningTypes.NoInternet);
        }
 
    }

    /// <summary>
    /// Sign-out raises its event synchronously, while sign-in results come through the SDK's
    /// SocialLoggedIn callback; a signed-in state shows the sign-out sprite.
    /// </summary>
    void UpdateGpgsButtonState()
    {
        GpgsButton.sprite = PublishingService.Instance.IsLoggedInGameServices() ? SignOutImage : SignInImage;
    }

    void Update()
    {
        // Unlike Shop, Escape closes this panel without checking whether another popup is on top.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.Instance.PanelMngr.CloseSettingsPanel();
        }
    }
}
