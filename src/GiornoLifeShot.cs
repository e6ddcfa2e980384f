/*
 * Plays a sound, copies the given sprite and the target's position and rotation onto the ghost,
 * activates it, and then plays "Right" or "Left" depending on which side of attackerV2x the target
 * stands.
 */
using UnityEngine;

public class GiornoLifeShot : MonoBehaviour
{
	[SerializeField]
	private AudioClip se;
	[SerializeField]
	private SpriteRenderer ghost;
	[SerializeField]
	private Animator animator;
	public void Fire(Sprite sprite, Transform target, float attackerV2x)
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
		ghost.sprite = sprite;
		transform.position = target.position;
		ghost.transform.rotation = target.rotation;
		gameObject.SetActive(true);
		if (target.position.x > attackerV2x)
		{
			animator.Play("Right");
		}
		else
		{
			animator.Play("Left");
		}
	}
}
