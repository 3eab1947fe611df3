/*
 * A build-menu cell for one hero. Start fills in the fixed name, icon, speed label and spell.
 * OnEnable refreshes the lock state, level, damage and whether the build button or the "on map"
 * cover shows. clickedCell opens the info panel for this hero. clickedBuild places the hero on
 * TowerManager's active placement, records the placement number for the current map type, swaps to
 * the upgrade menu and advances the tutorial when it is at step 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerBuildCell : MonoBehaviour
{
    [Header("Manually Set")]
    public Tower thisTower;

    [Header("Link These")]
    public GameObject lockedPanel;
    public GameObject unlockedPanel;
    public Text nameText;
    public Text lvlText;
    public Image towerIcon;
    public Text dmgText;
    public Text speedText;
    public Image spellIcon;
    public Text spellText;
    public GameObject buildButton;
    public GameObject activeCover;

    /// <summary>
    /// Runs once, after the first OnEnable, so the values set here stay fixed for the hero while
    /// level and damage are refreshed in OnEnable.
    /// </summary>
    private void Start()
    {
        //init text icons
        towerIcon.sprite = thisTower.subClass.towerIcon;
        nameText.text = thisTower.subClass.towerName;

        string speedString = string.Empty;
        if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
        {
            speedString = "Very Fast";
        }
        else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
        {
            speedString = "Fast";
        }
        else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
        {
            speedString = "Average";
        }
        else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
        {
            speedString = "Slow";
        }
        else if (thisTower.subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
        {
            speedString = "Very Slow";
        }

        speedText.text = "Speed: <color=blue>" + speedString + "</color>";

        spellIcon.sprite = thisTower.subClass.activeSprite;
        spellText.text = thisTower.subClass.activeTitle;
    }

    private void OnEnable()
    {
        // Locked heroes show the locked panel and a black icon; nothing else is filled in for
        // them.
        if (!thisTower.isUnlocked)
        {
            lockedPanel.SetActive(true);
            unlockedPanel.SetActive(false);
            towerIcon.color = UIManager.colorBlack;
        }
        else
        {
            //AFTER confirmed unlocked
            lockedPanel.SetActive(false);
            unlockedPanel.SetActive(true);
            towerIcon.color = UIManager.colorWhite;

            lvlText.text = "Lv. " + thisTower.level.ToString("n0");
            // Damage uses getDmg(true), so skill and video-ad boosts are left out of the shown
            // number.
            dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>";

            // The placement number checked depends on map type, so a hero placed on the normal map
            // can still show a build button on a challenge map.
            if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap)
            {
                if (thisTower.onPlaceNum == 0) //not placed
                {
                    buildButton.SetActive(true); //show button
                    activeCover.SetActive(false);
                }
                else //placed
                {
                    buildButton.SetActive(false);
                    activeCover.SetActive(true); //show cover "on map"
                }
            }
            else //playing challenge
            {
                if (thisTower.onPlaceNumChallenge == 0) //not placed
                {
                    buildButton.SetActive(true); //show button
                    activeCover.SetActive(false);
                }
                else //placed
                {
                    buildButton.SetActive(false);
                    activeCover.SetActive(true); //show cover "on map"
                }
            }
        }
    }

    public void clickedCell()
    {
        // Locked heroes, and clicks before tutorial step 99, open nothing.
        if (!thisTower.isUnlocked)
        {
            return;
        }

        //tut check
        if (DataManager.Instance.onTutNum < 99)
        {
            return;
        }

        //show tower info menu (not related to OnEnable())
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = this.thisTower;
        // thisTower is handed to the panel before it is activated because its OnEnable reads it.
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    public void clickedBuild()
    {
        //set to placement auto
        thisTower.transform.position = TowerManager.Instance.activePlacement.gameObject.transform.position;

        //on map
        if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap)
        {
            // The number goes to the field for the current map type, which is the field Update and
            // OnEnable check.
            thisTower.onPlaceNum = TowerManager.Instance.activePlacement.placeNum;
        }
        else
        {
            thisTower.onPlaceNumChallenge = TowerManager.Instance.activePlacement.placeNum;
        }

        // Links placement and hero both ways, counts the hero as active and starts its spell on a
        // full cooldown.
        TowerManager.Instance.activePlacement.thisTower = thisTower;
        TowerManager.Instance.activePlacement.updatePlacementObject();
        TowerManager.Instance.activeTower = thisTower;
        TowerManager.Instance.numActiveTowers++;
        thisTower.spellCooldownTimer = thisTower.getSpellCooldownTime(false);

        TowerManager.Instance.buildTowerMenu.SetActive(false);
        TowerManager.Instance.upgradeTowerMenu.SetActive(true);
        TowerManager.Instance.updateRangeCircle();

        //particles
        GameObject particlesObject = Object.Instantiate(UIManager.Instance.particlesBuiltTower);
        particlesObject.transform.position = thisTower.transform.position;
        particlesObject.transform.SetParent(UIManager.Instance.combatObjectsParent.transform);
        // The build particles are destroyed after 2 seconds.
        Destroy(particlesObject, 2f);

        SoundManager.Instance.playSwordDraw();

        //tut check
        if (DataManager.Instance.onTutNum == 4)
        {
            // Building advances tutorial step 4 to step 5.
            DataManager.Instance.onTutNum = 5;
            UIManager.Instance.doTutorial();
        }
    }
}
