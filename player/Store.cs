// The store's part of the host: the billing listener in the main scene, the store prefab with its
// tab grids, each holding the named children that GameUI fills (plainest form), and the in-game
// boost purchase popup's buy and cancel buttons.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The Prime31 billing listener: its own object, awake before Store.Start sets up the billing.</summary>
		static partial void BuildStore()
		{
			new GameObject("GoogleIABEventListener").AddComponent<GoogleIABEventListener>();
		}

		static partial void RegisterStorePrefabs()
		{
			// The store, an NGUI panel (the coins label's parent rect): coins label, loader, the four
			// tab sprites, the back button, the coins grid it opens on.
			EngineHost.RegisterPrefab("Store", () =>
			{
				GameObject store = new GameObject("Store");
				store.AddComponent<UIPanel>();
				Obj("Label", Obj("Coins", store)).AddComponent<UILabel>();
				Obj("Loader", store);
				GameObject options = Obj("Options", store);
				string[] tabs = { "Coin", "Boost", "PowerUp", "Combo" }, pressed = { "OnCoinsPressed", "OnBoostsPressed", "OnPowerUpsPressed", "OnCombosPressed" };
				for (int i = 0; i < 4; i++)
					Button(Obj((i + 1).ToString(), options), tabs[i], pressed[i]).AddComponent<UISprite>();
				Button(store, "BackButton", "OnSettingBack");
				StoreGrid("CoinsGrid", CoinPacks).transform.parent = store.transform;
				return store;
			});
			// The grids: each item "N" a button, its count (boosts, power-ups) written in "N/Icon/Label",
			// in the order GameUI writes them.
			EngineHost.RegisterPrefab("CoinsGrid", () => StoreGrid("CoinsGrid", CoinPacks));
			EngineHost.RegisterPrefab("BoostsGrid", () => StoreGrid("BoostsGrid", "Buy_Bomb", "Buy_Timer", "Buy_Multiplier", "Buy_BiggerBlast", "Buy_Swipe"));
			EngineHost.RegisterPrefab("PowerupGrid", () => StoreGrid("PowerupGrid", "BlastPowerUp", "TimerPowerUp", "MultiplierPowerUp"));
			EngineHost.RegisterPrefab("CombosGrid", () => StoreGrid("CombosGrid", "BoostPlusBiggerBlast", "BoostPlusTimer", "BoostPlusMultiplier"));
			// The in-game boost purchase popup, blank but for its buy button, which must be there when
			// GameUI targets the panel's buttons (the code then sets the Buy_* it sends).
			EngineHost.RegisterPrefab("BoostPopUp", () =>
			{
				GameObject popup = EngineHost.Placeholder("BoostPopUp");
				Button(popup, "BuyButton", null);
				Button(popup, "CancelButton", "CancelBoostPurchase");
				return popup;
			});
		}

		static readonly string[] CoinPacks = { "OnBuy1000Coins", "OnBuy2500Coins", "OnBuy4000Coins", "OnBuy10000Coins", "OnBuy25000Coins" };

		static GameObject StoreGrid(string name, params string[] items)
		{
			GameObject grid = new GameObject(name);
			for (int i = 0; i < items.Length; i++)
				Obj("Label", Obj("Icon", Button(grid, (i + 1).ToString(), items[i]))).AddComponent<UILabel>();
			return grid;
		}
	}
}
