/*
 * Controls the in-game HUD and its overlays. ResetUI prepares the interface at game start. The
 * pause and quit methods stop time with Time.timeScale and return to the menu through the loading
 * screen. The fire and reload buttons forward to the player held by GameManager. Zoom and the end
 * screen are switched here too, and TutorialManager is notified when one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	public static UIManager instance;

	public GameObject InterfaceScreen;

	public RectTransform crossHair;
	public Image PlayerHealth;
	public Slider PlayerArmor;
	public GameObject UnZoomedUI;
	public GameObject ZoomedUI;
	public GameObject ScopesUI;

	public List<GameObject> Recticles = new List<GameObject>();

	public GangMember targettedNPC;

	public EndScreen EndScreen;
	public GameObject BlackScreen;
	public GameObject PauseScreen;
	public Button retryButton;
	
	public Text FPS;

	private float accum  = 0.0f; 
	private int frames  = 0;
	private float updateInterval = 0.5f;
	private float timeleft;

	private bool axisSet;

	public void Init () {
		instance = this;
	}
	
	public void ResetUI () {
		timeleft = updateInterval;

		InterfaceScreen.SetActive(true);
		EndScreen.gameObject.SetActive(false);
		PauseScreen.gameObject.SetActive(false);
		MenuManager.instance.TopBar.SetActive(false);

		ToggleZoom(false);
		
		foreach(GameObject Recticle in Recticles)
		{
			Recticle.SetActive(false);
		}

		// Only the reticle at the equipped scope's index stays visible, so Recticles needs an
		// entry for every scope index.
		Recticles[GameManager.instance.player.myWeapon.equipedScope].SetActive(true);

		if(TutorialManager.instance != null)
		{
			TutorialManager.instance.ResetUI();
		}
	}

	public void ShowPauseScreen ()
	{
		PauseScreen.SetActive(true);
		MenuManager.instance.TopBar.SetActive(true);
		InterfaceScreen.SetActive(false);
		
		// Pausing stops scaled time; ClosePauseScreen sets the scale back to 1.
		Time.timeScale = 0;
	}
	
	public void ClosePauseScreen ()
	{
		PauseScreen.SetActive(false);
		MenuManager.instance.TopBar.SetActive(false);
		InterfaceScreen.SetActive(true);
		MenuManager.instance.SettingsMenu.SetActive(false);
		
		Time.timeScale = 1;
	}

	public void QuitToMenu ()
	{
		Time.timeScale = 0;
		SoundManager.instance.StopAllMusic();
		LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
	}

	void QuitToMenuAfterLoadingScreen ()
	{
		GameManager.instance.StopGame();
		
		MenuManager.instance.ShowMenu();
		SoundManager.instance.PlayMenu();
		
		Time.timeScale = 1;
	}

	public void QuitToCustomize ()
	{
		Time.timeScale = 0;
		SoundManager.instance.StopAllMusic();
		LoadingScreen.Instance.LoadFake(QuitToCustomizeAfterLoadingScreen);
	}
	
	/// <summary>
	/// Follows the same path as quitting to the menu, then opens the customize menu once time is
	/// restored.
	/// </summary>
	void QuitToCustomizeAfterLoadingScreen ()
	{
		GameManager.instance.StopGame();
		
		MenuManager.instance.ShowMenu();
		SoundManager.instance.PlayMenu();
		
		Time.timeScale = 1;

		MenuManager.instance.ShowCustomizeMenu();
	}

	public void OpenPauseOptions ()
	{
		MenuManager.instance.SettingsMenu.SetActive(true);
	}

	public void ShowEndScreen (LevelManager.CampaignStats stats, bool won)
	{
		InterfaceScreen.SetActive(false);
		EndScreen.ShowEndScreen(stats, won);
	}

	public void HideEndScreen ()
	{
		EndScreen.CloseEndScreen();
	}
	
	public void ToggleZoom (bool toggle)
	{
		// Only UnZoomedUI is tested for a missing reference; ZoomedUI and ScopesUI must be
		// assigned.
		if(UnZoomedUI)
		{
			UnZoomedUI.SetActive(!toggle);
		}

		ZoomedUI.SetActive(toggle);

		ScopesUI.SetActive(toggle);

		if(toggle && TutorialManager.instance != null)
		{
			TutorialManager.instance.ZoomWeapon();
		}
	}

	public void PlayerArmorBar (float currentArmor, float maxArmor)
	{
		PlayerArmor.maxValue = maxArmor;
		PlayerArmor.value = currentArmor;
	}
	
	public void PressReload()
	{
		GameManager.instance.player.Reload();
	}
	
	public void PressFire ()
	{
		GameManager.instance.player.StartFiring();
	}
	
	public void ReleaseFire ()
	{
		GameManager.instance.player.StopFiring();
	}
	
	/// <summary>
	/// Shows minutes, then seconds padded to two digits: 125.7 gives 2 and 5, displayed as 2:05.
	/// </summary>
	public string ConvertToTime (float time)
	{
		return string.Format("{0:0}:{1:00}", Mathf.Floor(time / 60), (Mathf.Floor(time % 60)));
	}
}
