/*
 * Every frame, places a marker at its enemy's x and z, at a height set by statusEffect, and
 * deactivates itself and clears its target once the enemy is gone, dead or lacks the matching
 * effect flag.
 */
using UnityEngine;
 
public class StatusEffectFollower : MonoBehaviour {

	public Enemy targetEnemy;
	public int statusEffect;

	void initObject(){
		targetEnemy = null;
		gameObject.SetActive (false);
	}
	
	void Update () {
		if (targetEnemy != null) {
			if (targetEnemy.currHp <= 0) {
				initObject ();			
			} else {
				// Every code except 4 uses height -1, and 4 uses -0.5; code 2 and any unlisted
				// code skip the flag check and follow until the enemy dies.
				float yPosition = -1;
				if (statusEffect == 1) {
					if (!targetEnemy.isFrosted) {
						initObject ();
						return;
					}
				} else if (statusEffect == 2) {
				} else if (statusEffect == 3) {
					if (!targetEnemy.isBleeding) {
						initObject ();
						return;
					}
				} else if (statusEffect == 4) {
                    yPosition = -0.5f;
					if (!targetEnemy.isFrozen) {
						initObject ();
						return;
					}
				}
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, yPosition, targetEnemy.transform.position.z);
			}
		} else {
			initObject ();
		}
	}
}
