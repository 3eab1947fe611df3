/*
 * A pooled shield mark. Enemy hands it targetEnemy and activates it; the mark follows the enemy
 * and goes back to the pool when the enemy dies, is removed or loses its shield.
 */
using UnityEngine;

public class EnemyShield : MonoBehaviour
{
    public Enemy targetEnemy;

    void Update()
    {
        if (targetEnemy == null || targetEnemy.currHp <= 0)
        {
            initObject();
            return;
        }
        transform.position = targetEnemy.transform.position;
    }

    /// <summary>Takes the shield off its enemy and returns it to the pool.</summary>
    public void initObject()
    {
        targetEnemy = null;
        gameObject.SetActive(false);
    }
}
