/*
 * Runs one mission round from setup to payout. Start applies any daily reward bonus, waits while
 * the shared pause flag is set, then calls StartMission, which activates the player, loads mission
 * settings and any hired mercenary, and enables waves. Each frame, Update handles the back key and
 * tutorial pages; while not paused and in game, it counts down survive time and calls
 * UpdateRequirements. Every way of ending the round, whether a win, death without revive, a
 * cancelled revive or an exit, calls StopGame, which sets isPause, and then starts the EndGame
 * coroutine. EndGame saves gun and stat totals into Global, computes coin rewards and credits
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until the first frame of this controller.
    /// </summary>
    public static GameController instance = null;

    /// <summary>
    /// StopGame sets this to true. Start waits while it is true, and Update skips the countdown and
    /// win/lose checks while it is true.
    /// </summary>
    public static bool isPause;

    /// <summary>
    /// Set false at the top of Start and true as the last step of StartMission, so the per-frame
    /// checks only begin once the mission is loaded.
    /// </summary>
    public static bool inGame;

    public static bool InShop;

    public PlayerController playercontroller;

    public GUIController guicontroller;

    public GameplayMissionStatus gameplayMissionStatus;

    public HintsController hintsController;

    public BuyItemHUDController buyItemHUDController;

    public BuySilverHUDController buySilverHUDController;

    public WaveManagerv2 wavemanager;

    public GameModeEnum gamemode;

    public GameDifficultyEnum difficulty;

    /// <summary>
    /// Default mission number; LoadMission overwrites it from MissionData.
    /// </summary>
    public int Mission = 7;

    public int Missiontxt = 7;

    /// <summary>
    /// Kill target for KillMode, set by LoadMission and compared with EnemyKilled.
    /// </summary>
    public int EnemyToKill;

    /// <summary>
    /// Seconds left in SurviveMode; Update subtracts the frame time while the round runs.
    /// </summary>
    public float TimeToSurvive;

    public CameraController cameraController;

    public CountingObj countingObj;

    public SharePopup sharePopup;

    public AutoAimViewFinder autoAimViewFinder;

    public GameObject NormalViewFinder;

    public GameObject AutoAimSwitch;

    /// <summary>
    /// Multiplied in place by the daily reward in EndGame.
    /// </summary>
    public int Exp;

    /// <summary>
    /// Last countdown number shown, so each distinct value pops the counter only once.
    /// </summary>
    private int Msg;

    public int EnemyKilled;

    public int Headshots;

    public int CriticalHits;

    public int Shots;

    public int Hits;

    public GameObject MerceneryPlaceHolder;

    /// <summary>
    /// Indexed by the hired mercenary number minus one in LoadMercenary.
    /// </summary>
    public GameObject[] Mercerys;

    public MercenaryAIController MercenaryHired;

    public static bool isInGame;

    /// <summary>
    /// Stays Nope unless Start claims a daily reward; EndGame reads it to scale the payout.
    /// </summary>
    public DailyRewardEnum dailyReward = DailyRewardEnum.Nope;

    public GameObject Revive;

    public GameObject BossSpawnPlaceHolder;

    /// <summary>
    /// LoadMission picks entry MissionToRun % 2, so index 0 for even mission numbers and 1 for odd
    /// ones.
    /// </summary>
    public GameObject[] Bosses;

    public BossController BossToKill;

    /// <summary>
    /// StartMission replaces this with ten empty slots; AddShootingDownObjects fills them and
    /// StopGame destroys them.
    /// </summary>
    public GameObject[] ShootingDownObjects;

    public GameObject GunCamera;

    public ShowMissionComplete showMissionComplete;

    public bool CanPause = true;

    public GameObject[] TutorialPages;

    public GameObject HealMercenaryButton;

    public AudioSource Win;

    public AudioSource Lose;

    public AudioSource[] LowHpSound;

    public AudioSource MercenaryDying;

    public GameObject ExitPopup;

    public GameObject[] TestObjs;

    public GameObject GrenadeHint;

    public bool resumetointro;

    /// <summary>
    /// Coroutine, so the wait on isPause below can span frames before the mission begins.
    /// </summary>
    private IEnumerator Start()
    {
        isInGame = true;
        inGame = false;
        SharePopup.Share = false;
        Global.GameCounterInRow++;
        AdManager.IncrementGameCounter();
        instance = this;

        Application.targetFrameRate = 30;
        for (int i = 0; i < TestObjs.Length; i++)
        {
            // Each test prefab is spawned at the world origin with this object's local rotation.
            Instantiate(TestObjs[i], Vector3.zero, transform.localRotation);
        }
        Global.BackAction = null;
        HealMercenaryButton.SetActive(false);
        if (FacebookUnity.RunFromFaceBook)
        {
            // Launched by name, which skips the mission entirely and goes straight to payout.
            StartCoroutine("EndGame");
        }
        else
        {
            if (DailyRewardController.CanGetDailyReward())
            {
                // Claims the reward now. A number outside Day1–Day5 leaves BonusText unchanged,
                // but the Bonus panel is still shown.
                dailyReward = (DailyRewardEnum)DailyRewardController.GetRewardNo();
                DailyRewardController.GetReward();
                switch (dailyReward)
                {
                    case DailyRewardEnum.Day1:
                        guicontroller.BonusText.text = "Silver x2";
                        break;
                    case DailyRewardEnum.Day2:
                        guicontroller.BonusText.text = "XP x2";
                        break;
                    case DailyRewardEnum.Day3:
                        guicontroller.BonusText.text = "Silver x3";
                        break;
                    case DailyRewardEnum.Day4:
                        guicontroller.BonusText.text = "XP x3";
                        break;
                    case DailyRewardEnum.Day5:
                        guicontroller.BonusText.text = "Silver+XP x4";
                        break;
                }
                guicontroller.Bonus.SetActive(true);
            }
            else
            {
                guicontroller.Bonus.SetActive(false);
            }
            // Checks the shared pause flag once per frame and holds the mission start until it
            // clears.
            while (isPause)
            {
                yield return null;
            }
            // Both panels are hidden here; StartMission turns the GUI back on and leaves the
            // status panel off.
            guicontroller.gameObject.SetActive(false);
            gameplayMissionStatus.gameObject.SetActive(false);
            StartMission();
        }
    }

    private void StartMission()
    {
        Global.BackAction = null;
        playercontroller.gameObject.SetActive(true);
        GunCamera.SetActive(true);
        ShootingDownObjects = new GameObject[10];
        guicontroller.gameObject.SetActive(true);
        gameplayMissionStatus.gameObject.SetActive(false);
        // Runs before the wave manager is enabled, so the manager already has the mission number
        // when it activates; in the tutorial the waves are never enabled here.
        LoadMission();
        LoadMercenary();
        if (!MenuController.IsTutorial)
        {
            wavemanager.gameObject.SetActive(true);
        }
        inGame = true;
    }

    private void Update()
    {
        if (TutorialController.bool_time_to_pass_InGame)
        {
            // Tutorial timers accumulate scaled frame time, so they stop while timeScale is 0.
            TutorialController.time_to_pass_InGame += Time.deltaTime;
        }
        if (TutorialController.bool_time_to_pass_minus_directions_InGame)
        {
            TutorialController.time_to_pass_minus_directions_InGame += Time.deltaTime;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The Escape handling stops at the first match: disabled back button, open share
            // popup, registered BackAction, open shop with silver HUD, pause panel hidden, or
            // resume.
            if (!MenuController.BackButtonActive)
            {
                return;
            }
            if (sharePopup.gameObject.activeSelf)
            {
                sharePopup.gameObject.SetActive(false);
                return;
            }
            if (Global.BackAction != null)
            {
                Global.BackAction();
                // Cleared after running, so one press runs a registered action only once.
                Global.BackAction = null;
            }
           else if (this.guicontroller.InGameShop.activeSelf && buySilverHUDController.gameObject.activeSelf)
            {
                this.buySilverHUDController.gameObject.SetActive(false);
                this.guicontroller.InGameShop.SetActive(false);
                // Closing the shop restores time, which the shop leaves stopped.
                Time.timeScale = 1f;
            }
           else if(!guicontroller.PauseButton.activeSelf)
            {
                if (!isPause)
                {
                    PauseButton();
                }
            }
            else
            {
                ResumeButton();
            }
        }
        if (MenuController.IsTutorial && MenuController.TutorialPage >= 14)
        {
            for (int i = 0; i < TutorialPages.Length; i++)
            {
                // Page 14 shows TutorialPages[0], and page 16 shows index 2; a page past the array
                // length hides every entry.
                TutorialPages[i].SetActive(i == MenuController.TutorialPage - 14);
            }
        }
        if (!isPause && inGame)
        {
            TimeToSurvive -= Time.deltaTime;
            UpdateRequirements();
        }
    }

    /// <summary>
    /// Checks the win condition for the current mode, then player death unless the win stopped the
    /// round in this frame.
    /// </summary>
    private void UpdateRequirements()
    {
        switch (gamemode)
        {
            case GameModeEnum.KillMode:
                // Example: EnemyToKill 20 and 16 killed leaves 4, which is at most 5 and differs
                // from Msg, so "4 zombie demons left!" shows and Msg becomes 4; later frames with
                // 4 left show nothing.
                if (EnemyToKill - EnemyKilled <= 5 && Msg != EnemyToKill - EnemyKilled)
                {
                    Msg = EnemyToKill - EnemyKilled;
                    if (EnemyToKill - EnemyKilled == 1)
                    {
                        countingObj.text.text = (EnemyToKill - EnemyKilled).ToString() + " zombie demon left!";
                    }
                    else
                    {
                        countingObj.text.text = (EnemyToKill - EnemyKilled).ToString() + " zombie demons left!";
                    }
                    countingObj.Show();
                }
                // StopGame sets isPause, so Update stops calling this method and EndGame is
                // started once.
                if (EnemyKilled >= EnemyToKill)
                {
                    StopGame();
                    this.StartCoroutine(EndGame);
                }
                break;
            case GameModeEnum.SurviveMode:
                // The int cast truncates: 3.7 s reads as 3 and shows "3 seconds left!"; at 0.5 s
                // the counter shows "0 seconds left!".
                if (TimeToSurvive <= 5f && Msg != (int)TimeToSurvive)
                {
                    Msg = (int)TimeToSurvive;
                    if ((int)TimeToSurvive == 1)
                    {
                        countingObj.text.text = ((int)TimeToSurvive).ToString() + " second left!";
                    }
                    else
                    {
                        countingObj.text.text = ((int)TimeToSurvive).ToString() + " seconds left!";
                    }
                    countingObj.Show();
                }
                if (TimeToSurvive <= 0f)
                {
                    StopGame();
                    this.StartCoroutine(EndGame);
                }
                break;
            case GameModeEnum.KillBoss:
                // The null check keeps this from running when no boss was spawned.
                if (BossToKill != null && BossToKill.HP <= 0f)
                {
                    StopGame();
                    this.StartCoroutine(EndGame);
                }
                break;
        }
        // The int cast makes any HP below 1, such as 0.4, count as dead.
        if ((int)playercontroller.HP <= 0 && !isPause)
        {
            Dead();
        }
    }

    public void PauseButton()
    {
        // No pause while the shop or the silver HUD is open.
        if (guicontroller.InGameShop.activeSelf || buySilverHUDController.gameObject.activeSelf)
            return;

        if (MenuController.IsTutorial && MenuController.TutorialPage == 19)
        {
            MenuController.TutorialPage = 20;
        }
        // A timeScale of 0 freezes scaled time, including the survive countdown and the tutorial
        // timers.
        Time.timeScale = 0f;
        guicontroller.PauseButton.SetActive(true);
    }

    public void ResumeButton()
    {
        // From page 20 both checks fire in one call: 20 becomes 21 and then 22.
        if (MenuController.IsTutorial && MenuController.TutorialPage == 20)
        {
            MenuController.TutorialPage = 21;
        }
        if (MenuController.IsTutorial && MenuController.TutorialPage == 21)
        {
            MenuController.TutorialPage = 22;
        }
        // While the grenade hint is visible, time stays frozen after the pause panel closes.
        if (!GrenadeHint.activeSelf)
        {
            Time.timeScale = 1f;
        }
        guicontroller.PauseButton.SetActive(false);
    }

    public void ExitButton()
    {
        if (!MenuController.IsTutorial)
        {
            // Zeroing HP makes EndGame treat the exit as a loss with no coins.
            playercontroller.HP = 0f;
            Time.timeScale = 1f;
            StopGame();
            this.StartCoroutine(EndGame);
        }
        else
        {
            ExitPopup.SetActive(true);
            // In the tutorial, the popup registers a back action that closes it and clears itself.
            Global.BackAction = () =>
            {
                Global.BackAction = null;
                this.ExitPopup.SetActive(false);
            };
        }
    }

    private void Dead()
    {
        // Five gold coins, the same amount ReviveOk debits, are needed to offer a revive; time
        // freezes until ReviveOk or ReviveCancel is pressed.
        if (Unibiller.GetCurrencyBalance(CurrencyEnum.GoldCoins.ToString()) >= 5)
        {
            Time.timeScale = 0f;
            Revive.SetActive(true);
        }
        else
        {
            StopGame();
            this.StartCoroutine(EndGame);
        }
    }

    private void StopGame()
    {
        wavemanager.gameObject.SetActive(false);
        // Every enemy still on the map dissolves, drops to 0 HP, stops its AI and is destroyed
        // after 3 seconds.
        for (int i = 0; i < wavemanager.EnemysOnMap.Length; i++)
        {
            if (wavemanager.EnemysOnMap[i] != null)
            {
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().StartDissolveAnim();
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().HP = 0f;
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().AI = EnemyAI.Stop;
                DestroyObject(wavemanager.EnemysOnMap[i], 3f);
            }
        }
        for (int i = 0; i < ShootingDownObjects.Length; i++)
        {
            // Empty slots are passed to DestroyObject as well.
            DestroyObject(ShootingDownObjects[i]);
        }

        isPause = true;
    }

    private IEnumerator EndGame()
    {
        TutorialController.bool_time_to_pass_InGame = false;
        guicontroller.GameInterface.SetActive(false);

        // Waits one frame after hiding the game interface before the payout work.
        yield return null;

        if (MenuController.IsTutorial)
        {
            PlayerPrefs.SetInt("TutorialDone", 1);
            PlayerPrefs.Save();
            MenuController.IsTutorial = false;
        }

        float NormalReward = 0f;
        float GoldReward = 0f;
        if (this.gamemode == GameModeEnum.KillBoss)
        {
            NormalReward = BossMissionsData.GetNormalCoinsReward(this.difficulty, this.Mission);
            GoldReward = BossMissionsData.GetGoldCoinsReward(this.difficulty, this.Mission);
        }
        else
        {
            NormalReward = MissionData.GetNormalCoinsReward(this.difficulty, this.Mission);
            GoldReward = MissionData.GetGoldCoinsReward(this.difficulty, this.Mission);
        }
        if (this.playercontroller.PrimaryGun != null)
        {
            // Saved ammo is the reserve plus the rounds loaded in the gun.
            GunData.SetGunAmmo(this.playercontroller.PrimaryGun.ID, this.playercontroller.PrimaryGun.AmmoTotal + this.playercontroller.PrimaryGun.Ammo);
            GunData.SetGunOVERHEATED(this.playercontroller.PrimaryGun.ID, this.playercontroller.PrimaryGun.OVERHEATED);
        }
        if (this.playercontroller.SecondaryGun != null)
        {
            GunData.SetGunAmmo(this.playercontroller.SecondaryGun.ID, this.playercontroller.SecondaryGun.AmmoTotal + this.playercontroller.SecondaryGun.Ammo);
            GunData.SetGunOVERHEATED(this.playercontroller.SecondaryGun.ID, this.playercontroller.SecondaryGun.OVERHEATED);
        }
        Global.Armor = (int)this.playercontroller.ARMOR;
        Global.ZombieKilledToday += this.EnemyKilled;
        Global.ZombieKilledTotal += this.EnemyKilled;
        Global.Headshots += this.Headshots;
        Global.Hits += this.Hits;
        Global.Shots += this.Shots;
        Global.CriticalHits += this.CriticalHits;
        Global.HealthLeft = (int)this.playercontroller.HP;
        Global.TotalGameCounter++;
        // Uses the same int truncation as the death check, so a loss zeroes both rewards; the
        // daily multipliers below then still scale Exp but leave the coins at 0.
        if ((int)this.playercontroller.HP <= 0)
        {
            Global.MissionDDone++;
            this.gameplayMissionStatus.Lose();
            Global.LastGameStatus = LastGame.LOST;
            Global.LostGameCounterInSesion++;
            NormalReward *= 0f;
            GoldReward *= 0f;
            Lose.Play();
        }
        else
        {
            Global.MissionDone++;
            // A scaled-time wait of 1.5 s before the win screen shows.
            yield return new WaitForSeconds(1.5f);
            this.gameplayMissionStatus.Win();
            Global.LastGameStatus = LastGame.WIN;
            // HP grades: up to 50 is C at x1, up to 75 is B at x1.25, exactly 100 is S at x1.75,
            // and any other value below 100 is A at x1.5. HP above 100 matches no branch, so the
            // multiplier stays unchanged. Example: 200 base coins at 80 HP gives 300.
            if (this.playercontroller.HP <= 50f)
            {
                Global.MissionCDone++;
                NormalReward *= 1f;
            }
            else if (this.playercontroller.HP <= 75f)
            {
                Global.MissionBDone++;
                NormalReward *= 1.25f;
            }
            else if (this.playercontroller.HP == 100f)
            {
                Global.MissionSDone++;
                NormalReward *= 1.75f;
            }
            else if (this.playercontroller.HP < 100f)
            {
                Global.MissionADone++;
                NormalReward *= 1.5f;
            }
        }
        // Only normal coins and Exp are scaled here; gold is not. Example: 300 coins with Day3
        // becomes 900.
        switch (dailyReward)
        {
            case DailyRewardEnum.Day1:
                NormalReward *= 2f;
                break;
            case DailyRewardEnum.Day2:
                Exp *= 2;
                break;
            case DailyRewardEnum.Day3:
                NormalReward *= 3f;
                break;
            case DailyRewardEnum.Day4:
                Exp *= 3;
                break;
            case DailyRewardEnum.Day5:
                Exp *= 4;
                NormalReward *= 4f;
                break;
        }
        FacebookUnity.RewardNormal = (int)NormalReward;
        FacebookUnity.RewardGold = (int)GoldReward;
        // The int casts truncate the float rewards before crediting.
        Unibiller.CreditBalance(CurrencyEnum.NormalCoins.ToString(), (int)NormalReward);
        Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), (int)GoldReward);
        this.guicontroller.gameObject.SetActive(false);
        this.gameplayMissionStatus.gameObject.SetActive(true);
        this.gameplayMissionStatus.StartShow();
    }

    private void LoadMission()
    {
        // A mission number of 0 falls back to mission 7.
        if (MissionData.MissionToRun == 0)
        {
            MissionData.MissionToRun = 7;
        }
        Mission = MissionData.MissionToRun;
        Missiontxt = MissionData.MissionToRuntxt;
        gamemode = MissionData.GameModeToRun;
        difficulty = MissionData.GameDifficultyToRun;
        switch (gamemode)
        {
            case GameModeEnum.KillMode:
                guicontroller.skull.SetActive(true);
                guicontroller.time.SetActive(false);
                EnemyToKill = MissionData.GetConditionToPassKillMode(difficulty, Mission);
                break;
            case GameModeEnum.SurviveMode:
                guicontroller.skull.SetActive(false);
                guicontroller.time.SetActive(true);
                TimeToSurvive = MissionData.GetConditionToPassSurvive(difficulty, Mission);
                break;
            case GameModeEnum.KillBoss:
                {
                    guicontroller.skull.SetActive(true);
                    guicontroller.time.SetActive(false);
                    // The boss is spawned at the placeholder's position and rotation;
                    // UpdateRequirements watches its HP.
                    GameObject boss = (GameObject)Instantiate(Bosses[MissionData.MissionToRun % 2], BossSpawnPlaceHolder.transform.position, BossSpawnPlaceHolder.transform.rotation);
                    BossToKill = boss.GetComponent<BossController>();
                }
                break;
        }
        wavemanager.Mission = Mission;
    }

    public void Reload()
    {
        // Forces a reload on the active gun; weapon values other than Primary and Secondary do
        // nothing.
        switch (playercontroller.weaponenum)
        {
            case WeaponEnum.Primary:
                playercontroller.PrimaryGun.ForceReload();
                break;
            case WeaponEnum.Secondary:
                playercontroller.SecondaryGun.ForceReload();
                break;
        }
    }

    public void BuyAmmo()
    {
        // Ignored while time is frozen, for example when the game is paused.
        if (Time.timeScale > 0f)
        {
            switch (playercontroller.weaponenum)
            {
                case WeaponEnum.Primary:
                    playercontroller.PrimaryGun.BuyAmmo();
                    break;
                case WeaponEnum.Secondary:
                    playercontroller.SecondaryGun.BuyAmmo();
                    break;
            }
        }
    }

    private void LoadMercenary()
    {
        // A hired value of 0 means no mercenary; a value of n spawns Mercerys[n - 1] under the
        // placeholder.
        if (MercenaryData.MercenaryHired() != 0)
        {
            MercenaryHired = ((GameObject)Instantiate(Mercerys[MercenaryData.MercenaryHired() - 1], MerceneryPlaceHolder.transform.position, MerceneryPlaceHolder.transform.rotation)).GetComponent<MercenaryAIController>();
            MercenaryHired.transform.parent = MerceneryPlaceHolder.transform;
            MercenaryHired.gameController = this;
        }
    }

    public void ReviveOk()
    {
        // Debits the same five gold that Dead required before offering the revive.
        Unibiller.DebitBalance(CurrencyEnum.GoldCoins.ToString(), 5);
        playercontroller.FreeGrenade();
        playercontroller.Revive();
        Time.timeScale = 1f;
        Revive.SetActive(false);
    }

    public void ReviveCancel()
    {
        Revive.SetActive(false);
        Time.timeScale = 1f;
        // HP is still at or below zero, so EndGame records a loss.
        StopGame();
        this.StartCoroutine(EndGame);
    }

    public void AddShootingDownObjects(GameObject go)
    {
        // Only objects carrying an IShootingDown component are tracked. Each goes into the first
        // empty slot, and when all ten slots are full the object is not stored.
        if (go.GetComponent(typeof(IShootingDown)) is IShootingDown)
        {
            for (int i = 0; i < ShootingDownObjects.Length; i++)
            {
                if (ShootingDownObjects[i] == null)
                {
                    ShootingDownObjects[i] = go;
                    break;
                }
            }
        }
    }

    public void HealMercenary()
    {
        playercontroller.MedkitGO.HealMerc();
    }

    public int SkipOverheat()
    {
        float OverheatCost = 0f;
        switch (playercontroller.weaponenum)
        {
            case WeaponEnum.Primary:
                // The gun's current overheat is written to GunData first, so the cost is computed
                // from the live value.
                GunData.SetGunOVERHEATED(playercontroller.PrimaryGun.ID, playercontroller.PrimaryGun.OVERHEATED);
                OverheatCost = GunData.GetGunOVERHEATCost(playercontroller.PrimaryGun.ID, 0);
                // The cost is truncated to an int before the balance check and the debit, so a
                // cost of 12.9 charges 12.
                if ((int)OverheatCost <= Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()))
                {
                    Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), (int)OverheatCost);
                    GunData.SetGunOVERHEATED(playercontroller.PrimaryGun.ID, 0);
                    playercontroller.PrimaryGun.UpdateOverHeat();
                }
                break;
            case WeaponEnum.Secondary:
                GunData.SetGunOVERHEATED(playercontroller.SecondaryGun.ID, playercontroller.SecondaryGun.OVERHEATED);
                OverheatCost = GunData.GetGunOVERHEATCost(playercontroller.SecondaryGun.ID, 0);
                if ((int)OverheatCost <= Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()))
                {
                    Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), (int)OverheatCost);
                    GunData.SetGunOVERHEATED(playercontroller.SecondaryGun.ID, 0);
                    playercontroller.SecondaryGun.UpdateOverHeat();
                }
                break;
        }
        // Returns the cost whether or not it was paid; weapon values other than Primary and
        // Secondary return 0.
        return (int)OverheatCost;
    }

    public void PlayLowHpSound()
    {
        if (LowHpSound != null && LowHpSound.Length > 0)
        {
            // Range with int bounds excludes the upper bound, so the index is always valid.
            int index = UnityEngine.Random.Range(0, LowHpSound.Length);
            LowHpSound[index].Play();
        }
    }
}
