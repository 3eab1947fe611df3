/*
 * Runs one pooled floating damage number. On the first frame after it is activated it plays one of
 * four Animator states at random. After half a second it goes back under its pool parent and is
 * deactivated, and the flags are reset so the next activation plays an animation again.
 */
using UnityEngine;


public class DmgTextPrefab : MonoBehaviour
{	
	public GameObject parentPoolObject;

	private Animator animator;

    private float spawnCounter = 0;
    private bool playAnim = true;



    void Start()
    {
		animator = transform.GetComponent<Animator>();
    }


    private void initObject()
    {
		playAnim = true;
	    spawnCounter = 0;

        // With worldPositionStays set to false the object keeps its local transform values under
        // the pool parent.
        gameObject.transform.SetParent(parentPoolObject.transform, false);
        gameObject.SetActive(false);
    }

    


    void Update()
    {
    	if(playAnim == true)
    	{
	        // Random.Range with int arguments excludes the upper bound, so randNum is 0 to 3, one
	        // value for each animation below.
	        int randNum = UnityEngine.Random.Range(0, 4);
	        if(randNum == 0)
	        {
	            animator.Play("Dmg Text Anim1");
	        }
	        else if(randNum == 1)
	        {
	            animator.Play("Dmg Text Anim2");
	        }
	        else if(randNum == 2)
	        {
                animator.Play("Dmg Text Anim3");
	        }  
	        else if(randNum == 3)
	        {
                animator.Play("Dmg Text Anim4");
            }

	        playAnim = false;
		}



        spawnCounter += Time.deltaTime;

        if(spawnCounter >= 0.5f)
        {
            initObject();
        }
    }

 
}
