/*
 * Flies a damaging projectile through waypoints set by StartMove, easing to speed 3 within 1 unit
 * of each point and going inactive on reaching the point at index 2.
 */
using UnityEngine;

public class AIRyuHayabusaStar : Bullet
{
	private float moveSpeed = 12.0f;
	private Vector2[] tragetV2 = new Vector2[4];
	private int step = -1;
	private Damager damager;

	public override void Update()
	{
		base.Update();

		if (theWorld)
			return;

		transform.position = Vector2.MoveTowards(transform.position, tragetV2[step], Time.deltaTime * moveSpeed);
		// The step advances only once the distance is exactly 0, which MoveTowards reaches when
		// the remaining gap fits in one frame's move. Clearing the ignore list lets each leg hit
		// again.
		if (Vector2.Distance(tragetV2[step], transform.position) < 1.0f)
		{
			moveSpeed = 3.0f;
			if (Vector2.Distance(tragetV2[step], transform.position) == 0)
			{
				if (step == 2)
				{
					gameObject.SetActive(false);
				}
				else
				{
					moveSpeed = 12.0f;
					damager.ClearIgnoreList();
					step += 1;
				}
			}
		}
	}

	public void StartMove(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, int dmg)
	{
		SoundManager.Instance.PlaySE(bulletAudio, transform.position);
		tragetV2[0] = p0;
		tragetV2[1] = p1;
		tragetV2[2] = p2;
		tragetV2[3] = p3;
		step = 0;
		moveSpeed = 12.0f;
		damager = GetComponent<Damager>();
		damager.ClearIgnoreList();
		damager.SetDmg(dmg);
	}
}
