/*
 * Reacts to a Player-tagged trigger entry while its bump tween is idle. A breakable box spawns
 * PiecesBrickPrefab, hides the ItemContainer and turns off its collider, disables its own box
 * collider 0.05 s later and destroys the container after 3 s. Otherwise, while CounterItem is
 * above zero, it bumps its parent up 0.3 and back, plays a coin sound and spawns one item under
 * ItemContainer. It switches to DestroyedBlockSprite when the counter runs out.
 */
using UnityEngine;
using DG.Tweening;

public class PoppableBox : MonoBehaviour 
{
	#region Publics
	public GameObject ItemContainer;
	public Sprite DestroyedBlockSprite;


	[Space(1f)]
	[Header("Item Normal")]
	public GameObject ItemPrefab;

	[Header("Item GrowUp")]
	public GameObject ItemCake;
	public GameObject ItemBottle;

	/// <summary>
	/// Number of items a non-breakable box still gives; each bump takes one.
	/// </summary>
	public int CounterItem = 1;

	[Space(2f)]
	private GameObject Item;

	public GameObject PiecesBrickPrefab;

	[Header("Brick Break")]
	public bool Breakable = true;

	[Header("Transparent Brick")]
	public Sprite SpriteTransparentBox;
	#endregion

	#region Privates
	private Tweener myAnim;
	private SpriteRenderer _SpriteRendererItemContainer;
	#endregion

	#region UnityCallbacks
	void Start () 
	{
		_SpriteRendererItemContainer = ItemContainer.GetComponent<SpriteRenderer>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Entries during the bump tween are ignored, so one bump yields at most one item.
		if (myAnim == null || !myAnim.IsPlaying())
		{
			if (other.gameObject.tag == "Player")
			{
				CharacterBehavior playerBehavior = other.gameObject.GetComponent<CharacterBehavior>();

                // A container with no sprite gets SpriteTransparentBox before either branch runs.
                if (_SpriteRendererItemContainer.sprite == null)
                {
                    _SpriteRendererItemContainer.sprite = SpriteTransparentBox;
                }

				// A breakable box ignores CounterItem and never spawns an item.
				if (Breakable)
				{
					CreatePrefabs(PiecesBrickPrefab);

					_SpriteRendererItemContainer.enabled = false;
					ItemContainer.GetComponent<BoxCollider2D>().enabled = false;
					Invoke("DelayDisableBoxCollider", 0.05f);

					Destroy (ItemContainer, 3f);
				}
				else if (CounterItem >0)
				{
					myAnim = transform.parent.DOMoveY(transform.parent.position.y + 0.3f, 0.1f )
					.SetDelay(0.05f)
					.SetLoops(2, LoopType.Yoyo)
					.SetAutoKill()
					.Play();

					DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("CoinSound");

					// ItemPrefab takes priority over the stage-based choice. Stage three, or a
					// missing ItemCake in stage one, falls back to ItemBottle.
					if (ItemPrefab != null)
					{
						Item = ItemPrefab;
					}
                    else if (playerBehavior.BehaviorState.State == StateCharacter.StateFirst && ItemCake != null)
					{
						Item = ItemCake;
					} 
					else if (playerBehavior.BehaviorState.State == StateCharacter.StateSecond && ItemBottle != null)
					{
						Item = ItemBottle;
					}else
					{
						Item = ItemBottle;
					}
					
					CreatePrefabs(Item);
					CounterItem--;

					if (CounterItem <= 0)
					{
						_SpriteRendererItemContainer.sprite = DestroyedBlockSprite;
					}

				} 
			}
		}
	}
	private void CreatePrefabs(GameObject ObjectPrefab)
	{
		GameObject _PrefabObject = Instantiate(ObjectPrefab);
		// worldPositionStays false places the spawn at the prefab's own local offset inside the
		// container.
		_PrefabObject.transform.SetParent(ItemContainer.transform, false);
	}
	private void DelayDisableBoxCollider()
	{
		this.GetComponent<BoxCollider2D>().enabled = false;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("BrickBroken");
	}
    #endregion
}
