using System.Collections;
using UnityEngine;

/// <summary>
/// A fish on its path: it moves at enemySpeed, and at enemySlowSpeed between the startSlowMoving
/// and endSlowMoving fractions of the path, where a strike can cut it. At endSlowMoving a whole
/// fish hits the ninja, then it falls on to the path's end in the water.
/// </summary>
public class EnemyBehaviour : MonoBehaviour
{
	public bool undestroyable = false;

	private ENEMY_DIRECTIONS direction;
	private Vector3[] path;
	private float pathLength;
	private float pathFraction = 0f;
	private float enemySpeed;
	private float enemySlowSpeed;
	private float startSlowMoving;
	private float endSlowMoving;
	private int damage;
	private int givePoints;
	private bool moving = false;
	private bool hitNinja = false;
	private bool reported = false;

	/// <summary>
	/// Reads the table that GameMainScript.getNewRandomEnemy builds.
	/// </summary>
	public void enemyStartMoving(Hashtable enemy)
	{
		direction = (ENEMY_DIRECTIONS)enemy["enemyDirection"];
		enemySpeed = (float)enemy["enemySpeed"];
		enemySlowSpeed = (float)enemy["enemySlowSpeed"];
		startSlowMoving = (float)enemy["startSlowMoving"];
		endSlowMoving = (float)enemy["endSlowMoving"];
		damage = (int)enemy["damage"];
		givePoints = (int)enemy["givePoints"];

		path = iTweenPath.GetPath(direction.ToString());
		pathLength = iTween.PathLength(path);
		moving = true;
	}

	/// <summary>
	/// The strike lands startFrame seconds from now.
	/// </summary>
	public void registerHit(float startFrame)
	{
		Invoke("strikeLands", startFrame);
	}

	private void strikeLands()
	{
		if (isInSlowPart())
		{
			destroyEnemy();
		}
	}

	private bool isInSlowPart()
	{
		return pathFraction >= startSlowMoving && pathFraction < endSlowMoving;
	}

	public void destroyEnemy()
	{
		if (undestroyable || reported)
		{
			return;
		}

		reported = true;
		GameMainScript.instance.enemyDestroyed(direction, gameObject, givePoints);
		Destroy(gameObject);
	}

	private void Update()
	{
		if (!moving || pathFraction >= 1f)
		{
			return;
		}

		float speed = isInSlowPart() ? enemySlowSpeed : enemySpeed;
		pathFraction = Mathf.Min(1f, pathFraction + speed * Time.deltaTime / pathLength);
		transform.position = iTween.PointOnPath(path, pathFraction);

		if (!hitNinja && pathFraction >= endSlowMoving)
		{
			hitNinja = true;
			undestroyable = true;
			SoundManager.instance.playSound(SOUND_IDS.FISH_IMPACT_ON_NINJA);
			GameMainScript.instance.ninjaTakeAPunch(transform.position, damage);
		}
	}
}
