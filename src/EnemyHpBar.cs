/*
 * A pooled health bar. Enemy hands it thisEnemy and activates it; the bar follows the enemy,
 * shows its hp fraction, and goes back to the pool when the enemy dies or is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHpBar : MonoBehaviour
{
    public Enemy thisEnemy;
    public Image fillImage;
    public Vector3 offset = new Vector3(0f, 1f, 0f);

    void Update()
    {
        if (thisEnemy == null || thisEnemy.currHp <= 0)
        {
            thisEnemy = null;
            gameObject.SetActive(false);
            return;
        }
        transform.position = thisEnemy.transform.position + offset;
        fillImage.fillAmount = (float)(thisEnemy.currHp / thisEnemy.maxHp);
    }
}
