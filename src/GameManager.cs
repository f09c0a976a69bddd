/*
 * Coordinates a play session. Init finds the Player and its camera; StartGame prepares the
 * campaign, player, UI and lighting; StopGame clears objectives, stops firing and silences the
 * alarm. Restart, next campaign and quit are built from StopGame followed by StartGame or the
 * menu. The tutorial is started or quit only at campaign level 0, and only when a TutorialManager
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour {
	
	public static GameManager instance;
public LayerMask m_test;
	public Camera mainCam;
	public Player player;

	public bool GameStarted;
	public bool inShank;

	/// <summary>
	/// Values 1, 2 and 4 are separate bits, so flags combine: flag0 | flag2 is 5.
	/// </summary>
	[System.Serializable]
	[FlagsAttribute]
	public enum TestEnum { flag0 = 1 << 0, flag1 = 1 << 1, flag2 = 1 << 2}
	/// <summary>
	/// Not serialized, so the initial values here (0 and 0.5) cannot be overridden in the
	/// inspector.
	/// </summary>
	[System.NonSerialized]
	public float damageInCover;
	[System.NonSerialized]
	public float damageInHalfCover = 0.5f;

	public void Init ()
	{
		instance = this;

		// Requires a Player in the scene; without one, reading mainCam throws.
		player = FindObjectOfType(typeof(Player)) as Player;
		mainCam = player.mainCam;
	}

	public void StartGame () {
		LevelManager.instance.SetCampaign();

		player.SetData();
		UIManager.instance.ResetUI();
		GameStarted = true;
		inShank = false;

		Analytics.gua.sendAppScreenHit("Game");
		EnvironmentManager.instance.LoadGame();
	}

	public void NextCampaign ()
	{
		StopGame();
		StartGame();
	}

	public void ResetGame ()
	{
		player.StopFiring();

		StopGame();
		StartGame();

		if(Account.instance.CampaignLevel == 0 && TutorialManager.instance != null)
		{
			TutorialManager.instance.StartTutorial();
		}
	}

	public void StopGame ()
	{
		GameStarted = false;
		ObjectiveManager.instance.ClearObjectiveSet();

		player.StopFiring();

		if(Account.instance.CampaignLevel == 0 && TutorialManager.instance != null)
		{
			TutorialManager.instance.QuitTutorial();
		}

		SoundManager.instance.StopAlarm();
	}

	public void QuitToMenu ()
	{
		// Time stays frozen during the loading screen and is set back to 1 in the callback, after
		// the menu is shown.
		Time.timeScale = 0;
		SoundManager.instance.StopAllMusic();
		LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
	}

	void QuitToMenuAfterLoadingScreen ()
	{
		instance.StopGame();

		MenuManager.instance.ShowMenu();
		SoundManager.instance.PlayMenu();

		Time.timeScale = 1;
	}

	public void ShankAnimation (Transform source, Transform target)
	{
		if(inShank == true)
			return;
	}

	void SetKillCam ()
	{
		UIManager.instance.InterfaceScreen.SetActive(false);
		FadeManager.instance.DoFade(UIManager.instance.BlackScreen.GetComponent<CanvasGroup>());
		KillcamComplete();
	}

	void KillcamComplete()
	{
		// Invoke finds MissionFailed by its name string, so renaming that method breaks this
		// 6.5-second delayed call without a compile error.
		Invoke("MissionFailed", 6.5f);
	}

	public void MissionFailed ()
	{
		Analytics.gua.sendEventHit("Mission Failed", "Room " + Account.instance.CampaignLevel.ToString());
		StopGame();
		UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, false);
	}
}
