/*
 * Keeps a label showing the life count as "X n", for example "X 3". It reads GameData in Start and
 * again on each lives-changed event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifesUpdater : MonoBehaviour {

	public Text LifesText;

	void Start() {
		updateText ();
		GameData.Instance.OnLifesChangedEvent += HandleOnLifesChangedEvent; 
	}

	void OnDestroy() {
		GameData.Instance.OnLifesChangedEvent -= HandleOnLifesChangedEvent;
	}

	private void HandleOnLifesChangedEvent (int lifes)
	{
		updateText ();
	}

	void updateText () {

		LifesText.text = "X " + GameData.Instance.Lifes.ToString ();

	}
}
