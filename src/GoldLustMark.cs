/*
 * A pooled gold lust mark. Enemy hands it targetEnemy and activates it; the mark follows the enemy
 * and goes back to the pool when the enemy dies or is removed.
 */
using UnityEngine;

public class GoldLustMark : MonoBehaviour
{
    public Enemy targetEnemy;

    void Update()
    {
        if (targetEnemy == null || targetEnemy.currHp <= 0)
        {
            targetEnemy = null;
            gameObject.SetActive(false);
            return;
        }
        transform.position = targetEnemy.transform.position;
    }
}
