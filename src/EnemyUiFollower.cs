/*
 * A pooled anchor for an enemy's UI: damage texts and the focus arrow are parented to it, so it
 * follows thisEnemy and goes back to the pool once the enemy is removed.
 */
using UnityEngine;

public class EnemyUiFollower : MonoBehaviour
{
    public Enemy thisEnemy;

    void Update()
    {
        if (thisEnemy == null)
        {
            gameObject.SetActive(false);
            return;
        }
        transform.position = thisEnemy.transform.position;
    }
}
