using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Shop scene. A popup dialog disables every button until PressPopupClose re-enables them.
/// </summary>
public class ShopScript : MonoBehaviour 
{
	public ParticleSystem particlesDrag;
	
	public GameObject dialogReport;
	public GameObject dialogGel;
	
	public Text dialogText;
	
	// In-app purchase items and their prices are labelled with these Text objects
	public Text item1PriceText;
	public Text item2PriceText;
	public Text item3PriceText;
	
	// Buttons for shop purchase items and restore purchases (ios only)
	public Button item1Button;
	public Button item2Button;
	public Button item3Button;
	public Button item4Button;
	
	public Button backButton;
	
	private PurchaserScript purchaserScript;
	
	private GameObject[] ghostPiecesArray;
	private int ghostIndex;

	// Use this for initialization
	void Start () 
	{
		// Populate ghost pieces array
		ghostPiecesArray = GameObject.FindGameObjectsWithTag("ghostpiece");
		
		// Draws the drag particles over the sprites.
		particlesDrag.GetComponent<Renderer>().sortingLayerName = "AboveSprites";
		
		// Only has effect on iOS (restore purchases)
		if (Application.platform == RuntimePlatform.Android) 
		{
			// Hidden on Android. SetButtonsInteractable checks activeSelf, so it never touches the
			// button there.
			item4Button.gameObject.SetActive(false);
		}
		
		
		// In-App Purchasing
		
		purchaserScript = GetComponent<PurchaserScript>();
		
		// Register callbacks
		purchaserScript.purchaserInitCallback = ConfigureShopUI;
		// Callbacks are registered before the IsInitialized check. A later initialization still
		// reaches ConfigureShopUI through the callback, and one that has already finished is
		// handled by the direct call.
		purchaserScript.purchaserInitFailCallback = ReportShopInitError;
		purchaserScript.purchaserGeneralCallback = ReportMessage;
		purchaserScript.purchaserSuccessCallback = ReportPurchaseSuccess;
		
		if (purchaserScript.IsInitialized()==true)
		{
			ConfigureShopUI();
		}
		
		// Gaming music
		if (MusicMgr.musicMgr.m_audioTrackSrc.isPlaying==true) 
		{
			// Music already playing
			if (MusicMgr.musicMgr.currentTrack != MusicMgr.GAMING_MUSIC_INDEX) 
			{
				// A different track is queued and the current one faded out. If the gaming track
				// is already playing, it continues without restarting.
				MusicMgr.musicMgr.PreparePendingTrack(MusicMgr.GAMING_MUSIC_INDEX, true);
				MusicMgr.musicMgr.FadeOutTrack();
			}
		}
		else 
		{
			// No music playing
			MusicMgr.musicMgr.PlayTrack(MusicMgr.GAMING_MUSIC_INDEX, true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			// GetKey stays true while held. The return stops any other input being handled this
			// frame.
			if (Input.GetKey(KeyCode.Escape)) 
			{
				SceneManager.LoadScene("Main-Menu");
				return;
			}
		}
		
		// Taps over UI elements are ignored, so shop buttons do not spawn ghost pieces.
		if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) 
		{
			// Launch ghost piece animation and associated FX and SFX
			Vector2 pos1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			particlesDrag.Play();
			// Start fade for the next ghost piece currently pointed to
			ghostPiecesArray[ghostIndex].GetComponent<GhostFadeScript>().BeginFadeIn(pos1.x, pos1.y);
			ghostIndex++;
			ghostIndex = ghostIndex % ghostPiecesArray.Length;
			AudioMgr.audioMgr.PlayClipOneShot(11);
		}
		
		if (Input.GetMouseButton(0))
		{
			Vector3 worldCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// Also move the particles to the drag position
			if (particlesDrag.isPlaying==true) 
			{
				// Only x and y follow the pointer. The particle system keeps its own z.
				particlesDrag.transform.position = new Vector3(worldCoord.x, worldCoord.y, particlesDrag.transform.position.z);
			}
			
		}
		
		if (Input.GetMouseButtonUp(0)) 
		{
			// Stop emitting
			particlesDrag.Stop();
		} 
	}
	
	public void GotoMenu()
	{
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		
		SceneManager.LoadScene("Main-Menu");
	}
	

	public void PressItem1() 
	{
		// On an iOS payment restriction, the check has already shown its own dialog.
		if (CheckIosIapRestriction()==false) return;
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		// If consuming the hints would exceed the maximum allowed no-purchase should be made
		if (LevelProgressControl.control.hintPotCount + PurchaserScript.HintPerPurchase >= LevelProgressControl.HintPotMax) 
		{
			ReportMessage("Sorry, your purchase was prevented as it would take your number of hints over the maximum allowed.");
			return;
		}
		
		purchaserScript.BuyConsumableHints();
	}
	
	public void PressItem2() 
	{
		if (CheckIosIapRestriction()==false) return;
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		// If already purchased: just tell the user
		if (LevelProgressControl.control.iapUnlockLevels == true) 
		{
			ReportMessage("No purchase necessary. It looks like you've already unlocked the levels! Visit the map screen.");
			return;
		}
		// Just to add something more subtle: IAP unlock levels only possible before all puzzles are unlocked
		if (LevelProgressControl.control.NumberOfPostcardsUnlocked() >= LevelProgressControl.NumberOfPacks) 
		{
			ReportMessage("No purchase necessary. It looks like you've already unlocked all current areas!");
			return;
		}
		
		purchaserScript.BuyNonConsumableUnlockLevels();
	}

	public void PressItem3()
	{
		if (CheckIosIapRestriction()==false) return;
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		// If already purchased: just tell the user
		if (LevelProgressControl.control.iapDisableAds == true) 
		{
			ReportMessage("No purchase necessary. It looks like you've already disabled periodic adverts.");
			return;
		}
		
		purchaserScript.BuyNonConsumableDisableAds();
	}
	
	public void PressItem4() 
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) 
		{
			// No effect on GooglePlay currently
			AudioMgr.audioMgr.PlayClipOneShot(11);
			return;
		}
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		// Currently does not flag errors to the user in any way.
		purchaserScript.RestorePurchases();
	}
	
	public void PressPopupClose() 
	{
		// Reverses the "In" animations started by the report methods.
		dialogReport.GetComponent<Animation>().Play("Slide-BackDialog-Out");
		dialogGel.GetComponent<Animation>().Play("Fade-Out-Gel");
		
		// Re-activate other input
		SetButtonsInteractable(true);
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.POPUP_OUT_INDEX);
	}
	
	// Manage buttons interactable setting
	private void SetButtonsInteractable(bool bSetting)
	{
		backButton.interactable = bSetting;
		item1Button.interactable = bSetting;
		item2Button.interactable = bSetting;
		item3Button.interactable = bSetting;
		
		// Only relevant on iOS
		if (item4Button.gameObject.activeSelf==true) 
		{
			item4Button.interactable = bSetting;
		}
	}
	
	
	private void ConfigureShopUI()
	{
		// Retrieve the localized price strings
		item1PriceText.text = purchaserScript.ShopGetItemPrice(PurchaserScript.kProductIDConsumableHints);
		item2PriceText.text = purchaserScript.ShopGetItemPrice(PurchaserScript.kProductIDNonConsumableUnlockLevels);
		item3PriceText.text = purchaserScript.ShopGetItemPrice(PurchaserScript.kProductIDNonConsumableDisableAds);
	}
	
	private void ReportShopInitError(string error) 
	{
		dialogReport.GetComponent<Animation>().Play("Slide-BackDialog-In");
		dialogGel.GetComponent<Animation>().Play("Fade-In-Gel");
		dialogText.text = "Sorry, the shop is currently experiencing technical issues.\n"+error;
		
		SetButtonsInteractable(false);
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.POPUP_OUT_INDEX);
	}
	
	/// <summary>
	/// Unknown ids return before saving or showing anything.
	/// </summary>
	private void ReportPurchaseSuccess(int id) 
	{
		// Respond to different purchase types
		string message;
		if (id == PurchaserScript.kIdConsumableHints) 
		{
			// The count in this message is literal text and is not read from
			// PurchaserScript.HintPerPurchase.
			message = "25 very useful hints purchased. Don't forget to use them. Thank you!";
		}
		else if (id == PurchaserScript.kIdNonConsumableUnlockLevels)
		{
			message = "All puzzles are now unlocked. Visit the map screen and explore. Thank you!";
		}
		else if (id == PurchaserScript.kIdNonConsumableDisableAds)
		{
			message = "Periodic adverts have been disabled. Thank you!";
		}
		else
		{
			return;
		}
		
		// In case of a crash, save the data now
		LevelProgressControl.control.SaveProgressData();
		
		dialogReport.GetComponent<Animation>().Play("Slide-BackDialog-In");
		dialogGel.GetComponent<Animation>().Play("Fade-In-Gel");
		dialogText.text = message;
		
		SetButtonsInteractable(false);
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.POPUP_OUT_INDEX);
	}
	
	private void ReportMessage(string error) 
	{
		dialogReport.GetComponent<Animation>().Play("Slide-BackDialog-In");
		dialogGel.GetComponent<Animation>().Play("Fade-In-Gel");
		dialogText.text = error;
		
		SetButtonsInteractable(false);
		
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.POPUP_OUT_INDEX);
	}
	
	/// <summary>
	/// Returns false only on iOS when payments are disabled. It opens the dialog itself, so callers
	/// just return.
	/// </summary>
	private bool CheckIosIapRestriction() 
	{
		bool bResult = true;
		
		// Only an issue on iOS
		if ( (Application.platform == RuntimePlatform.IPhonePlayer) &&	// iOS
			(purchaserScript.canMakePayments == false) )	// Restriction
		{
			bResult = false;
			dialogReport.GetComponent<Animation>().Play("Slide-BackDialog-In");
			dialogGel.GetComponent<Animation>().Play("Fade-In-Gel");
			dialogText.text = "In App Purchases have been restricted on this device. Please seek the bill payers assistance.";
			
			SetButtonsInteractable(false);
			
			AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
			AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.POPUP_OUT_INDEX);
		}
		
		return bResult;
	}
}
