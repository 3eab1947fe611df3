/*
 * Every frame, keeps a stun marker at its enemy's x and z while the enemy lives and is stunned,
 * confused or lightninged; otherwise it clears its target and deactivates.
 */
using UnityEngine;
 
public class StunEffectFollower : MonoBehaviour {

	public Enemy targetEnemy;

	void initObject(){
		targetEnemy = null;
		gameObject.SetActive (false);
	}
	
	void Update () {
		if (targetEnemy != null) {
			if (targetEnemy.currHp <= 0) {
				initObject ();			
			} else {
				if (!targetEnemy.isStunned && !targetEnemy.isConfused && !targetEnemy.isLightninged) {
					initObject ();			
				} else {
					// Bosses get height 2.5 instead of 1.5.
					if (!targetEnemy.isBoss) {
						gameObject.transform.position = new Vector3 (targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
					} else {
						gameObject.transform.position = new Vector3 (targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
					}
				}
			}
		} else {
			initObject ();
		}
	}
}
