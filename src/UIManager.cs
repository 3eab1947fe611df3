/*
 * Scene-wide UI controller, reached through the static Instance set in Awake, that reads and
 * writes the shared state on GameManager, EnemyManager, TowerManager and DataManager and refreshes
 * texts, buttons and panels from it. Button handlers start long transitions by fading in
 * prestigeWhiteBg and raising one of four flags (isPrestiging, isContinuing,
 * isLoadingChallengeMap, isEndingChallengeMap). Update counts five seconds for a raised flag, then
 * calls doPrestige, doContinue, doChallengeMap or reallyEndChallengeMap, which clear enemies, swap
 * maps, placements and camera, and save. Reward panels compute an amount when opened, keep it in a
 * field, and add it to GameManager on collect. On frames where no transition fires, Update also
 * derives gameIsPaused from open panels, and it runs ad and boost timers only once the tutorial
 * step reaches 99.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using System;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and read by other scripts and by this class itself, as
	/// clickedPlayOrcHordeButton does; with more than one UIManager in the scene, the last Awake
	/// wins.
	/// </summary>
	public static UIManager Instance;
	/// <summary>
	/// The faded variants keep the same RGB with alpha 125/255, so locked or unavailable elements
	/// render semi-transparent over their background.
	/// </summary>
	public static Color colorGreenDark = new Color(80 / 255f, 115 / 255f, 0);
	public static Color colorGreen = new Color(0, 1, 0);
	public static Color colorYellow = new Color(1, 1, 0);
	public static Color colorGreyLight = new Color(200 / 255f, 200 / 255f, 200 / 255f);
	public static Color colorGreyDark = new Color(175 / 255f, 175 / 255f, 175 / 255f);
	public static Color colorCyan = new Color(0, 1, 1);
	public static Color colorPuke = new Color(125 / 255f, 1, 175 / 255f);
	public static Color colorWhite = new Color(1, 1, 1);
	public static Color colorWhiteFaded = new Color(1, 1, 1, 125 / 255f);
	public static Color colorGreyFaded = new Color(200 / 255f, 200 / 255f, 200 / 255f, 125 / 255f);
	public static Color colorGreyDarkFaded = new Color(175 / 255f, 175 / 255f, 175 / 255f, 125 / 255f);
	public static Color colorBlack = new Color(0, 0, 0);
	/// <summary>
	/// Rarity colours from common to celestial; as public statics they can be read through the
	/// class name without an instance.
	/// </summary>
	public static Color colorCommon = new Color(1, 1, 1);
	public static Color colorUncommon = new Color(75 / 255f, 185 / 255f, 75 / 255f);
	public static Color colorRare = new Color(160 / 255f, 225 / 255f, 1);
	public static Color colorUltra = new Color(75 / 255f, 195 / 255f, 1);
	public static Color colorLegendary = new Color(75 / 255f, 125 / 255f, 200 / 255f);
	public static Color colorMythic = new Color(1, 1, 0);
	public static Color colorCelestial = new Color(1, 0, 0);

	[Header("General")]
	public bool gameIsPaused;
	public GameObject loadingScreen;
	public GameObject forceUpdatePanel;
	public GameObject hardModePanel;
	public GameObject chalModePanel;

	[Header("Maps")]
	public List<GameObject> listMaps;
	public GameObject mapChallenge;

	[Header("Prestige")]
	public Image prestigeWhiteBg;
	/// <summary>
	/// The four flag and timer pairs drive the fade transitions: a click handler sets the flag,
	/// Update adds Time.deltaTime to the matching timer and, at 5 seconds, resets the timer and
	/// calls the finishing method, which clears the flag.
	/// </summary>
	private bool isPrestiging = false;
	private float prestigeTimer = 0;
	private bool isContinuing = false;
	private float continueTimer = 0;
	public GameObject mainCamera;
	/// <summary>
	/// Set by buttonDefeatRestart and read by doPrestige five seconds later; true moves placed
	/// towers onto the next map's same-numbered placements instead of parking them off the map.
	/// </summary>
	private bool keepTowers = false;
	/// <summary>
	/// Challenge lifecycle: isLoadingChallengeMap during the fade in, isPlayingChallengeMap from
	/// doChallengeMap until endChallengeMap, challengeMapReadyToSpawn from the start button until
	/// endChallengeMap, isEndingChallengeMap during the fade back. updateWavePanel shows kills
	/// instead of waves while loading or playing.
	/// </summary>
	public bool isLoadingChallengeMap = false;
	private float loadChallengeMapTimer = 0;
	public bool isPlayingChallengeMap = false;
	public bool challengeMapReadyToSpawn = false;
	public bool isEndingChallengeMap = false;
	private float endChallengeMapTimer = 0;

	[Header("Player Panel")]
	public Text waveNumText;
	public Text waveHpText;

	[Header("Resource Panel")]
	public Text resGoldText;
	public Text resGemsText;
	public Text resBpsText;

	[Header("Offline Gold")]
	public GameObject offGoldNoIap;
	public Text offGoldNoIapTimeText;
	public Text offGoldNoIapGoldText;
	public Text offGoldNoIapDescText;
	public GameObject offGoldNoIapKongButton;
	public GameObject offGoldYesIap;
	public Text offGoldYesIapTimeText;
	public Text offGoldYesIapGoldText;
	/// <summary>
	/// Computed in doOfflineGold and held until clickedOfflineCollectButton pays the gold out;
	/// saveOfflineTimeAmt is in seconds.
	/// </summary>
	public int saveOfflineTimeAmt;
	public int saveOfflineGoldAmt;

	[Header("Video Ads")]
	public float videoAdTimer = 2 * 60;
	public bool isWatchingAd = false;
	public GameObject videoAdButton;
	public GameObject videoAdPanel;
	public GameObject videoAdExitButton;
	public Text videoAdDesc;
	public Image videoAdIcon1;
	public Image videoAdIcon2;
	public Image videoAdIcon3;
	public Image videoAdIcon4;
	public Text videoAdRewardText;
	/// <summary>
	/// videoAdRewardNum picks the reward kind (0 damage boost, 1 gold boost, 2 gold, 3 blueprints,
	/// 4 gems, 5 game speed); videoAdRewardAmt is seconds for boosts and a resource count
	/// otherwise. Both are set when the panel opens and spent on collect.
	/// </summary>
	public int videoAdRewardNum;
	public int videoAdRewardAmt;
	public Text videoAdTotalBonusText;
	public GameObject videoAdWatchButton;
	public GameObject videoAdCollectButton;
	/// <summary>
	/// Remaining seconds of the ad damage and gold boosts; collecting adds to them, so repeat
	/// rewards stack, and Update hides the icon when one runs out.
	/// </summary>
	public float videoAdDmgBoostTimer;
	public float videoAdGoldBoostTimer;
	public GameObject videoAdDmgIcon;
	public GameObject videoAdGoldIcon;
	public GameObject videoAdSpeedIcon;
	/// <summary>
	/// Passed to Advertisement.Initialize in Start.
	/// </summary>
	private string gameId = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// The No group shows progress toward the next five ads; the Yes group replaces it when the
	/// fifth has just been reached.
	/// </summary>
	public GameObject adMilestoneNo;
	public Text adMilestoneNoProgressText;
	public Slider adMilestoneNoSlider;
	public GameObject adMilestoneYes;

	[Header("Daily Play")]
	public GameObject dailyPlayButton;
	public GameObject dailyPlayPanel;
	public Text dailyPlayConsecDaysText;
	public Text dailyPlayGoldText;
	public Text dailyPlayBpText;
	public Text dailyPlayGemText;

	[Header("Sprites")]
	public Sprite dmgSprite;
	public Sprite goldSprite;
	public Sprite bpSprite;
	public Sprite gemSprite;
	public Sprite speedSprite;
	public Sprite starSpriteYellow;
	public Sprite starSpriteGrey;

	[Header("Hero Panel")]
	public GameObject heroUnlockPanel;
	public GameObject heroViewPanel;
	public GameObject heroButtonSelectBg;
	public GameObject heroButtonUnlock;
	public GameObject heroButtonView;
	public Text heroButtonUnlockText;
	public Text heroButtonViewText;

	[Header("Research Panel")]
	public GameObject researchPanel;
	public GameObject runestonesPanel;
	public GameObject researchSelectBg;
	public GameObject researchButton;
	public GameObject runestonesButton;
	public Text researchButtonText;
	public Text runestonesButtonText;

	[Header("Collections Panel")]
	public GameObject artifactsPanel;
	public GameObject cardsPanel;
	public GameObject collectionsSelectBg;
	public GameObject artifactsButton;
	public GameObject cardsButton;
	public Text artifactsButtonText;
	public Text cardsButtonText;

	[Header("Challenges Panel")]
	public GameObject achievementsPanel;
	public GameObject missionsPanel;
	public GameObject challengesButtonSelectBg;
	public GameObject achievementsButton;
	public GameObject missionsButton;
	public Text achievementsButtonText;
	public Text missionsButtonText;

	[Header("Settings Panel")]
	public GameObject settingsPanel;
	public GameObject faqPanel;
	public GameObject changeLogPanel;
	public GameObject settingsButtonSelectBg;
	public GameObject settingsButton;
	public GameObject faqButton;
	public GameObject changeLogButton;
	public Text settingsButtonText;
	public Text faqButtonText;
	public Text changeLogButtonText;

	[Header("Artifacts")]
	public GameObject artifactButton;
	public GameObject artifactPanel;

	[Header("Minigames")]
	public GameObject epicBossPanel;
	public Image epicBossImage;
	public Image epicBossImage1;
	public Text epicBossText;
	public Image tournamentImage;
	public Text tournamentText;
	public GameObject tournamentNotif;
	public GameObject tournPanel;
	public GameObject tournNaPanel;
	public GameObject tournNaConnectedPanel;
	public GameObject tournNaNotConnectedPanel;
	public Text tournNaTimeText;
	public GameObject tournBoostPanel;
	public GameObject tournBoostBuyButtonKong;
	public GameObject orcHordePanel;
	public Text orcHordeKillsText;
	[Header("Leaderboards")]
	public float updateLeaderboardTimer = 60;
	public float updateTournLeaderboardTimer = 30;
	public Image orcHordeImage;
	public Text orcHordeText;
	public Button orcHordePlayButton;
	public Text orcHordePlayButtonText;
	public GameObject wave50MilestonePanel;
	public GameObject bossRushPanel;
	public Image bossRushImage;
	public Image bossRushImage1;
	public Text bossRushText;
	/// <summary>
	/// Cleared by updateBossRushButton once onWaveNum reaches maxBossRushWave, and reset on
	/// prestige, continue and both challenge-map transitions.
	/// </summary>
	public bool bossRushActive = false;
	public GameObject challengeMapPanel;
	public Image challengeMapImage;
	public Image challengeMapImage1;
	public Image challengeMapImage2;
	public Text challengeMapText;
	public Text challengeMapKillRecordText;
	public Button challengeMapPlayButton;
	public Text challengeMapPlayButtonText;
	public GameObject challengeMapStartButton;
	public GameObject challengeMapDefeatPanel;
	public Text challengeMapDefeatPanelKillsText;
	public Text challengeMapDefeatPanelRecordKillsText;
	public Text challengeMapDefeatPanelRewardText;

	[Header("IAP Packs")]
	public GameObject packStarterButton;
	public GameObject packProButton;
	public GameObject packEpicButton;
	public GameObject packPanelMain;
	public GameObject packPanelStarter;
	public GameObject packPanelPro;
	public GameObject packPanelEpic;
	public Text packStarterTimeText;
	public Text packProTimeText;
	public Text packEpicTimeText;
	public GameObject packStarterKongButton;
	public GameObject packProKongButton;
	public GameObject packEpicKongButton;
	public GameObject iapAdButton;
	public GameObject iapAdPanel;
	public GameObject iapAdPanelMobile;
	public GameObject iapAdPanelKong;

	[Header("Skill Buttons")]
	public Image skillBorder1;
	public Image skillBorder2;
	public Image skillBorder3;
	public Image skillBorder4;
	public Image skillBorder5;
	public Image skillIcon1;
	public Image skillIcon2;
	public Image skillIcon3;
	public Image skillIcon4;
	public Image skillIcon5;
	public Button skillButton1;
	public Button skillButton2;
	public Button skillButton3;
	public Button skillButton4;
	public Button skillButton5;
	public Image skillFillYellow1;
	public Image skillFillYellow2;
	public Image skillFillYellow3;
	public Image skillFillYellow4;
	public Image skillFillYellow5;
	public Image skillFillGrey1;
	public Image skillFillGrey2;
	public Image skillFillGrey3;
	public Image skillFillGrey4;
	public Image skillFillGrey5;
	public Text skillTimeText1;
	public Text skillTimeText2;
	public Text skillTimeText3;
	public Text skillTimeText4;
	public Text skillTimeText5;

	[Header("Notif Icons")]
	public GameObject uiMissionNotif;
	public GameObject menuMissionNotif;
	public GameObject innerAchieveNotif;
	public GameObject innerMissionNotif;

	[Header("IAPs")]
	public GameObject iapBlackBg;
	public GameObject iapPurchasing;
	public GameObject iapFailed;
	public GameObject iapSuccessful;

	[Header("Main Menu")]
	public GameObject mainMenu;
	public Image mainMenuIcon;
	public Text mainMenuTitle;
	public GameObject mainMenuButtonSelectedBg;
	public List<GameObject> mainMenuButtons;
	public List<GameObject> mainMenuPanels;
	public List<Sprite> mainMenuIcons;
	public List<string> mainMenuTitles;

	[Header("Text Panels")]
	public GameObject epicBossIncomingPanel;
	public GameObject bossIncomingPanel;
	public GameObject miniBossIncomingPanel;
	public GameObject highestWavePanel;
	public Text highestWavePanelText;
	public GameObject orcHordeIncomingPanel;

	[Header("Defeat Panel")]
	public GameObject defeatNewPlayerPanel;
	public Text defeatNewPlayerWaveText;
	public GameObject defeatPanel;

	[Header("Language Panel")]
	public GameObject languagePanel;
	public List<Text> listLanguageButtonTexts;

	[Header("Parents")]
	public GameObject combatUiParent;
	public GameObject combatObjectsParent;

	[Header("Text Object Pools")]
	public List<Text> dmgTextPool;

	[Header("Loot Objects")]
	public List<GoldDrop> goldDropPool;
	public GoldDrop chestDropSmall;
	public GoldDrop chestDropMedium;
	public GoldDrop chestDropBig;
	public GoldDrop chestDropHuge;

	[Header("Particles")]
	public GameObject particlesBuiltTower;
	public List<GameObject> particlesLevelUp;
	public GameObject particlesTeleportEnemyAwayEnd;
	public List<ParticleSystem> bloodPool;
	public List<ParticleSystem> meleeCritPool;
	public List<ParticleSystem> rangeCritPool;
	public List<ParticleSystem> mageCritPool;
	public List<StatusEffectFollower> frostPool;
	public List<StatusEffectFollower> poisonPool;
	public List<StatusEffectFollower> bleedPool;
	public List<StunEffectFollower> stunPool;
	public List<StatusEffectFollower> freezePool;
	public List<ParticleSystem> goldDropParticlesPool;
	public ParticleSystem goldDropBossParticles;
	public ParticleSystem goldDropChestParticles;
	public List<GoldLustMark> goldLustMarkPool;
	public List<GameObject> useSpellParticlesPool;
	public List<GameObject> enemySkillHealPool;
	public List<GameObject> enemySkillTelePool;
	public List<GameObject> particlesPowerShot;
	public List<GameObject> particlesFireExplosion;
	public List<GameObject> particlesExplosiveShot;
	public List<GameObject> particlesPierceShot;
	public List<GameObject> particlesLightning;
	public List<GameObject> particlesRainOfFire;
	public List<GameObject> particlesDeathAwaits;

	[Header("Enemies")]
	public List<EnemyHpBar> enemyHpBarPool;
	public EnemyHpBar enemyHpBarBoss;
	public EnemyHpBar enemyHpBarEpicBoss;
	public List<EnemyUiFollower> enemyUiFollowerPool;
	public GameObject enemyFocusArrow;
	public List<EnemyHpBar> orcHordeHpBarPool;
	public List<EnemyShield> enemyMeleeShieldPool;
	public List<EnemyShield> enemyRangeShieldPool;
	public List<EnemyShield> enemyMageShieldPool;

	[Header("Materials")]
	public Material matPlacementLocked;
	public Material matPlacementUnlockedInactive;
	public Material matPlacementUnlockedMelee;
	public Material matPlacementUnlockedRange;
	public Material matPlacementUnlockedMage;

	[Header("Tutorial")]
	public GameObject tutBg;
	public GameObject tutParentForMovingThings;
	public Image soundImage;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public GameObject tut1Panel;
	public GameObject tut1ArrowToMainMenu;
	public Transform tut1MainMenuButton;
	public Transform tut1MainMenuButtonParent;
	public GameObject tut2Panel;
	public GameObject tut2CellBg;
	public Transform tut2UnlockCell;
	public Transform tut2UnlockCellParent;
	public GameObject tut25Panel;
	public Transform tut25SummaryPanel;
	public Transform tut25DetailsPanel;
	public Transform tut25Parent;
	public GameObject tut25NewTowersPanel;
	public GameObject tut3Panel;
	public GameObject tut3PlacementGlow;
	public GameObject tut4Panel;
	public GameObject tut4CellBg;
	public Transform tut4HeroCell;
	public Transform tut4HeroCellParent;
	public GameObject tut5Panel;
	public Transform tut5UpgradePanel;
	public Transform tut5UpgradePanelParent;
	public GameObject tut6Panel;
	public GameObject tut7Panel;
	public GameObject tut8Panel;
	public GameObject tut9Panel;

	/// <summary>
	/// Set in Awake so Instance is ready before any Start runs in the loaded scene.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// The isInitialized check keeps a reload of this scene from initializing Unity Ads a
		// second time.
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(gameId);
		}

		// On WebGL the daily play button is re-anchored to x = 0; other platforms keep the scene
		// layout.
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			dailyPlayButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0);
		}
	}

	public void updateWavePanel()
	{
		// Normal play shows the wave number; while a challenge map loads or runs it shows kills
		// and the challenge enemy HP. Both branches apply 2% less per auraLvl2 level and per
		// artLvl5 level, multiplied in turn: base 10,000 with levels 5 and 3 gives 10,000 × 0.9 ×
		// 0.94 = 8,460, shown as 8.46K HP.
		if (!isPlayingChallengeMap && !isLoadingChallengeMap)
		{
			waveNumText.text = "Wave " + GameManager.Instance.onWaveNum.ToString("0");
			// calc next enemy hp
			double nextEnemyHp = GameManager.Instance.baseEnemyHp;
			nextEnemyHp *= 1 - (GameManager.Instance.auraLvl2 * 0.02f);
			nextEnemyHp *= 1 - (GameManager.Instance.artLvl5 * 0.02f);
			// Rounded to a whole number first because convertNumberFormat picks its suffix from
			// the digit count of the "0"-formatted string.
			nextEnemyHp = System.Math.Round(nextEnemyHp, 0);
			waveHpText.text = convertNumberFormat(nextEnemyHp.ToString("0")) + " HP";
		}

		else
		{
			waveNumText.text = EnemyManager.Instance.challengeKills.ToString("n0") + " Kills";
			double nextEnemyHp = EnemyManager.Instance.challengeEnemyHp;
			nextEnemyHp *= 1 - (GameManager.Instance.auraLvl2 * 0.02f);
			nextEnemyHp *= 1 - (GameManager.Instance.artLvl5 * 0.02f);
			nextEnemyHp = System.Math.Round(nextEnemyHp, 0);
			waveHpText.text = convertNumberFormat(nextEnemyHp.ToString("0")) + " HP";
		}
	}

	/// <summary>
	/// Every handler here that changes gold, gems or blueprints calls this afterwards; "n0" adds
	/// the current culture's thousands separators.
	/// </summary>
	public void updateResourcePanel()
	{
		resGoldText.text = GameManager.Instance.resGold.ToString("n0");
		resGemsText.text = GameManager.Instance.resGems.ToString("n0");
		resBpsText.text = GameManager.Instance.resBps.ToString("n0");
	}

	public void updateBossRushButton()
	{
		var bossRushWave = GameManager.Instance.maxBossRushWave;

		// An active rush ends once the wave reaches the saved limit, so the same call already
		// shows the inactive state.
		if (bossRushActive && GameManager.Instance.onWaveNum >= bossRushWave)
		{
			bossRushActive = false;
		}

		// Inactive shows N/A below highest wave 100 or when the current wave is at or past
		// maxBossRushWave, otherwise Ready. Example: a continue at wave 237 with auraLvl6 5 sets
		// the limit to 130 and drops the wave to 119, so the button shows Ready.
		if (!bossRushActive)
		{
			if (GameManager.Instance.statHighestWave < 100)
			{
				bossRushText.text = "N/A";
				bossRushText.color = colorWhite;
				bossRushImage.color = colorWhiteFaded;
				bossRushImage1.color = colorWhiteFaded;
			}

			else if (GameManager.Instance.onWaveNum >= bossRushWave)
			{
				bossRushText.text = "N/A";
				bossRushText.color = colorWhite;
				bossRushImage.color = colorWhiteFaded;
				bossRushImage1.color = colorWhiteFaded;
			}

			else
			{
				bossRushText.text = "Ready!";
				bossRushText.color = colorYellow;
				bossRushImage.color = colorWhite;
				bossRushImage1.color = colorWhite;
			}
		}

		else
		{
			bossRushText.text = "Active";
			bossRushText.color = colorGreen;
			bossRushImage.color = colorWhite;
			bossRushImage1.color = colorWhite;
		}
	}


	/// <summary>
	/// Restart for the new-player defeat panel: wave number and enemy HP stay unchanged; only live
	/// enemies and orc horde state are cleared before needNewWave is set.
	/// </summary>
	public void clickedRestartWaveNewPlayer()
	{
		isWatchingAd = false;
		SoundManager.Instance.playPrestige();
		defeatNewPlayerPanel.SetActive(false);

		// destroy enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			var oldEnemyGo = oldEnemy.gameObject;
			EnemyManager.Instance.listCurrEnemies.Remove(oldEnemy);
			Destroy(oldEnemyGo);
		}

		GameManager.Instance.orcHordeActiveTime = 0;
		EnemyManager.Instance.orcsInPlay = 0;
		EnemyManager.Instance.needNewWave = true;
	}

	/// <summary>
	/// Continue after defeat. Off WebGL it plays a rewarded video, or continues at once when no ad
	/// is ready or skip-ads is owned; on WebGL it charges gems. Both paths end in
	/// buttonDefeatContinue, which starts the fade so Update calls doContinue after 5 s.
	/// </summary>
	public void clickedTimeWarpButton()
	{
		// ANDROID
		if (Application.platform != RuntimePlatform.WebGLPlayer)
		{
			// isWatchingAd keeps Update's pause check true until buttonDefeatContinue clears it.
			isWatchingAd = true;

			if (Advertisement.IsReady("rewardedVideo") && !GameManager.Instance.iapSkipAds)
			{
				var options = new ShowOptions { resultCallback = HandleShowResult2 };
				Advertisement.Show("rewardedVideo", options);
			}

			else
			{
				buttonDefeatContinue();
			}
		}

		// WEB GL SET GEMS COST
		else
		{
			// Cost is 4 gems per full 10 waves removed, at least 4: wave 237 removes 118 waves →
			// 11 × 4 = 44 gems; wave 15 removes 7 → 0, raised to 4. doContinue repeats the same
			// halving.
			int wavesToRemove = GameManager.Instance.onWaveNum / 2;
			int newWave = GameManager.Instance.onWaveNum - wavesToRemove;
			int gemCost = (wavesToRemove / 10) * 4;

			if (gemCost < 4)
			{
				gemCost = 4;
			}

			GameManager.Instance.resGems -= gemCost;
			updateResourcePanel();

			buttonDefeatContinue();
		}
	}

	/// <summary>
	/// Callback for the defeat-continue ad: reports an ad_watched event with its provider to
	/// AppsFlyer, then starts the continue.
	/// </summary>
	void HandleShowResult2(ShowResult result)
	{
		var dictionary = new Dictionary<string, string>();
		dictionary.Add("ad_provider", "UnityAds");
		AppsFlyer.trackRichEvent("ad_watched", dictionary);
		buttonDefeatContinue();
	}

	/// <summary>
	/// The overlay is made visible at alpha 0 and cross-faded to full over 4 seconds, so the screen
	/// is white before Update calls doContinue at 5 seconds.
	/// </summary>
	public void buttonDefeatContinue()
	{
		// show panel
		isWatchingAd = false;
		SoundManager.Instance.playPrestige();
		defeatPanel.SetActive(false);
		prestigeWhiteBg.gameObject.SetActive(true);
		prestigeWhiteBg.canvasRenderer.SetAlpha(0f);
		prestigeWhiteBg.CrossFadeAlpha(1f, 4f, false);
		isContinuing = true;
	}

	/// <summary>
	/// Half the current wave, raised 2% per auraLvl6 level and 1–5% per card of the five boss-rush
	/// tiers, truncated and snapped down to a multiple of 5. Wave 237 with auraLvl6 5 → 118.5 × 1.1
	/// = 130.35 → 130; wave 143 with no bonus → 71.5 → 71 → 70. Callers use it before onWaveNum is
	/// reset.
	/// </summary>
	public int getMaxBossRushWave()
	{
		float maxW = GameManager.Instance.onWaveNum * 0.5f;
		float mult = 1;
		mult += GameManager.Instance.auraLvl6 * 0.02f;
		mult += GameManager.Instance.cardBossRushWave1 * 0.01f;
		mult += GameManager.Instance.cardBossRushWave2 * 0.02f;
		mult += GameManager.Instance.cardBossRushWave3 * 0.03f;
		mult += GameManager.Instance.cardBossRushWave4 * 0.04f;
		mult += GameManager.Instance.cardBossRushWave5 * 0.05f;
		maxW *= mult;
		var maxW2 = (int)maxW;
		int rem = maxW2 % 5;
		maxW2 -= rem;
		return maxW2;
	}

	/// <summary>
	/// Runs after the fade: the boss-rush limit comes from the defeat wave before halving, then the
	/// wave becomes wave − wave/2 with integer division (237 → 119) and baseEnemyHp is recomputed
	/// for that wave by GameManager.calcNewEnemyHp.
	/// </summary>
	public void doContinue()
	{
		bossRushActive = false;
		GameManager.Instance.maxBossRushWave = getMaxBossRushWave();
		int wavesToRemove = GameManager.Instance.onWaveNum / 2;
		int newWave = GameManager.Instance.onWaveNum - wavesToRemove;

		// destroy enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			var oldEnemyGo = oldEnemy.gameObject;
			EnemyManager.Instance.listCurrEnemies.Remove(oldEnemy);
			Destroy(oldEnemyGo);
		}


		// calc new set values
		GameManager.Instance.baseEnemyHp = GameManager.Instance.calcNewEnemyHp(10, 1, newWave);
		GameManager.Instance.onWaveNum = newWave;
		// Called once both onWaveNum and baseEnemyHp hold the new values, so the panel shows the
		// reduced wave and its HP.
		updateWavePanel();

		GameManager.Instance.orcHordeActiveTime = 0;
		EnemyManager.Instance.orcsInPlay = 0;
		EnemyManager.Instance.needNewWave = true;
		updateBossRushButton();

		// Clearing isContinuing and hiding the overlay ends the pause Update derives from it;
		// saveData(true) persists the reduced wave.
		isContinuing = false;
		prestigeWhiteBg.gameObject.SetActive(false);

		DataManager.Instance.saveData(true);
	}

	/// <summary>
	/// doPrestige runs from Update five seconds later, so the tower choice is kept in keepTowers
	/// until then.
	/// </summary>
	public void buttonDefeatRestart(bool _keepTowers)
	{
		// show panel
		SoundManager.Instance.playPrestige();
		keepTowers = _keepTowers;
		defeatPanel.SetActive(false);
		prestigeWhiteBg.gameObject.SetActive(true);
		prestigeWhiteBg.canvasRenderer.SetAlpha(0f);
		prestigeWhiteBg.CrossFadeAlpha(1f, 4f, false);
		isPrestiging = true;
	}

	/// <summary>
	/// Resets the run to wave 1 with base HP 10, counts a prestige and moves to the next entry of
	/// listMaps, wrapping to 0 after the last. The old map's placements are cleared first, then
	/// listTowerPlacements is switched to the new map's list, so the tower handling below works on
	/// the new placements.
	/// </summary>
	public void doPrestige()
	{
		// destroy enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			var oldEnemyGo = oldEnemy.gameObject;
			EnemyManager.Instance.listCurrEnemies.Remove(oldEnemy);
			Destroy(oldEnemyGo);
		}

		bossRushActive = false;
		// Taken from the wave reached this run, before onWaveNum drops to 1.
		GameManager.Instance.maxBossRushWave = getMaxBossRushWave();
		GameManager.Instance.baseEnemyHp = 10;
		GameManager.Instance.onWaveNum = 1;

		// disable build/info/range menu
		TowerManager.Instance.upgradeTowerMenu.SetActive(false);
		TowerManager.Instance.activePlacement = null;
		TowerManager.Instance.activeTower = null;
		TowerManager.Instance.updateRangeCircle();

		// set new towers
		GameManager.Instance.statPrestiges += 1;
		GameManager.Instance.statCurrRunTime = 0;
		for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
		{
			TowerManager.Instance.listTowerPlacements[i].thisTower = null;
			TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
		}

		// With five maps, index 4 wraps back to 0.
		listMaps[GameManager.Instance.onMapNum].SetActive(false);
		GameManager.Instance.onMapNum += 1;

		if (GameManager.Instance.onMapNum >= listMaps.Count)
		{
			GameManager.Instance.onMapNum = 0;
		}

		listMaps[GameManager.Instance.onMapNum].SetActive(true);

		// DUNGEON
		if (GameManager.Instance.onMapNum == 0)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDungeon;
			mainCamera.transform.position = new Vector3(0, 20, 3);
		}

		// FROZEN ISLAND
		else if (GameManager.Instance.onMapNum == 1)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsIslands;
			mainCamera.transform.position = new Vector3(-9, 20, 3);
		}

		// TEMPLE OF ASK
		else if (GameManager.Instance.onMapNum == 2)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsTemple;
			mainCamera.transform.position = new Vector3(-5, 20, 3);
		}

		// UNDEAD MAP
		else if (GameManager.Instance.onMapNum == 3)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsUndead;
			mainCamera.transform.position = new Vector3(-1, 20, 4);
		}

		// DESSERT MAP
		else if (GameManager.Instance.onMapNum == 4)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDesert;
			mainCamera.transform.position = new Vector3(-4, 20, -2);
		}

		// Without keeping, each tower is parked at y = 65 with onPlaceNum 0, so none counts as
		// placed. With keeping, onPlaceNum is a 1-based slot: a tower on slot 3 goes to
		// listTowerPlacements[2] of the new map, which needs at least that many slots.
		if (!keepTowers)
		{
			for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
			{
				TowerManager.Instance.listTowerPlacements[i].thisTower = null;
				TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
			}

			for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
			{
				TowerManager.Instance.listTowers[i].onPlaceNum = 0;
				TowerManager.Instance.listTowers[i].transform.position = new Vector3(0, 65, 0);
			}

			TowerManager.Instance.numActiveTowers = 0;
		}

		else
		{
			for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
			{
				Tower oldTower = TowerManager.Instance.listTowers[i];

				if (oldTower.onPlaceNum > 0)
				{
					oldTower.transform.position = TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].gameObject.transform.position;
					TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].thisTower = oldTower;
					TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].updatePlacementObject();
				}
			}
		}

		// Refreshed after the reset, so the panel shows wave 1 and its HP.
		updateWavePanel();
		GameManager.Instance.orcHordeActiveTime = 0;
		EnemyManager.Instance.orcsInPlay = 0;
		updateBossRushButton();

		isPrestiging = false;
		prestigeWhiteBg.gameObject.SetActive(false);
		EnemyManager.Instance.needNewWave = true;

		DataManager.Instance.saveData(true);
	}

	/// <summary>
	/// Ignored during tutorial step 3; at step 1, opening the menu is what advances the tutorial to
	/// step 2.
	/// </summary>
	public void openMainMenu()
	{
		if (DataManager.Instance.onTutNum == 3)
		{
			return;
		}

		mainMenu.SetActive(true);

		if (DataManager.Instance.onTutNum == 1)
		{
			DataManager.Instance.onTutNum = 2;
			doTutorial();
		}
	}

	/// <summary>
	/// mainMenuButtons, mainMenuPanels, mainMenuIcons and mainMenuTitles are parallel lists matched
	/// by index and must share length and order. The matching panel is shown and every other
	/// hidden; a button not in the list hides them all.
	/// </summary>
	public void clickedMenuHeaderButton(GameObject thisButton)
	{
		for (int i = 0; i < mainMenuButtons.Count; i++)
		{
			if (mainMenuButtons[i] == thisButton)
			{
				mainMenuPanels[i].SetActive(true);
				mainMenuIcon.sprite = mainMenuIcons[i];
				mainMenuTitle.text = mainMenuTitles[i];
				mainMenuButtonSelectedBg.transform.position = thisButton.transform.position;
			}

			else
			{
				mainMenuPanels[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Two-tab switch: 0 selects the first tab, any other value the second. The selector background
	/// moves to the chosen button's local position plus 2 up, and that tab's label turns green.
	/// </summary>
	public void clickedHeroPanelButton(int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			heroButtonSelectBg.transform.localPosition = new Vector2(heroButtonUnlock.transform.localPosition.x, heroButtonUnlock.transform.localPosition.y + 2);
			heroButtonUnlockText.color = colorGreen;
			heroButtonViewText.color = colorWhite;
			heroUnlockPanel.SetActive(true);
			heroViewPanel.SetActive(false);
		}

		else
		{
			heroButtonSelectBg.transform.localPosition = new Vector2(heroButtonView.transform.localPosition.x, heroButtonView.transform.localPosition.y + 2);
			heroButtonUnlockText.color = colorWhite;
			heroButtonViewText.color = colorGreen;
			heroUnlockPanel.SetActive(false);
			heroViewPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Same two-tab pattern: 0 shows research, anything else runestones.
	/// </summary>
	public void clickedResearchPanelButton(int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			researchSelectBg.transform.localPosition = new Vector2(researchButton.transform.localPosition.x, researchButton.transform.localPosition.y + 2);
			researchButtonText.color = colorGreen;
			runestonesButtonText.color = colorWhite;
			researchPanel.SetActive(true);
			runestonesPanel.SetActive(false);
		}

		else
		{
			researchSelectBg.transform.localPosition = new Vector2(runestonesButton.transform.localPosition.x, runestonesButton.transform.localPosition.y + 2);
			researchButtonText.color = colorWhite;
			runestonesButtonText.color = colorGreen;
			researchPanel.SetActive(false);
			runestonesPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Same two-tab pattern: 0 shows artifacts, anything else cards.
	/// </summary>
	public void clickedCollectionsPanelButton(int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			collectionsSelectBg.transform.localPosition = new Vector2(artifactsButton.transform.localPosition.x, artifactsButton.transform.localPosition.y + 2);
			artifactsButtonText.color = colorGreen;
			cardsButtonText.color = colorWhite;
			artifactsPanel.SetActive(true);
			cardsPanel.SetActive(false);
		}

		else
		{
			collectionsSelectBg.transform.localPosition = new Vector2(cardsButton.transform.localPosition.x, cardsButton.transform.localPosition.y + 2);
			artifactsButtonText.color = colorWhite;
			cardsButtonText.color = colorGreen;
			artifactsPanel.SetActive(false);
			cardsPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Same two-tab pattern: 0 shows achievements, anything else missions.
	/// </summary>
	public void clickedChallengesPanelButton(int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			challengesButtonSelectBg.transform.localPosition = new Vector2(achievementsButton.transform.localPosition.x, achievementsButton.transform.localPosition.y + 2);
			achievementsButtonText.color = colorGreen;
			missionsButtonText.color = colorWhite;
			achievementsPanel.SetActive(true);
			missionsPanel.SetActive(false);
		}

		else
		{
			challengesButtonSelectBg.transform.localPosition = new Vector2(missionsButton.transform.localPosition.x, missionsButton.transform.localPosition.y + 2);
			achievementsButtonText.color = colorWhite;
			missionsButtonText.color = colorGreen;
			achievementsPanel.SetActive(false);
			missionsPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Three tabs: 0 settings, 1 FAQ, any other value the change log.
	/// </summary>
	public void clickedSettingsPanelButton(int _buttonNum)
	{
		if (_buttonNum == 0)
		{
			settingsButtonSelectBg.transform.localPosition = new Vector2(settingsButton.transform.localPosition.x, settingsButton.transform.localPosition.y + 2);
			settingsButtonText.color = colorGreen;
			faqButtonText.color = colorWhite;
			changeLogButtonText.color = colorWhite;
			settingsPanel.SetActive(true);
			faqPanel.SetActive(false);
			changeLogPanel.SetActive(false);
		}

		else if (_buttonNum == 1)
		{
			settingsButtonSelectBg.transform.localPosition = new Vector2(faqButton.transform.localPosition.x, faqButton.transform.localPosition.y + 2);
			settingsButtonText.color = colorWhite;
			faqButtonText.color = colorGreen;
			changeLogButtonText.color = colorWhite;
			settingsPanel.SetActive(false);
			faqPanel.SetActive(true);
			changeLogPanel.SetActive(false);
		}

		else
		{
			settingsButtonSelectBg.transform.localPosition = new Vector2(changeLogButton.transform.localPosition.x, changeLogButton.transform.localPosition.y + 2);
			settingsButtonText.color = colorWhite;
			faqButtonText.color = colorWhite;
			changeLogButtonText.color = colorGreen;
			settingsPanel.SetActive(false);
			faqPanel.SetActive(false);
			changeLogPanel.SetActive(true);
		}
	}

	/// <summary>
	/// For each of the five spells: level 0 fades border and icon and disables the button; a
	/// learned spell on cooldown shows the grey fill and timer and disables the button; otherwise
	/// the button is enabled. This method only turns cooldown visuals on, never off.
	/// </summary>
	public void updateSkillPanel()
	{
		// skill 1
		if (GameManager.Instance.resLvlSkill1 > 0)
		{
			skillBorder1.color = colorWhite;
			skillIcon1.color = colorWhite;

			if (GameManager.Instance.skillCooldown1 > 0)
			{
				skillButton1.enabled = false;
				skillFillGrey1.gameObject.SetActive(true);
				skillTimeText1.gameObject.SetActive(true);
			}

			else
			{
				skillButton1.enabled = true;
			}
		}

		else
		{
			skillButton1.enabled = false;
			skillBorder1.color = colorWhiteFaded;
			skillIcon1.color = colorWhiteFaded;
		}

		// skill 2
		if (GameManager.Instance.resLvlSkill2 > 0)
		{
			skillBorder2.color = colorWhite;
			skillIcon2.color = colorWhite;

			if (GameManager.Instance.skillCooldown2 > 0)
			{
				skillButton2.enabled = false;
				skillFillGrey2.gameObject.SetActive(true);
				skillTimeText2.gameObject.SetActive(true);
			}

			else
			{
				skillButton2.enabled = true;
			}
		}

		else
		{
			skillButton2.enabled = false;
			skillBorder2.color = colorWhiteFaded;
			skillIcon2.color = colorWhiteFaded;
		}

		// skill 3
		if (GameManager.Instance.resLvlSkill3 > 0)
		{
			skillBorder3.color = colorWhite;
			skillIcon3.color = colorWhite;

			if (GameManager.Instance.skillCooldown3 > 0)
			{
				skillButton3.enabled = false;
				skillFillGrey3.gameObject.SetActive(true);
				skillTimeText3.gameObject.SetActive(true);
			}

			else
			{
				skillButton3.enabled = true;
			}
		}

		else
		{
			skillButton3.enabled = false;
			skillBorder3.color = colorWhiteFaded;
			skillIcon3.color = colorWhiteFaded;
		}

		// skill 4
		if (GameManager.Instance.resLvlSkill4 > 0)
		{
			skillBorder4.color = colorWhite;
			skillIcon4.color = colorWhite;

			if (GameManager.Instance.skillCooldown4 > 0)
			{
				skillButton4.enabled = false;
				skillFillGrey4.gameObject.SetActive(true);
				skillTimeText4.gameObject.SetActive(true);
			}

			else
			{
				skillButton4.enabled = true;
			}
		}

		else
		{
			skillButton4.enabled = false;
			skillBorder4.color = colorWhiteFaded;
			skillIcon4.color = colorWhiteFaded;
		}

		// skill 5
		if (GameManager.Instance.resLvlSkill5 > 0)
		{
			skillBorder5.color = colorWhite;
			skillIcon5.color = colorWhite;

			if (GameManager.Instance.skillCooldown5 > 0)
			{
				skillButton5.enabled = false;
				skillFillGrey5.gameObject.SetActive(true);
				skillTimeText5.gameObject.SetActive(true);
			}

			else
			{
				skillButton5.enabled = true;
			}
		}

		else
		{
			skillButton5.enabled = false;
			skillBorder5.color = colorWhiteFaded;
			skillIcon5.color = colorWhiteFaded;
		}
	}

	/// <summary>
	/// Rain of fire. The cooldown is 180 s less 2% per auraLvl9 level (level 5 → 162 s). Every
	/// enemy in the game area loses shield and armor and takes level² × (150 + 25 × (level − 1))
	/// damage: level 1 → 150, level 3 → 9 × 200 = 1,800.
	/// </summary>
	public void useSkill1()
	{
		skillButton1.enabled = false;
		GameManager.Instance.skillActive1 = 2;
		GameManager.Instance.skillCooldown1 = 180 * (1 - (GameManager.Instance.auraLvl9 * 0.02f));
		skillFillYellow1.gameObject.SetActive(true);
		skillTimeText1.gameObject.SetActive(true);

		// particles
		SoundManager.Instance.playRainOfFire();
		// Every pooled rain-of-fire effect is switched on at once.
		for (int i = 0; i < particlesRainOfFire.Count; i++)
		{
			particlesRainOfFire[i].SetActive(true);
		}

		// do damage
		int skillLvl = GameManager.Instance.resLvlSkill1;
		int extraDamage = (skillLvl - 1) * 25;
		double skillDamage = (skillLvl * skillLvl) * (150 + extraDamage);

		// Walked from the end, so the loop stays valid if an enemy leaves the list during
		// takeDamage.
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var curr = EnemyManager.Instance.listCurrEnemies[i];

			if (curr.isInGameArea)
			{
				// Shield and armor are removed before the hit is applied.
				if (curr.shieldType > 0)
				{
					curr.shieldObject.initObject();
					curr.shieldType = 0;
				}

				// remove armor
				if (curr.armorHp > 0)
				{
					curr.armorHp = 0;
				}

				curr.takeDamage(skillDamage, false, null, false, true);
			}
		}

		// Only the first of the m7, m8 and m9 slots whose number equals 5 gains 1 per cast;
		// checkMissionCompletion then evaluates it. Every power spell ends with this same block.
		if (GameManager.Instance.m7Num == 5)
		{
			GameManager.Instance.m7CurrVal += 1;
		}

		else if (GameManager.Instance.m8Num == 5)
		{
			GameManager.Instance.m8CurrVal += 1;
		}

		else if (GameManager.Instance.m9Num == 5)
		{
			GameManager.Instance.m9CurrVal += 1;
		}

		GameManager.Instance.statPowerSpellsUsed += 1;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Timed aura: skillActive2 is set to 15 and the cooldown to 240 s less 2% per auraLvl9 level;
	/// no enemies are touched here.
	/// </summary>
	public void useSkill2()
	{
		skillButton2.enabled = false;
		GameManager.Instance.skillActive2 = 15;
		GameManager.Instance.skillCooldown2 = 240 * (1 - (GameManager.Instance.auraLvl9 * 0.02f));
		skillFillYellow2.gameObject.SetActive(true);
		skillTimeText2.gameObject.SetActive(true);

		// particles
		SoundManager.Instance.playPowerAura();

		if (GameManager.Instance.m7Num == 5)
		{
			GameManager.Instance.m7CurrVal += 1;
		}

		else if (GameManager.Instance.m8Num == 5)
		{
			GameManager.Instance.m8CurrVal += 1;
		}

		else if (GameManager.Instance.m9Num == 5)
		{
			GameManager.Instance.m9CurrVal += 1;
		}

		GameManager.Instance.statPowerSpellsUsed += 1;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Takes a share of each in-area enemy's current HP: 10% at level 1 plus 5% per extra level,
	/// halved by integer division for mini-bosses, bosses, chest mimics and epic bosses. Level 2
	/// gives 15%, or 7% for bosses; 12,345 HP at 15% loses 1,852 after rounding.
	/// </summary>
	public void useSkill3()
	{
		skillButton3.enabled = false;
		GameManager.Instance.skillActive3 = 2;
		GameManager.Instance.skillCooldown3 = 240 * (1 - (GameManager.Instance.auraLvl9 * 0.02f));
		skillFillYellow3.gameObject.SetActive(true);
		skillTimeText3.gameObject.SetActive(true);

		// particles
		SoundManager.Instance.playDeathAwaits();
		for (int i = 0; i < particlesDeathAwaits.Count; i++)
		{
			particlesDeathAwaits[i].SetActive(true);
		}

		// do damage
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			if (EnemyManager.Instance.listCurrEnemies[i].isInGameArea)
			{
				var curr = EnemyManager.Instance.listCurrEnemies[i];
				var currHpPerc = 10 + (GameManager.Instance.resLvlSkill3 - 1) * 5;

				if (curr.isMiniBoss || curr.isBoss || curr.isChestMimic || curr.isEpicBoss)
				{
					currHpPerc /= 2;
				}

				// The percentage is formed as a float before being widened to double, so it
				// carries float precision.
				double currHpAmt = currHpPerc * 0.01f;
				currHpAmt = curr.currHp * currHpAmt;
				currHpAmt = System.Math.Round(currHpAmt, 0);
				curr.takeDamage(currHpAmt, false, null, false, true);
			}
		}

		if (GameManager.Instance.m7Num == 5)
		{
			GameManager.Instance.m7CurrVal += 1;
		}

		else if (GameManager.Instance.m8Num == 5)
		{
			GameManager.Instance.m8CurrVal += 1;
		}

		else if (GameManager.Instance.m9Num == 5)
		{
			GameManager.Instance.m9CurrVal += 1;
		}

		GameManager.Instance.statPowerSpellsUsed += 1;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Same shape as the second spell: skillActive4 = 15 and 240 s base cooldown, with its own
	/// sound.
	/// </summary>
	public void useSkill4()
	{
		skillButton4.enabled = false;
		GameManager.Instance.skillActive4 = 15;
		GameManager.Instance.skillCooldown4 = 240 * (1 - (GameManager.Instance.auraLvl9 * 0.02f));
		skillFillYellow4.gameObject.SetActive(true);
		skillTimeText4.gameObject.SetActive(true);

		// particles
		SoundManager.Instance.playFrenzyAura();

		if (GameManager.Instance.m7Num == 5)
		{
			GameManager.Instance.m7CurrVal += 1;
		}

		else if (GameManager.Instance.m8Num == 5)
		{
			GameManager.Instance.m8CurrVal += 1;
		}

		else if (GameManager.Instance.m9Num == 5)
		{
			GameManager.Instance.m9CurrVal += 1;
		}

		GameManager.Instance.statPowerSpellsUsed += 1;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// Freeze lasts 3 s plus 0.25 s per level above 1 (level 5 → 4 s); that value is stored in
	/// skillActive5 and passed to applyFreeze for each in-area enemy. Base cooldown is 300 s.
	/// </summary>
	public void useSkill5()
	{
		skillButton5.enabled = false;

		var duration = 3 + ((GameManager.Instance.resLvlSkill5 - 1) * 0.25f);

		GameManager.Instance.skillActive5 = duration;
		GameManager.Instance.skillCooldown5 = 300 * (1 - (GameManager.Instance.auraLvl9 * 0.02f));
		skillFillYellow5.gameObject.SetActive(true);
		skillTimeText5.gameObject.SetActive(true);
		SoundManager.Instance.playFreeze();

		for (var i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
		{
			if (EnemyManager.Instance.listCurrEnemies[i].isInGameArea)
			{
				EnemyManager.Instance.listCurrEnemies[i].applyFreeze(duration);
			}
		}

		// missions
		if (GameManager.Instance.m7Num == 5)
		{
			GameManager.Instance.m7CurrVal += 1;
		}

		else if (GameManager.Instance.m8Num == 5)
		{
			GameManager.Instance.m8CurrVal += 1;
		}

		else if (GameManager.Instance.m9Num == 5)
		{
			GameManager.Instance.m9CurrVal += 1;
		}

		GameManager.Instance.statPowerSpellsUsed += 1;
		GameManager.Instance.checkMissionCompletion();
	}

	/// <summary>
	/// The tower is assigned to the info menu before the menu is activated, so it has its target
	/// when it opens.
	/// </summary>
	public void heroPackInfoButton(Tower _thisTower)
	{
		TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = _thisTower;
		TowerManager.Instance.infoTowerMenu.SetActive(true);
	}

	/// <summary>
	/// Builds the offline reward popup for _seconds away. Gold per minute comes from the
	/// highest-wave tier, doubles for each of the gold-drop and game-speed purchases and at waves
	/// 600 and 2500, then is scaled by offline-gold cards and truncated.
	/// </summary>
	public void doOfflineGold(int _seconds)
	{
		saveOfflineTimeAmt = _seconds;
		int minutes = _seconds / 60;
		int goldPerMin = 0;
		int maxRankWave = GameManager.Instance.statHighestWave;

		// gold per minute amount based on rank
		if (maxRankWave >= 2500)
		{
			goldPerMin = 250;
		}

		else if (maxRankWave >= 2000)
		{
			goldPerMin = 200;
		}

		else if (maxRankWave >= 1500)
		{
			goldPerMin = 150;
		}

		else if (maxRankWave >= 1000)
		{
			goldPerMin = 100;
		}

		else if (maxRankWave >= 750)
		{
			goldPerMin = 75;
		}

		else if (maxRankWave >= 500)
		{
			goldPerMin = 50;
		}

		else if (maxRankWave >= 300)
		{
			goldPerMin = 40;
		}

		else if (maxRankWave >= 150)
		{
			goldPerMin = 30;
		}

		else if (maxRankWave >= 100)
		{
			goldPerMin = 20;
		}

		else if (maxRankWave >= 50)
		{
			goldPerMin = 15;
		}

		else
		{
			goldPerMin = 10;
		}


		if (GameManager.Instance.iap2xGoldDrop)
		{
			goldPerMin *= 2;
		}

		if (GameManager.Instance.iap2xGameSpeed)
		{
			goldPerMin *= 2;
		}

		// Wave 2500 and above gets both doublings, so ×4 on top of the 250 tier.
		if (GameManager.Instance.statHighestWave >= 600)
		{
			goldPerMin *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 2500)
		{
			goldPerMin *= 2;
		}

		// card offline gold mult
		float offCardMult = 1;
		offCardMult += GameManager.Instance.cardOfflineGold1 * 0.05f;
		offCardMult += GameManager.Instance.cardOfflineGold2 * 0.1f;
		offCardMult += GameManager.Instance.cardOfflineGold3 * 0.15f;
		offCardMult += GameManager.Instance.cardOfflineGold4 * 0.2f;
		offCardMult += GameManager.Instance.cardOfflineGold5 * 0.25f;

		goldPerMin = (int)(goldPerMin * offCardMult);

		// Without the offline gold perk, minutes are capped at 240; the uncapped count still
		// drives the missed-gold text. Six hours away is 360 minutes → 240 × 110 = 26,400 gold,
		// with 120 × 110 = 13,200 shown as missed.
		int paidMinutes = minutes;

		// has iap offline gold?
		if (!GameManager.Instance.iapOfflineGold)
		{
			if (minutes > 240)
			{
				paidMinutes = 240;
			}
		}

		// The full away time is shown even when gold is capped; D1 prints at least one digit per
		// field.
		System.TimeSpan t = System.TimeSpan.FromSeconds(saveOfflineTimeAmt);
		offGoldNoIapTimeText.text = string.Format("{0:D1}d {1:D1}h {2:D1}m", t.Days, t.Hours, t.Minutes);
		offGoldYesIapTimeText.text = offGoldNoIapTimeText.text;

		saveOfflineGoldAmt = goldPerMin * paidMinutes;
		offGoldNoIapGoldText.text = "+" + convertNumberFormat(saveOfflineGoldAmt.ToString("0")) + " Gold";
		offGoldYesIapGoldText.text = offGoldNoIapGoldText.text;

		if (minutes > 240)
		{
			var missedMinutes = minutes - 240;
			var missedGold = missedMinutes * goldPerMin;

			offGoldNoIapDescText.text = "* Without the Offline Gold Perk, you are limited to collecting a maximum of 4 hours worth of offline progress, and are missing out on an extra <color=blue>+" + convertNumberFormat(missedGold.ToString("0")) + "</color> gold!";
		}

		else
		{
			offGoldNoIapDescText.text = "* Without the Offline Gold Perk, you are limited to collecting a maximum of 4 hours worth of offline progress.";
		}

		// offGoldNoIapKongButton is only switched on here, on WebGL.
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			offGoldNoIapKongButton.SetActive(true);
		}

		// Exactly one popup is shown, chosen by the perk; both carry the same time and gold texts.
		if (!GameManager.Instance.iapOfflineGold)
		{
			offGoldNoIap.SetActive(true);
			offGoldYesIap.SetActive(false);
		}

		else
		{
			offGoldNoIap.SetActive(false);
			offGoldYesIap.SetActive(true);
		}
	}

	/// <summary>
	/// Pays the amount doOfflineGold saved, so that method must run first; the gold also counts
	/// toward statGoldEarned.
	/// </summary>
	public void clickedOfflineCollectButton()
	{
		GameManager.Instance.resGold += saveOfflineGoldAmt;
		updateResourcePanel();
		GameManager.Instance.statGoldEarned += saveOfflineGoldAmt;
		offGoldNoIap.SetActive(false);
		offGoldYesIap.SetActive(false);
	}

	/// <summary>
	/// Opens the reward offer: restarts the offer timer, rolls a reward, fills the texts and the
	/// milestone bar. Players who spent at least 10 or own skip-ads wait 300 s for the next offer,
	/// others 1.5 × 60 × 2 = 180 s.
	/// </summary>
	public void clickedVideoAdButton()
	{
		if (DataManager.Instance.onTutNum == 3)
		{
			return;
		}

		videoAdButton.SetActive(false);
		videoAdPanel.SetActive(true);

		if (GameManager.Instance.statMoneySpent >= 10 || GameManager.Instance.iapSkipAds)
		{
			videoAdTimer = 5 * 60f;
		}

		else
		{
			videoAdTimer = 1.5f * 60 * 2f;
		}

		// randomize reward
		int randomMax = 5;

		if (!GameManager.Instance.iap2xGameSpeed)
		{
			randomMax += 1;
		}

		videoAdRewardNum = UnityEngine.Random.Range(0, randomMax);
		Sprite randomSprite = null;
		string newDesc = string.Empty;

		// random 2x damage
		if (videoAdRewardNum == 0)
		{
			randomSprite = dmgSprite;
			videoAdRewardAmt = 120;

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			newDesc = "2x damage\nfor " + videoAdRewardAmt + " seconds";
		}

		// random 2x gold
		else if (videoAdRewardNum == 1)
		{
			randomSprite = goldSprite;
			videoAdRewardAmt = 120;

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			newDesc = "2x gold drop\nfor " + videoAdRewardAmt + " seconds";
		}

		// random gold amount
		else if (videoAdRewardNum == 2)
		{
			randomSprite = goldSprite;
			// Gold is 4 per highest wave, clamped to 250–5,000, then doubled for each purchase and
			// at waves 500, 1000 and 2500. Wave 1200 with no purchases: 4,800 × 2 × 2 = 19,200.
			videoAdRewardAmt = GameManager.Instance.statHighestWave * 4;

			if (videoAdRewardAmt < 250)
			{
				videoAdRewardAmt = 250;
			}

			else if (videoAdRewardAmt > 5000)
			{
				videoAdRewardAmt = 5000;
			}

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.iap2xGoldDrop)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.iap2xGameSpeed)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 500)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 1000)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 2500)
			{
				videoAdRewardAmt *= 2;
			}

			newDesc = "+" + videoAdRewardAmt + " gold";
		}

		// random bps
		else if (videoAdRewardNum == 3)
		{
			// Blueprints and gems start at 10 with the same doublings, except that wave 2500
			// triples: wave 2600 with no purchases gives 10 × 2 × 2 × 3 = 120.
			randomSprite = bpSprite;
			videoAdRewardAmt = 10;

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.iap2xGameSpeed)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 500)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 1000)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 2500)
			{
				videoAdRewardAmt *= 3;
			}

			newDesc = "+" + videoAdRewardAmt + " blueprints";
		}

		// random gems
		else if (videoAdRewardNum == 4)
		{
			randomSprite = gemSprite;
			videoAdRewardAmt = 10;

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.iap2xGameSpeed)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 500)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 1000)
			{
				videoAdRewardAmt *= 2;
			}

			if (GameManager.Instance.statHighestWave >= 2500)
			{
				videoAdRewardAmt *= 3;
			}

			newDesc = "+" + videoAdRewardAmt + " gems";
		}

		// random 2x game speed
		else if (videoAdRewardNum == 5)
		{
			randomSprite = speedSprite;
			videoAdRewardAmt = 120;

			if (GameManager.Instance.iap2xAdRewards)
			{
				videoAdRewardAmt *= 2;
			}

			newDesc = "2x game speed\nfor " + videoAdRewardAmt + " seconds";
		}

		videoAdIcon1.sprite = randomSprite;
		videoAdIcon2.sprite = randomSprite;
		videoAdIcon3.sprite = randomSprite;
		videoAdIcon4.sprite = randomSprite;

		videoAdRewardText.text = newDesc;

		// no skip ads
		if (!GameManager.Instance.iapSkipAds)
		{
			videoAdExitButton.SetActive(true);
			videoAdDesc.text = "Watch a short 15-30 second video ad for this awesome reward?";
			videoAdWatchButton.SetActive(true);
			videoAdCollectButton.SetActive(false);

			// set ad milestones
			var newAds = GameManager.Instance.adsWatched % 5;
			adMilestoneNo.SetActive(true);
			adMilestoneYes.SetActive(false);
			adMilestoneNoProgressText.text = newAds + " / 5 ads";
			adMilestoneNoSlider.value = newAds / 5f;
		}

		// already bought skip ads
		else
		{
			videoAdExitButton.SetActive(false);
			videoAdDesc.text = "Enjoy your reward!";
			videoAdWatchButton.SetActive(false);
			videoAdCollectButton.SetActive(true);

			GameManager.Instance.adsWatched += 1;
			var newAds = GameManager.Instance.adsWatched % 5;

			if (newAds == 0)
			{
				GameManager.Instance.adMilestones += 1;
				adMilestoneNo.SetActive(false);
				adMilestoneYes.SetActive(true);
			}

			else
			{
				adMilestoneNo.SetActive(true);
				adMilestoneYes.SetActive(false);
				adMilestoneNoProgressText.text = newAds + " / 5 ads";
				adMilestoneNoSlider.value = newAds / 5f;
			}
		}

		// Each milestone is shown as +10% damage: 3 milestones → +30% Dmg.
		int mult = GameManager.Instance.adMilestones * 10;
		videoAdTotalBonusText.text = "Current Total Bonus: <color=blue>+" + mult.ToString("n0") + "% Dmg</color>";
	}

	/// <summary>
	/// While a ready rewarded video plays, isWatchingAd makes Update pause the game; HandleShowResult
	/// is registered as the callback for the rewarded video.
	/// </summary>
	public void clickedWatchAdButton()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			isWatchingAd = true;
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	/// <summary>
	/// Finishes the reward ad: logs ad_watched to AppsFlyer, clears the pause flag and, for a video
	/// watched to the end, swaps the watch button for collect and advances milestones the same way
	/// as the skip-ads branch of clickedVideoAdButton.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		var dictionary = new Dictionary<string, string>();
		dictionary.Add("ad_provider", "UnityAds");
		AppsFlyer.trackRichEvent("ad_watched", dictionary);

		isWatchingAd = false;
		if (result != ShowResult.Finished)
		{
			return;
		}
		videoAdExitButton.SetActive(false);
		videoAdDesc.text = "Enjoy your reward!";
		videoAdWatchButton.SetActive(false);
		videoAdCollectButton.SetActive(true);

		GameManager.Instance.adsWatched += 1;
		var newAds = GameManager.Instance.adsWatched % 5;

		if (newAds == 0)
		{
			GameManager.Instance.adMilestones += 1;
			adMilestoneNo.SetActive(false);
			adMilestoneYes.SetActive(true);
		}

		else
		{
			adMilestoneNo.SetActive(true);
			adMilestoneYes.SetActive(false);
			adMilestoneNoProgressText.text = newAds + " / 5 ads";
			adMilestoneNoSlider.value = newAds / 5f;
		}

		int mult = GameManager.Instance.adMilestones * 10;
		videoAdTotalBonusText.text = "Current Total Bonus: <color=blue>+" + mult.ToString("n0") + "% Dmg</color>";
	}

	/// <summary>
	/// Applies the reward rolled in clickedVideoAdButton, using videoAdRewardNum and
	/// videoAdRewardAmt exactly as they were set there.
	/// </summary>
	public void clickedCollectVideoAdButton()
	{
		videoAdPanel.SetActive(false);
		SoundManager.Instance.playReward();

		// buff: 2x damage
		if (videoAdRewardNum == 0)
		{
			// Boost icons stack in a column: y starts at −120 and drops 80 for a visible pack or
			// IAP ad button and for each other visible boost icon. With a pack button and the gold
			// icon showing, the damage icon lands at −280.
			videoAdDmgBoostTimer += videoAdRewardAmt;
			float newY = -120;

			if (packStarterButton.activeSelf || packProButton.activeSelf || packEpicButton.activeSelf || iapAdButton.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdGoldIcon.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdSpeedIcon.activeSelf)
			{
				newY -= 80;
			}

			videoAdDmgIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5f, newY);
			videoAdDmgIcon.SetActive(true);
		}

		// buff: 2x gold
		else if (videoAdRewardNum == 1)
		{
			videoAdGoldBoostTimer += videoAdRewardAmt;
			float newY = -120;

			if (packStarterButton.activeSelf || packProButton.activeSelf || packEpicButton.activeSelf || iapAdButton.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdDmgIcon.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdSpeedIcon.activeSelf)
			{
				newY -= 80;
			}

			videoAdGoldIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5f, newY);
			videoAdGoldIcon.SetActive(true);
		}

		// gold
		else if (videoAdRewardNum == 2)
		{
			GameManager.Instance.resGold += videoAdRewardAmt;
			GameManager.Instance.statGoldEarned += videoAdRewardAmt;
		}

		// bps
		else if (videoAdRewardNum == 3)
		{
			GameManager.Instance.resBps += videoAdRewardAmt;
			GameManager.Instance.statBpsEarned += videoAdRewardAmt;
		}

		// gems
		else if (videoAdRewardNum == 4)
		{
			GameManager.Instance.resGems += videoAdRewardAmt;
			GameManager.Instance.statGemsEarned += videoAdRewardAmt;
		}

		// 2x speed
		else if (videoAdRewardNum == 5)
		{
			// Speed adds its seconds to iap2xSpeedTemp and sets settings2xSpeed to 2.
			GameManager.Instance.iap2xSpeedTemp += videoAdRewardAmt;
			GameManager.Instance.settings2xSpeed = 2;
			float newY = -120;

			if (packStarterButton.activeSelf || packProButton.activeSelf || packEpicButton.activeSelf || iapAdButton.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdDmgIcon.activeSelf)
			{
				newY -= 80;
			}

			if (videoAdGoldIcon.activeSelf)
			{
				newY -= 80;
			}

			videoAdSpeedIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, newY);
			videoAdSpeedIcon.SetActive(true);
		}

		updateResourcePanel();
	}

	public void clickedDailyPlayButton()
	{
		if (DataManager.Instance.onTutNum == 3)
		{
			return;
		}

		dailyPlayPanel.SetActive(true);
		// dailyPlayNextTime is kept as a string and parsed back with Convert.ToDateTime.
		DateTime dailyNextCollectTime = Convert.ToDateTime(GameManager.Instance.dailyPlayNextTime);

		// check days from last play
		if ((GameManager.Instance.currTime - dailyNextCollectTime).Days > 0)
		{
			GameManager.Instance.dailyPlayConsecDays = 1;
		}

		dailyPlayConsecDaysText.text = "Consecutive days played: " + GameManager.Instance.dailyPlayConsecDays;
		// The streak can exceed 10, but rewards count at most 10 days.
		int consecDaysCap = GameManager.Instance.dailyPlayConsecDays;

		if (consecDaysCap > 10)
		{
			consecDaysCap = 10;
		}

		// These multiplier rules are repeated in clickedDailyPlayCollect; both must change
		// together or the preview will not match the payout. Highest wave 1200 with the gold-drop
		// purchase: gold ×2 ×2 ×3 = 12, blueprints and gems ×4; day 10 shows 30,000 gold, 400
		// blueprints and 400 gems.
		int goldMult = 1;
		int bpMult = 1;
		int gemMult = 1;

		if (GameManager.Instance.iap2xGameSpeed)
		{
			goldMult *= 2;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.iap2xGoldDrop)
		{
			goldMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 500)
		{
			goldMult *= 2;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 1000)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 2500)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 3500)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		dailyPlayGoldText.text = "+" + (250 * consecDaysCap * goldMult).ToString("0") + " Gold";
		dailyPlayBpText.text = "+" + (10 * consecDaysCap * bpMult).ToString("0") + " Blueprints";
		dailyPlayGemText.text = "+" + (10 * consecDaysCap * gemMult).ToString("0") + " Gems";
	}

	public void clickedDailyPlayCollect()
	{
		// Stored as a string in the form clickedDailyPlayButton parses, set to the midnight after
		// the current day.
		GameManager.Instance.dailyPlayNextTime = GameManager.Instance.currTime.AddDays(1).Date.ToString();

		SoundManager.Instance.playReward();
		dailyPlayButton.SetActive(false);
		dailyPlayPanel.SetActive(false);

		int consecDaysCap = GameManager.Instance.dailyPlayConsecDays;

		if (consecDaysCap > 10)
		{
			consecDaysCap = 10;
		}

		int goldMult = 1;
		int bpMult = 1;
		int gemMult = 1;

		if (GameManager.Instance.iap2xGameSpeed)
		{
			goldMult *= 2;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.iap2xGoldDrop)
		{
			goldMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 500)
		{
			goldMult *= 2;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 1000)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 2500)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		if (GameManager.Instance.statHighestWave >= 3500)
		{
			goldMult *= 3;
			bpMult *= 2;
			gemMult *= 2;
		}

		GameManager.Instance.resGold += 250 * consecDaysCap * goldMult;
		GameManager.Instance.resBps += 10 * consecDaysCap * bpMult;
		GameManager.Instance.resGems += 10 * consecDaysCap * gemMult;
		updateResourcePanel();

		// The streak grows only after paying, so the next day's reward counts one more day.
		GameManager.Instance.dailyPlayConsecDays += 1;
	}

	public void clickedTournButton()
	{
		// Available only after the tutorial; every tournament panel is hidden first, then
		// tournStatus picks what to show, and status 0 leaves all hidden.
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		tournPanel.SetActive(false);
		tournNaPanel.SetActive(false);
		tournNaConnectedPanel.SetActive(false);
		tournNaNotConnectedPanel.SetActive(false);

		if (GameManager.Instance.tournStatus == 0) // status 0 = make nothing active
		{
			return;
		}

		else if (GameManager.Instance.tournStatus == 1) // status 1 = active
		{
			tournPanel.SetActive(true);
		}

		else if (GameManager.Instance.tournStatus == 2) // status 2 = claim rewards
		{
			tournPanel.SetActive(true);
		}

		else if (GameManager.Instance.tournStatus == 3) // status 3 = claimed rewards
		{
			tournPanel.SetActive(true);
		}

		else if (GameManager.Instance.tournStatus == 4) // status 4 = connectd to server
		{
			tournNaPanel.SetActive(true);
			tournNaConnectedPanel.SetActive(true);

			// DayOfWeek runs from 0 (Sunday) to 6, so Sunday to Tuesday count down to Wednesday
			// midnight and Wednesday to Saturday to the next Sunday midnight. Thursday 18:00 → 3
			// days ahead → Sunday 00:00, shown as 2d 6h 0m.
			int timeToWait = 0;
			int daysToAdd = 0;

			if ((int)GameManager.Instance.currTime.DayOfWeek < (int)DayOfWeek.Wednesday)
			{
				daysToAdd = (int)DayOfWeek.Wednesday - (int)GameManager.Instance.currTime.DayOfWeek;
			}

			else if ((int)GameManager.Instance.currTime.DayOfWeek < 7)
			{
				daysToAdd = 7 - (int)GameManager.Instance.currTime.DayOfWeek;
			}

			var timeToWaitDate = GameManager.Instance.currTime.AddDays(daysToAdd).Date;
			timeToWait = (int)(timeToWaitDate - GameManager.Instance.currTime).TotalSeconds;

			TimeSpan t = TimeSpan.FromSeconds(timeToWait);
			tournNaTimeText.text = string.Format("{0:D1}d {1:D1}h {2:D1}m", t.Days, t.Hours, t.Minutes);
		}

		else if (GameManager.Instance.tournStatus == 5) // status 5 = did not connect to server
		{
			tournNaPanel.SetActive(true);
			tournNaNotConnectedPanel.SetActive(true);
		}
	}

	public void clickedPackButton(int _packNum)
	{
		// Opens one offer: 0 starter, 1 pro, anything else epic. Each shows its window of 3, 8 or
		// 24 hours in seconds minus statTimePlayed, formatted as hours and minutes.
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		packPanelMain.SetActive(true);

		if (_packNum == 0)
		{
			packPanelStarter.SetActive(true);
			packPanelPro.SetActive(false);
			packPanelEpic.SetActive(false);

			TimeSpan t = TimeSpan.FromSeconds(10800 - GameManager.Instance.statTimePlayed); // 3 hours
			packStarterTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", t.Hours, t.Minutes);
		}

		else if (_packNum == 1)
		{
			packPanelStarter.SetActive(false);
			packPanelPro.SetActive(true);
			packPanelEpic.SetActive(false);

			TimeSpan t = TimeSpan.FromSeconds(28800 - GameManager.Instance.statTimePlayed); // 8 hours
			packProTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", t.Hours, t.Minutes);
		}

		else
		{
			packPanelStarter.SetActive(false);
			packPanelPro.SetActive(false);
			packPanelEpic.SetActive(true);

			TimeSpan t = TimeSpan.FromSeconds(86400 - GameManager.Instance.statTimePlayed); // 24 hours
			packEpicTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", t.Hours, t.Minutes);
		}

		// On WebGL all three ...KongButton objects are switched on together, whichever pack was
		// opened.
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			packStarterKongButton.SetActive(true);
			packProKongButton.SetActive(true);
			packEpicKongButton.SetActive(true);
		}
	}

	public void clickedIapAdButton()
	{
		iapAdButton.SetActive(false);
		iapAdPanel.SetActive(true);

		// Shows the mobile or the WebGL variant of the panel, never both.
		if (Application.platform != RuntimePlatform.WebGLPlayer)
		{
			iapAdPanelMobile.SetActive(true);
			iapAdPanelKong.SetActive(false);
		}

		else
		{
			iapAdPanelKong.SetActive(true);
			iapAdPanelMobile.SetActive(false);
		}
	}

	public void clickedIapAdStoreButton()
	{
		iapAdPanel.SetActive(false);
		mainMenu.SetActive(true);
		// Opens the fifth header (index 4) through clickedMenuHeaderButton, so mainMenuButtons
		// must hold at least five entries.
		clickedMenuHeaderButton(mainMenuButtons[4]);
	}

	public void clickedOpenChallengeMapPanel()
	{
		// Play is enabled only when isConnectedPlayfab is true, highest wave is at least 80 and
		// today's date has reached challengeMapNextDate; otherwise the label names the first
		// failed check in that order. Dates are compared without time, so a play at 23:59 allows
		// the next at 00:00.
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		challengeMapKillRecordText.text = "Most Kills in a  Round: " + GameManager.Instance.challengeMapKillRecord.ToString("n0");

		if (LoginManager.Instance.isConnectedPlayfab)
		{
			if (GameManager.Instance.statHighestWave >= 80)
			{
				DateTime challengeMapCollectTime = Convert.ToDateTime(GameManager.Instance.challengeMapNextDate);

				// check time from last play
				if (GameManager.Instance.currTime.Date >= challengeMapCollectTime.Date)
				{
					challengeMapPlayButton.enabled = true;
					challengeMapPlayButtonText.text = "Play!";
					challengeMapPlayButtonText.color = colorGreen;
				}

				else
				{
					challengeMapPlayButton.enabled = false;
					challengeMapPlayButtonText.text = "One Play Per Day";
					challengeMapPlayButtonText.color = colorGreyDark;
				}
			}

			else
			{
				challengeMapPlayButton.enabled = false;
				challengeMapPlayButtonText.text = "Wave 80 Req.";
				challengeMapPlayButtonText.color = colorGreyDark;
			}
		}

		else
		{
			challengeMapPlayButton.enabled = false;
			challengeMapPlayButtonText.text = "Not Connected to Server";
			challengeMapPlayButtonText.color = colorGreyDark;
		}

		challengeMapPanel.SetActive(true);
	}

	public void clickedPlayChallengeMap()
	{
		// Today's play is used up at once by moving challengeMapNextDate to tomorrow's midnight;
		// all five spells are reset before the challenge, and the 5-second fade starts so Update
		// calls doChallengeMap.
		challengeMapPanel.SetActive(false);
		GameManager.Instance.challengeMapNextDate = GameManager.Instance.currTime.AddDays(1).Date.ToString();
		GameManager.Instance.checkTimes();

		GameManager.Instance.movedTower = false;
		GameManager.Instance.skillActive1 = 0;
		GameManager.Instance.skillCooldown1 = 0;
		skillFillYellow1.gameObject.SetActive(false);
		skillFillGrey1.gameObject.SetActive(false);
		skillTimeText1.gameObject.SetActive(false);
		skillButton1.enabled = true;
		GameManager.Instance.skillActive2 = 0;
		GameManager.Instance.skillCooldown2 = 0;
		skillFillYellow2.gameObject.SetActive(false);
		skillFillGrey2.gameObject.SetActive(false);
		skillTimeText2.gameObject.SetActive(false);
		skillButton2.enabled = true;
		GameManager.Instance.skillActive3 = 0;
		GameManager.Instance.skillCooldown3 = 0;
		skillFillYellow3.gameObject.SetActive(false);
		skillFillGrey3.gameObject.SetActive(false);
		skillTimeText3.gameObject.SetActive(false);
		skillButton3.enabled = true;
		GameManager.Instance.skillActive4 = 0;
		GameManager.Instance.skillCooldown4 = 0;
		skillFillYellow4.gameObject.SetActive(false);
		skillFillGrey4.gameObject.SetActive(false);
		skillTimeText4.gameObject.SetActive(false);
		skillButton4.enabled = true;
		GameManager.Instance.skillActive5 = 0;
		GameManager.Instance.skillCooldown5 = 0;
		skillFillYellow5.gameObject.SetActive(false);
		skillFillGrey5.gameObject.SetActive(false);
		skillTimeText5.gameObject.SetActive(false);
		skillButton5.enabled = true;

		SoundManager.Instance.playPrestige();
		prestigeWhiteBg.gameObject.SetActive(true);
		prestigeWhiteBg.canvasRenderer.SetAlpha(0f);
		prestigeWhiteBg.CrossFadeAlpha(1f, 4f, false);
		isLoadingChallengeMap = true;

		// clear current enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			oldEnemy.makeGoIdle();
		}
	}

	public void doChallengeMap()
	{
		EnemyManager.Instance.challengeKills = 0;
		EnemyManager.Instance.needNewWave = false;
		isLoadingChallengeMap = false;
		isPlayingChallengeMap = true;

		// clear current enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			var oldEnemyGo = oldEnemy.gameObject;
			EnemyManager.Instance.listCurrEnemies.Remove(oldEnemy);
			Destroy(oldEnemyGo);
		}

		// Challenge HP is 10 plus the HP of every wave up to half the highest wave. Wave i adds
		// round(i × (2 + product of tier factors)); below wave 20 the first factor is 0, so each
		// wave adds 2i.
		int equivWave = GameManager.Instance.statHighestWave / 2;
		double newBaseHp = 10;

		for (int i = 1; i <= equivWave; i++)
		{
			// Factors step up by integer division: tier20 every 20 waves, tier50 every 50, tier120
			// every 120, and the later ones by 2 or 3 per step; tier2000, tier3500 and tier5000
			// stay 1 until waves 2000, 3500 and 5000, then jump to at least 2, 3 and 4.
			int tier20 = i / 20;

			int tier50 = 1 + (i / 50);

			int tier120 = 1 + (i / 120);

			int tier250 = 1 + (2 * (i / 250));

			int tier400 = 1 + (2 * (i / 400));

			int tier750 = 1 + (3 * (i / 750));

			int tier1000 = 1 + (3 * (i / 1000));

			int tier2000 = 1;
			if (i >= 2000)
			{
				var over2000 = i - 2000;
				tier2000 = 2 + (2 * (over2000 / 200));
			}

			int tier3500 = 1;
			if (i >= 3500)
			{
				var over3500 = i - 3500;
				tier3500 = 3 + (3 * (over3500 / 150));
			}

			int tier5000 = 1;
			if (i >= 5000)
			{
				var over5000 = i - 5000;
				tier5000 = 4 + (4 * (over5000 / 100));
			}

			// The cast makes the whole product float arithmetic instead of int. Highest wave 80 →
			// waves 1–40: waves 1–19 add 380, waves 20–39 add 3i = 1,770, wave 40 adds 4 × 40 =
			// 160, total 2,320.
			float growthRate = 2 + ((float)tier20 * tier50 * tier120 * tier250 * tier400 * tier750 * tier1000 * tier2000 * tier3500 * tier5000);
			double newHp = growthRate * i;
			newHp = System.Math.Round(newHp, 0);
			newBaseHp += newHp;
		}

		// handle challenge enemy hp card and reset cards
		float cardMult = 1;
		cardMult -= GameManager.Instance.cardChallengeHp1 * 0.01f;
		cardMult -= GameManager.Instance.cardChallengeHp2 * 0.02f;
		cardMult -= GameManager.Instance.cardChallengeHp3 * 0.03f;
		cardMult -= GameManager.Instance.cardChallengeHp4 * 0.04f;
		cardMult -= GameManager.Instance.cardChallengeHp5 * 0.05f;
		newBaseHp *= cardMult;

		newBaseHp = System.Math.Round(newBaseHp, 0);
		EnemyManager.Instance.challengeEnemyHp = newBaseHp;

		// turn off boss rush
		bossRushActive = false;

		// disable build/info/range menu
		TowerManager.Instance.upgradeTowerMenu.SetActive(false);
		TowerManager.Instance.activePlacement = null;
		TowerManager.Instance.activeTower = null;
		TowerManager.Instance.updateRangeCircle();

		// Only the current map is hidden; onMapNum stays unchanged so reallyEndChallengeMap can
		// bring the same map back.
		listMaps[GameManager.Instance.onMapNum].SetActive(false);
		mapChallenge.SetActive(true);

		TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsChallenge;
		mainCamera.transform.position = new Vector3(1, 20, 0);

		for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
		{
			TowerManager.Instance.listTowerPlacements[i].thisTower = null;
			TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
		}

		// Towers are parked and onPlaceNumChallenge is cleared, but onPlaceNum is left intact;
		// reallyEndChallengeMap uses it to rebuild the main-map layout.
		for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
		{
			TowerManager.Instance.listTowers[i].onPlaceNumChallenge = 0;
			TowerManager.Instance.listTowers[i].transform.position = new Vector3(0, 65, 0);
		}

		TowerManager.Instance.numActiveTowers = 0;

		updateWavePanel();

		GameManager.Instance.orcHordeActiveTime = 0;
		EnemyManager.Instance.orcsInPlay = 0;
		EnemyManager.Instance.challengeMapEnemyCount = 0;

		// Minigame entry images are hidden during the challenge and shown again in
		// reallyEndChallengeMap.
		tournamentImage.gameObject.SetActive(false);
		challengeMapImage.gameObject.SetActive(false);
		epicBossImage.gameObject.SetActive(false);
		orcHordeImage.gameObject.SetActive(false);
		bossRushImage.gameObject.SetActive(false);
		// Spawning waits for this button, whose handler sets challengeMapReadyToSpawn.
		challengeMapStartButton.SetActive(true);

		prestigeWhiteBg.gameObject.SetActive(false);
		DataManager.Instance.saveData(true);
	}

	public void clickedChallengeMapStartButton()
	{
		challengeMapReadyToSpawn = true;
		challengeMapStartButton.SetActive(false);
	}

	public void endChallengeMap()
	{
		// Kill i is worth 1 + i/50 orbs with integer division, so 120 kills give 49 × 1 + 50 × 2 +
		// 21 × 3 = 212. Orb cards then add 1–5% per card of each tier, and the result is
		// truncated.
		isPlayingChallengeMap = false;
		challengeMapReadyToSpawn = false;

		//ORB REWARDS
		int orbs = 0;

		for (int i = 1; i <= EnemyManager.Instance.challengeKills; i++)
		{
			int orbsToAdd = 1 + (i / 50);
			orbs += orbsToAdd;
		}

		// orb reward card mult
		float orbCardMult = 1;
		orbCardMult += GameManager.Instance.cardChallengeOrbs1 * 0.01f;
		orbCardMult += GameManager.Instance.cardChallengeOrbs2 * 0.02f;
		orbCardMult += GameManager.Instance.cardChallengeOrbs3 * 0.03f;
		orbCardMult += GameManager.Instance.cardChallengeOrbs4 * 0.04f;
		orbCardMult += GameManager.Instance.cardChallengeOrbs5 * 0.05f;

		orbs = (int)(orbs * orbCardMult);

		GameManager.Instance.resOrbs += orbs;
		// leadChalMapKills takes this round's kills whether or not they beat the record; the
		// record itself only rises.
		GameManager.Instance.leadChalMapKills = EnemyManager.Instance.challengeKills;

		// new record
		if (EnemyManager.Instance.challengeKills > GameManager.Instance.challengeMapKillRecord)
		{
			GameManager.Instance.challengeMapKillRecord = EnemyManager.Instance.challengeKills;
		}

		challengeMapDefeatPanelKillsText.text = EnemyManager.Instance.challengeKills.ToString("n0");
		challengeMapDefeatPanelRecordKillsText.text = "(Record is " + GameManager.Instance.challengeMapKillRecord.ToString("n0") + " kills)";
		challengeMapDefeatPanelRewardText.text = "+" + orbs.ToString("n0");
		challengeMapDefeatPanel.SetActive(true);

		// Saved while the result panel is up, before the fade back begins.
		DataManager.Instance.saveData(true);
	}

	public void clickedContinueChallengeMap()
	{
		// Starts the fade back; Update calls reallyEndChallengeMap after 5 seconds.
		challengeMapDefeatPanel.SetActive(false);
		SoundManager.Instance.playPrestige();
		prestigeWhiteBg.gameObject.SetActive(true);
		prestigeWhiteBg.canvasRenderer.SetAlpha(0f);
		prestigeWhiteBg.CrossFadeAlpha(1f, 4f, false);
		isEndingChallengeMap = true;
	}

	/// <summary>
	/// Undoes doChallengeMap: destroys leftover enemies, resets spells, restores the minigame
	/// images and clears placements while listTowerPlacements still points at the challenge list,
	/// then switches back to the saved map's placements and camera.
	/// </summary>
	public void reallyEndChallengeMap()
	{
		// clear current enemies
		for (var i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; --i)
		{
			var oldEnemy = EnemyManager.Instance.listCurrEnemies[i];
			var oldEnemyGo = oldEnemy.gameObject;
			EnemyManager.Instance.listCurrEnemies.Remove(oldEnemy);
			Destroy(oldEnemyGo);
		}

		// reset boss rush
		bossRushActive = false;

		// reset skills
		GameManager.Instance.skillActive1 = 0;
		GameManager.Instance.skillCooldown1 = 0;
		skillFillYellow1.gameObject.SetActive(false);
		skillFillGrey1.gameObject.SetActive(false);
		skillTimeText1.gameObject.SetActive(false);
		skillButton1.enabled = true;
		GameManager.Instance.skillActive2 = 0;
		GameManager.Instance.skillCooldown2 = 0;
		skillFillYellow2.gameObject.SetActive(false);
		skillFillGrey2.gameObject.SetActive(false);
		skillTimeText2.gameObject.SetActive(false);
		skillButton2.enabled = true;
		GameManager.Instance.skillActive3 = 0;
		GameManager.Instance.skillCooldown3 = 0;
		skillFillYellow3.gameObject.SetActive(false);
		skillFillGrey3.gameObject.SetActive(false);
		skillTimeText3.gameObject.SetActive(false);
		skillButton3.enabled = true;
		GameManager.Instance.skillActive4 = 0;
		GameManager.Instance.skillCooldown4 = 0;
		skillFillYellow4.gameObject.SetActive(false);
		skillFillGrey4.gameObject.SetActive(false);
		skillTimeText4.gameObject.SetActive(false);
		skillButton4.enabled = true;
		GameManager.Instance.skillActive5 = 0;
		GameManager.Instance.skillCooldown5 = 0;
		skillFillYellow5.gameObject.SetActive(false);
		skillFillGrey5.gameObject.SetActive(false);
		skillTimeText5.gameObject.SetActive(false);
		skillButton5.enabled = true;

		tournamentImage.gameObject.SetActive(true);
		challengeMapImage.gameObject.SetActive(true);
		epicBossImage.gameObject.SetActive(true);
		orcHordeImage.gameObject.SetActive(true);
		bossRushImage.gameObject.SetActive(true);

		// disable build/info/range menu
		TowerManager.Instance.upgradeTowerMenu.SetActive(false);
		TowerManager.Instance.activePlacement = null;
		TowerManager.Instance.activeTower = null;
		TowerManager.Instance.updateRangeCircle();

		// remove challenge towers
		for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
		{
			TowerManager.Instance.listTowerPlacements[i].thisTower = null;
			TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
		}

		for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
		{
			TowerManager.Instance.listTowers[i].onPlaceNumChallenge = 0;
			TowerManager.Instance.listTowers[i].transform.position = new Vector3(0, 65, 0);
		}

		// set old map
		mapChallenge.SetActive(false);
		listMaps[GameManager.Instance.onMapNum].SetActive(true);

		if (GameManager.Instance.onMapNum == 0)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDungeon;
			mainCamera.transform.position = new Vector3(0, 20, 3);
		}

		// FROZEN ISLAND
		else if (GameManager.Instance.onMapNum == 1)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsIslands;
			mainCamera.transform.position = new Vector3(-9, 20, 3);
		}

		// TEMPLE OF ASK
		else if (GameManager.Instance.onMapNum == 2)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsTemple;
			mainCamera.transform.position = new Vector3(-5, 20, 3);
		}

		// UNDEAD MAP
		else if (GameManager.Instance.onMapNum == 3)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsUndead;
			mainCamera.transform.position = new Vector3(-1, 20, 4);
		}

		// DESSERT MAP
		else if (GameManager.Instance.onMapNum == 4)
		{
			TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDesert;
			mainCamera.transform.position = new Vector3(-4, 20, -2);
		}

		// Each tower returns to slot onPlaceNum − 1 of the restored map, and numActiveTowers,
		// zeroed by doChallengeMap, is counted back up once per placed tower.
		for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
		{
			Tower oldTower = TowerManager.Instance.listTowers[i];

			if (oldTower.onPlaceNum > 0)
			{
				oldTower.transform.position = TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].gameObject.transform.position;
				TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].thisTower = oldTower;
				TowerManager.Instance.listTowerPlacements[oldTower.onPlaceNum - 1].updatePlacementObject();
				TowerManager.Instance.numActiveTowers++;
			}
		}

		updateWavePanel();
		updateBossRushButton();

		isEndingChallengeMap = false;
		prestigeWhiteBg.gameObject.SetActive(false);
		EnemyManager.Instance.needNewWave = true;
	}

	public void clickedOpenBossRushPanel()
	{
		// Blocked until the tutorial ends.
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		bossRushPanel.SetActive(true);
	}

	/// <summary>
	/// Starts a boss rush from its panel when the button shows Ready!; completedWave then jumps
	/// to the next multiple of 5 until maxBossRushWave.
	/// </summary>
	public void clickedPlayBossRushButton()
	{
		if (GameManager.Instance.statHighestWave < 100 || GameManager.Instance.onWaveNum >= GameManager.Instance.maxBossRushWave)
		{
			return;
		}

		bossRushPanel.SetActive(false);
		bossRushActive = true;
		updateBossRushButton();
	}

	public void clickedOpenOrcHordePanel()
	{
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		orcHordePanel.SetActive(true);
		orcHordeKillsText.text = "Orc Horde Kills: " + GameManager.Instance.statOrcHordeKills.ToString("n0");

		// Active while orcHordeActiveTime is above 0, ready once orcHordeNextTime reaches 0,
		// otherwise disabled with a minutes-and-seconds countdown.
		if (GameManager.Instance.orcHordeActiveTime > 0)
		{
			orcHordePlayButton.enabled = false;
			orcHordePlayButtonText.text = "Active";
			orcHordePlayButtonText.color = Color.green;
		}

		else if (GameManager.Instance.orcHordeNextTime <= 0)
		{
			orcHordePlayButton.enabled = true;
			orcHordePlayButtonText.text = "Spawn Horde!";
			orcHordePlayButtonText.color = Color.yellow;
		}

		else
		{
			orcHordePlayButton.enabled = false;
			orcHordePlayButtonText.color = colorGreyDark;
			TimeSpan timeSpan = TimeSpan.FromSeconds(GameManager.Instance.orcHordeNextTime);
			orcHordePlayButtonText.text = "Wait... " + string.Format("{0:D1}m {1:D1}s", timeSpan.Minutes, timeSpan.Seconds);
		}
	}

	public void clickedPlayOrcHordeButton()
	{
		orcHordePanel.SetActive(false);

		// update time till nexts
		float reducedTime = 1200 * (1 - (GameManager.Instance.auraLvl12 * 0.02f));
		GameManager.Instance.orcHordeNextTime = (int)reducedTime;
		GameManager.Instance.orcHordeActiveTime = 30;
		orcHordeImage.color = colorWhite;
		orcHordeText.color = colorGreen;
		orcHordeText.text = "30s";


		// incoming panel
		Instance.orcHordeIncomingPanel.SetActive(true);
	}

	/// <summary>
	/// The button appears once highest wave reaches artNextLvl and stays hidden once artNextLvl
	/// passes 250.
	/// </summary>
	public void checkForNewArtifact()
	{
		if (GameManager.Instance.artNextLvl > 250)
		{
			artifactButton.SetActive(false);
			return;
		}

		// check to activate
		if (GameManager.Instance.statHighestWave >= GameManager.Instance.artNextLvl)
		{
			artifactButton.SetActive(true);
		}

		// not active
		else
		{
			artifactButton.SetActive(false);
		}
	}

	public void clickedArtifactButton()
	{
		artifactPanel.SetActive(true);
	}


	/// <summary>
	/// Expects the button's first child to carry a Text component, which receives the colour.
	/// </summary>
	public void updateButton(Button _button, bool _enabled, Color _color)
	{
		_button.enabled = _enabled;
		_button.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().color = _color;
	}

	/// <summary>
	/// Returns the first inactive object, or null when every one is active; until the caller
	/// activates it, the same object is returned again.
	/// </summary>
	public GameObject getPoolObject(List<GameObject> _poolList)
	{
		GameObject newGo = null;

		for (int i = 0; i < _poolList.Count; i++)
		{
			if (!_poolList[i].activeSelf)
			{
				newGo = _poolList[i];
				break;
			}
		}

		return newGo;
	}

	public void clickedExitButton(GameObject _objToHide)
	{
		_objToHide.SetActive(false);
	}

	public void clickedOpenButton(GameObject _objToOpen)
	{
		_objToOpen.SetActive(true);
	}

	/// <summary>
	/// Shows the panels for DataManager.onTutNum; each step hides the previous step's panels and
	/// shows its own. Highlighted elements are moved under tutParentForMovingThings, then returned
	/// to their stored parents with world position kept. Step 10 ends the tutorial by setting 99
	/// and saving, the value every tutorial gate in this class tests.
	/// </summary>
	public void doTutorial()
	{
		tutBg.SetActive(true);

		// start tut
		if (DataManager.Instance.onTutNum == 1)
		{
			tut1Panel.SetActive(true);
			tut1ArrowToMainMenu.SetActive(true);
			tut1MainMenuButton.SetParent(tutParentForMovingThings.transform, true);
		}

		// unlock 1st cell
		else if (DataManager.Instance.onTutNum == 2)
		{
			tut1Panel.SetActive(false);
			tut1ArrowToMainMenu.SetActive(false);
			tut1MainMenuButton.SetParent(tut1MainMenuButtonParent, true);

			tut2Panel.SetActive(true);
			tut2CellBg.SetActive(true);
			tut2UnlockCell.SetParent(tutParentForMovingThings.transform, true);
		}

		// build 1st tower
		else if (DataManager.Instance.onTutNum == 3)
		{
			// Step 3 hides the dark background so the map can be used; openMainMenu,
			// clickedVideoAdButton and clickedDailyPlayButton ignore clicks during it.
			tutBg.SetActive(false);
			tut3Panel.SetActive(true);
			tut3PlacementGlow.SetActive(true);

		}

		// unlock 1st hero
		else if (DataManager.Instance.onTutNum == 4)
		{
			tut4Panel.SetActive(true);
			tut4CellBg.SetActive(true);
			tut4HeroCell.SetParent(tutParentForMovingThings.transform, true);
		}

		// hero upgrade panel
		else if (DataManager.Instance.onTutNum == 5)
		{
			tut4Panel.SetActive(false);
			tut4CellBg.SetActive(false);
			tut4HeroCell.SetParent(tut4HeroCellParent, true);

			tut5Panel.SetActive(true);
			tut5UpgradePanel.SetParent(tutParentForMovingThings.transform, true);
		}

		// hero upgrade panel
		else if (DataManager.Instance.onTutNum == 6)
		{
			tut5Panel.SetActive(false);
			tut5UpgradePanel.SetParent(tut5UpgradePanelParent, true);
			tut6Panel.SetActive(true);
		}

		else if (DataManager.Instance.onTutNum == 7)
		{
			tut6Panel.SetActive(false);
			tut7Panel.SetActive(true);
		}

		else if (DataManager.Instance.onTutNum == 8)
		{
			tut7Panel.SetActive(false);
			tut8Panel.SetActive(true);
		}

		else if (DataManager.Instance.onTutNum == 9)
		{
			tut8Panel.SetActive(false);
			tut9Panel.SetActive(true);
		}

		else if (DataManager.Instance.onTutNum == 10)
		{
			tutBg.SetActive(false);
			DataManager.Instance.onTutNum = 99;
			DataManager.Instance.saveData(true);
		}
	}

	/// <summary>
	/// Advances exactly one step and redraws the tutorial for it.
	/// </summary>
	public void tutContinueButton()
	{
		DataManager.Instance.onTutNum += 1;
		doTutorial();
	}

	public void tutMuteButton()
	{

		// The music flag decides both settings: muting turns music and sounds off together,
		// unmuting turns both on and restarts the music.
		if (GameManager.Instance.settingsMusic)
		{
			soundImage.sprite = soundOffSprite;
			GameManager.Instance.settingsMusic = false;
			GameManager.Instance.settingsSounds = false;
			MusicManager.Instance.audioSource.enabled = false;
			SoundManager.Instance.audioSource.enabled = false;
		}

		else
		{
			soundImage.sprite = soundOnSprite;
			GameManager.Instance.settingsMusic = true;
			GameManager.Instance.settingsSounds = true;
			MusicManager.Instance.audioSource.enabled = true;
			SoundManager.Instance.audioSource.enabled = true;
			MusicManager.Instance.playMusic();
		}
	}

	/// <summary>
	/// Shortens a whole-number digit string: each group of three digits past the first adds one
	/// step of 1,000 to the divisor. "8460" → 1 group → 8.46K; "1234567" → 2 → 1.23M; "999" → 0 →
	/// 999 with no decimals.
	/// </summary>
	public string convertNumberFormat(string inputNumString)
	{
		double inputNum = double.Parse(inputNumString);
		string baseNum = "1";
		// The suffix comes from the string's length, not its value, so the input must be plain
		// digits as produced by ToString("0").
		int numTimesAdd = (inputNumString.Length - 1) / 3;

		for (int i = 0; i < numTimesAdd; i++)
		{
			baseNum += "000";
		}

		double formatNum = double.Parse(baseNum);

		double resNumber = inputNum / formatNum;

		string formatNumString = string.Empty;

		if (numTimesAdd > 0)
		{
			// "n2" rounds to two decimals and uses the current culture's separators.
			formatNumString = resNumber.ToString("n2");
		}

		else
		{
			formatNumString = resNumber.ToString("n0");
		}

		if (numTimesAdd == 0)
		{
		}

		else if (numTimesAdd == 1)
		{
			formatNumString += "K";
		}

		else if (numTimesAdd == 2)
		{
			formatNumString += "M";
		}

		else if (numTimesAdd == 3)
		{
			formatNumString += "B";
		}

		else if (numTimesAdd == 4)
		{
			formatNumString += "T";
		}

		else if (numTimesAdd == 5)
		{
			formatNumString += "aa";
		}

		// aa, ab, ac, ...
		else
		{
			char[] lowerCaseChars = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
			int btwn = ((numTimesAdd - 5) / 26);
			formatNumString += lowerCaseChars[btwn];
			formatNumString += lowerCaseChars[((numTimesAdd - 5) - (btwn * 26))];
		}

		return formatNumString;
	}

	void Update()
	{
		// Nothing runs until SceneLoadManager reports the game loaded.
		if (!SceneLoadManager.Instance.gameIsLoaded)
		{
			return;
		}

		// When a transition timer reaches 5 seconds, its finishing method runs and the frame
		// returns, skipping the pause check and timers below.
		if (isPrestiging)
		{
			prestigeTimer += Time.deltaTime;

			if (prestigeTimer >= 5)
			{
				prestigeTimer = 0;
				doPrestige();
				return;
			}
		}

		if (isContinuing)
		{
			continueTimer += Time.deltaTime;

			if (continueTimer >= 5)
			{
				continueTimer = 0;
				doContinue();
				return;
			}
		}

		if (isLoadingChallengeMap)
		{
			loadChallengeMapTimer += Time.deltaTime;

			if (loadChallengeMapTimer >= 5)
			{
				loadChallengeMapTimer = 0;
				doChallengeMap();
				return;
			}
		}

		if (isEndingChallengeMap)
		{
			endChallengeMapTimer += Time.deltaTime;

			if (endChallengeMapTimer >= 5)
			{
				endChallengeMapTimer = 0;
				reallyEndChallengeMap();
				return;
			}
		}

		// Pause is recomputed from open panels, the watching-ad flag and running transitions; a
		// new panel that should stop play has to be added to this check.
		if (mainMenu.activeSelf ||
			TowerManager.Instance.buildTowerMenu.activeSelf ||
			TowerManager.Instance.infoTowerMenu.activeSelf ||
			defeatPanel.activeSelf ||
			defeatNewPlayerPanel.activeSelf ||
			artifactPanel.activeSelf ||
			packPanelMain.activeSelf ||
			isWatchingAd ||
			tournPanel.activeSelf ||
			isPrestiging ||
			isContinuing ||
			isLoadingChallengeMap ||
			isEndingChallengeMap ||
			challengeMapDefeatPanel.activeSelf ||
			forceUpdatePanel.activeSelf
			)
		{
			gameIsPaused = true;
		}

		else
		{
			gameIsPaused = false;
		}

		// update lead and you ranks
		updateLeaderboardTimer += Time.deltaTime;
		updateTournLeaderboardTimer += Time.deltaTime;

		// On Android the back key closes the main menu if open, otherwise quits the app.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (mainMenu.activeSelf)
				{
					clickedExitButton(mainMenu);
				}

				else
				{
					Application.Quit();
				}
			}
		}

		// Everything below waits for the tutorial to finish, so ad offers and boost timers stay
		// frozen until onTutNum is 99.
		if (DataManager.Instance.onTutNum < 99)
		{
			return;
		}

		// video ad rewards
		if (videoAdTimer > 0 && GameManager.Instance.statTimePlayed >= 300)
		{
			videoAdTimer -= Time.deltaTime;

			if (videoAdTimer <= 0)
			{
				if (Advertisement.IsReady("rewardedVideo"))
				{
					videoAdButton.SetActive(true);
				}

				else
				{
					videoAdTimer = 60;
				}
			}
		}

		// Each boost counts down by Time.deltaTime, and its icon is hidden on the frame it reaches
		// zero.
		if (videoAdDmgBoostTimer > 0)
		{
			videoAdDmgBoostTimer -= Time.deltaTime;

			if (videoAdDmgBoostTimer <= 0)
			{
				videoAdDmgIcon.SetActive(false);
			}
		}

		if (videoAdGoldBoostTimer > 0)
		{
			videoAdGoldBoostTimer -= Time.deltaTime;

			if (videoAdGoldBoostTimer <= 0)
			{
				videoAdGoldIcon.SetActive(false);
			}
		}
	}
}
