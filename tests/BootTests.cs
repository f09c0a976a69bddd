/*
 * Each test starts from the scene that SceneTest builds, acts on the game's singletons or on
 * components located through Find, and checks the result through GameObject active flags, UI text,
 * Account values and PlayerPrefs keys. Wait calls give timed transitions room to finish before the
 * asserts. A restart is imitated by PlayerLoop.Reset followed by Scene.Build and one
 * PlayerLoop.Frame. Values read back from PlayerPrefs show what that rebuilt scene would load.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Start and main menu, progress kept, level up, sound, environment and the customize menu.
/// </summary>
public class BootTests : SceneTest
{
	[Fact]
	public void StartOpensTheMainMenuWithTheTopBarAndMenuMusic ()
	{
		// Nothing is done before these asserts, so they pin down the state straight after the
		// scene is built: main menu, top bar and menu bar open, game HUD closed.
		MenuManager menu = MenuManager.instance;
		Assert.True(menu.MainMenu.activeSelf);
		Assert.True(menu.TopBar.activeSelf);
		Assert.True(menu.menuBar.gameObject.activeSelf);
		Assert.False(UIManager.instance.InterfaceScreen.activeSelf);
		// The balance label reads the bare number, so an empty balance shows "0".
		Assert.Equal("0", menu.SoftCurrencyText.text);
		Assert.True(SoundManager.instance.MenuMusic.isPlaying);
		Assert.Equal(MenuStage.MenuState.Main, MenuStage.instance.state);
		// A fresh profile: level 1, level 0 unlocked, so the first locked level is 1.
		Assert.Equal(1, Account.PlayerLevel);
		Assert.True(LevelManager.instance.Campaign[0].Unlocked);
		Assert.Equal(1, Account.HighestLevelUnlocked);
	}

	[Fact]
	public void ASecondStartShowsWhatTheFirstSaved ()
	{
		// Everything is set and saved, then the scene is rebuilt, so each assert below passes only
		// if that value went through PlayerPrefs and was loaded again.
		Account.SoftCurrency = 1250000;
		Account.CampaignLevel = 1;
		Database.instance.Weapons[2].Unlocked = true;
		Database.instance.Weapons[2].allmyScopes[1].Unlocked = true;
		Find<PlayerCustomization>().SetWeapon(2);
		Find<PlayerCustomization>().SetScope(1);
		Account.Save();
		// The unlock is written straight as a pref rather than earned by winning, so the rebuilt
		// LevelManager must read this key itself.
		PlayerPrefs.SetInt("Campaign1Unlocked", 1);

		PlayerLoop.Reset();
		Scene.Build();
		PlayerLoop.Frame();

		// The label groups thousands with commas: 1250000 shows as "1,250,000".
		Assert.Equal("1,250,000", MenuManager.instance.SoftCurrencyText.text);
		Assert.Equal(1, Account.CampaignLevel);
		Assert.True(Database.instance.Weapons[2].allmyScopes[1].Unlocked);
		// The equipped weapon and scope come back as the same Database object and index that were
		// chosen before the rebuild.
		Assert.Same(Database.instance.Weapons[2], GameManager.instance.player.myWeapon);
		Assert.Equal(1, GameManager.instance.player.myWeapon.equipedScope);
		Assert.Contains(2, Account.WeaponInventory);
		Assert.True(LevelManager.instance.Campaign[1].Unlocked);
	}

	[Fact]
	public void ExperienceWonBringsTheLevelUpBackInTheMenu ()
	{
		// 130 experience at level 1 gives level 2 with 30 left, so level 1's target is 100 and the
		// surplus is kept.
		Account.Experience = 130;
		MenuManager.instance.ShowMenu();

		Assert.Equal(2, Account.PlayerLevel);
		Assert.Equal(30, Account.Experience);
		// The level-up pays 2 hard currency, which both the top bar and the level-up screen's
		// IAPLeft label show.
		Assert.Equal(2, Account.HardCurrency);
		Assert.Equal("2", MenuManager.instance.HardCurrencyText.text);
		Assert.True(MenuManager.instance.LevelUpScreen.gameObject.activeSelf);
		Assert.Equal("2", MenuManager.instance.LevelUpScreen.LevelText.text);
		Assert.Equal("2", MenuManager.instance.LevelUpScreen.IAPLeft.text);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel", 0));
		// Marksman needs level 2 and is locked: it is flagged new; Ranger (level 3) is not.
		Assert.True(Database.instance.Weapons[3].NewContent);
		Assert.False(Database.instance.Weapons[2].NewContent);
	}

	[Fact]
	public void LevelUpRulesOneLevelAtMostAndTheMaxLevelPrize ()
	{
		// Level 2's target is 200: below it nothing changes.
		Account.PlayerLevel = 2;
		// 199 is one short of level 2's target of 200, so ShowMenu neither raises the level nor
		// opens the level-up screen.
		Account.Experience = 199;
		MenuManager.instance.ShowMenu();
		Assert.Equal(2, Account.PlayerLevel);
		Assert.False(MenuManager.instance.LevelUpScreen.gameObject.activeSelf);

		// Twice the target still raises one level, keeping the rest.
		Account.Experience = 400;
		// 400 is twice the target, yet the level goes only from 2 to 3 and 400 - 200 = 200
		// experience is carried over.
		MenuManager.instance.ShowMenu();
		Assert.Equal(3, Account.PlayerLevel);
		Assert.Equal(200, Account.Experience);

		// Starting one level below MaxLevel, the check with 100 experience reaches the top level
		// and pays its prize of 10 hard currency.
		Account.PlayerLevel = Account.MaxLevel - 1;
		Account.HardCurrency = 0;
		Account.CheckExperience(100);
		Assert.Equal(10, Account.HardCurrency);
	}

	[Fact]
	public void SoundSettingsAreSavedAndApplied ()
	{
		SoundManager sound = SoundManager.instance;
		// Muting is saved as the pref MuteSound = 1 and reaches the effect sources, checked here
		// through the death sound.
		sound.MuteSound();
		Assert.True(sound.death.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("MuteSound", 0));
		sound.UnMuteSound();
		Assert.False(sound.death.mute);

		// StopMusic mutes all three music sources instead of stopping them, and stores MuteMusic =
		// 1; PlayMusic lifts the mute.
		sound.StopMusic();
		Assert.True(sound.MenuMusic.mute && sound.SneakMusic.mute && sound.ActionMusic.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic", 0));
		sound.PlayMusic();
		Assert.False(sound.MenuMusic.mute);

		// The music tracks are exclusive: starting sneak stops menu, starting action stops sneak,
		// and StopAllMusic stops whatever plays.
		sound.PlaySneak();
		Assert.True(sound.SneakMusic.isPlaying);
		Assert.False(sound.MenuMusic.isPlaying);
		sound.PlayAction();
		Assert.True(sound.ActionMusic.isPlaying);
		Assert.False(sound.SneakMusic.isPlaying);
		sound.StopAllMusic();
		Assert.False(sound.ActionMusic.isPlaying);

		sound.PlayAlarm();
		Assert.True(sound.Alarm.isPlaying);
		sound.StopAlarm();
		Assert.False(sound.Alarm.isPlaying);
	}

	[Fact]
	public void MenuScenesLoadOnceAndEachEnvironmentAppliesItsAmbience ()
	{
		// The output captured while the scene is rebuilt is searched for each scene name; a single
		// match for each means the repeated LoadMenu calls loaded nothing a second time.
		string log = Logged(() =>
		{
			PlayerLoop.Reset();
			Scene.Build();
			// Asked again while the first load runs, and after it finished.
			EnvironmentManager.instance.LoadMenu();
			Wait(0.2f);
			EnvironmentManager.instance.LoadMenu();
			Wait(0.2f);
		});
		Assert.Single(Regex.Matches(log, "Menu_Lightmapped"));
		Assert.Single(Regex.Matches(log, "MiamiSniper"));
		// The menu ambience leaves intensity at 1, while the game environment sets 0.6 and copies
		// its sky colour from gameSettings.
		Assert.Equal(1f, RenderSettings.ambientIntensity);

		EnvironmentManager.instance.LoadGame();
		Assert.Equal(0.6f, RenderSettings.ambientIntensity);
		Assert.Equal(EnvironmentManager.instance.gameSettings.skyColor, RenderSettings.ambientSkyColor);
	}

	[Fact]
	public void CustomizeMenuShowsEachWeaponsBadgesAndTheItemIcons ()
	{
		// The flag is set by hand so the badge has something to show; the wait lets the menu
		// switch finish.
		Database.instance.Weapons[3].NewContent = true;
		MenuManager.instance.ShowCustomizeMenu();
		Wait(0.5f);

		CustomizeMenu customize = MenuManager.instance.customizeMenu;
		Assert.True(MenuManager.instance.CustomizeScreen.activeSelf);
		Assert.False(MenuManager.instance.MainMenu.activeSelf);
		// Slot 0 shows no lock and slot 1 does, and slot 1's icon is the very sprite of
		// CustomizeItems[1].
		Assert.False(customize.WeaponSlots[0].Locked.gameObject.activeSelf);
		Assert.True(customize.WeaponSlots[1].Locked.gameObject.activeSelf);
		Assert.Same(customize.CustomizeItems[1].MenuIcon, customize.WeaponSlots[1].Icon.sprite);

		WeaponSlot slot = customize.WeaponSlots[3];
		Assert.True(slot.NewContent.gameObject.activeSelf);
		// Selecting a slot clears the weapon's NewContent flag in Database as well as its badge,
		// and deselecting hides only the selection frame.
		slot.SetSelected();
		Assert.False(Database.instance.Weapons[3].NewContent);
		Assert.False(slot.NewContent.gameObject.activeSelf);
		Assert.True(slot.Selected.gameObject.activeSelf);
		slot.SetDeselected();
		Assert.False(slot.Selected.gameObject.activeSelf);
	}
}
