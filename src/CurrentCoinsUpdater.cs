/*
 * Keeps a text label showing the coin count, set once in Start and then updated from GameData's
 * coins-changed event until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentCoinsUpdater : MonoBehaviour {

	public Text CoinText;

	void Start() {
		CoinText.text = GameData.Instance.Coins.ToString ();
		GameData.Instance.OnCoinsChangedEvent += HandleOnCoinsChangedEvent; 
	}

	void OnDestroy() {
		GameData.Instance.OnCoinsChangedEvent -= HandleOnCoinsChangedEvent;
	}

	private void HandleOnCoinsChangedEvent (int coins)
	{
		CoinText.text = coins.ToString ();
	}
}
