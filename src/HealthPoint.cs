/*
 * Shows up to three health icons to match the player's Health, checked every frame. For example,
 * Health 2 shows the first two icons and hides the third. If the player is null at Start, nothing
 * is updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthPoint : MonoBehaviour {

	public Image HealthPointImage1;

	public Image HealthPointImage2;

	public Image HealthPointImage3;

	private CharacterBehavior _character;

	void Start () {

		_character = GameManager.Instance.Player;
	
	}

	void Update () {

		if (_character == null) {
			return;
		}

		HealthPointImage1.gameObject.SetActive (_character.Health >= 1);
		HealthPointImage2.gameObject.SetActive (_character.Health >= 2);
		HealthPointImage3.gameObject.SetActive (_character.Health >= 3);

	}
}
