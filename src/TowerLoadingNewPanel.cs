/*
 * Plays a flip-book reveal for a newly drawn tower, then shows the tower's card with a rarity
 * badge and either a new-tower panel or a repeat panel with tier or experience progress. Each
 * enable resets every panel and the timers, picks a sprite list from useListNum, and starts
 * updateImage through Invoke. updateImage re-invokes itself every 0.1 s until the list runs out,
 * then fills in the finished card once. Update counts time so clickedContinue can refuse to leave
 * too early. Continuing hands the tower to TowerManager's info menu and hides this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerLoadingNewPanel : MonoBehaviour
{
    /// <summary>
    /// The caller must set these before enabling the object, because OnEnable reads useListNum at
    /// once and updateImage reads the rest when the reveal ends.
    /// </summary>
    [Header("Auto Passed In")]
    public Tower thisTower;
    /// <summary>
    /// Values 1 to 5 select listSprites1 to listSprites5; any other value, including 0, falls back
    /// to listSprites6.
    /// </summary>
    public int useListNum;
    public bool alreadyUnlocked;
    /// <summary>
    /// Read only when alreadyUnlocked is true; it picks the tier panel over the experience progress
    /// bar.
    /// </summary>
    public bool gotTier;

    [Header("Loading Panel Stuff")]
    public GameObject loadingPanel;
    public Image loadingIcon;
    public GameObject donePanel;
    public Image towerIcon;
    public Text towerName;
    /// <summary>
    /// Badges 1 to 8 match subClass.rarity 1 to 8; a rarity outside that range shows no badge.
    /// </summary>
    public GameObject towerRarity1;
    public GameObject towerRarity2;
    public GameObject towerRarity3;
    public GameObject towerRarity4;
    public GameObject towerRarity5;
    public GameObject towerRarity6;
    public GameObject towerRarity7;
    public GameObject towerRarity8;
    public GameObject newTowerPanel;
    public GameObject repeatTowerPanel;
    public GameObject gotExpPanel;
    public GameObject gotTierPanel;
    public Text tierText;
    public Text expText;
    public Text equipNextAmt;
    public Slider equipSlider;

    [Header("Sprites")]
    public List<Sprite> useListSprites;
    public List<Sprite> listSprites1;
    public List<Sprite> listSprites2;
    public List<Sprite> listSprites3;
    public List<Sprite> listSprites4;
    public List<Sprite> listSprites5;
    public List<Sprite> listSprites6;

    /// <summary>
    /// Index of the next frame that updateImage will show from useListSprites.
    /// </summary>
    private int onImageNum;
    private float timeCounter;
    /// <summary>
    /// Seconds the panel must be open before continue is allowed; it is recomputed on each enable
    /// from the list length.
    /// </summary>
    private float timeToContinue;

    /// <summary>
    /// Set once the card is shown, so the sound and panel setup run only once even when updateImage
    /// is called both by the pending Invoke and by clickedContinue.
    /// </summary>
    public bool doneImages;

    void OnEnable()
    {
        // The panel is reused for each draw, so every counter and sub-panel goes back to its
        // starting state here.
        timeCounter = 0.0f;
        onImageNum = 0;
        doneImages = false;

        loadingPanel.SetActive(true);
        donePanel.SetActive(false);
        towerRarity1.SetActive(false);
        towerRarity2.SetActive(false);
        towerRarity3.SetActive(false);
        towerRarity4.SetActive(false);
        towerRarity5.SetActive(false);
        towerRarity6.SetActive(false);
        towerRarity7.SetActive(false);
        towerRarity8.SetActive(false);
        newTowerPanel.SetActive(false);
        repeatTowerPanel.SetActive(false);
        gotExpPanel.SetActive(false);
        gotTierPanel.SetActive(false);

        //pick list
        if (useListNum == 1)
            useListSprites = listSprites1;
        else if (useListNum == 2)
            useListSprites = listSprites2;
        else if (useListNum == 3)
            useListSprites = listSprites3;
        else if (useListNum == 4)
            useListSprites = listSprites4;
        else if (useListNum == 5)
            useListSprites = listSprites5;
        else
            useListSprites = listSprites6;

        //set first image
        loadingIcon.sprite = useListSprites[0];
        // Frames start at 1.0 s and advance every 0.1 s, so with 10 sprites the card appears near
        // 2.0 s and continue opens at 2.0 + 10 × 0.1 = 3.0 s, about one second later.
        timeToContinue = 2.0f + (useListSprites.Count * 0.1f);
        // Invoke finds the method by its name string, so the string must match updateImage
        // exactly.
        Invoke("updateImage", 1.0f);
    }

    void updateImage()
    {
        // Each call shows one frame and schedules the next; once onImageNum reaches Count, the
        // else branch builds the finished card.
        if (onImageNum < useListSprites.Count)
        {
            loadingIcon.sprite = useListSprites[onImageNum];
            onImageNum++;
            Invoke("updateImage", 0.1f);
        }
        else
        {
            // Guards against a second finish, for example when a skip from clickedContinue is
            // followed by the still-pending Invoke.
            if (doneImages)
                return;

            doneImages = true;
            loadingPanel.SetActive(false);
            donePanel.SetActive(true);
            SoundManager.Instance.playSpawn();

            towerIcon.sprite = thisTower.subClass.towerIcon;
            towerName.text = thisTower.subClass.towerName;

            if (thisTower.subClass.rarity == 1)
                towerRarity1.SetActive(true);
            else if (thisTower.subClass.rarity == 2)
                towerRarity2.SetActive(true);
            else if (thisTower.subClass.rarity == 3)
                towerRarity3.SetActive(true);
            else if (thisTower.subClass.rarity == 4)
                towerRarity4.SetActive(true);
            else if (thisTower.subClass.rarity == 5)
                towerRarity5.SetActive(true);
            else if (thisTower.subClass.rarity == 6)
                towerRarity6.SetActive(true);
            else if (thisTower.subClass.rarity == 7)
                towerRarity7.SetActive(true);
            else if (thisTower.subClass.rarity == 8)
                towerRarity8.SetActive(true);

            if (alreadyUnlocked)
            {
                // Shown only; TournRewardsPanel.clickedCollect pays it when it draws the card.
                int gainedExp = repeatCardExp();

                tierText.text = "Tier " + thisTower.tierLevel;
                expText.text = "+" + gainedExp + " exp";
                repeatTowerPanel.SetActive(true);

                if (gotTier)
                    gotTierPanel.SetActive(true);
                else
                {
                    gotExpPanel.SetActive(true);
                    // Progress is measured from the current tier's start. With lastTierAmt 20,
                    // currTierAmt 30 and nextTierAmt 45, the text reads "10 / 25 exp" and the
                    // slider is 0.4.
                    equipNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt) + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";
                    equipSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (thisTower.nextTierAmt - thisTower.lastTierAmt);
                }
            }
            else
                newTowerPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The tier experience a repeat card gives: 5 plus the GameManager bonuses, so auraLvl10 = 2
    /// with the other values at 0 gives 7.
    /// </summary>
    public int repeatCardExp()
    {
        int gainedExp = 5;
        gainedExp += GameManager.Instance.auraLvl10;
        gainedExp += GameManager.Instance.cardTierExp1;
        gainedExp += GameManager.Instance.cardTierExp2;
        gainedExp += GameManager.Instance.cardTierExp3;
        gainedExp += GameManager.Instance.cardTierExp4;
        gainedExp += GameManager.Instance.cardTierExp5;
        return gainedExp;
    }

    public void clickedContinue()
    {
        // An early click never leaves the panel; at most it skips the animation.
        if (timeCounter < timeToContinue)
        {
            // When onTutNum is 99 or more, an early click jumps to the last frame so updateImage
            // finishes at once. Setting timeCounter to 5.0 lets a second click pass whenever
            // timeToContinue is 5 or less, which holds for lists of up to 30 sprites.
            if (DataManager.Instance.onTutNum >= 99)
            {
                onImageNum = useListSprites.Count;
                timeCounter = 5.0f;
                updateImage();
            }
            return;
        }

        // Reset here so the panel's next use starts timing from zero.
        timeCounter = 0.0f;

        // The tower is assigned before the menu is activated, so the menu already holds it when it
        // turns on.
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
        gameObject.SetActive(false);
    }

    void Update()
    {
        // Time is counted only while this object is active, because Update does not run on
        // disabled objects.
        timeCounter += Time.deltaTime;
    }
}
