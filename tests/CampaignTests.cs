/*
 * Tests play campaign levels through UIManager's fire, pause and quit calls and GameManager's
 * start, next, reset and fail calls, then read the outcome from LevelManager's campaign stats, the
 * end screen, Account and PlayerPrefs. StartLevel and StopEveryCrime package the usual sequence:
 * choose a level index, start, wait out the loading, hold fire long enough for every crime, then
 * wait for the end screen. Level 0 carries the tutorial, and level 1 is the last level, which the
 * completion tests rely on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Campaign play: a level from start to end screen, restart, next, quit and fail, pause and HUD,
/// the tutorial of level 0 and the rewarded video.
/// </summary>
public class CampaignTests : SceneTest
{
	/// <summary>
	/// Shorthand for the UIManager singleton, read fresh on every use.
	/// </summary>
	static UIManager UI => UIManager.instance;

	/// <summary>
	/// Sets the index before StartGame so that level is the one loaded; 1.5 s is enough for the
	/// loading screen to close, as the first test checks.
	/// </summary>
	static void StartLevel (int level)
	{
		Account.instance.CampaignLevel = level;
		GameManager.instance.StartGame();
		Wait(1.5f);
	}

	// Holds fire until the level's crimes are stopped, then waits for the end screen.
	static void StopEveryCrime ()
	{
		UI.PressFire();
		// Fire is held for the level's EventLength, and the extra 1.6 s after release lets the end
		// screen open.
		Wait(LevelManager.instance.campaignStats.EventLength);
		UI.ReleaseFire();
		Wait(1.6f);
	}

	/// <summary>
	/// The true argument includes inactive children, so a stopped gang member stays in the array as
	/// false instead of dropping out, which keeps positions stable for comparisons like { false,
	/// true, true }.
	/// </summary>
	static bool[] Alive (int level)
	{
		return LevelManager.instance.Campaign[level].ObjectiveSets[0].GetComponentsInChildren<GangMember>(true).Select(c => c.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void PlayingALevelStopsEveryCrimeAndPaysTheReward ()
	{
		// No level is chosen here, so the start uses the profile's current campaign level, 0.
		GameManager.instance.StartGame();
		Assert.True(LoadingScreen.Instance.Screen.activeSelf);
		Wait(1.5f);
		Assert.False(LoadingScreen.Instance.Screen.activeSelf);
		Assert.Equal(new Vector3(0, 0, -50), GameManager.instance.player.transform.position);
		// The objective counter reads current over total: level 0 has two objectives, level 1
		// three.
		Assert.Equal("1/2", ObjectiveManager.instance.objectiveEntry.curObjectiveText.text);
		Assert.True(UI.Recticles[0].activeSelf);
		Assert.Equal("Criminal 1", UI.targettedNPC.name);

		StopEveryCrime();

		EndScreen end = UI.EndScreen;
		LevelManager.CampaignStats stats = LevelManager.instance.campaignStats;
		Assert.True(ObjectiveManager.instance.objectiveEntry.CheckFull.activeSelf);
		Assert.True(end.EndScreenHolder.activeSelf);
		Assert.True(end.WonTitle.activeSelf);
		// Winning level 0 pays 100 soft currency and 100 experience, counts toward the rating
		// prompt, moves CampaignLevel to 1, unlocks level 1 and saves both the unlock and the
		// balance.
		Assert.Equal("100", end.RewardText.text);
		Assert.Equal("100", end.XPText.text);
		Assert.True(stats.CompletionTime > 1);
		Assert.Equal(UI.ConvertToTime(stats.CompletionTime), end.TimeText.text);
		// The shots label is the fired count followed by " / 3".
		Assert.Equal(stats.ShotsFired + " / 3", end.ShotsText.text);
		Assert.Equal(100, Account.SoftCurrency);
		Assert.Equal(100, Account.Experience);
		Assert.Equal(1, Account.AskForRatingCounter);
		Assert.Equal(1, Account.CampaignLevel);
		Assert.True(LevelManager.instance.Campaign[1].Unlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("Campaign1Unlocked", 0));
		Assert.Equal(100, PlayerPrefs.GetInt("SoftCurrency", 0));
	}

	[Fact]
	public void EndScreenRulesOfTheLastLevel ()
	{
		// Level 1 is the last one, so winning it sets GameCompleted and saves the pref.
		StartLevel(1);
		StopEveryCrime();
		Assert.True(LevelManager.instance.GameCompleted);
		Assert.Equal(1, PlayerPrefs.GetInt("GameCompleted", 0));
		// The index stays on the last level, so playing on replays it.
		Assert.Equal(1, Account.CampaignLevel);

		// A crime stopped after the end screen opened is not counted.
		LevelManager.instance.CompleteEvent();
		// Level 1 has three crimes; the extra CompleteEvent after the end screen leaves the count
		// at 3.
		Assert.Equal(3, LevelManager.instance.campaignStats.EventsCompleted);

		// Next on the last level replays it with every gang member active again.
		GameManager.instance.NextCampaign();
		Wait(1.5f);
		Assert.All(Alive(1), Assert.True);
		GameManager.instance.QuitToMenu();
		Wait(1.5f);
		// After a completed game, quitting to the menu shows the game-completed screen.
		Assert.True(MenuManager.instance.GameCompletedScreen.activeSelf);
	}

	[Fact]
	public void RestartNextLevelFailAndQuit ()
	{
		StartLevel(0);
		StopEveryCrime();
		GameManager.instance.NextCampaign();
		Wait(1.5f);
		// Moving on hides level 0's objective set and shows level 1's three objectives.
		Assert.False(LevelManager.instance.Campaign[0].ObjectiveSets[0].gameObject.activeSelf);
		Assert.Equal("1/3", ObjectiveManager.instance.objectiveEntry.curObjectiveText.text);

		// A 0.1 s press stops only the first of level 1's three gang members.
		UI.PressFire();
		Wait(0.1f);
		UI.ReleaseFire();
		Assert.Equal(new[] { false, true, true }, Alive(1));
		// Reset brings every gang member back and sets the completed count to 0.
		GameManager.instance.ResetGame();
		Wait(1.5f);
		Assert.Equal(new[] { true, true, true }, Alive(1));
		Assert.Equal(0, LevelManager.instance.campaignStats.EventsCompleted);

		// Failing shows the lost title with a reward of 0 and hides the level's objective set.
		GameManager.instance.MissionFailed();
		Assert.True(UI.EndScreen.LostTitle.activeSelf);
		Assert.Equal("0", UI.EndScreen.RewardText.text);
		Assert.False(LevelManager.instance.Campaign[1].ObjectiveSets[0].gameObject.activeSelf);

		UI.QuitToMenu();
		// Time is stopped during the quit transition and runs again once the menu is back.
		Assert.Equal(0f, Time.timeScale);
		Wait(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(MenuManager.instance.MainMenu.activeSelf);
		Assert.False(UI.EndScreen.gameObject.activeSelf);

		// Quitting to customize from pause options must also close the pause screen and the
		// settings menu.
		StartLevel(1);
		UI.ShowPauseScreen();
		UI.OpenPauseOptions();
		UI.QuitToCustomize();
		Wait(1.5f);
		Assert.False(UI.PauseScreen.activeSelf || MenuManager.instance.SettingsMenu.activeSelf);
		Assert.True(MenuManager.instance.CustomizeScreen.activeSelf);
		Assert.False(MenuManager.instance.MainMenu.activeSelf);
	}

	[Fact]
	public void PauseAndHud ()
	{
		StartLevel(1);
		UI.ShowPauseScreen();
		// Pause stops time and swaps the HUD for the pause screen; closing restores time 1 and
		// closes any settings menu opened from it.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(UI.PauseScreen.activeSelf);
		Assert.False(UI.InterfaceScreen.activeSelf);
		UI.OpenPauseOptions();
		Assert.True(MenuManager.instance.SettingsMenu.activeSelf);
		UI.ClosePauseScreen();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MenuManager.instance.SettingsMenu.activeSelf);
		Assert.True(UI.InterfaceScreen.activeSelf);

		UI.ToggleZoom(true);
		Assert.True(UI.ZoomedUI.activeSelf && UI.ScopesUI.activeSelf);
		Assert.False(UI.UnZoomedUI.activeSelf);
		// The Slider clamps value to the current maxValue, so reading 30 shows the maximum of 100
		// was set before the value; set the other way round, the value would clamp to 1 and stay
		// there.
		UI.PlayerArmorBar(30, 100);
		Assert.Equal(100, UI.PlayerArmor.maxValue);
		Assert.Equal(30, UI.PlayerArmor.value);

		// After a reload no shot leaves for one FireRate; a released trigger fires no more.
		UI.PressReload();
		UI.PressFire();
		Assert.Equal(0, LevelManager.instance.campaignStats.ShotsFired);
		// 1.02 s lies just past the delay after the reload, and exactly one shot is counted; two
		// more seconds after release add none.
		Wait(1.02f);
		Assert.Equal(1, LevelManager.instance.campaignStats.ShotsFired);
		UI.ReleaseFire();
		Wait(2);
		Assert.Equal(1, LevelManager.instance.campaignStats.ShotsFired);
	}

	[Fact]
	public void TutorialMovesOnStepByStep ()
	{
		// Turned on while a fade runs, the tutorial still opens its first window.
		ObjectiveSet set = LevelManager.instance.Campaign[0].ObjectiveSets[0];
		// ShowMainMenu starts a fade, and the set is activated while it runs.
		MenuManager.instance.ShowMainMenu();
		set.gameObject.SetActive(true);
		Wait(0.5f);
		Assert.True(TutorialManager.instance.TutorialWindows[0].activeSelf);
		set.gameObject.SetActive(false);

		StartLevel(0);
		TutorialManager tutorial = TutorialManager.instance;
		GameObject[] windows = tutorial.TutorialWindows.ToArray();
		// Level 0 equips the weapon at Weapons.Count - 7 in the Database list.
		Assert.Same(Database.instance.Weapons[Database.instance.Weapons.Count - 7], GameManager.instance.player.myWeapon);
		Assert.True(windows[0].activeSelf);

		// Each step needs half a second after CloseAndNext before the next window is active.
		tutorial.CloseAndNext();
		Wait(0.5f);
		Assert.False(windows[0].activeSelf);
		Assert.True(windows[1].activeSelf);
		tutorial.CloseAndNext();
		Wait(0.5f);

		// Step 2 waits for zooming: holding breath or firing does not move it on.
		IAPFunctions breath = Find<IAPFunctions>();
		// Holding breath at the zoom step leaves window 2 open; zooming opens window 3, where
		// holding breath moves to window 4 and shows the fire button while hiding the breath
		// button.
		breath.HoldBreath();
		Wait(0.5f);
		Assert.True(windows[2].activeSelf);
		UI.ToggleZoom(true);
		Wait(0.5f);
		Assert.True(windows[3].activeSelf);
		breath.HoldBreath();
		Wait(0.5f);
		Assert.True(windows[4].activeSelf);
		Assert.True(tutorial.FireButton.activeSelf && !tutorial.BreathButton.activeSelf);

		// Firing moves on to the lock-on step, and locking on the next criminal ends the windows.
		UI.PressFire();
		UI.ReleaseFire();
		Wait(0.5f);
		Assert.All(windows, w => Assert.False(w.activeSelf));

		// Stopping the game shows the touch pad and fire button again.
		GameManager.instance.StopGame();
		Assert.True(tutorial.TouchPad.gameObject.activeSelf);
		Assert.True(tutorial.FireButton.activeSelf);

		// Left at the breath step, level 0 won: on level 1 the tutorial no longer acts.
		StartLevel(0);
		tutorial.CloseAndNext();
		tutorial.CloseAndNext();
		UI.ToggleZoom(true);
		StopEveryCrime();
		GameManager.instance.NextCampaign();
		Wait(1.5f);
		// On level 1 holding breath opens no tutorial window and the breath button stays visible.
		breath.HoldBreath();
		Wait(0.5f);
		Assert.False(windows[4].activeSelf);
		Assert.True(tutorial.BreathButton.activeSelf);

		// Quit at the zoom step, zooming opens no window.
		StartLevel(0);
		tutorial.CloseAndNext();
		tutorial.CloseAndNext();
		// After QuitTutorial the zoom that would have moved the step on changes nothing.
		tutorial.QuitTutorial();
		UI.ToggleZoom(true);
		Wait(0.5f);
		Assert.All(windows, w => Assert.False(w.activeSelf));
	}

	[Fact]
	public void RewardedVideoPaysOnlyWhenFinished ()
	{
		StartLevel(1);
		GameManager.instance.MissionFailed();

		// With ads reset the video cannot play, so watching pays nothing.
		Advertisement.Reset();
		UI.EndScreen.WatchVideo();
		Assert.Equal(0, Account.SoftCurrency);

		// Once initialized, a finished video pays 50 soft currency, saves and shows it, and hides
		// the video button, so a second call pays nothing more.
		Advertisement.Initialize(vg_interstitial.unityAdsid);
		UI.EndScreen.WatchVideo();
		Assert.Equal(50, Account.SoftCurrency);
		Assert.Equal(50, PlayerPrefs.GetInt("SoftCurrency", 0));
		Assert.Equal("50", MenuManager.instance.SoftCurrencyText.text);
		Assert.False(UI.EndScreen.VideoButton.activeSelf);
		UI.EndScreen.WatchVideo();
		Assert.Equal(50, Account.SoftCurrency);
	}
}
