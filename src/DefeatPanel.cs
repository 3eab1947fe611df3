/*
 * Runs the defeat screen. Each time the panel is enabled it reads the current wave, best wave,
 * next artifact wave and gem balance from GameManager and fills in its texts, sets the continue
 * price and resets a 45 second auto-restart countdown. Update then counts that timer down once per
 * second while auto-restart is on, and calls UIManager's restart when it reaches zero. Clicking
 * the restart panel flips the setting and rebuilds the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class DefeatPanel : MonoBehaviour
{
	public Text defeatWaveText;
	public Text defeatNextArtifactText;
	public Text defeatHighestWaveText;
	public Text defeatContinueWaveText;
	public GameObject defeatContinueMobileText;
	public GameObject defeatContinueKongText;
	public Text defeatContinueKongText1;
	public Text defeatContinueKongText2;
	public Button defeatContinueButton;

	public Text restartTimeText;
	public Slider restartTimeSlider;
	public GameObject restartActivePanel;
	public GameObject restartInactivePanel;

	private int restartTime;
	private float timer;


	private void OnEnable()
	{
		updatePanel();   
	} 

	private void updatePanel()
	{
		// defeat message
        defeatWaveText.text = GameManager.Instance.onWaveNum.ToString("n0");

        // The best wave is compared with the current wave minus one, so a run whose best equals
        // onWaveNum - 1 is reported as a new record.
        if(GameManager.Instance.statHighestWave == GameManager.Instance.onWaveNum - 1)
        {
            defeatHighestWaveText.text = "(New highest wave!)";
        }
        else
        {
            defeatHighestWaveText.text = "(Highest Wave is " + GameManager.Instance.statHighestWave.ToString("n0") + ")";
        }
     
        // Integer division rounds down, so for wave 25 this gives gems = 12 and DisplayWave = 13,
        // the wave a continue resumes from.
        int gems = GameManager.Instance.onWaveNum/2;
        int DisplayWave = GameManager.Instance.onWaveNum - gems;

        defeatContinueWaveText.text = "Wave " + DisplayWave;


        // Any artifact level above 250 is treated as all artifacts unlocked.
        if (GameManager.Instance.artNextLvl <= 250) 
        {
            defeatNextArtifactText.text = "Unlock next Artifact at <color=yellow>wave " + GameManager.Instance.artNextLvl + "</color>"; 
        }
        else
        {
            defeatNextArtifactText.text = "You have unlocked every Artifact.";
        }


        //  continue gems
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // The price rises by 4 for every 10 gems and is at least 4: wave 25 gives 12 / 10 * 4
            // = 4, and wave 85 gives 42 / 10 * 4 = 16. The continue texts and button are only
            // changed on WebGL builds.
            int cost = (gems / 10) * 4;
            if (cost < 4) { cost = 4; }

            defeatContinueMobileText.SetActive(false);
            defeatContinueKongText.SetActive(true);

            defeatContinueKongText2.text = cost + ")";

            if (GameManager.Instance.resGems >= cost)
            {
                // This turns the Button component itself on or off, and both price texts turn
                // green or dark grey to match.
                defeatContinueButton.enabled = true;
                defeatContinueKongText1.color = UIManager.colorGreen;
                defeatContinueKongText2.color = UIManager.colorGreen;
            }
            else
            {
                defeatContinueButton.enabled = false;
                defeatContinueKongText1.color = UIManager.colorGreyDark;
                defeatContinueKongText2.color = UIManager.colorGreyDark;
            }
        }



        // restart panel reset
        restartTime = 45;
        restartTimeText.text = "<color=white>Auto-Restart</color> in <color=yellow>" + restartTime.ToString() + " seconds</color>";
        restartTimeSlider.value = (float)restartTime/45;

        if(GameManager.Instance.settingsAutoRestart == true)
        {
            restartActivePanel.SetActive(true);
            restartInactivePanel.SetActive(false);
        }
        else
        {
            restartActivePanel.SetActive(false);
            restartInactivePanel.SetActive(true);
        }
             
	}


	// -------- UI interaction -------- 

	public void clickedRestartPanel()
	{
		if(GameManager.Instance.settingsAutoRestart == true)
		{
			GameManager.Instance.settingsAutoRestart = false;
		}
		else
		{
			GameManager.Instance.settingsAutoRestart = true;
		}

		// Rebuilding after the toggle puts the countdown back at 45 whichever way the setting was
		// switched.
		updatePanel();
	}





    private void Update()
    {
    	// Once the countdown reaches zero this guard stops it, so the restart fires only once per
    	// countdown.
    	if(restartTime <= 0) return;
        
        if(GameManager.Instance.settingsAutoRestart == false) return;


        timer += Time.deltaTime;

        if(timer >= 1)
        {
        	// Setting the timer back to zero throws away the time past one second, so each tick
        	// takes at least a full second.
        	timer = 0;

        	restartTime -= 1;
	        restartTimeText.text = "<color=white>Auto-Restart</color> in <color=yellow>" + restartTime.ToString() + " seconds</color>";
	        restartTimeSlider.value = (float)restartTime/45;

	        if(restartTime <= 0)
	        {
	            UIManager.Instance.buttonDefeatRestart(true);
	        }
        }
    }
}
