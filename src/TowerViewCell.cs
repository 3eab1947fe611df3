/*
 * Fills one cell of the tower collection from its assigned Tower. Start writes data that does not
 * change (icon, name, speed label, active ability) once. OnEnable reapplies the lock state and,
 * for unlocked towers, level, damage and tier each time the cell is shown. clickedCell passes the
 * tower to the shared info menu. thisTower must be assigned before the object becomes active,
 * because Unity runs OnEnable before Start on first activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerViewCell : MonoBehaviour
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
    public Text tierText;


    void Start()
    {
        //Setup Image for Tower
        towerIcon.sprite = thisTower.subClass.towerIcon;

        //Setup Name
        nameText.text = thisTower.subClass.towerName;

        //Determine Speed text
        string speedString = string.Empty;
        // Each speed value maps to a fixed label; a value matching none of these branches leaves
        // the label empty, giving just "Speed: ".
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

        //Setup active icon and title
        spellIcon.sprite = thisTower.subClass.activeSprite;
        spellText.text = thisTower.subClass.activeTitle;
    }

    /// <summary>
    /// Runs on every activation, so a tower unlocked since the cell was last shown is redrawn
    /// correctly.
    /// </summary>
    private void OnEnable()
    {
        //Check Locking State
        if (!thisTower.isUnlocked)
        {
            //Locked!
            lockedPanel.SetActive(true);
            unlockedPanel.SetActive(false);
            // The icon's tint persists between activations, so it is set explicitly in both
            // branches.
            towerIcon.color = UIManager.colorBlack;
        }
        else
        {
            //Unlocked!
            lockedPanel.SetActive(false);
            unlockedPanel.SetActive(true);
            towerIcon.color = UIManager.colorWhite;

            //Setup Lvl Text
            lvlText.text = "Lv. " + thisTower.level.ToString("n0");

            //Setup Damage text
            dmgText.text = "Damage: <color=#C80000>" + UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0")) + "</color>";

            //Tier Level Setup
            tierText.text = "Tier " + thisTower.tierLevel;
        }


    }

    public void clickedCell()
    {
        // Taps on locked cells are ignored, so the info menu never opens for them.
        if (!thisTower.isUnlocked)
        {
            return;
        }

        //Setup Data for Tower menu
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;

        //Call Tower Menu
        TowerManager.Instance.infoTowerMenu.SetActive(true);

    }
}
