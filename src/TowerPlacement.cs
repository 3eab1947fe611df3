/*
 * Marks one build spot. An empty spot shows a flag and the locked material; a built spot hides the
 * flag and takes a material chosen by its tower's type. A mouse click on the spot goes to
 * TowerManager, unless the pointer is over a UI element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TowerPlacement : MonoBehaviour
{
    [Header("Set These")]
    public int placeNum;

    [Header("Link These")]
    public GameObject flag;
    public GameObject circle;
    public Tower thisTower;
    public MeshRenderer circleRenderer;

    void Start()
    {
        updatePlacementObject();
    }

    /// <summary>
    /// The result depends only on thisTower, so this must run again whenever a tower is placed or
    /// removed here.
    /// </summary>
    public void updatePlacementObject()
    {
        if (thisTower == null)
        {
            flag.SetActive(true);
            circleRenderer.material = UIManager.Instance.matPlacementLocked;
        }
        else
        {
            flag.SetActive(false);

            // Tower types 1, 2 and 3 map to the melee, range and mage materials; any other type
            // leaves the current material unchanged.
            if (thisTower.subClass.towerType == 1)
                circleRenderer.material = UIManager.Instance.matPlacementUnlockedMelee;
            else if (thisTower.subClass.towerType == 2)
                circleRenderer.material = UIManager.Instance.matPlacementUnlockedRange;
            else if (thisTower.subClass.towerType == 3)
                circleRenderer.material = UIManager.Instance.matPlacementUnlockedMage;
        }
    }

    /// <summary>
    /// Unity calls this only when the mouse is released over the same collider it was pressed on. A
    /// physics hit is also needed before the UI check.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            if (!IsPointerOverUIObject())
            {
                TowerManager.Instance.clickedTowerPlacement(this);
            }
        }
    }

    //Returns 'true' if we touched or hovering on Unity UI element.
    private bool IsPointerOverUIObject()
    {
        // the ray cast appears to require only eventData.position.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // Any UI element under the pointer counts, so clicks through open menus don't select the
        // spot behind them.
        return results.Count > 0;
    }
}
