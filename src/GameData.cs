/*
 * Keeps the player's coins and lives in PlayerPrefs, read on every get and written on every set,
 * and each set raises its change event with the new value even when the value has not changed.
 */
using UnityEngine;

/// <summary>
/// The player's coins and lives, kept in PlayerPrefs.
/// </summary>
public class GameData {

	public delegate void OnCoinsChanged (int coins);
	public event OnCoinsChanged OnCoinsChangedEvent;

	public delegate void OnLifesChanged (int lifes);
	public event OnLifesChanged OnLifesChangedEvent;

	public const int LifePrice = 100;

	static GameData _instance;

	public static GameData Instance {
		get {
			if (_instance == null) {
				_instance = new GameData ();
			}
			return _instance;
		}
	}

	public int Coins {
		get { return PlayerPrefs.GetInt ("Coins"); }
		set {
			PlayerPrefs.SetInt ("Coins", value);
			if (OnCoinsChangedEvent != null) {
				OnCoinsChangedEvent (value);
			}
		}
	}

	public int Lifes {
		get { return PlayerPrefs.GetInt ("Lifes", 5); }
		set {
			PlayerPrefs.SetInt ("Lifes", value);
			if (OnLifesChangedEvent != null) {
				OnLifesChangedEvent (value);
			}
		}
	}

	public bool TakeOneLife () {
		if (Lifes <= 0) {
			return false;
		}
		Lifes--;
		return true;
	}

	public void AddLifes (int lifes) {
		Lifes += lifes;
	}

	/// <summary>
	/// Buys one life for LifePrice coins: 250 coins become 150 and lives go up by one; under 100
	/// coins nothing changes.
	/// </summary>
	public void AddLifeByCoin () {
		if (Coins >= LifePrice) {
			Coins -= LifePrice;
			AddLifes (1);
		}
	}
}
