/*
 * Runs the campaign: it picks the level at the account's saved index, builds a CampaignStats for
 * that level's first objective set, and starts the room behind a fake loading screen whose
 * callback places the player and starts the objectives. Each CompleteEvent counts one finished
 * event; once the count reaches the set's event total, CompleteCampaign runs once after a delay,
 * adds the elapsed time, unlocks and saves progress in PlayerPrefs, pays rewards into the account
 * and shows the end screen with time paused. Init must run first, since it sets the shared
 * instance and loads the saved unlock flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Set by Init; other code reaches the manager through this.
	/// </summary>
	public static LevelManager instance;

    //Campaign
    public CampaignStats campaignStats;

    /// <summary>
    /// Entry of Campaign at the account's level index, chosen in SetCampaign.
    /// </summary>
    public CampaignLevel currentCampaignLevel;

      /// <summary>
      /// Always the first objective set of the current level; supplies the spawn point, event count
      /// and par.
      /// </summary>
      public ObjectiveSet currentObjectiveSet;

    public WaveSettings currentWaveSet;

    /// <summary>
    /// Time.time when the room finished loading, used as the start of the completion timer.
    /// </summary>
    private float roomTime;

    /// <summary>
    /// Set equal to the campaign level index.
    /// </summary>
    public int campaignDifficulty;

    public bool GameCompleted;


    /// <summary>
    /// List position is the level index, both for Account CampaignLevel and for the PlayerPrefs
    /// keys written by SaveLevel.
    /// </summary>
    public List<CampaignLevel> Campaign = new List<CampaignLevel>();

    /// <summary>
    /// Keeps CompleteEvent from scheduling CompleteCampaign more than once per room; cleared when a
    /// room starts and after completion.
    /// </summary>
    bool campaignCompleteInvoked;

    public void Init()
    {
        instance = this;
        ResetRooms();
        LoadLevels();
    }

    public void SetCampaign()    
    {
        // The account's level index must lie within Campaign.
        currentCampaignLevel = Campaign[Account.instance.CampaignLevel];
        campaignDifficulty = Account.instance.CampaignLevel;

        currentObjectiveSet = currentCampaignLevel.ObjectiveSets[0];

		// Passes isDaily as false, so the constructor leaves all four token counts at 0 and the
		// token additions in CompleteCampaign add nothing for stats built here.
		campaignStats = new CampaignStats(currentObjectiveSet.AmountOfEvents,currentObjectiveSet.Par, currentCampaignLevel.BaseReward, currentCampaignLevel.BaseXP,currentCampaignLevel.VideoReward,currentCampaignLevel.ParReward,0,false,0,0,0,0);

        //Apply Customisation
        GameManager.instance.player.myCustomization.SetNight(false);

        Analytics.gua.sendEventHit("Play Campaign", "Room "+Account.instance.CampaignLevel.ToString());
        ResetRooms();
        SetRoom();

        UIManager.instance.HideEndScreen();
        // Resumes normal time, which CompleteCampaign left at 0 while the end screen was up.
        Time.timeScale = 1;
    }

    public void ResetRooms()
    {
    }

    public void SetRoom()
    {
        // Pauses scaled time while the loading screen runs; SetRoomAfterLoading sets it back to 1.
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(SetRoomAfterLoading);
    }

    public void SetRoomAfterLoading()
    {
        Time.timeScale = 1;
        GameManager.instance.player.transform.position = currentObjectiveSet.PlayerSpawn.position;
        GameManager.instance.player.transform.rotation = currentObjectiveSet.PlayerSpawn.rotation;
        GameManager.instance.player.m_touchLook.ForceRotation(currentObjectiveSet.PlayerSpawn.eulerAngles);
        
        ObjectiveManager.instance.StartObjectiveSet(currentObjectiveSet);
        campaignCompleteInvoked = false;
        // Starts the timer read by SetCumulativeStats.
        roomTime = Time.time;

        SoundManager.instance.PlaySneak();
    }

    public void CompleteEvent()
    {
        // Events finished while the end screen is open are ignored.
        if(UIManager.instance.EndScreen.EndScreenHolder.activeSelf)return;

        if (TutorialManager.instance != null)
        {
            // Lets the tutorial advance its final crime-stopping step.
            TutorialManager.instance.CrimeStopped();
        }
        campaignStats.EventsCompleted++;
        // With EventLength 3, the third call reaches the limit; later calls before completion only
        // raise the count, as the flag blocks a second schedule.
        if (campaignStats.EventsCompleted>= campaignStats.EventLength)
        {
            Debug.Log("Level Completed!");
            if (!campaignCompleteInvoked)
            {
                // Runs CompleteCampaign by name after 1.5 seconds.
                Invoke("CompleteCampaign", 1.5f);
                campaignCompleteInvoked = true;
            }
        }
    }

    void SetCumulativeStats()
    {
        // Example: room loaded at 12 s and completed at 47.5 s adds 35.5 s.
        float myTime = Time.time - roomTime;

        campaignStats.CompletionTime += myTime;
    }

    public void CompleteCampaign()
    {
        SetCumulativeStats();
        Analytics.gua.sendEventHit("Complete Campaign", "Room " + Account.instance.CampaignLevel.ToString());

        // Every third completion raises the rating prompt: the counter goes 1, 2, then 3, which
        // sets AskToRate and resets it to 0.
        Account.instance.AskForRatingCounter ++;
        if(Account.instance.AskForRatingCounter >= 3)
        {
            MenuManager.instance.AskToRate = true;
            Account.instance.AskForRatingCounter = 0;
        }
        Debug.Log(Account.instance.CampaignLevel);
        // Marks the level just played as unlocked and saves it, so it stays available even when it
        // is the last one.
        Campaign[Account.instance.CampaignLevel].Unlocked = true;

        SaveLevel(Campaign[Account.instance.CampaignLevel]);

        // Unlocks and moves on to the next level if there is one. Completing the last level marks
        // the game completed and saves that flag instead, and the index stays on the last level.
        if (Account.instance.CampaignLevel + 1 < Campaign.Count)
        {
            Campaign[Account.instance.CampaignLevel + 1].Unlocked = true;
            SaveLevel(Campaign[Account.instance.CampaignLevel + 1]);
            Account.instance.CampaignLevel += 1;
        }
        else
        {
            GameCompleted = true;
            PlayerPrefs.SetInt("GameCompleted", Convert.ToInt32(GameCompleted));
            MenuManager.instance.ShowEndScreen = true;
        }

        // Adds the room's rewards before Database and Account are saved below.
        Account.instance.SoftCurrency += campaignStats.Reward;
        Account.instance.Experience += campaignStats.XP;
        Account.instance.YakuzaTokens += campaignStats.YakuzaToken;
        Account.instance.ComptonTokens += campaignStats.ComptonToken;
        Account.instance.CartelTokens += campaignStats.CartelToken;
        Account.instance.RedneckTokens += campaignStats.RedneckToken;

        
        Database.instance.SaveAmmo();
        Account.instance.Save();

        // Pauses the game behind the end screen; SetCampaign restores the time scale.
        Time.timeScale = 0;

        UIManager.instance.ShowEndScreen(campaignStats, true);
        campaignCompleteInvoked = false;
    }

    void SaveLevel(CampaignLevel levelToSave)
    {
        // The key uses the level's first index in Campaign.
        int id = Campaign.IndexOf(levelToSave);
        // Stored as 1 or 0 under "Campaign<index>Unlocked"; LoadLevels reads the same keys.
        PlayerPrefs.SetInt("Campaign" + id + "Unlocked", Convert.ToInt32(levelToSave.Unlocked));
    }

    void LoadLevels()
    {
        for (int i = 0; i < Campaign.Count; i++)
        {
            // Levels never saved read the default 0 and load locked.
            Campaign[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Unlocked",0));
        }

        GameCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("GameCompleted",0));

        // The first level is unlocked on every load whatever the saved data says.
        if(Campaign[0]!=null)Campaign[0].Unlocked = true;
    }

    /// <summary>
    /// Rewards, par and progress counters for one play of a room, passed to the end screen.
    /// </summary>
    [System.Serializable]
    public class CampaignStats
	{
		public int EventLength;
		public int Par;
		public int Reward;
		public int HardReward;
        public int ParReward;
        public int XP;
        public int VideoReward;
        public float CompletionTime;
        public bool isDaily;
        public int YakuzaToken;
        public int ComptonToken;
        public int CartelToken;
        public int RedneckToken;

        /// <summary>
        /// ShotsFired and EventsCompleted start at 0 in the constructor; CompleteEvent raises
        /// EventsCompleted.
        /// </summary>
        public int ShotsFired;
        public int EventsCompleted;
        


        public CampaignStats(int roomLength,int _par,int _reward,int _xp,int video,int _parReward = 0,int _hard = 0, bool _isDaily = false,int _Yakuza = 0,int _Compton = 0,int _Cartel = 0,int _Redneck = 0)
		{
		    EventLength = roomLength;
			Par = _par;
            ParReward = _parReward;
            Reward = _reward;
			HardReward = _hard;
            XP = _xp;
            VideoReward = video;
            ShotsFired = 0;
            EventsCompleted = 0;
            // isDaily and the four token counts are set only for daily runs; otherwise they keep
            // their defaults of false and 0.
            if (_isDaily)
            {
                isDaily = _isDaily;
                YakuzaToken = _Yakuza;
                ComptonToken = _Compton;
                CartelToken = _Cartel;
                RedneckToken = _Redneck;
            }
		}
	}
}
