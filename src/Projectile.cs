/*
 * Moves a fired projectile toward its target enemy each frame, applies the hit and any pending
 * spell, then either retargets to a nearby enemy to bounce or resets itself. Update relies on
 * fromTower, targetEnemy, dmgAmt, isCrit, bouncesRemaining and bounceDmgRatio being set before the
 * object is active. initProjectile clears all of them and deactivates the object. bounceDmg also
 * marks whether the first hit has happened, and the three bounce slots stop the projectile from
 * returning to enemies it already struck.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Tower fromTower;
  	public Enemy targetEnemy;
  	public double dmgAmt;
    public bool isCrit;

  	public int bouncesRemaining;
  	public float bounceDmgRatio;
   	/// <summary>
   	/// Zero until the first hit lands, then dmgAmt times bounceDmgRatio; Update uses zero to tell
   	/// the first hit apart from bounce hits.
   	/// </summary>
   	private double bounceDmg;
    /// <summary>
    /// Enemies already struck, filled in order. Only the first three are recorded, so with more
    /// than three bounces a later search can pick an enemy hit earlier.
    /// </summary>
    public Enemy bounceEnemy1;
    public Enemy bounceEnemy2;
    public Enemy bounceEnemy3;

  	/// <summary>
  	/// Seconds since flight began; once past 1 the hit is applied at once, even if the projectile
  	/// is still far away.
  	/// </summary>
  	private float spawnTimer;
    
    
    
    // Functions --
    
    // Initialize data in projectile.
    private void initProjectile() {
        // Clears every field, and SetActive(false) stops Unity from calling Update until the
        // object is activated again.
        fromTower = null;
        targetEnemy = null;
        dmgAmt = 0;
        isCrit = false;
    	bouncesRemaining = 0;
    	bounceDmgRatio = 0f;
    	bounceDmg = 0d;
    	bounceEnemy1 = null;
    	bounceEnemy2 = null;
    	bounceEnemy3 = null;
    	spawnTimer = 0f;
        gameObject.SetActive(false);
    }

    
    // Each frame, move towards the target and hit it when close enough.
    void Update () {
        // A missing or dead target, or a missing tower, ends the flight with no hit.
        if (targetEnemy == null || targetEnemy.currHp <= 0 || fromTower == null) {
            initProjectile();
            return;
        }
        
        // An enemy whose path index equals the count of the manager's path list is dropped without
        // a hit.
        if (targetEnemy.onPathNum == EnemyManager.Instance.listUsePath.Count) {
            initProjectile();
            return;
        }

        // increment timer.
        spawnTimer += Time.deltaTime;

        // the enemy that will take dmg.
      	var targetLoc = targetEnemy.transform.position + new Vector3(0f, 1f, 0f);

        // speed of the projectile as it travels twd target.
        float maxDelta = 20f * Time.deltaTime * GameManager.Instance.settings2xSpeed;
        
        // Speedy waves multiply on top of the speed setting; with both, the step is 20 × 2 × 1.5 =
        // 60 units per second.
        if (GameManager.Instance.settingsSpeedyWaves) {
            maxDelta *= 1.5f;
        }
        
        // distance from this projectile to the targets position.
        float projToTargetDist = 0.3f;
        
        // The hit radius grows with the per-frame step so larger moves still land inside it: 0.3
        // base, 0.55 with either setting, 0.8 with both.
        if (GameManager.Instance.settings2xSpeed == 2f) {
            projToTargetDist += 0.25f;
        }
        
        if (GameManager.Instance.settingsSpeedyWaves) {
            projToTargetDist += 0.25f;
        }

        // Failing either test triggers the hit, so a target that stays out of reach is still
        // struck after one second.
        if (Vector3.Distance(transform.position, targetLoc) > projToTargetDist && spawnTimer <= 1f) {
            // the projectile will continue its way towards the target without jitter.
            transform.LookAt(targetLoc);
            transform.position = Vector3.MoveTowards(transform.position, targetLoc, maxDelta);
        }
        else { // It's close, or reached its max time?
            // Distance now within threshold, or spawnTimer > 1s.
			if (bounceDmg == 0) {
                // The flag is cleared before useSpell so the cast is applied once.
                if (fromTower.isCastingSpell) {
                    fromTower.isCastingSpell = false;
                    targetEnemy.useSpell(fromTower);
                }
				if (targetEnemy.currHp >= 0) {
					targetEnemy.takeDamage(dmgAmt, isCrit, fromTower, true, false);
                }
			}
            else {
                // Bounce hits deal bounceDmg with no crit and different trailing flags from the
                // first hit. They clear a pending spell flag without casting it.
                fromTower.isCastingSpell = false;
				targetEnemy.takeDamage(bounceDmg, false, fromTower, false, true);
			}
			
			// this part just looks for enemies close to the previous enemy to bounce the projectile to.
			if (bouncesRemaining == 0) {
				initProjectile();
			} 
			else {
				// If bounceDmgRatio is 0, bounceDmg stays 0, and the next hit goes through the
				// first-hit branch with the full dmgAmt.
				if (bounceDmg == 0) {
					bounceDmg = dmgAmt * bounceDmgRatio;
                }
                
                // An enemy has been targeted. Add it to bounced enemies.
				if (bounceEnemy1 == null) {
					bounceEnemy1 = targetEnemy;
				}
				else if (bounceEnemy2 == null) {
					bounceEnemy2 = targetEnemy;
				}
				else if (bounceEnemy3 == null) {
					bounceEnemy3 = targetEnemy;
				}
				
				// Cleared so that a search that finds nothing leaves it null, which ends the
				// projectile below.
				targetEnemy = null;
				
				// bounce to the next closest Enemy.
				float distToEnemy = Mathf.Infinity;
				
				for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++) {
					var en = EnemyManager.Instance.listCurrEnemies[i];
			
					if (en.isInGameArea && en.currHp > 0) {
						if (en != bounceEnemy1 && en != bounceEnemy2 && en != bounceEnemy3) {
							// Enemies whose shieldType matches the tower's type are skipped.
							// Distance is measured from the projectile's current position with a
							// 4-unit limit, and the strict comparison keeps the earlier list entry
							// on ties.
							if (fromTower.subClass.towerType != en.shieldType) {
                                var offset = en.transform.position - transform.position;
                                if (offset.magnitude <= 4f && offset.magnitude < distToEnemy) {
                                    distToEnemy = offset.magnitude;
                                    targetEnemy = en;
                                }
							}
						}
					}
				}
				
				// Counted down after each retarget; when it reaches 0, the next hit ends the
				// projectile.
				bouncesRemaining--;
				
				// No enemy to bounce to, remove this projectile.
				if (targetEnemy == null) {
					initProjectile();
				}
            }
        }
    }
}
