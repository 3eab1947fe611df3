/*
 * Drives a tournament screen from shared game state. OnEnable chooses which single action button
 * to show, refreshes the rank view and fills the reward table. The rank view reads one bracket's
 * PlayFab leaderboard in two chained requests and caches the rows in four parallel lists. Update
 * then draws those rows into table cells once the second request has set isLoaded.
 * savedYourBracket is set while a fetch starts and savedYourPos while a row is drawn; together
 * they drive the reward table, its highlighted row and the claim flow. The join, boost, claim and
 * rewards-tab handlers do nothing until isLoaded is true, and all reward amounts come from fixed
 * lookup tables keyed by bracket and row.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour whose public fields are wired up in the scene. Most tournament state lives on
/// GameManager.Instance, UIManager.Instance and LoginManager.Instance, and the panel reads and
/// edits it there. The only results the panel keeps itself are the cached leaderboard rows and the
/// two saved values for bracket and place.
/// </summary>
public class TournamentPanel : MonoBehaviour
{
    /// <summary>
    /// Tab highlight that sits under whichever of rankButton or rewardsButton was clicked last;
    /// clickedRankingsButton and clickedRewardsButton copy that button's localPosition onto it.
    /// </summary>
    public GameObject selectedBg;
    public GameObject rankButton;
    public Text rankButtonText;
    public GameObject rewardsButton;
    public Text rewardsButtonText;
    /// <summary>
    /// updateButtons toggles this Button component's enabled flag rather than its interactable
    /// flag. It also swaps the colors of the image, icon and text below to give the faded or the
    /// active look.
    /// </summary>
    public Button claimButton;
    public Image claimButtonImage;
    public Image claimButtonIcon;
    public Text claimButtonText;
    public GameObject claimButtonNotif;
    /// <summary>
    /// These three GameObjects and claimButton are the four action controls; updateButtons hides
    /// all four and then shows exactly one of them.
    /// </summary>
    public GameObject iapBoostButton;
    public GameObject joinButton;
    public GameObject notHighEnoughWaveButton;
    /// <summary>
    /// rankLeaderboardsPanel and rankLoadingPanel are shown alternately. updateLeaderboards hides
    /// the table and shows the loading panel, and the draw branch of updateRankPanel reverses that.
    /// Update checks rankLoadingPanel.activeSelf to tell that a draw is still pending.
    /// </summary>
    public GameObject rankPanel;
    public GameObject rankLeaderboardsPanel;
    public GameObject rankLoadingPanel;
    public GameObject rewardsPanel;
    public GameObject joinConfirmPanel;
    public GameObject claimPanel;
    /// <summary>
    /// Receives the bracket, the place and the five reward counts from clickedClaimButton before
    /// claimPanel is shown.
    /// </summary>
    public TournRewardsPanel tournRewardsPanel;
    public Text tournTypeText;
    public Text tournTimeRemText;
    /// <summary>
    /// Table rows in display order. updateRankPanel writes cached entry i into listCells[i], so
    /// this list needs at least as many cells as entries fetched. That can be up to 25 from the
    /// first request plus 9 from the second, 34 in all.
    /// </summary>
    public List<LeaderboardsCell> listCells;
    /// <summary>
    /// Cleared when a fetch starts and set again only in the success callback of the second
    /// leaderboard request. It gates the draw in Update and the rewards, join, boost and claim
    /// handlers, so if either request fails it stays false until a later fetch succeeds.
    /// </summary>
    bool isLoaded;
    /// <summary>
    /// True when the local player's PlayFab id appears anywhere among the first request's 29
    /// results. That decides whether the second request reads the next page or the entries around
    /// the player.
    /// </summary>
    bool inTop25;
    /// <summary>
    /// Two overlay markers moved onto the local player's row: the first for places 1 to 25, the
    /// second for any later place. updateLeaderboards hides both before each fetch.
    /// </summary>
    public GameObject highlightCellTop25;
    public GameObject highlightCellNearYou;

    /// <summary>
    /// Header of the reward tab: the bracket title, and a line giving the highest-wave requirement
    /// of the next bracket up.
    /// </summary>
    public Text rewBracketTitleText;
    public Text rewBracketNextText;
    /// <summary>
    /// Marker placed over the reward row that matches the player's saved place; it stays hidden
    /// while that place is 0.
    /// </summary>
    public GameObject rewardsSelectedBg;

    /// <summary>
    /// Row labels of the reward table for rows 1 to 9 of the current bracket, filled from
    /// getPlacementsTexts.
    /// </summary>
    public Text rewPlaceText1;
    public Text rewPlaceText2;
    public Text rewPlaceText3;
    public Text rewPlaceText4;
    public Text rewPlaceText5;
    public Text rewPlaceText6;
    public Text rewPlaceText7;
    public Text rewPlaceText8;
    public Text rewPlaceText9;

    /// <summary>
    /// Per-row reward counts for each rarity. The digit suffix on each of these five groups of nine
    /// fields is the row number passed to the matching get...Reward method.
    /// </summary>
    public Text rewCommonAmt1;
    public Text rewCommonAmt2;
    public Text rewCommonAmt3;
    public Text rewCommonAmt4;
    public Text rewCommonAmt5;
    public Text rewCommonAmt6;
    public Text rewCommonAmt7;
    public Text rewCommonAmt8;
    public Text rewCommonAmt9;

    public Text rewUncommonAmt1;
    public Text rewUncommonAmt2;
    public Text rewUncommonAmt3;
    public Text rewUncommonAmt4;
    public Text rewUncommonAmt5;
    public Text rewUncommonAmt6;
    public Text rewUncommonAmt7;
    public Text rewUncommonAmt8;
    public Text rewUncommonAmt9;

    public Text rewRareAmt1;
    public Text rewRareAmt2;
    public Text rewRareAmt3;
    public Text rewRareAmt4;
    public Text rewRareAmt5;
    public Text rewRareAmt6;
    public Text rewRareAmt7;
    public Text rewRareAmt8;
    public Text rewRareAmt9;

    public Text rewUltraAmt1;
    public Text rewUltraAmt2;
    public Text rewUltraAmt3;
    public Text rewUltraAmt4;
    public Text rewUltraAmt5;
    public Text rewUltraAmt6;
    public Text rewUltraAmt7;
    public Text rewUltraAmt8;
    public Text rewUltraAmt9;

    public Text rewLegendaryAmt1;
    public Text rewLegendaryAmt2;
    public Text rewLegendaryAmt3;
    public Text rewLegendaryAmt4;
    public Text rewLegendaryAmt5;
    public Text rewLegendaryAmt6;
    public Text rewLegendaryAmt7;
    public Text rewLegendaryAmt8;
    public Text rewLegendaryAmt9;

    /// <summary>
    /// 1-based leaderboard place of the local player. It is written only by updateTableCell when a
    /// drawn row's id matches the player's, so if the player's row is never drawn it keeps whatever
    /// value it held before. updateRewardsPanel and clickedClaimButton treat 0 as having no known
    /// place.
    /// </summary>
    public int savedYourPos;
    /// <summary>
    /// Bracket number from 1 to 9, chosen in updateLeaderboards before any request is sent. The
    /// reward table reads it, clickedJoinConfirmButton uses it as the bracket to enter, and
    /// clickedClaimButton uses it for the payout.
    /// </summary>
    public int savedYourBracket;
    /// <summary>
    /// Four parallel lists with one entry per fetched row in fetch order, so index i of each list
    /// describes the same player. They are cleared together when a fetch starts and appended
    /// together in the callbacks, which keeps their counts equal for the draw loop.
    /// </summary>
    List<int> listPos = new List<int>();
    List<string> listName = new List<string>();
    List<string> listId = new List<string>();
    List<int> listVal = new List<int>();

    float lastUpdateTimer = 0f;
    float lastUploadTimer = 0f;

    /// <summary>
    /// Order matters here. updateRankPanel may start a fetch that sets savedYourBracket
    /// synchronously, and updateRewardsPanel, called next, reads that bracket.
    /// </summary>
    void OnEnable()
    {
        updateButtons();
        updateRankPanel();
        updateRewardsPanel();
    }

    /// <summary>
    /// Picks one action control from GameManager.Instance.tournStatus, onWaveNum and iapTournBoost.
    /// It is called from OnEnable only, so the buttons reflect the state at the moment the panel
    /// opens.
    /// </summary>
    public void updateButtons()
    {
        // All four controls are hidden first, and each branch below turns exactly one back on, so
        // no two can show at once.
        joinButton.SetActive(false);
        claimButton.gameObject.SetActive(false);
        iapBoostButton.SetActive(false);
        notHighEnoughWaveButton.SetActive(false);

        // A status of 1 with onWaveNum at 10 or below shows notHighEnoughWaveButton instead of
        // join. At wave 11 or higher the same status shows the join button.
        if(GameManager.Instance.onWaveNum <= 10 && GameManager.Instance.tournStatus == 1)
        {
            notHighEnoughWaveButton.SetActive(true);
        }else if (GameManager.Instance.tournStatus == 1)
        {
            joinButton.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 2)
        {
            // In status 2 without iapTournBoost the boost purchase is offered. With the boost
            // already bought, a disabled, faded claim button takes its place, and its notification
            // badge is hidden.
            if(GameManager.Instance.iapTournBoost == false)
            {
                iapBoostButton.SetActive(true);
            }else
            {
                claimButton.gameObject.SetActive(true);
                // Disabling the Button component stops clicks from reaching clickedClaimButton.
                // The faded colors below are the only visual cue that the button is inactive.
                claimButton.enabled = false;
                claimButtonImage.color = UIManager.colorWhiteFaded;
                claimButtonIcon.color = UIManager.colorWhiteFaded;
                claimButtonText.color = UIManager.colorGreyFaded;
                claimButtonNotif.SetActive(false);
            }
        }
        else if (GameManager.Instance.tournStatus == 3)
        {
            // Status 3 is the only case that enables the claim button, with full colors, yellow
            // text and the notification badge.
            claimButton.gameObject.SetActive(true);
            claimButton.enabled = true;
            claimButtonImage.color = UIManager.colorWhite;
            claimButtonIcon.color = UIManager.colorWhite;
            claimButtonText.color = UIManager.colorYellow;
            claimButtonNotif.SetActive(true);
        }
        else
        {
            // Any status other than 1, 2 or 3, including 0, gets the same disabled, faded claim
            // button as a boosted status 2.
            claimButton.gameObject.SetActive(true);
            claimButton.enabled = false;
            claimButtonImage.color = UIManager.colorWhiteFaded;
            claimButtonIcon.color = UIManager.colorWhiteFaded;
            claimButtonText.color = UIManager.colorGreyFaded;
            claimButtonNotif.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the tournament type label and the countdown. It then either starts a new leaderboard
    /// fetch or draws the cached rows. Update calls it again while the loading panel is up, which
    /// is how the rows get drawn after an asynchronous fetch finishes.
    /// </summary>
    public void updateRankPanel()
    {
        // tournOnType values 1, 2 and 3 each set a label; any other value leaves the text as it
        // was. The same type 1 also changes how updateTableCell formats scores.
        if(GameManager.Instance.tournOnType == 1)
        {
            tournTypeText.text = ("Highest Wave");
        }
        else if (GameManager.Instance.tournOnType == 2)
        {
            tournTypeText.text = ("Total Waves");
        }
        else if (GameManager.Instance.tournOnType == 3)
        {
            tournTypeText.text = ("Enemies Killed");
        }

        // Whole seconds from currTime to the next midnight of currTime's date. For example, a
        // currTime of 21:15:30 gives 2h 44m 30s, which is 9870 seconds; the int cast drops any
        // fraction of a second.
        int secondsLeft = (int)GameManager.Instance.currTime.AddDays(1).Date.Subtract(GameManager.Instance.currTime).TotalSeconds;
        TimeSpan time = TimeSpan.FromSeconds(secondsLeft);
        // Shows only the hours and minutes parts, each with at least one digit and no zero
        // padding. The 9870 seconds above become "2h 44m Remaining", and the 30 seconds are not
        // shown.
        tournTimeRemText.text = string.Format("{0:D1}h {1:D1}m", time.Hours, time.Minutes) + " Remaining";

        // The timer lives on UIManager and is reset to 0 by updateLeaderboards. A fetch therefore
        // starts only when it reads 30 or more; otherwise the cached rows are drawn again.
        if (UIManager.Instance.updateTournLeaderboardTimer >= 30f)
        {
            updateLeaderboards();
        }else
        {
            // Redraws every cached entry into the cell at the same index. Cells beyond
            // listPos.Count are emptied, so no text stays from an earlier, longer draw.
            for (int i = 0; i < listPos.Count; i++)
            {
                updateTableCell(listCells[i], listPos[i], listName[i], listId[i], listVal[i]);
            }
            for (int i = listPos.Count; i < listCells.Count; i++)
            {
                listCells[i].placeText.text = "";
                listCells[i].nameText.text = "";
                listCells[i].scoreText.text = "";
            }

            // The table is revealed and the loading panel hidden. Update stops calling this method
            // once rankLoadingPanel is no longer active.
            rankLeaderboardsPanel.SetActive(true);
            rankLoadingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Starts an asynchronous refresh of the leaderboard. It resets the cache and the flags,
    /// chooses the bracket, then issues a top-of-board request whose callback issues a second
    /// request. Only that second callback sets isLoaded, and drawing the rows is left to Update.
    /// </summary>
    void updateLeaderboards()
    {
        rankLeaderboardsPanel.SetActive(false);
        rankLoadingPanel.SetActive(true);

        // Resetting the shared timer here keeps the next updateRankPanel call, made from Update
        // once the data has loaded, on the draw branch rather than starting another fetch.
        UIManager.Instance.updateTournLeaderboardTimer = 0f;

        // inTop25 must start false because the first callback only ever sets it to true.
        isLoaded = false;
        inTop25 = false;

        // The lists are cleared before the requests go out, so the callbacks append to empty
        // lists, and a refresh never mixes rows from two fetches.
        listPos.Clear();
        listName.Clear();
        listId.Clear();
        listVal.Clear();

        // updateTableCell only ever turns these markers on, so they are hidden here to avoid
        // marking a row from an earlier draw.
        highlightCellTop25.SetActive(false);
        highlightCellNearYou.SetActive(false);

        // Both values are stored as strings and parsed here; only their calendar dates are
        // compared below. tournLastDate is the string written by clickedJoinConfirmButton.
        DateTime _lastDT = Convert.ToDateTime(GameManager.Instance.tournLastDate);
        DateTime _onDT = Convert.ToDateTime(GameManager.Instance.tournOnDate);

        int useBracket = 0;
        // The stored tournBracket is kept when a tournament is active, or when the reward is
        // unclaimed and tournLastDate falls on the same day as tournOnDate. In every other case
        // the bracket is recomputed from the best wave, so a higher statHighestWave does not move
        // a player who has already entered.
        if (GameManager.Instance.tournActive == true || (GameManager.Instance.tournClaimedReward == false && _lastDT.Date == _onDT.Date))
        {
            useBracket = GameManager.Instance.tournBracket;
        }else if (GameManager.Instance.statHighestWave <= 60)
        {
            // Otherwise the bracket comes from statHighestWave through inclusive upper bounds: 60
            // gives 9, 150 gives 8, 250 gives 7, 500 gives 6, 750 gives 5, 1000 gives 4, 1500
            // gives 3, 2500 gives 2, and anything higher gives 1. For example, a highest wave of
            // 600 fails the checks against 60, 150, 250 and 500, passes the check against 750, and
            // lands in bracket 5.
            useBracket = 9;
        }else if (GameManager.Instance.statHighestWave <= 150)
        {
            useBracket = 8;
        }else if (GameManager.Instance.statHighestWave <= 250)
        {
            useBracket = 7;
        }else if (GameManager.Instance.statHighestWave <= 500)
        {
            useBracket = 6;
        }
        else if (GameManager.Instance.statHighestWave <= 750)
        {
            useBracket = 5;
        }
        else if (GameManager.Instance.statHighestWave <= 1000)
        {
            useBracket = 4;
        }
        else if (GameManager.Instance.statHighestWave <= 1500)
        {
            useBracket = 3;
        }
        else if (GameManager.Instance.statHighestWave <= 2500)
        {
            useBracket = 2;
        }
        else
        {
            useBracket = 1;
        }
        // Saved before the requests go out, so updateRewardsPanel can use it right away even while
        // the leaderboard is still loading.
        savedYourBracket = useBracket;
        // Built the same way in clickedJoinConfirmButton, so the statistic uploaded on joining and
        // the board read here share one name for a given bracket. Bracket 4, for example, reads
        // "Tourn B4".
        string useBString = "Tourn B" + useBracket.ToString();

        // Asks for 29 entries from the top, 0-based positions 0 to 28. The first 25 are kept for
        // display. The other four only feed the inTop25 test, so a player placed 26th to 29th
        // counts as near the top and is picked up again by the next-page request.
        var getBracket1 = new GetLeaderboardRequest { StatisticName = useBString, StartPosition = 0, MaxResultsCount = 29 };
        PlayFabClientAPI.GetLeaderboard(getBracket1, result =>
        {
            foreach (var item in result.Leaderboard)
            {
                // PlayFab positions are 0-based, so positions 0 to 24 are the displayed top 25.
                if (item.Position < 25)
                {
                    // Stored as a 1-based place, so position 0 shows as 1, and updateTableCell
                    // compares places against 25.
                    listPos.Add(item.Position + 1);
                    // When a player has no display name, the PlayFab id is shown in its place, so
                    // the name column is never null.
                    if (item.DisplayName != null)
                    {
                        listName.Add(item.DisplayName);
                    }else
                    {
                        listName.Add(item.PlayFabId);
                    }
                    listId.Add(item.PlayFabId);
                    listVal.Add(item.StatValue);
                    
                }
                // This check runs for all 29 entries, not just the 25 kept, which is what lets
                // places 26 to 29 count as in the top.
                if (item.PlayFabId == LoginManager.Instance.playFabID)
                {
                    inTop25 = true;
                }
            }
            // The second request is issued from inside the first callback. That way inTop25 is
            // final before the choice is made, and the top rows sit ahead of the rest in the
            // lists. The around-player view is used only when the player was not found and the two
            // dates match; in every other case the next page is read.
            if (inTop25 == false && _lastDT.Date == _onDT.Date)
            {
                // Asks for up to nine entries centred on the local player, so the table can show
                // the player's own place and the neighbours above and below.
                var getBracket2 = new GetLeaderboardAroundPlayerRequest { PlayFabId = LoginManager.Instance.playFabID, StatisticName = useBString, MaxResultsCount = 9 };
                PlayFabClientAPI.GetLeaderboardAroundPlayer(getBracket2, result2 =>
                {
                    foreach (var item in result2.Leaderboard)
                    {
                        listPos.Add(item.Position + 1);
                        if (item.DisplayName != null)
                        {
                            listName.Add(item.DisplayName);
                        }
                        else
                        {
                            listName.Add(item.PlayFabId);
                        }
                        listId.Add(item.PlayFabId);
                        listVal.Add(item.StatValue);
                    }
                    // The lists are now complete, so the next Update call draws them and enables
                    // the handlers that check isLoaded.
                    isLoaded = true;
                }, error2 =>
                {
                    showNotConnected();
                },null,null);
            }else
            {
                // Reads up to nine entries from 0-based position 25, which are places 26 to 34.
                // This covers a player placed 26th to 29th and extends the table when the player
                // is in the top 25 or the dates differ.
                var getBracket2 = new GetLeaderboardRequest { StatisticName = useBString, StartPosition = 25, MaxResultsCount = 9 };
                PlayFabClientAPI.GetLeaderboard(getBracket2, result2 =>
                {
                    foreach (var item in result2.Leaderboard)
                    {
                        listPos.Add(item.Position + 1);
                        if (item.DisplayName != null)
                        {
                            listName.Add(item.DisplayName);
                        }
                        else
                        {
                            listName.Add(item.PlayFabId);
                        }
                        listId.Add(item.PlayFabId);
                        listVal.Add(item.StatValue);
                    }
                    // Setting isLoaded here, and not in the first callback, means no draw happens
                    // until both batches are in the lists.
                    isLoaded = true;
                }, error2 =>
                {
                    showNotConnected();
                },null,null);
            }
        }, error =>
        {
            showNotConnected();
        },null,null);
    }

    /// <summary>
    /// A failed leaderboard request closes the panel and shows the not-connected message, as
    /// clickedTournButton does when the server cannot be reached.
    /// </summary>
    void showNotConnected()
    {
        UIManager.Instance.tournPanel.SetActive(false);
        UIManager.Instance.tournNaPanel.SetActive(true);
        UIManager.Instance.tournNaNotConnectedPanel.SetActive(true);
    }

    /// <summary>
    /// Writes one cached entry into a table cell. If the entry is the local player, it also saves
    /// the player's place and moves the matching highlight marker onto that cell.
    /// </summary>
    void updateTableCell(LeaderboardsCell _cell, int _place, string _name, string _id, int _score)
    {
        // The "n0" format adds group separators and no decimals, so place 1234 shows as "1,234"
        // under an English culture.
        _cell.placeText.text = (_place).ToString("n0");
        _cell.nameText.text = _name;
        if(GameManager.Instance.tournOnType == 1)
        {
            // For tournament type 1 the stored value is divided by 100000 with integer division
            // before display. A stat of 12,345,678 therefore shows as "123", because the remainder
            // is dropped.
            int score = _score / 100000;
            _cell.scoreText.text = score.ToString("n0");
        }else
        {
            _cell.scoreText.text = _score.ToString("n0");
        }

        // This is the only place savedYourPos is written. The cell that holds the player's own id
        // decides the place that the reward table and the claim use.
        if (_id == LoginManager.Instance.playFabID)
        {
            savedYourPos = _place;
            // Places 1 to 25 come from the top request and use the top marker; any later place
            // uses the near-you marker. Each marker takes the cell's localPosition, so both must
            // share a parent with the cells.
            if (_place <= 25)
            {
                highlightCellTop25.SetActive(true);
                highlightCellTop25.transform.localPosition = _cell.transform.localPosition;
            }else
            {
                highlightCellNearYou.SetActive(true);
                highlightCellNearYou.transform.localPosition = _cell.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Fills the reward tab for savedYourBracket: the title, the next-bracket requirement, nine row
    /// labels and nine counts per rarity. When the place is known it also highlights the row that
    /// contains that place.
    /// </summary>
    public void updateRewardsPanel()
    {
        // Hidden first and shown again only when savedYourPos is non-zero, so a player with no
        // known place sees no highlighted row.
        rewardsSelectedBg.SetActive(false);

        // When no fetch has run yet, savedYourBracket is still 0. The title then reads "Bracket
        // 0", the requirement line below is left unchanged, and the lookups fall into their last
        // branches.
        rewBracketTitleText.text = "Bracket " + savedYourBracket.ToString();
        // Each requirement shown is the bound that updateLeaderboards uses for the current
        // bracket. Bracket 5 shows 750+, for example, and a highest wave of 751 is placed in
        // bracket 4 there.
        if (savedYourBracket == 1)
        {
            rewBracketNextText.text = "You are in the highest bracket.";
        }else if (savedYourBracket == 2)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 2500+" + "</color>";
        }else if (savedYourBracket == 3)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 1500+" + "</color>";
        }
        else if (savedYourBracket == 4)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 1000+" + "</color>";
        }
        else if (savedYourBracket == 5)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 750+" + "</color>";
        }
        else if (savedYourBracket == 6)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 500+" + "</color>";
        }
        else if (savedYourBracket == 7)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 250+" + "</color>";
        }
        else if (savedYourBracket == 8)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 150+" + "</color>";
        }
        else if (savedYourBracket == 9)
        {
            rewBracketNextText.text = "Next Bracket Entry Requirement: " + "<color=blue>" + "Highest Wave 60+" + "</color>";
        }

        // Row labels come from the same table that getBracketPlacement mirrors, so the label on
        // row n names exactly the places that map to row n.
        rewPlaceText1.text = getPlacementsTexts(savedYourBracket, 1);
        rewPlaceText2.text = getPlacementsTexts(savedYourBracket, 2);
        rewPlaceText3.text = getPlacementsTexts(savedYourBracket, 3);
        rewPlaceText4.text = getPlacementsTexts(savedYourBracket, 4);
        rewPlaceText5.text = getPlacementsTexts(savedYourBracket, 5);
        rewPlaceText6.text = getPlacementsTexts(savedYourBracket, 6);
        rewPlaceText7.text = getPlacementsTexts(savedYourBracket, 7);
        rewPlaceText8.text = getPlacementsTexts(savedYourBracket, 8);
        rewPlaceText9.text = getPlacementsTexts(savedYourBracket, 9);

        // The "0" format prints each integer count without separators or decimals, so 0 shows as
        // "0" rather than an empty cell.
        rewCommonAmt1.text = getCommonReward(savedYourBracket, 1).ToString("0");
        rewCommonAmt2.text = getCommonReward(savedYourBracket, 2).ToString("0");
        rewCommonAmt3.text = getCommonReward(savedYourBracket, 3).ToString("0");
        rewCommonAmt4.text = getCommonReward(savedYourBracket, 4).ToString("0");
        rewCommonAmt5.text = getCommonReward(savedYourBracket, 5).ToString("0");
        rewCommonAmt6.text = getCommonReward(savedYourBracket, 6).ToString("0");
        rewCommonAmt7.text = getCommonReward(savedYourBracket, 7).ToString("0");
        rewCommonAmt8.text = getCommonReward(savedYourBracket, 8).ToString("0");
        rewCommonAmt9.text = getCommonReward(savedYourBracket, 9).ToString("0");

        rewUncommonAmt1.text = getUncommonReward(savedYourBracket, 1).ToString("0");
        rewUncommonAmt2.text = getUncommonReward(savedYourBracket, 2).ToString("0");
        rewUncommonAmt3.text = getUncommonReward(savedYourBracket, 3).ToString("0");
        rewUncommonAmt4.text = getUncommonReward(savedYourBracket, 4).ToString("0");
        rewUncommonAmt5.text = getUncommonReward(savedYourBracket, 5).ToString("0");
        rewUncommonAmt6.text = getUncommonReward(savedYourBracket, 6).ToString("0");
        rewUncommonAmt7.text = getUncommonReward(savedYourBracket, 7).ToString("0");
        rewUncommonAmt8.text = getUncommonReward(savedYourBracket, 8).ToString("0");
        rewUncommonAmt9.text = getUncommonReward(savedYourBracket, 9).ToString("0");

        rewRareAmt1.text = getRareReward(savedYourBracket, 1).ToString("0");
        rewRareAmt2.text = getRareReward(savedYourBracket, 2).ToString("0");
        rewRareAmt3.text = getRareReward(savedYourBracket, 3).ToString("0");
        rewRareAmt4.text = getRareReward(savedYourBracket, 4).ToString("0");
        rewRareAmt5.text = getRareReward(savedYourBracket, 5).ToString("0");
        rewRareAmt6.text = getRareReward(savedYourBracket, 6).ToString("0");
        rewRareAmt7.text = getRareReward(savedYourBracket, 7).ToString("0");
        rewRareAmt8.text = getRareReward(savedYourBracket, 8).ToString("0");
        rewRareAmt9.text = getRareReward(savedYourBracket, 9).ToString("0");

        rewUltraAmt1.text = getUltraReward(savedYourBracket, 1).ToString("0");
        rewUltraAmt2.text = getUltraReward(savedYourBracket, 2).ToString("0");
        rewUltraAmt3.text = getUltraReward(savedYourBracket, 3).ToString("0");
        rewUltraAmt4.text = getUltraReward(savedYourBracket, 4).ToString("0");
        rewUltraAmt5.text = getUltraReward(savedYourBracket, 5).ToString("0");
        rewUltraAmt6.text = getUltraReward(savedYourBracket, 6).ToString("0");
        rewUltraAmt7.text = getUltraReward(savedYourBracket, 7).ToString("0");
        rewUltraAmt8.text = getUltraReward(savedYourBracket, 8).ToString("0");
        rewUltraAmt9.text = getUltraReward(savedYourBracket, 9).ToString("0");

        rewLegendaryAmt1.text = getLegendaryReward(savedYourBracket, 1).ToString("0");
        rewLegendaryAmt2.text = getLegendaryReward(savedYourBracket, 2).ToString("0");
        rewLegendaryAmt3.text = getLegendaryReward(savedYourBracket, 3).ToString("0");
        rewLegendaryAmt4.text = getLegendaryReward(savedYourBracket, 4).ToString("0");
        rewLegendaryAmt5.text = getLegendaryReward(savedYourBracket, 5).ToString("0");
        rewLegendaryAmt6.text = getLegendaryReward(savedYourBracket, 6).ToString("0");
        rewLegendaryAmt7.text = getLegendaryReward(savedYourBracket, 7).ToString("0");
        rewLegendaryAmt8.text = getLegendaryReward(savedYourBracket, 8).ToString("0");
        rewLegendaryAmt9.text = getLegendaryReward(savedYourBracket, 9).ToString("0");

        // getBracketPlacement maps a place of 0 to row 1, so this check keeps a player with no
        // known place from looking like a first-place finisher.
        if (savedYourPos != 0)
        {
            // Row centres step down by 50 units from 140 for row 1 to -260 for row 9. They must
            // match the layout of the nine reward rows in the scene.
            float settingYPos1 = 140f;
            float settingYPos2 = 90f;
            float settingYPos3 = 40f;
            float settingYPos4 = -10f;
            float settingYPos5 = -60f;
            float settingYPos6 = -110f;
            float settingYPos7 = -160f;
            float settingYPos8 = -210f;
            float settingYPos9 = -260f;

            // For example, on a non-WebGL build, bracket 5 and place 8 fail the checks against 1,
            // 2, 3 and 5 and pass the check against 10. That gives row 5, so the marker moves to
            // -60.
            int rewardRow = getBracketPlacement(savedYourBracket);
            float theYPos = 0f;
            if (rewardRow == 1)
            {
                theYPos = settingYPos1;
            }else if (rewardRow == 2)
            {
                theYPos = settingYPos2;
            }else if (rewardRow == 3)
            {
                theYPos = settingYPos3;
            }else if (rewardRow == 4)
            {
                theYPos = settingYPos4;
            }else if (rewardRow == 5)
            {
                theYPos = settingYPos5;
            }else if (rewardRow == 6)
            {
                theYPos = settingYPos6;
            }else if (rewardRow == 7)
            {
                theYPos = settingYPos7;
            }else if (rewardRow == 8)
            {
                theYPos = settingYPos8;
            }else if (rewardRow == 9)
            {
                theYPos = settingYPos9;
            }

            rewardsSelectedBg.SetActive(true);
            // Only the y value changes; the marker keeps its x, so it stays aligned with the
            // table's column.
            rewardsSelectedBg.transform.localPosition = new Vector2(rewardsSelectedBg.transform.localPosition.x, theYPos);
        }
    }

    /// <summary>
    /// Returns the label for one of the nine reward rows in a bracket. Brackets 2 and 3, 4 and 5, 6
    /// and 7, and any bracket other than 1 to 7 share label sets, and WebGL builds use narrower
    /// ranges. Any placeNum outside 1 to 8 returns the open-ended row 9 label. Each range here must
    /// stay identical to the matching branch of getBracketPlacement.
    /// </summary>
    public string getPlacementsTexts(int bracketNum, int placeNum)
    {
        // The platform test splits two complete label tables. Changing a range for one platform
        // means editing that platform's branch in both this method and getBracketPlacement.
        if(Application.platform != RuntimePlatform.WebGLPlayer)
        {
            // Bracket 1 has single places for rows 1 to 5 and the same labels on both platforms.
            if (bracketNum == 1)
            {
                if (placeNum == 1)
                {
                    return "1";
                }else if (placeNum == 2)
                {
                    return "2";
                }else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4";
                }
                else if (placeNum == 5)
                {
                    return "5";
                }
                else if (placeNum == 6)
                {
                    return "6 - 7";
                }
                else if (placeNum == 7)
                {
                    return "8 - 10";
                }
                else if (placeNum == 8)
                {
                    return "11 - 15";
                }
                else
                {
                    // Reached by row 9 and by any placeNum outside 1 to 8, including 0 and 10, so
                    // every call returns some label.
                    return "16+";
                }
            }
            else if (bracketNum == 2 || bracketNum == 3)
            {
                // Brackets 2 and 3 share these labels, with ranges widening to "26 - 50" before
                // the open row "51+".
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4 - 5";
                }
                else if (placeNum == 5)
                {
                    return "6 - 7";
                }
                else if (placeNum == 6)
                {
                    return "8 - 15";
                }
                else if (placeNum == 7)
                {
                    return "16 - 25";
                }
                else if (placeNum == 8)
                {
                    return "26 - 50";
                }
                else
                {
                    return "51+";
                }
            }
            else if (bracketNum == 4 || bracketNum == 5)
            {
                // Brackets 4 and 5 share these labels; the last closed range reaches 100.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4 - 5";
                }
                else if (placeNum == 5)
                {
                    return "6 - 10";
                }
                else if (placeNum == 6)
                {
                    return "11 - 25";
                }
                else if (placeNum == 7)
                {
                    return "26 - 50";
                }
                else if (placeNum == 8)
                {
                    return "51 - 100";
                }
                else
                {
                    return "101+";
                }
            }
            else if (bracketNum == 6 || bracketNum == 7)
            {
                // Brackets 6 and 7 share these labels; from row 2 on, each row covers two or more
                // places.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2 - 3";
                }
                else if (placeNum == 3)
                {
                    return "4 - 5";
                }
                else if (placeNum == 4)
                {
                    return "6 - 8";
                }
                else if (placeNum == 5)
                {
                    return "9 - 15";
                }
                else if (placeNum == 6)
                {
                    return "16 - 35";
                }
                else if (placeNum == 7)
                {
                    return "36 - 75";
                }
                else if (placeNum == 8)
                {
                    return "76 - 150";
                }
                else
                {
                    return "151+";
                }
            }
            else
            {
                // Brackets 8 and 9, and any bracket number not handled above such as 0, use this
                // widest ladder, which runs up to "251+".
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2 - 3";
                }
                else if (placeNum == 3)
                {
                    return "4 - 5";
                }
                else if (placeNum == 4)
                {
                    return "6 - 10";
                }
                else if (placeNum == 5)
                {
                    return "11 - 25";
                }
                else if (placeNum == 6)
                {
                    return "26 - 50";
                }
                else if (placeNum == 7)
                {
                    return "51 - 100";
                }
                else if (placeNum == 8)
                {
                    return "101 - 250";
                }
                else
                {
                    return "251+";
                }
            }
        }else
        {
            // WebGL labels: bracket 1 matches the other platform, while brackets 2 to 9 use
            // tighter ranges, so a given place can fall in a higher-numbered row here.
            if (bracketNum == 1)
            {
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4";
                }
                else if (placeNum == 5)
                {
                    return "5";
                }
                else if (placeNum == 6)
                {
                    return "6 - 7";
                }
                else if (placeNum == 7)
                {
                    return "8 - 10";
                }
                else if (placeNum == 8)
                {
                    return "11 - 15";
                }
                else
                {
                    return "16+";
                }
            }
            else if (bracketNum == 2 || bracketNum == 3)
            {
                // WebGL brackets 2 and 3: a place of 21 or more already falls in row 9, compared
                // with 51 or more elsewhere.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4";
                }
                else if (placeNum == 5)
                {
                    return "5 - 6";
                }
                else if (placeNum == 6)
                {
                    return "7 - 8";
                }
                else if (placeNum == 7)
                {
                    return "9 - 12";
                }
                else if (placeNum == 8)
                {
                    return "13 - 20";
                }
                else
                {
                    return "21+";
                }
            }
            else if (bracketNum == 4 || bracketNum == 5)
            {
                // WebGL brackets 4 and 5: a place of 26 or more falls in row 9. The same place 30
                // would be row 7, "26 - 50", on other platforms.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3";
                }
                else if (placeNum == 4)
                {
                    return "4 - 5";
                }
                else if (placeNum == 5)
                {
                    return "6 - 7";
                }
                else if (placeNum == 6)
                {
                    return "8 - 10";
                }
                else if (placeNum == 7)
                {
                    return "11 - 15";
                }
                else if (placeNum == 8)
                {
                    return "16 - 25";
                }
                else
                {
                    return "26+";
                }
            }
            else if (bracketNum == 6 || bracketNum == 7)
            {
                // WebGL brackets 6 and 7 close at 35, and a place of 36 or more falls in the last
                // row.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2";
                }
                else if (placeNum == 3)
                {
                    return "3 - 4";
                }
                else if (placeNum == 4)
                {
                    return "5 - 6";
                }
                else if (placeNum == 5)
                {
                    return "7 - 10";
                }
                else if (placeNum == 6)
                {
                    return "11 - 15";
                }
                else if (placeNum == 7)
                {
                    return "16 - 25";
                }
                else if (placeNum == 8)
                {
                    return "26 - 35";
                }
                else
                {
                    return "36+";
                }
            }
            else
            {
                // WebGL brackets 8, 9 and any unhandled bracket close at 50, against 250 on other
                // platforms.
                if (placeNum == 1)
                {
                    return "1";
                }
                else if (placeNum == 2)
                {
                    return "2 - 3";
                }
                else if (placeNum == 3)
                {
                    return "4 - 5";
                }
                else if (placeNum == 4)
                {
                    return "6 - 8";
                }
                else if (placeNum == 5)
                {
                    return "9 - 12";
                }
                else if (placeNum == 6)
                {
                    return "13 - 20";
                }
                else if (placeNum == 7)
                {
                    return "21 - 30";
                }
                else if (placeNum == 8)
                {
                    return "31 - 50";
                }
                else
                {
                    return "51+";
                }
            }
        }
    }

    /// <summary>
    /// Switches to the rank tab and refreshes it. Unlike the rewards tab, this works while isLoaded
    /// is false, so a pending fetch can still show its loading panel.
    /// </summary>
    public void clickedRankingsButton()
    {
        rankPanel.SetActive(true);
        rewardsPanel.SetActive(false);
        selectedBg.transform.localPosition = rankButton.transform.localPosition;
        rankButtonText.color = UIManager.colorGreen;
        rewardsButtonText.color = UIManager.colorWhite;

        // Calling updateRankPanel here starts a new fetch if the shared timer has reached 30 since
        // the last one.
        updateRankPanel();
    }

    /// <summary>
    /// The rewards tab stays closed until the leaderboard has loaded, so the highlighted row relies
    /// on a place taken from completed data.
    /// </summary>
    public void clickedRewardsButton()
    {
        if(isLoaded == false)
        {
            return;
        }
        rankPanel.SetActive(false);
        rewardsPanel.SetActive(true);
        selectedBg.transform.localPosition = rewardsButton.transform.localPosition;
        rankButtonText.color = UIManager.colorWhite;
        rewardsButtonText.color = UIManager.colorGreen;

        // The table is rebuilt on every switch, so it picks up any change to savedYourBracket or
        // savedYourPos since the panel opened.
        updateRewardsPanel();
    }

    /// <summary>
    /// Only opens the confirmation panel; the tournament state changes in clickedJoinConfirmButton.
    /// </summary>
    public void clickedJoinButton()
    {
        if (isLoaded == false)
        {
            return;
        }
        joinConfirmPanel.SetActive(true);
    }

    /// <summary>
    /// Enters the tournament. It writes fresh tournament state to GameManager, uploads a starting
    /// value of 0 to the bracket's statistic, closes the panels, sets every current enemy idle and
    /// calls the restart and time check. The upload is asynchronous, and the rest of the method
    /// runs without waiting for its result.
    /// </summary>
    public void clickedJoinConfirmButton()
    {
        // start the tourn
        GameManager.Instance.tournActive = true;
        // The bracket entered is the one chosen by the last updateLeaderboards run; while
        // tournActive stays true, updateLeaderboards keeps reusing this value.
        GameManager.Instance.tournBracket = savedYourBracket;
        GameManager.Instance.tournClaimedReward = false;
        // Stored as a string and parsed back by Convert.ToDateTime in updateLeaderboards, where
        // only its date part is compared with tournOnDate.
        GameManager.Instance.tournLastDate = GameManager.Instance.currTime.Date.ToString();
        // The score is reset and a previously bought boost is cleared, so a new entry starts at 0
        // without the boost.
        GameManager.Instance.tournScore = 0;
        GameManager.Instance.iapTournBoost = false;

        // Built with the same "Tourn B" prefix that updateLeaderboards reads, so the uploaded
        // value lands on the board the panel shows for this bracket.
        string useBString = "Tourn B" + GameManager.Instance.tournBracket.ToString();

        // upload score to leaderboard
        var upload = new UpdatePlayerStatisticsRequest();
        // A single StatisticUpdate sends tournScore, already set to 0 above, as the starting value
        // on the bracket's board.
        upload.Statistics = new List<StatisticUpdate>
        {
            new StatisticUpdate {
                StatisticName = useBString, Value = GameManager.Instance.tournScore
            }
        };
        // Both callbacks are empty, so neither a successful upload nor a failed one changes
        // anything on this panel.
        PlayFabClientAPI.UpdatePlayerStatistics(upload, result =>
        {
            
        }, error =>
        {
            
        });

        // close out of menus/restart
        UIManager.Instance.tournPanel.SetActive(false);
        // The confirmation panel is closed after the tournament panel itself, so it is hidden the
        // next time the tournament panel opens.
        joinConfirmPanel.SetActive(false);
        // The loop reads the list by index while calling makeGoIdle on each enemy. That assumes
        // the calls don't add to or remove from listCurrEnemies.
        for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
        {
            Enemy enemy = EnemyManager.Instance.listCurrEnemies[i];
            enemy.makeGoIdle();
        }
        // The restart is triggered with false and then GameManager.checkTimes is run. Both come
        // after the tournament state above has been written.
        UIManager.Instance.buttonDefeatRestart(false);
        GameManager.Instance.checkTimes();
    }

    /// <summary>
    /// Opens the shared boost purchase panel once the leaderboard has loaded. On WebGL it also
    /// shows an extra buy button, tournBoostBuyButtonKong.
    /// </summary>
    public void clickedIapBoostButton()
    {
        if (isLoaded == false)
        {
            return;
        }

        UIManager.Instance.tournBoostPanel.SetActive(true);
        // That extra button is only ever turned on here; nothing in this class hides it again on
        // other platforms.
        if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            UIManager.Instance.tournBoostBuyButtonKong.SetActive(true);
        }
    }

    /// <summary>
    /// Hands the earned reward to tournRewardsPanel and opens the claim panel. The payout row comes
    /// from savedYourBracket and savedYourPos through getBracketPlacement, and the tournament is
    /// then marked inactive.
    /// </summary>
    public void clickedClaimButton()
    {
        // A place of 0 means the player's row has not been drawn yet, and so has no reward row.
        if (isLoaded == false || savedYourPos == 0)
        {
            return;
        }

        // The boost flag is cleared before the payout is computed. The reward amounts here come
        // only from the lookup tables, not from the flag.
        GameManager.Instance.iapTournBoost = false;

        // For example, bracket 3 with place 2 gives row 2, which pays 18 common, 10 uncommon, 8
        // rare, 6 ultra and 2 legendary.
        int rewardRow = getBracketPlacement(savedYourBracket);
        tournRewardsPanel.bracketNum = savedYourBracket;
        // The panel receives the raw place as well as the counts, so it can show the exact place
        // rather than the row's range.
        tournRewardsPanel.placeNum = savedYourPos;
        tournRewardsPanel.commonNum = getCommonReward(savedYourBracket, rewardRow);
        tournRewardsPanel.uncommonNum = getUncommonReward(savedYourBracket, rewardRow);
        tournRewardsPanel.rareNum = getRareReward(savedYourBracket, rewardRow);
        tournRewardsPanel.ultraNum = getUltraReward(savedYourBracket, rewardRow);
        tournRewardsPanel.legendaryNum = getLegendaryReward(savedYourBracket, rewardRow);

        // The claim panel opens before this panel closes itself. Setting tournActive to false lets
        // the next updateLeaderboards run recompute the bracket unless the unclaimed same-day rule
        // holds.
        claimPanel.SetActive(true);
        UIManager.Instance.tournPanel.SetActive(false);
        GameManager.Instance.tournActive = false;
    }

    /// <summary>
    /// Maps savedYourPos, a field rather than a parameter, to reward row 1 to 9 within the given
    /// bracket. Each branch checks inclusive upper bounds from smallest to largest, so the first
    /// bound that holds picks the row. Any place of 1 or less, including 0, returns row 1. The
    /// bounds must stay equal to the labels in getPlacementsTexts.
    /// </summary>
    public int getBracketPlacement(int _useBracket)
    {
        // Non-WebGL bounds. For example, in bracket 6 a place of 20 fails the checks against 1, 3,
        // 5, 8 and 15 and passes the check against 35, giving row 6, "16 - 35".
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            // Bracket 1 rows are single places up to 5, then the bounds are 7, 10 and 15; any
            // place above 15 gets row 9.
            if (_useBracket == 1)
            {
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 4)
                {
                    return 4;
                }
                else if (savedYourPos <= 5)
                {
                    return 5;
                }
                else if (savedYourPos <= 7)
                {
                    return 6;
                }
                else if (savedYourPos <= 10)
                {
                    return 7;
                }
                else if (savedYourPos <= 15)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 2 || _useBracket == 3)
            {
                // Brackets 2 and 3 share bounds 1, 2, 3, 5, 7, 15, 25 and 50; any place above 50
                // gets row 9.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 5)
                {
                    return 4;
                }
                else if (savedYourPos <= 7)
                {
                    return 5;
                }
                else if (savedYourPos <= 15)
                {
                    return 6;
                }
                else if (savedYourPos <= 25)
                {
                    return 7;
                }
                else if (savedYourPos <= 50)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 4 || _useBracket == 5)
            {
                // Brackets 4 and 5 share bounds 1, 2, 3, 5, 10, 25, 50 and 100.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 5)
                {
                    return 4;
                }
                else if (savedYourPos <= 10)
                {
                    return 5;
                }
                else if (savedYourPos <= 25)
                {
                    return 6;
                }
                else if (savedYourPos <= 50)
                {
                    return 7;
                }
                else if (savedYourPos <= 100)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 6 || _useBracket == 7)
            {
                // Brackets 6 and 7 share bounds 1, 3, 5, 8, 15, 35, 75 and 150.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 3)
                {
                    return 2;
                }
                else if (savedYourPos <= 5)
                {
                    return 3;
                }
                else if (savedYourPos <= 8)
                {
                    return 4;
                }
                else if (savedYourPos <= 15)
                {
                    return 5;
                }
                else if (savedYourPos <= 35)
                {
                    return 6;
                }
                else if (savedYourPos <= 75)
                {
                    return 7;
                }
                else if (savedYourPos <= 150)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else
            {
                // Brackets 8 and 9, and any other bracket number, use bounds 1, 3, 5, 10, 25, 50,
                // 100 and 250.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 3)
                {
                    return 2;
                }
                else if (savedYourPos <= 5)
                {
                    return 3;
                }
                else if (savedYourPos <= 10)
                {
                    return 4;
                }
                else if (savedYourPos <= 25)
                {
                    return 5;
                }
                else if (savedYourPos <= 50)
                {
                    return 6;
                }
                else if (savedYourPos <= 100)
                {
                    return 7;
                }
                else if (savedYourPos <= 250)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
        }else
        {
            // WebGL bounds are tighter. The same place 20 in bracket 6 fails the check against 15
            // and passes the check against 25, giving row 7 instead of row 6.
            if (_useBracket == 1)
            {
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 4)
                {
                    return 4;
                }
                else if (savedYourPos <= 5)
                {
                    return 5;
                }
                else if (savedYourPos <= 7)
                {
                    return 6;
                }
                else if (savedYourPos <= 10)
                {
                    return 7;
                }
                else if (savedYourPos <= 15)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 2 || _useBracket == 3)
            {
                // WebGL brackets 2 and 3 use bounds 1, 2, 3, 4, 6, 8, 12 and 20, so a place of 21
                // already gets row 9.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 4)
                {
                    return 4;
                }
                else if (savedYourPos <= 6)
                {
                    return 5;
                }
                else if (savedYourPos <= 8)
                {
                    return 6;
                }
                else if (savedYourPos <= 12)
                {
                    return 7;
                }
                else if (savedYourPos <= 20)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 4 || _useBracket == 5)
            {
                // WebGL brackets 4 and 5 use bounds 1, 2, 3, 5, 7, 10, 15 and 25.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 3)
                {
                    return 3;
                }
                else if (savedYourPos <= 5)
                {
                    return 4;
                }
                else if (savedYourPos <= 7)
                {
                    return 5;
                }
                else if (savedYourPos <= 10)
                {
                    return 6;
                }
                else if (savedYourPos <= 15)
                {
                    return 7;
                }
                else if (savedYourPos <= 25)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else if (_useBracket == 6 || _useBracket == 7)
            {
                // WebGL brackets 6 and 7 use bounds 1, 2, 4, 6, 10, 15, 25 and 35.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 2)
                {
                    return 2;
                }
                else if (savedYourPos <= 4)
                {
                    return 3;
                }
                else if (savedYourPos <= 6)
                {
                    return 4;
                }
                else if (savedYourPos <= 10)
                {
                    return 5;
                }
                else if (savedYourPos <= 15)
                {
                    return 6;
                }
                else if (savedYourPos <= 25)
                {
                    return 7;
                }
                else if (savedYourPos <= 35)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
            else
            {
                // WebGL brackets 8, 9 and any other number use bounds 1, 3, 5, 8, 12, 20, 30 and
                // 50.
                if (savedYourPos <= 1)
                {
                    return 1;
                }
                else if (savedYourPos <= 3)
                {
                    return 2;
                }
                else if (savedYourPos <= 5)
                {
                    return 3;
                }
                else if (savedYourPos <= 8)
                {
                    return 4;
                }
                else if (savedYourPos <= 12)
                {
                    return 5;
                }
                else if (savedYourPos <= 20)
                {
                    return 6;
                }
                else if (savedYourPos <= 30)
                {
                    return 7;
                }
                else if (savedYourPos <= 50)
                {
                    return 8;
                }
                else
                {
                    return 9;
                }
            }
        }
    }

    /// <summary>
    /// Common count for a bracket and row. Unlike the place labels, each bracket from 1 to 8 has
    /// its own branch, and any other bracket uses the bracket 9 values. Any placeNum outside 1 to 8
    /// returns the row 9 amount. The result is the same on every platform; only the mapping from
    /// place to row differs.
    /// </summary>
    public int getCommonReward(int bracketNum, int placeNum)
    {
        // Bracket 1 pays the most common items on every row, from 25 at row 1 down to 15 at row 9.
        if (bracketNum == 1)
        {
            if (placeNum == 1)
            {
                return 25;
            }
            else if (placeNum == 2)
            {
                return 23;
            }
            else if (placeNum == 3)
            {
                return 21;
            }
            else if (placeNum == 4)
            {
                return 20;
            }
            else if (placeNum == 5)
            {
                return 19;
            }
            else if (placeNum == 6)
            {
                return 18;
            }
            else if (placeNum == 7)
            {
                return 17;
            }
            else if (placeNum == 8)
            {
                return 16;
            }
            else
            {
                return 15;
            }
        }
        else if (bracketNum == 2)
        {
            // Bracket 2 runs from 22 down to 12.
            if (placeNum == 1)
            {
                return 22;
            }
            else if (placeNum == 2)
            {
                return 20;
            }
            else if (placeNum == 3)
            {
                return 18;
            }
            else if (placeNum == 4)
            {
                return 17;
            }
            else if (placeNum == 5)
            {
                return 16;
            }
            else if (placeNum == 6)
            {
                return 15;
            }
            else if (placeNum == 7)
            {
                return 14;
            }
            else if (placeNum == 8)
            {
                return 13;
            }
            else
            {
                return 12;
            }
        }
        else if (bracketNum == 3)
        {
            // Brackets 3 and 4 have identical common tables, from 20 down to 10; an edit to one
            // does not carry over to the other.
            if (placeNum == 1)
            {
                return 20;
            }
            else if (placeNum == 2)
            {
                return 18;
            }
            else if (placeNum == 3)
            {
                return 16;
            }
            else if (placeNum == 4)
            {
                return 15;
            }
            else if (placeNum == 5)
            {
                return 14;
            }
            else if (placeNum == 6)
            {
                return 13;
            }
            else if (placeNum == 7)
            {
                return 12;
            }
            else if (placeNum == 8)
            {
                return 11;
            }
            else
            {
                return 10;
            }
        }
        else if (bracketNum == 4)
        {
            if (placeNum == 1)
            {
                return 20;
            }
            else if (placeNum == 2)
            {
                return 18;
            }
            else if (placeNum == 3)
            {
                return 16;
            }
            else if (placeNum == 4)
            {
                return 15;
            }
            else if (placeNum == 5)
            {
                return 14;
            }
            else if (placeNum == 6)
            {
                return 13;
            }
            else if (placeNum == 7)
            {
                return 12;
            }
            else if (placeNum == 8)
            {
                return 11;
            }
            else
            {
                return 10;
            }
        }
        else if (bracketNum == 5)
        {
            // Brackets 5 and 6 also share values, from 18 down to 7.
            if (placeNum == 1)
            {
                return 18;
            }
            else if (placeNum == 2)
            {
                return 15;
            }
            else if (placeNum == 3)
            {
                return 13;
            }
            else if (placeNum == 4)
            {
                return 12;
            }
            else if (placeNum == 5)
            {
                return 11;
            }
            else if (placeNum == 6)
            {
                return 10;
            }
            else if (placeNum == 7)
            {
                return 9;
            }
            else if (placeNum == 8)
            {
                return 8;
            }
            else
            {
                return 7;
            }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1)
            {
                return 18;
            }
            else if (placeNum == 2)
            {
                return 15;
            }
            else if (placeNum == 3)
            {
                return 13;
            }
            else if (placeNum == 4)
            {
                return 12;
            }
            else if (placeNum == 5)
            {
                return 11;
            }
            else if (placeNum == 6)
            {
                return 10;
            }
            else if (placeNum == 7)
            {
                return 9;
            }
            else if (placeNum == 8)
            {
                return 8;
            }
            else
            {
                return 7;
            }
        }
        else if (bracketNum == 7)
        {
            // Brackets 7 and 8 share values, from 15 down to 5.
            if (placeNum == 1)
            {
                return 15;
            }
            else if (placeNum == 2)
            {
                return 12;
            }
            else if (placeNum == 3)
            {
                return 11;
            }
            else if (placeNum == 4)
            {
                return 10;
            }
            else if (placeNum == 5)
            {
                return 9;
            }
            else if (placeNum == 6)
            {
                return 8;
            }
            else if (placeNum == 7)
            {
                return 7;
            }
            else if (placeNum == 8)
            {
                return 6;
            }
            else
            {
                return 5;
            }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1)
            {
                return 15;
            }
            else if (placeNum == 2)
            {
                return 12;
            }
            else if (placeNum == 3)
            {
                return 11;
            }
            else if (placeNum == 4)
            {
                return 10;
            }
            else if (placeNum == 5)
            {
                return 9;
            }
            else if (placeNum == 6)
            {
                return 8;
            }
            else if (placeNum == 7)
            {
                return 7;
            }
            else if (placeNum == 8)
            {
                return 6;
            }
            else
            {
                return 5;
            }
        }
        else
        {
            // Bracket 9 and any unhandled bracket number such as 0 pay from 12 down to 3, so a
            // bracket of 0 still returns common items.
            if (placeNum == 1)
            {
                return 12;
            }
            else if (placeNum == 2)
            {
                return 10;
            }
            else if (placeNum == 3)
            {
                return 9;
            }
            else if (placeNum == 4)
            {
                return 8;
            }
            else if (placeNum == 5)
            {
                return 7;
            }
            else if (placeNum == 6)
            {
                return 6;
            }
            else if (placeNum == 7)
            {
                return 5;
            }
            else if (placeNum == 8)
            {
                return 4;
            }
            else
            {
                return 3;
            }
        }
    }

    /// <summary>
    /// Uncommon count per bracket and row, with the same branch shape and fallbacks as
    /// getCommonReward. Several neighbouring rows repeat a value, so moving up a row does not
    /// always raise this count.
    /// </summary>
    public int getUncommonReward(int bracketNum, int placeNum)
    {
        // In bracket 1, rows 7, 8 and 9 all pay 10.
        if (bracketNum == 1)
        {
            if (placeNum == 1)
            {
                return 18;
            }
            else if (placeNum == 2)
            {
                return 16;
            }
            else if (placeNum == 3)
            {
                return 14;
            }
            else if (placeNum == 4)
            {
                return 13;
            }
            else if (placeNum == 5)
            {
                return 12;
            }
            else if (placeNum == 6)
            {
                return 11;
            }
            else if (placeNum == 7)
            {
                return 10;
            }
            else if (placeNum == 8)
            {
                return 10;
            }
            else
            {
                return 10;
            }
        }
        else if (bracketNum == 2)
        {
            if (placeNum == 1)
            {
                return 15;
            }
            else if (placeNum == 2)
            {
                return 12;
            }
            else if (placeNum == 3)
            {
                return 11;
            }
            else if (placeNum == 4)
            {
                return 10;
            }
            else if (placeNum == 5)
            {
                return 10;
            }
            else if (placeNum == 6)
            {
                return 10;
            }
            else if (placeNum == 7)
            {
                return 9;
            }
            else if (placeNum == 8)
            {
                return 9;
            }
            else
            {
                return 9;
            }
        }
        else if (bracketNum == 3)
        {
            if (placeNum == 1)
            {
                return 12;
            }
            else if (placeNum == 2)
            {
                return 10;
            }
            else if (placeNum == 3)
            {
                return 9;
            }
            else if (placeNum == 4)
            {
                return 9;
            }
            else if (placeNum == 5)
            {
                return 9;
            }
            else if (placeNum == 6)
            {
                return 8;
            }
            else if (placeNum == 7)
            {
                return 8;
            }
            else if (placeNum == 8)
            {
                return 8;
            }
            else
            {
                return 7;
            }
        }
        else if (bracketNum == 4)
        {
            if (placeNum == 1)
            {
                return 10;
            }
            else if (placeNum == 2)
            {
                return 9;
            }
            else if (placeNum == 3)
            {
                return 8;
            }
            else if (placeNum == 4)
            {
                return 8;
            }
            else if (placeNum == 5)
            {
                return 7;
            }
            else if (placeNum == 6)
            {
                return 7;
            }
            else if (placeNum == 7)
            {
                return 6;
            }
            else if (placeNum == 8)
            {
                return 5;
            }
            else
            {
                return 5;
            }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1)
            {
                return 8;
            }
            else if (placeNum == 2)
            {
                return 8;
            }
            else if (placeNum == 3)
            {
                return 7;
            }
            else if (placeNum == 4)
            {
                return 6;
            }
            else if (placeNum == 5)
            {
                return 6;
            }
            else if (placeNum == 6)
            {
                return 5;
            }
            else if (placeNum == 7)
            {
                return 4;
            }
            else if (placeNum == 8)
            {
                return 3;
            }
            else
            {
                return 3;
            }
        }
        else if (bracketNum == 6)
        {
            // Bracket 6 differs from bracket 5 only in row 9, which pays 2 instead of 3.
            if (placeNum == 1)
            {
                return 8;
            }
            else if (placeNum == 2)
            {
                return 8;
            }
            else if (placeNum == 3)
            {
                return 7;
            }
            else if (placeNum == 4)
            {
                return 6;
            }
            else if (placeNum == 5)
            {
                return 6;
            }
            else if (placeNum == 6)
            {
                return 5;
            }
            else if (placeNum == 7)
            {
                return 4;
            }
            else if (placeNum == 8)
            {
                return 3;
            }
            else
            {
                return 2;
            }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1)
            {
                return 7;
            }
            else if (placeNum == 2)
            {
                return 6;
            }
            else if (placeNum == 3)
            {
                return 5;
            }
            else if (placeNum == 4)
            {
                return 4;
            }
            else if (placeNum == 5)
            {
                return 3;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 2;
            }
            else if (placeNum == 8)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else if (bracketNum == 8)
        {
            // Bracket 8 pays nothing at row 9, and bracket 9 and unhandled brackets pay nothing
            // from row 6 on.
            if (placeNum == 1)
            {
                return 6;
            }
            else if (placeNum == 2)
            {
                return 5;
            }
            else if (placeNum == 3)
            {
                return 4;
            }
            else if (placeNum == 4)
            {
                return 3;
            }
            else if (placeNum == 5)
            {
                return 2;
            }
            else if (placeNum == 6)
            {
                return 1;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (placeNum == 1)
            {
                return 5;
            }
            else if (placeNum == 2)
            {
                return 4;
            }
            else if (placeNum == 3)
            {
                return 3;
            }
            else if (placeNum == 4)
            {
                return 2;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Rare count per bracket and row, with the same fallbacks: any bracket other than 1 to 8 uses
    /// the last branch, and any row outside 1 to 8 uses the row 9 value.
    /// </summary>
    public int getRareReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1)
        {
            if (placeNum == 1)
            {
                return 15;
            }
            else if (placeNum == 2)
            {
                return 12;
            }
            else if (placeNum == 3)
            {
                return 10;
            }
            else if (placeNum == 4)
            {
                return 9;
            }
            else if (placeNum == 5)
            {
                return 9;
            }
            else if (placeNum == 6)
            {
                return 9;
            }
            else if (placeNum == 7)
            {
                return 8;
            }
            else if (placeNum == 8)
            {
                return 8;
            }
            else
            {
                return 8;
            }
        }
        else if (bracketNum == 2)
        {
            if (placeNum == 1)
            {
                return 12;
            }
            else if (placeNum == 2)
            {
                return 10;
            }
            else if (placeNum == 3)
            {
                return 9;
            }
            else if (placeNum == 4)
            {
                return 9;
            }
            else if (placeNum == 5)
            {
                return 8;
            }
            else if (placeNum == 6)
            {
                return 8;
            }
            else if (placeNum == 7)
            {
                return 7;
            }
            else if (placeNum == 8)
            {
                return 7;
            }
            else
            {
                return 6;
            }
        }
        else if (bracketNum == 3)
        {
            if (placeNum == 1)
            {
                return 10;
            }
            else if (placeNum == 2)
            {
                return 8;
            }
            else if (placeNum == 3)
            {
                return 8;
            }
            else if (placeNum == 4)
            {
                return 7;
            }
            else if (placeNum == 5)
            {
                return 6;
            }
            else if (placeNum == 6)
            {
                return 6;
            }
            else if (placeNum == 7)
            {
                return 5;
            }
            else if (placeNum == 8)
            {
                return 4;
            }
            else
            {
                return 4;
            }
        }
        else if (bracketNum == 4)
        {
            if (placeNum == 1)
            {
                return 8;
            }
            else if (placeNum == 2)
            {
                return 6;
            }
            else if (placeNum == 3)
            {
                return 5;
            }
            else if (placeNum == 4)
            {
                return 5;
            }
            else if (placeNum == 5)
            {
                return 4;
            }
            else if (placeNum == 6)
            {
                return 4;
            }
            else if (placeNum == 7)
            {
                return 3;
            }
            else if (placeNum == 8)
            {
                return 3;
            }
            else
            {
                return 3;
            }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1)
            {
                return 6;
            }
            else if (placeNum == 2)
            {
                return 5;
            }
            else if (placeNum == 3)
            {
                return 4;
            }
            else if (placeNum == 4)
            {
                return 3;
            }
            else if (placeNum == 5)
            {
                return 3;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 2;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 1;
            }
        }
        else if (bracketNum == 6)
        {
            // Bracket 6 is the first bracket whose row 9 pays 0 rare items; brackets 7 to 9 also
            // pay 0 there.
            if (placeNum == 1)
            {
                return 4;
            }
            else if (placeNum == 2)
            {
                return 4;
            }
            else if (placeNum == 3)
            {
                return 3;
            }
            else if (placeNum == 4)
            {
                return 3;
            }
            else if (placeNum == 5)
            {
                return 2;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1)
            {
                return 3;
            }
            else if (placeNum == 2)
            {
                return 3;
            }
            else if (placeNum == 3)
            {
                return 2;
            }
            else if (placeNum == 4)
            {
                return 2;
            }
            else if (placeNum == 5)
            {
                return 2;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 8)
        {
            // Bracket 8 pays rare items only on rows 1 to 5, and the last branch only on rows 1 to
            // 4.
            if (placeNum == 1)
            {
                return 2;
            }
            else if (placeNum == 2)
            {
                return 2;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 1;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (placeNum == 1)
            {
                return 2;
            }
            else if (placeNum == 2)
            {
                return 1;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 1;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Ultra count per bracket and row. Payouts thin out quickly: bracket 7 pays only on rows 1 to
    /// 3, bracket 8 only on row 1, and the last branch returns 0 for every row.
    /// </summary>
    public int getUltraReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1)
        {
            if (placeNum == 1)
            {
                return 10;
            }
            else if (placeNum == 2)
            {
                return 9;
            }
            else if (placeNum == 3)
            {
                return 8;
            }
            else if (placeNum == 4)
            {
                return 8;
            }
            else if (placeNum == 5)
            {
                return 7;
            }
            else if (placeNum == 6)
            {
                return 6;
            }
            else if (placeNum == 7)
            {
                return 6;
            }
            else if (placeNum == 8)
            {
                return 6;
            }
            else
            {
                return 5;
            }
        }
        else if (bracketNum == 2)
        {
            if (placeNum == 1)
            {
                return 8;
            }
            else if (placeNum == 2)
            {
                return 7;
            }
            else if (placeNum == 3)
            {
                return 6;
            }
            else if (placeNum == 4)
            {
                return 6;
            }
            else if (placeNum == 5)
            {
                return 5;
            }
            else if (placeNum == 6)
            {
                return 5;
            }
            else if (placeNum == 7)
            {
                return 4;
            }
            else if (placeNum == 8)
            {
                return 3;
            }
            else
            {
                return 2;
            }
        }
        else if (bracketNum == 3)
        {
            if (placeNum == 1)
            {
                return 7;
            }
            else if (placeNum == 2)
            {
                return 6;
            }
            else if (placeNum == 3)
            {
                return 5;
            }
            else if (placeNum == 4)
            {
                return 5;
            }
            else if (placeNum == 5)
            {
                return 4;
            }
            else if (placeNum == 6)
            {
                return 3;
            }
            else if (placeNum == 7)
            {
                return 3;
            }
            else if (placeNum == 8)
            {
                return 3;
            }
            else
            {
                return 2;
            }
        }
        else if (bracketNum == 4)
        {
            if (placeNum == 1)
            {
                return 5;
            }
            else if (placeNum == 2)
            {
                return 4;
            }
            else if (placeNum == 3)
            {
                return 4;
            }
            else if (placeNum == 4)
            {
                return 3;
            }
            else if (placeNum == 5)
            {
                return 3;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 2;
            }
            else if (placeNum == 8)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else if (bracketNum == 5)
        {
            // Bracket 5 pays 1 on rows 5 to 8 and 0 on row 9.
            if (placeNum == 1)
            {
                return 4;
            }
            else if (placeNum == 2)
            {
                return 3;
            }
            else if (placeNum == 3)
            {
                return 2;
            }
            else if (placeNum == 4)
            {
                return 2;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 1;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1)
            {
                return 2;
            }
            else if (placeNum == 2)
            {
                return 2;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 1;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 1;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 7)
        {
            if (placeNum == 1)
            {
                return 1;
            }
            else if (placeNum == 2)
            {
                return 1;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1)
            {
                return 1;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            // Bracket 9 and any unhandled bracket return 0 for every row, so a claim there shows
            // zero ultra items.
            if (placeNum == 1)
            {
                return 0;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Legendary count per bracket and row. Only brackets 1 to 6 pay any, and bracket 6 pays only
    /// on row 1.
    /// </summary>
    public int getLegendaryReward(int bracketNum, int placeNum)
    {
        if (bracketNum == 1)
        {
            if (placeNum == 1)
            {
                return 5;
            }
            else if (placeNum == 2)
            {
                return 4;
            }
            else if (placeNum == 3)
            {
                return 3;
            }
            else if (placeNum == 4)
            {
                return 3;
            }
            else if (placeNum == 5)
            {
                return 2;
            }
            else if (placeNum == 6)
            {
                return 2;
            }
            else if (placeNum == 7)
            {
                return 2;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 1;
            }
        }
        else if (bracketNum == 2)
        {
            if (placeNum == 1)
            {
                return 4;
            }
            else if (placeNum == 2)
            {
                return 3;
            }
            else if (placeNum == 3)
            {
                return 3;
            }
            else if (placeNum == 4)
            {
                return 2;
            }
            else if (placeNum == 5)
            {
                return 2;
            }
            else if (placeNum == 6)
            {
                return 1;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 1;
            }
            else
            {
                return 1;
            }
        }
        else if (bracketNum == 3)
        {
            if (placeNum == 1)
            {
                return 3;
            }
            else if (placeNum == 2)
            {
                return 2;
            }
            else if (placeNum == 3)
            {
                return 2;
            }
            else if (placeNum == 4)
            {
                return 1;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 1;
            }
            else if (placeNum == 7)
            {
                return 1;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 4)
        {
            // Bracket 4 pays on rows 1 to 5, and bracket 5 only on rows 1 to 3.
            if (placeNum == 1)
            {
                return 2;
            }
            else if (placeNum == 2)
            {
                return 1;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 1;
            }
            else if (placeNum == 5)
            {
                return 1;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 5)
        {
            if (placeNum == 1)
            {
                return 1;
            }
            else if (placeNum == 2)
            {
                return 1;
            }
            else if (placeNum == 3)
            {
                return 1;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 6)
        {
            if (placeNum == 1)
            {
                return 1;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 7)
        {
            // Brackets 7 and 8, and the last branch for any other number, return 0 on every row.
            if (placeNum == 1)
            {
                return 0;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else if (bracketNum == 8)
        {
            if (placeNum == 1)
            {
                return 0;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (placeNum == 1)
            {
                return 0;
            }
            else if (placeNum == 2)
            {
                return 0;
            }
            else if (placeNum == 3)
            {
                return 0;
            }
            else if (placeNum == 4)
            {
                return 0;
            }
            else if (placeNum == 5)
            {
                return 0;
            }
            else if (placeNum == 6)
            {
                return 0;
            }
            else if (placeNum == 7)
            {
                return 0;
            }
            else if (placeNum == 8)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Completes an asynchronous fetch. Once isLoaded is true and the loading panel is still
        // active, updateRankPanel draws the cached rows and hides that panel, so the call runs
        // once per finished fetch. If the shared timer has reached 30 by then, it starts another
        // fetch instead.
        if (isLoaded && rankLoadingPanel.activeSelf)
        {
            updateRankPanel();
        }
    }

    static Action<PlayFabError> OnSubError;
    static Action<UpdatePlayerStatisticsResult> OnSubResult;
    static Action<PlayFabError> OnSubErrorPlus;
}
