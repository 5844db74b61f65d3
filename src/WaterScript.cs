/*
 * Spawns a splash effect when an object with EnemyBehaviour enters this trigger, plays a water
 * impact sound, and destroys the splash two seconds later.
 */
using UnityEngine;
using System.Collections;

public class WaterScript : MonoBehaviour {
	
	public GameObject waterSplashEffect;
	
	private IEnumerator OnTriggerEnter (Collider collider) {
		GameObject enemyObj = collider.gameObject;
		EnemyBehaviour enemyBehaviour = enemyObj.GetComponent<EnemyBehaviour>();
		if (enemyBehaviour) {
			GameObject splashEff = Instantiate (this.waterSplashEffect, this.waterSplashEffect.transform.position, this.waterSplashEffect.transform.rotation) as GameObject;
			SoundManager.instance.playSound (SOUND_IDS.FISH_IMPACT_ON_WATER);
			Vector3 fishPos = splashEff.transform.position;
			// Keeps the effect's own height and depth but moves the splash horizontally under the
			// enemy.
			fishPos.x = enemyObj.transform.position.x;
			splashEff.transform.position = fishPos;
			yield return new WaitForSeconds (2);
			Destroy (splashEff);
		}
	}
}
