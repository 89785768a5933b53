/*
 * Opens the shop scene fresh for each test and sets the store's behaviour (failed start-up, paid
 * or restricted purchases, otherwise declined payment), the platform and saved progress before the
 * first Host.Frame. It then presses the item, restore, close and menu buttons and checks dialog
 * text, button states, granted items and music. Saving of a granted purchase is checked by adding
 * a new LevelProgressControl, which reads the saved data back.
 */
using Billing;
using EngineHost;
using UnityEngine;
using Xunit;

public class ShopTests : EngineTest
{
	const string Unpaid = "Sorry, your purchase could not be completed (PaymentDeclined).";

	readonly ShopScript shop;

	public ShopTests ()
	{
		shop = Scenes.Shop ();
	}

	[Fact]
	public void OpenShowsPricesAndFadesGamingMusicInBehindOtherTrack ()
	{
		// With track 0 already playing, the gaming music becomes current only after about a
		// second, not on the first frame.
		MusicMgr.musicMgr.PlayTrack (0, true);
		Host.Frame ();

		Assert.Equal (new[] { "$0.99", "$2.99", "$1.99" }, new[] { shop.item1PriceText.text, shop.item2PriceText.text, shop.item3PriceText.text });
		Assert.True (shop.item4Button.gameObject.activeSelf);
		Assert.Equal (0, MusicMgr.musicMgr.currentTrack);
		Host.Wait (1.1f);
		Assert.Equal (MusicMgr.GAMING_MUSIC_INDEX, MusicMgr.musicMgr.currentTrack);
	}

	[Fact]
	public void OpenOnAndroidHidesRestoreAndStoreFailureShowsErrorDialog ()
	{
		Application.platform = RuntimePlatform.Android;
		// The failure reason follows on a new line; prices stay null, and item and back buttons
		// stay off until the popup closes. With no track playing before, the gaming music is
		// current at once.
		Store.FailInitialization ("NoNetwork");
		Host.Frame ();

		Assert.False (shop.item4Button.gameObject.activeSelf);
		Assert.Equal ("Sorry, the shop is currently experiencing technical issues.\nNoNetwork", shop.dialogText.text);
		Assert.Null (shop.item1PriceText.text);
		Assert.False (shop.item1Button.interactable || shop.backButton.interactable);
		Assert.Equal (MusicMgr.GAMING_MUSIC_INDEX, MusicMgr.musicMgr.currentTrack);

		shop.PressPopupClose ();
		Assert.True (shop.item1Button.interactable && shop.backButton.interactable);
	}

	[Fact]
	public void EachItemEndsInTheStoresUnpaidAnswer ()
	{
		Host.Frame ();
		// Each of the three presses shows the unpaid message and disables the buttons until the
		// popup closes, and none grants anything.
		foreach (System.Action press in new System.Action[] { shop.PressItem1, shop.PressItem2, shop.PressItem3 })
		{
			press ();
			Assert.Equal (Unpaid, shop.dialogText.text);
			Assert.False (shop.item2Button.interactable);
			shop.PressPopupClose ();
			Assert.True (shop.item2Button.interactable);
		}

		LevelProgressControl control = LevelProgressControl.control;
		Assert.False (control.hintPotCount > 0 || control.iapUnlockLevels || control.iapDisableAds);
	}

	[Fact]
	public void PaidPurchasesAreGrantedSavedAndThanked ()
	{
		Store.PayPurchases ();
		Host.Frame ();

		shop.PressItem1 ();
		Assert.Equal ("25 very useful hints purchased. Don't forget to use them. Thank you!", shop.dialogText.text);
		shop.PressItem2 ();
		Assert.Equal ("All puzzles are now unlocked. Visit the map screen and explore. Thank you!", shop.dialogText.text);
		shop.PressItem3 ();
		Assert.Equal ("Periodic adverts have been disabled. Thank you!", shop.dialogText.text);

		//Saved: a new control reads it back
		new GameObject ("Reloaded").AddComponent<LevelProgressControl> ();
		// One purchase of item 1 gives exactly HintPerPurchase hints.
		Assert.Equal (PurchaserScript.HintPerPurchase, LevelProgressControl.control.hintPotCount);
		Assert.True (LevelProgressControl.control.iapUnlockLevels && LevelProgressControl.control.iapDisableAds);
	}

	[Fact]
	public void HeldItemsAndFullHintPotAreRefusedWithTheirMessages ()
	{
		Store.PayPurchases ();
		LevelProgressControl control = LevelProgressControl.control;
		// Adding HintPerPurchase would reach HintPotMax exactly, yet item 1 is refused and the
		// count stays unchanged.
		control.hintPotCount = LevelProgressControl.HintPotMax - PurchaserScript.HintPerPurchase;
		control.iapUnlockLevels = true;
		control.iapDisableAds = true;
		Host.Frame ();

		shop.PressItem1 ();
		Assert.Equal ("Sorry, your purchase was prevented as it would take your number of hints over the maximum allowed.", shop.dialogText.text);
		Assert.Equal (LevelProgressControl.HintPotMax - PurchaserScript.HintPerPurchase, control.hintPotCount);
		shop.PressItem2 ();
		Assert.Equal ("No purchase necessary. It looks like you've already unlocked the levels! Visit the map screen.", shop.dialogText.text);
		shop.PressItem3 ();
		Assert.Equal ("No purchase necessary. It looks like you've already disabled periodic adverts.", shop.dialogText.text);

		//Progress that has unlocked every area already
		control.iapUnlockLevels = false;
		System.Array.Fill (control.completeArray, 1);
		shop.PressItem2 ();
		Assert.Equal ("No purchase necessary. It looks like you've already unlocked all current areas!", shop.dialogText.text);
		Assert.False (control.iapUnlockLevels);
	}

	[Fact]
	public void IosPaymentRestrictionIsShownAndRestoreRunsOnIosOnly ()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Store.RestrictPayments ();
		Store.PayPurchases ();
		Host.Frame ();

		// The payment restriction refuses the purchase even though PayPurchases was set.
		shop.PressItem3 ();
		Assert.Equal ("In App Purchases have been restricted on this device. Please seek the bill payers assistance.", shop.dialogText.text);
		Assert.False (LevelProgressControl.control.iapDisableAds);
		shop.PressItem4 ();
		Assert.Equal ("Sorry, your purchases could not be restored.", shop.dialogText.text);

		//Elsewhere only the click
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Off iOS, restore only plays the sfx-11 click; the dialog still holds the iOS failure
		// message.
		int played = Sounds ().Length;
		shop.PressItem4 ();
		Assert.Equal (new[] { "sfx-11" }, Sounds () [played..]);
		Assert.Equal ("Sorry, your purchases could not be restored.", shop.dialogText.text);
	}

	[Fact]
	public void MenuButtonAndroidEscapeAndGhostPieces ()
	{
		Application.platform = RuntimePlatform.Android;
		Host.Frame ();
		// On Android the menu button and Escape each load Main-Menu.
		shop.GotoMenu ();
		Host.Key (KeyCode.Escape);
		Assert.Equal (new[] { "Main-Menu", "Main-Menu" }, Host.scenesLoaded);

		// A tap at (2, 3) shows the ghost piece there.
		Host.Tap (2, 3);
		GameObject ghost = GameObject.FindGameObjectsWithTag ("ghostpiece") [0];
		Assert.True (ghost.GetComponent<Renderer> ().enabled);
		AssertAt (2, 3, ghost.transform.position);
	}
}
