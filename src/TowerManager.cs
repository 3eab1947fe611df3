/*
 * A singleton that tracks the selected build spot and its tower, and opens the build or upgrade
 * menu and the range circle to match. Clicks from TowerPlacement go to clickedTowerPlacement. It
 * applies tutorial gating, then toggles the selection so a second click on the same spot clears
 * it. It then refreshes every placement's look and ends with updateRangeCircle, which reads
 * activeTower. Instance is assigned in Awake, so other scripts can reach it only after that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//this script is a singleton because there can only ever be one

public class TowerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several managers exist, the last one to wake wins.
    /// </summary>
    public static TowerManager Instance;

    [Header("UI")]
    public GameObject buildTowerMenu;
    public GameObject infoTowerMenu;
    public GameObject upgradeTowerMenu;
    public GameObject newUnlockedLoadingMenu;
    public GameObject newTowersPanel;

    [Header("Tower Placements")]
    public int numActiveTowers = 0;
    public TowerPlacement activePlacement;
    public Tower activeTower;
    /// <summary>
    /// Only listTowerPlacements is refreshed on each click. Of the per-map lists, this class reads
    /// only listPlacementsDungeon, for the tutorial step.
    /// </summary>
    public List<TowerPlacement> listTowerPlacements;
    public List<TowerPlacement> listPlacementsDungeon;
    public List<TowerPlacement> listPlacementsIslands;
    public List<TowerPlacement> listPlacementsTemple;
    public List<TowerPlacement> listPlacementsUndead;
    public List<TowerPlacement> listPlacementsDesert;
    public List<TowerPlacement> listPlacementsChallenge;

    [Header("Towers")]
    public List<Tower> listTowers;
    public List<Tower> commonTowers;
    public List<Tower> uncommonTowers;
    public List<Tower> rareTowers;
    public List<Tower> ultrarareTowers;
    public List<Tower> legendaryTowers;
    public List<Tower> mythicTowers;
    public List<Tower> celestialTowers;
    public List<Tower> godTowers;

    [Header("Pack Towers")]
    public Tower ranger;
    public Tower assassin;
    public Tower necromancer;
    public Tower warden;
    public Tower godOfPrecision;
    public Tower godOfWar;

    [Header("Enemies")]
    public Enemy focusEnemy;

    [Header("Other")]
    public GameObject towerRangeCircle;

    void Awake()
    {
        Instance = this;
    }

    public void clickedTowerPlacement(TowerPlacement _placement)
    {
        // In tutorial step 3, only the second dungeon spot, index 1, counts, and only if it is not
        // already selected. It moves the tutorial to step 4 and then falls through to a normal
        // selection. Any other click is ignored.
        if (DataManager.Instance.onTutNum == 3) //if tutorial
        {
            if (_placement == listPlacementsDungeon[1] && activePlacement != _placement)
            {
                UIManager.Instance.tut3Panel.SetActive(false);
                UIManager.Instance.tut3PlacementGlow.SetActive(false);
                DataManager.Instance.onTutNum = 4;
                UIManager.Instance.doTutorial();
            }
            else
                return;
        }

        // Tutorial step 5 blocks all placement clicks.
        if (DataManager.Instance.onTutNum == 5)
            return;

        // All three menus close first, so at most one is open after the selection changes.
        buildTowerMenu.SetActive(false);
        infoTowerMenu.SetActive(false);
        upgradeTowerMenu.SetActive(false);
        Debug.Log("clicked tower placement");

        // Clicking the selected spot again clears the selection, so the menus stay closed and the
        // range circle hides.
        if (activePlacement == _placement)
        {
            activePlacement = null;
            activeTower = null;
        }
        else
        {
            activePlacement = _placement;
            activeTower = _placement.thisTower;

            if (activeTower == null)
                buildTowerMenu.SetActive(true);
            else
                upgradeTowerMenu.SetActive(true);
        }

        // Refreshes the flag and material of every listed placement; spots missing from this list
        // are not updated here.
        for (int i = 0; i < listTowerPlacements.Count; i++)
        {
            listTowerPlacements[i].updatePlacementObject();
        }

        updateRangeCircle();
    }

    /// <summary>
    /// Passing the current selection back in takes the same-spot branch, which clears the selection
    /// and closes the menus. With nothing selected, null equals null, so it takes the same branch.
    /// </summary>
    public void clickedExitButton()
    {
        clickedTowerPlacement(Instance.activePlacement);
        UIManager.Instance.mainMenu.SetActive(false);
    }

    public void updateRangeCircle()
    {
        if (activeTower != null)
        {
            // Range is a radius and the circle's scale is a diameter, so a range of 3 gives a
            // scale of 6. The circle sits 0.1 above the tower, and its z scale stays 1.
            float useScale = (activeTower.getRange(false)) * 2;
            towerRangeCircle.transform.position = activeTower.transform.position + new Vector3(0, 0.1f, 0);
            towerRangeCircle.transform.localScale = new Vector3(useScale, useScale, 1);
            towerRangeCircle.SetActive(true);
        }
        else
            towerRangeCircle.SetActive(false);
    }

    /// <summary>
    /// Clears the focus target, moves the arrow back under the combat UI parent and hides it.
    /// </summary>
    public void initEnemyFocusArrow()
    {
        focusEnemy = null;
        UIManager.Instance.enemyFocusArrow.transform.SetParent(UIManager.Instance.combatUiParent.transform);
        UIManager.Instance.enemyFocusArrow.SetActive(false);
    }
}
