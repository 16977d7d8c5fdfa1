using UnityEngine;

/// <summary>
/// Sits on "UI" beside GameUI: the game's popups (the prefab "PopUp", or "CoinsPurchasePopup" for a
/// coin pack: a message in "Text", a "yes_btn" that sends yes and a "cross_btn" that sends cross) and
/// what their answers do: quit, go on as a guest, buy an item with coins, buy coins through Google
/// billing. At the first start of a run it also sets up the billing and asks the server whether
/// the game needs an update.
/// </summary>
public class Store : MonoBehaviour
{
	/// <summary>True once the billing and the update check have run; a logout clears it.</summary>
	public static bool SceneLoaded;
	/// <summary>1: a test purchase left in the inventory is consumed (GoogleIABEventListener).</summary>
	public static int testing = 1;
	/// <summary>Set by api_general.update_popup_check once the server has answered.</summary>
	public static bool CheckUpdate, UpdateAvailable, ForcedUpdate;
	/// <summary>The server's update notice.</summary>
	public static string UpdateText;

	public GameUI refrence;
	public GameObject popup_created;
	public GameObject CoinsPurchasePopup;
	/// <summary>The coin-priced item that GameUI.PurchasingItems asks about.</summary>
	public string itemType = string.Empty;
	/// <summary>The coin pack that GameUI.Buy_Coins asks about, and its coins.</summary>
	public string product_identifier = string.Empty;
	public int coins_Count;
	/// <summary>Set by GameUI when the popup reports a Facebook share.</summary>
	public bool check;

	string licenceKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	GameObject popUp, shownPrefab, beneath;
	bool forcedPopup;

	void Awake()
	{
		refrence = GetComponent<GameUI>();
		popUp = Resources.Load<GameObject>("PopUp");
		CoinsPurchasePopup = Resources.Load<GameObject>("CoinsPurchasePopup");
	}

	void Start()
	{
		if (!SceneLoaded)
		{
			SceneLoaded = true;
			GoogleIAB.init(licenceKey);
			GoogleIAB.queryInventory(new string[] { "coins.1000", "coins.2500", "coins.4000", "coins.10000", "coins.25000" });
			StartCoroutine(api_general.update_popup_check());
		}
	}

	void Update()
	{
		if (CheckUpdate)
		{
			CheckUpdate = false;
			if (ForcedUpdate)
			{
				popup_call(UpdateText, true, true, "popup_created");
			}
			else if (UpdateAvailable)
			{
				popup_call(UpdateText, true, false, "popup_created");
			}
		}
	}

	public void popup_call(string message, bool okOnly, bool forced, string name)
	{
		Create_PopUp(popUp, message, okOnly, forced, name);
	}

	public void ShowAlerts(string message, bool okOnly, bool forced)
	{
		popup_call(message, okOnly, forced, "popup_created");
	}

	/// <summary>
	/// Shows the message in a popup named name (the back key dispatches on it), with the yes button
	/// unless okOnly; a forced popup can't be closed: its cross quits. A popup already open is
	/// replaced, and the panel beneath it is kept for the new one.
	/// </summary>
	public void Create_PopUp(GameObject prefab, string message, bool okOnly, bool forced, string name)
	{
		if (refrence.currentPanel != popup_created)
		{
			beneath = refrence.currentPanel;
		}
		Close();
		popup_created = NGUITools.AddChild(transform.FindChild("UICamera").gameObject, prefab);
		popup_created.name = name;
		// In front of the panels, which sit at z 900.
		popup_created.transform.localPosition = new Vector3(0, 0, 800);
		popup_created.transform.FindChild("Text").GetComponent<UILabel>().text = message;
		Button("yes_btn", "yes").SetActive(!okOnly);
		Button("cross_btn", "cross");
		shownPrefab = prefab;
		forcedPopup = forced;
		check = false;
		refrence.currentPanel = popup_created;
	}

	GameObject Button(string child, string function)
	{
		UIButtonMessage b = popup_created.transform.FindChild(child).GetComponent<UIButtonMessage>();
		b.target = gameObject;
		b.functionName = function;
		return b.gameObject;
	}

	void Close()
	{
		if (popup_created)
		{
			popup_created.SetActive(false);
			Destroy(popup_created);
		}
	}

	public void yes()
	{
		if (!popup_created)
		{
			return;
		}
		string name = popup_created.name;
		bool coinPack = shownPrefab == CoinsPurchasePopup;
		Close();
		refrence.currentPanel = beneath;
		if (name == "Quit")
		{
			Application.Quit();
		}
		else if (name == "Alert")
		{
			// The Facebook prompt's yes (and the back key) goes on as a guest; its cross logs in.
			refrence.ProceedNext();
		}
		else if (coinPack)
		{
			// The billing answers through GoogleIABEventListener.
			refrence.loading.SetActive(true);
			refrence.StartCoroutine(refrence.InAppTimer());
			GoogleIAB.purchaseProduct(product_identifier);
		}
		else if (itemType != string.Empty)
		{
			BuyWithCoins();
		}
	}

	public void cross()
	{
		if (!popup_created)
		{
			return;
		}
		if (forcedPopup)
		{
			Application.Quit();
			return;
		}
		string name = popup_created.name;
		Close();
		refrence.currentPanel = beneath;
		if (name == "HospitalAlert")
		{
			refrence.OnStartSplashPressed();
		}
		else if (name == "Alert")
		{
			GetComponent<Login_FB>().login();
		}
		else if (refrence.BoostInst != null && !refrence.BoostInst.activeSelf)
		{
			// The in-game boost popup was hidden for this purchase: back to the game.
			SendMessage("CancelBoostPurchase");
		}
	}

	/// <summary>
	/// Takes the price that GameUI.PurchasingItems checked and grants the item.
	/// </summary>
	void BuyWithCoins()
	{
		GameData.TOTAL_COINS -= (itemType == "BiggerBlast" || itemType == "Bomb" || itemType == "BlastPowerUp") ? 2000 : 3000;
		// UpdateBombBoost raises the bigger-blast count and UpdateBiggerBlastBoost the bomb count.
		if (itemType == "BiggerBlast")
			refrence.UpdateBombBoost(1);
		else if (itemType == "Bomb")
			refrence.UpdateBiggerBlastBoost(1);
		else if (itemType == "Timer")
			refrence.UpdateFreezeTimeBoost(1);
		else if (itemType == "Multiplier")
			refrence.UpdateMultiplierBoost(1);
		else if (itemType == "Swipe")
			refrence.UpdateIllegalBoost(1);
		else if (itemType == "BlastPowerUp")
			refrence.UpdateBiggerBlastPowerUp();
		else if (itemType == "TimerPowerup")
			refrence.UpdateFreezeTimePowerUp();
		else if (itemType == "MultiplierPowerUp")
			refrence.UpdateMultiplierPowerUp();
		else
		{
			// A combo: one of each boost and a power-up.
			refrence.UpdateBiggerBlastBoost(1);
			refrence.UpdateFreezeTimeBoost(1);
			refrence.UpdateMultiplierBoost(1);
			refrence.UpdateBombBoost(1);
			refrence.UpdateIllegalBoost(1);
			if (itemType == "BoostPlusMultiplier")
				refrence.UpdateMultiplierPowerUp();
			else if (itemType == "BoostPlusTimer")
				refrence.UpdateFreezeTimePowerUp();
			else
				refrence.UpdateBiggerBlastPowerUp();
		}
		itemType = string.Empty;
		GameData.Instance.SaveData();
		UpdateCions();
		// In play this ends in "Purchase Successful!" (GameUI.UpdateLabels).
		refrence.UpdateLabels();
	}

	/// <summary>
	/// Shows GameData.TOTAL_COINS in the open store's coins label.
	/// </summary>
	public void UpdateCions()
	{
		if (refrence.storeCoins != null)
		{
			refrence.CoinsSepratedByComma(GameData.TOTAL_COINS.ToString(), refrence.storeCoins.GetComponent<UILabel>());
		}
	}
}
