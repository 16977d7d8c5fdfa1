/*
 * Defines the boost and power-up kinds. InAppCallback adds granted amounts to running totals in
 * PlayerPrefs, with one key per kind.
 */
using UnityEngine;

public class BoostType
{
	public enum TYPE
	{
		NONE,
		BIGGER_BLAST,
		FREEZE_TIME,
		MULTIPLIER,
		BOMB,
		ILLEGAL_SWIPE
	}
}

public class PowerUpType
{
	public enum TYPE
	{
		NONE,
		BIGGER_BLAST,
		FREEZE_TIME,
		MULTIPLIER
	}
}

public class InAppCallback
{
	
	public void UpdateCoins(int CoinCount)
	{
		UpdateStore("TotalCoins", CoinCount);
	}
	
	/// <summary>
	/// Kinds without a branch, such as NONE, leave KeyName empty.
	/// </summary>
	public void UpdateBoost(BoostType.TYPE Type, int _count)
	{
		string KeyName = string.Empty;
		if(Type == BoostType.TYPE.BIGGER_BLAST)
			KeyName = "BoostBiggerBlast";
		else if(Type == BoostType.TYPE.BOMB)
			KeyName = "BoostBomb";
		else if(Type == BoostType.TYPE.FREEZE_TIME)
			KeyName = "BoostFreezeTime";
		else if(Type == BoostType.TYPE.ILLEGAL_SWIPE)
			KeyName = "BoostIllegalSwipe";
		else if(Type == BoostType.TYPE.MULTIPLIER)
			KeyName = "BoostMultiplier";
		
		UpdateStore(KeyName, _count);
	}

	public void UpdatePowerUp(PowerUpType.TYPE Type, int Count)
	{
		string prefKey = string.Empty;
		if(Type == PowerUpType.TYPE.BIGGER_BLAST)
			prefKey = "PowerUpBiggerBlast";
		else if(Type == PowerUpType.TYPE.MULTIPLIER)
			prefKey = "PowerUpMultiplier";
		else if(Type == PowerUpType.TYPE.FREEZE_TIME)
			prefKey = "PowerUpFreezeTime";
		
		UpdateStore(prefKey, Count);
	}
	
	/// <summary>
	/// A missing key starts at 0, and Count is added, so a negative Count subtracts. For example, a
	/// stored 5 plus a Count of 3 saves 8.
	/// </summary>
	private void UpdateStore(string PrefKey, int Count)
	{
		int Total = 0;
		if(PlayerPrefs.HasKey(PrefKey))
			Total = PlayerPrefs.GetInt(PrefKey);

		Total = Total + Count;
		PlayerPrefs.SetInt(PrefKey, Total);
	}
		
}
