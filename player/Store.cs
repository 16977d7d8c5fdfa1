// The store's part of the host: the billing listener in the main scene, the store prefab with its
// tab grids, each holding the named children that GameUI fills (plainest form), and the in-game
// boost purchase popup's buy button.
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
				string[] tabs = { "Coin", "Boost", "PowerUp", "Combo" };
				for (int i = 0; i < 4; i++)
					Obj(tabs[i], Obj((i + 1).ToString(), options)).AddComponent<UISprite>();
				Button(store, "BackButton", "OnSettingBack");
				Obj("CoinsGrid", store);
				return store;
			});
			// The grids whose counts GameUI writes in "N/Icon/Label": 5 boosts, 3 power-ups.
			EngineHost.RegisterPrefab("BoostsGrid", () => StoreGrid("BoostsGrid", 5));
			EngineHost.RegisterPrefab("PowerupGrid", () => StoreGrid("PowerupGrid", 3));
			// The in-game boost purchase popup, blank but for its buy button, which must be there when
			// GameUI targets the panel's buttons (the code then sets the Buy_* it sends).
			EngineHost.RegisterPrefab("BoostPopUp", () =>
			{
				GameObject popup = EngineHost.Placeholder("BoostPopUp");
				Button(popup, "BuyButton", null);
				return popup;
			});
		}

		static GameObject StoreGrid(string name, int items)
		{
			GameObject grid = new GameObject(name);
			for (int i = 1; i <= items; i++)
				Obj("Label", Obj("Icon", Obj(i.ToString(), grid))).AddComponent<UILabel>();
			return grid;
		}
	}
}
