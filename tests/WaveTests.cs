using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Wave mode and its power-ups. Units spawn at "Spawn A" (x -3) and "Spawn B"
/// (x 3), walk to the fork and escape about 8 s later.
/// </summary>
public class WaveTests : SceneTest
{
	static WaveSettings Daily => Find<WaveSettings>("DailyWaves");
	static DailyVersion Day (int i) => Daily.everyDay[i];
	static IAPFunctions Iap => Find<IAPFunctions>();
	static WaveManager Waves => Find<WaveManager>();
	static EndScreen End => Find<EndScreen>();
	static bool Won => End.EndScreenHolder.activeSelf && End.WonTitle.activeSelf && !End.LostTitle.activeSelf;
	static bool Lost => End.EndScreenHolder.activeSelf && End.LostTitle.activeSelf && !End.WonTitle.activeSelf;
	static string LastMessage => Waves.MessageParent.GetComponentsInChildren<Text>().Last().text;

	static void Shoot ()
	{
		Find<UIManager>().PressFire();
		Find<UIManager>().ReleaseFire();
	}

	[Fact]
	public void DailyRunWinsAfterEveryWaveAndAdvancesTheDayUpToFour ()
	{
		Day(0).waveRest = 1; Day(0).totalWaves = 2;
		Waves.SetWaveData(Daily);
		Find<UIManager>().PressFire();
		Wait(15);
		Assert.True(Won);
		Assert.Equal("Score: 80", Waves.scoreText.text);
		Assert.Equal("Current Wave: 2/2", Waves.waveNumberText.text);
		Assert.Equal("Escapes: 0/3", Waves.livesText.text);
		Assert.Equal(1, Daily.thisDay);

		// The last day is won again and again: it stays day 4, and its own data is used.
		Daily.thisDay = 4;
		Day(4).totalWaves = 1; Day(4).unitsPerWave = 1; Day(4).totalBurst = 1; Day(4).spawnRest = 0.2f; Day(4).waveRest = 0.5f;
		Waves.SetWaveData(Daily);
		Wait(3);
		Assert.Equal("Score: 30", Waves.scoreText.text);
		Assert.Equal(4, Daily.thisDay);
	}

	[Fact]
	public void EndlessRunTakesEachWavesDataAndWins ()
	{
		WaveSettings endless = Find<WaveSettings>("EndlessWaves");
		foreach (OneWave wave in endless.unlimitedWaves)
			wave.amountOfUnits = 1;
		Waves.SetWaveData(endless);
		Find<UIManager>().PressFire();
		Wait(14);
		Assert.True(Won);
		Assert.Equal("Score: 210", Waves.scoreText.text);
		Assert.Equal("Current Wave: 6/6", Waves.waveNumberText.text);
	}

	/// <summary>Loss at the escape limit with no Gotcha allowance left: no panel, the run stops,
	/// and a spawn still waiting then brings no unit.</summary>
	[Fact]
	public void EscapeLimitWithoutGotchaEndsTheRunLost ()
	{
		Day(0).maxEscapees = 2;
		Day(0).unitsPerWave = Day(0).totalBurst = 20;
		Iap.IAPusesPerGame[1] = 0;
		Waves.SetWaveData(Daily);
		Wait(10);
		Assert.True(Lost);
		Assert.False(Iap.gotchaPanel.activeSelf);
		Assert.Equal("Escapes: 2/2", Waves.livesText.text);
		Assert.Empty(Daily.gangmemberTracker);
		Wait(5);
		Assert.Empty(Daily.gangmemberTracker);
		Assert.Empty(Object.FindObjectsOfType<DailyGangmember>());
	}

	[Theory]
	[InlineData(WaveSettings.ChangeSpawn.perUnit, "BABABABA")]
	[InlineData(WaveSettings.ChangeSpawn.perBurst, "BBAABBAA")]
	[InlineData(WaveSettings.ChangeSpawn.perWave, "BBBBAAAA")]
	public void SpawnPointAdvancesPerUnitBurstOrWave (WaveSettings.ChangeSpawn like, string sides)
	{
		DailyVersion day = Day(0);
		day.spawnLike = like; day.spawnRest = 0.2f; day.burstRest = 0.5f; day.waveRest = 0.5f; day.totalWaves = 2;
		Waves.SetWaveData(Daily);
		List<DailyGangmember> seen = new List<DailyGangmember>();
		string got = "";
		for (int frame = 0; frame < 250; frame++)
		{
			Wait(0.02f);
			foreach (DailyGangmember unit in Daily.gangmemberTracker.Where(u => !seen.Contains(u)))
			{
				seen.Add(unit);
				got += unit.transform.position.x > 0 ? "B" : "A";
			}
		}
		Assert.Equal(sides, got);
	}

	/// <summary>Day index 1 teams up: a burst shares one branch choice and walks it; an empty fork slot is passed over.</summary>
	[Fact]
	public void TeamUpBurstTakesOneBranch ()
	{
		Daily.bifurcationNode.Insert(0, null);
		Daily.thisDay = 1;
		DailyVersion day = Day(1);
		day.totalWaves = 1; day.unitsPerWave = 8; day.totalBurst = 4; day.spawnRest = 0.2f; day.burstRest = 0.5f; day.maxEscapees = 99;
		Waves.SetWaveData(Daily);
		Wait(2.5f);
		List<DailyGangmember> units = new List<DailyGangmember>(Daily.gangmemberTracker);
		Assert.Equal(8, units.Count);
		Assert.All(units, u => Assert.Single(u.nodeChoice));
		Assert.All(units.Take(4), u => Assert.Equal(units[0].nodeChoice[0], u.nodeChoice[0]));
		Assert.All(units.Skip(4), u => Assert.Equal(units[4].nodeChoice[0], u.nodeChoice[0]));

		Wait(5);
		foreach (DailyGangmember unit in units.Take(4))
		{
			Assert.True(unit.transform.position.z > 5.5f);
			Assert.Equal(unit.nodeChoice[0] == 0, unit.transform.position.x < 0);
		}
	}

	/// <summary>Score multipliers stack and end after multiplierTime; HoldBreath doubles after them.</summary>
	[Fact]
	public void ShotsScoreWithStackedMultiplierAndHeadshot ()
	{
		Iap.multiplierTime = 2;
		Waves.SetWaveData(Daily);
		Wait(1.1f);
		Iap.ScoreMultiplier();
		Iap.ScoreMultiplier();
		Assert.Equal("0", Iap.IAPusesLabel[4].text);
		Iap.HoldBreath();
		Shoot();
		Assert.Equal("Score: 60", Waves.scoreText.text);
		Assert.Equal("Headshot  +60", LastMessage);

		Iap.HoldBreath();
		Wait(2.1f);
		Shoot();
		Assert.Equal("Score: 70", Waves.scoreText.text);
		Assert.Equal("+10", LastMessage);

		// A message that moves up drifts 5 over its life from where it starts, wherever the centre stands.
		Wait(2.6f);
		Waves.MessageParent.transform.position = new Vector3(0, 100, 0);
		Waves.MessageParent.ShowFeedbackMessage("Up", 2.5f, true);
		Wait(1.25f);
		Assert.Equal(2.5f, Waves.MessageParent.GetComponentsInChildren<Text>().Last().transform.localPosition.y, 0.1f);
	}

	[Fact]
	public void NukeKillsEveryTrackedUnitAndSpendsAUse ()
	{
		Waves.SetWaveData(Daily);
		Assert.Equal(new[] { "2", "1", "1", "1", "2" }, Iap.IAPusesLabel.Select(l => l.text));
		Wait(5.2f);
		Assert.Equal(4, Daily.gangmemberTracker.Count);
		Iap.Nuke();
		Assert.Empty(Daily.gangmemberTracker);
		Wait(0.02f);
		Assert.Empty(Object.FindObjectsOfType<DailyGangmember>());
		Assert.Equal("Score: 40", Waves.scoreText.text);
		Assert.Equal("1", Iap.IAPusesLabel[0].text);
		Assert.Equal(0, Iap.IAPusesPerGame[0]);
	}

	/// <summary>At the limit the panel stops time; Gotcha goes on, CancelGotcha ends the run lost.</summary>
	[Fact]
	public void GotchaGoesOnAndCancelGotchaEndsLost ()
	{
		Day(0).maxEscapees = 1;
		Iap.IAPuses[1] = 2;
		Iap.IAPusesPerGame[1] = 2;
		Waves.SetWaveData(Daily);
		Wait(9.5f);
		Assert.True(Iap.gotchaPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Escapes: 1/1", Waves.livesText.text);
		Vector3 frozen = Daily.gangmemberTracker[0].transform.position;
		Wait(1);
		Assert.Equal(frozen, Daily.gangmemberTracker[0].transform.position);

		Iap.Gotcha();
		Assert.False(Iap.gotchaPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Escapes: 0/1", Waves.livesText.text);
		Assert.Equal("1", Iap.IAPusesLabel[1].text);
		Assert.False(End.EndScreenHolder.activeSelf);

		Wait(1);
		Assert.True(Iap.gotchaPanel.activeSelf);
		string log = Logged(Iap.CancelGotcha);
		Assert.Single(Regex.Matches(log, "Failed Daily"));
		Assert.False(Iap.gotchaPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Lost);
		Assert.Equal(1, Iap.IAPuses[1]);
		Assert.Empty(Daily.gangmemberTracker);
	}

	/// <summary>Explosive rounds kill the units within the blast radius of the target, not beyond.</summary>
	[Fact]
	public void ExplosiveRoundsKillWithinTheBlastRadius ()
	{
		Waves.SetWaveData(Daily);
		// Two units just out of Spawn A, two at the fork.
		Wait(5.2f);
		Assert.Equal(4, Daily.gangmemberTracker.Count);
		Iap.ExplosiveRounds();
		Assert.Equal("0", Iap.IAPusesLabel[2].text);
		Shoot();
		Assert.Equal("Score: 20", Waves.scoreText.text);
		Assert.Equal(2, Daily.gangmemberTracker.Count);
		Assert.All(Daily.gangmemberTracker, u => Assert.True(u.transform.position.z > 4));
		Assert.Equal(9, Find<Player>().explosiveRounds);
	}

	[Fact]
	public void HeadstartJumpsToWaveFiveAndHidesItsPanel ()
	{
		DailyVersion day = Day(0);
		day.totalWaves = 7; day.unitsPerWave = 1; day.totalBurst = 1; day.spawnRest = 0.2f; day.waveRest = 0.5f;
		Waves.SetWaveData(Daily);
		Iap.Headstart();
		Find<UIManager>().PressFire();
		Wait(3);
		Assert.True(Won);
		Assert.Equal("Score: 20", Waves.scoreText.text);
		Assert.Equal("Current Wave: 7/7", Waves.waveNumberText.text);
		Assert.False(Iap.HeadstartPanel.activeSelf);
		Assert.Equal("0", Iap.IAPusesLabel[3].text);
	}

	/// <summary>Without a stored use or without a per-game allowance nothing happens but a disabled button.</summary>
	[Fact]
	public void PowerUpWithNoUseLeftDisablesItsButtonAndSpendsNothing ()
	{
		Waves.SetWaveData(Daily);
		Wait(1.1f);
		foreach ((int uses, int perGame) in new[] { (0, 1), (1, 0) })
		{
			for (int i = 0; i < 5; i++)
			{
				Iap.IAPuses[i] = uses;
				Iap.IAPusesPerGame[i] = perGame;
				Iap.IAPButtons[i].interactable = true;
			}
			Iap.Nuke(); Iap.Gotcha(); Iap.ExplosiveRounds(); Iap.Headstart(); Iap.ScoreMultiplier();
			Assert.All(Iap.IAPButtons, b => Assert.False(b.interactable));
			Assert.All(Iap.IAPuses, n => Assert.Equal(uses, n));
			Assert.All(Iap.IAPusesPerGame, n => Assert.Equal(perGame, n));
			Assert.Equal(2, Daily.gangmemberTracker.Count);
			Assert.Equal(0, Find<Player>().explosiveRounds);
			Assert.Equal(0, Daily.currentWave);
			Assert.Equal(1f, Daily.scoreMultiplier);
		}
	}
}
