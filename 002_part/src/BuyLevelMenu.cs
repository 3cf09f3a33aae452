/*
 * Draws a full-screen immediate-mode menu of purchasable level packs. Show sets showMenu, and
 * while it is set each OnGUI pass draws one button per caption. A button press, when
 * StoreKitBinding allows payments, requests product data and sets waitingForPurchase. Later OnGUI
 * passes poll GameStore.gotProduct, then call purchaseProduct once and clear the flags. Start
 * picks a font by screen width, and CalculateValues derives every rectangle from the screen size.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class BuyLevelMenu : MonoBehaviour
{
	/// <summary>
	/// Captions and buttonValues are parallel by index: pressing caption i requests the product id
	/// at buttonValues[i].
	/// </summary>
	private UnityScript.Lang.Array buttonCaptions = (UnityScript.Lang.Array) new string[] {"Level Pack - 0.99$\n Unlocks every level and\n disables ads."};

	private UnityScript.Lang.Array buttonValues = (UnityScript.Lang.Array) new string[] {GameStore.LevelPackId};

	private Rect bgRect;

	public Rect menuRect;

	public float sideBorder = 10;

	public float topBorder = 50;

	public float buttonDistance = 5;

	public float backDistance = 30;

	public bool recalculateOnUpdate = false;

	private Rect buttonRect;

	private Rect backButtonRect;

	private Font font;

	public Font smallFont;

	public Font bigFont;

	private bool showMenu;

	private bool waitingForPurchase;

	private string purchaseMessage = string.Empty;

	private int dotCounter;

	public virtual void Start()
	{
		if (Screen.width > 480) {
			font = bigFont;
		} else {
			font = smallFont;
		}
		CalculateValues();
	}

	public virtual void Update()
	{
		if (recalculateOnUpdate) {
			CalculateValues();
		}
	}

	public virtual void OnGUI()
	{
		// The purchase is polled even after Back hides the menu, because Back leaves
		// waitingForPurchase set.
		if (waitingForPurchase || showMenu) {
			Font previousFont = GUI.skin.font;
			GUI.skin.font = font;
			if (waitingForPurchase) {
				if (GameStore.gotProduct) {
					StoreKitBinding.purchaseProduct(GameStore.product.productIdentifier, 1);
					GameStore.gotProduct = false;
					waitingForPurchase = false;
					showMenu = false;
				}
				if (showMenu) {
					GUI.Box(bgRect, string.Empty);
					string bck = "Waiting for purchase";
					dotCounter++;
					// Shows 0 to 3 dots, stepping every 250 OnGUI calls; for example, dotCounter
					// 600 gives 600/250 = 2, so two dots.
					for (int i = 0; i < (dotCounter / 250) % 4; i++) {
						bck = RuntimeServices.op_Addition(bck, ".");
					}
					GUI.Box(menuRect, bck);
					if (GUI.Button(backButtonRect, "Back")) {
						showMenu = false;
					}
				}
			} else if (showMenu) {
				GUI.Box(bgRect, string.Empty);
				GUI.Box(menuRect, "Level Packs");
				// The loop below advances buttonRect.y, so it is reset to the top of the menu on
				// every pass.
				buttonRect.y = menuRect.y + topBorder;
				for (int i = 0; i < buttonCaptions.length; i++) {
					GUI.enabled = true;
					if (GUI.Button(buttonRect, buttonCaptions[i].ToString())) {
						// When payments are not allowed, the press does nothing and the menu stays
						// open.
						if (StoreKitBinding.canMakePayments()) {
							string val = buttonValues[i].ToString();
							StoreKitBinding.requestProductData(val);
							waitingForPurchase = true;
						}
					}
					buttonRect.y = buttonRect.y + buttonRect.height + buttonDistance;
				}
				GUI.enabled = true;
				if (GUI.Button(backButtonRect, "Back")) {
					showMenu = false;
				}
			}
			// Restores the shared skin font so GUI drawn elsewhere keeps its own font.
			GUI.skin.font = previousFont;
		}
	}

	private void CalculateValues()
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		bgRect = new Rect(0, 0, screenWidth, screenHeight);
		// Integer division runs before the multiply; for example, width 1000 gives 333*2 = 666.
		float width = (screenWidth / 3) * 2;
		float height = (screenHeight / 6) * 5;
		menuRect = new Rect((screenWidth - width) / 2, (screenHeight - height) / 2, width, height);
		float buttonWidth = width - (2 * sideBorder);
		// The extra slot in the divisor is for the Back button. For a 960x640 screen with default
		// borders: height = 106*5 = 530, and (530-10-50-30)/2 - 5 = 215.
		float buttonHeight = ((height - sideBorder - topBorder - backDistance) / (buttonCaptions.length + 1)) - buttonDistance;
		buttonRect = new Rect(menuRect.x + sideBorder, 0, buttonWidth, buttonHeight);
		// The Back button is half a button tall and sits at the bottom of the menu, inside the
		// side border.
		backButtonRect = new Rect(menuRect.x + sideBorder, menuRect.y + height - sideBorder - (buttonHeight / 2), buttonWidth, buttonHeight / 2);
	}

	public virtual void Show()
	{
		showMenu = true;
	}

	public virtual void Hide()
	{
		showMenu = false;
	}

	public virtual void ShowPurchaseMessage(string msg)
	{
		purchaseMessage = msg;
	}

	public void Main()
	{
	}
}
