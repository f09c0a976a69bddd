using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene effects and the DOTween samples, on the example scene's clock (frames of 0.02 s).
/// </summary>
public class EffectsTests : SceneTest
{
	static void Near (Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");

	/// <summary>Lightning flashes along its curve, Interval after each flash ends; the random storm; Sea, Plateau, camera, muzzle.</summary>
	[Fact]
	public void EffectsFlashRockSpinEaseAndShowTheMuzzle ()
	{
		Random.InitState(1);
		LightningTweened storm = Find<LightningTweened>();
		Light sky = storm.GetComponent<Light>();
		AudioSource thunder = storm.GetComponent<AudioSource>();
		var thunderAt = new List<float>();
		int flashes = 0;
		float last = sky.intensity, dark = float.MaxValue;
		// Runs frame by frame, checking each storm flash: a bolt, 10 tweened to 0, thunder if decay > 0.3.
		void Run (float until)
		{
			while (Time.time < until - 0.001f)
			{
				Wait(0.02f);
				if (sky.intensity > last)
				{
					// Set to 10, then one frame of the tween: 10·(1 - 0.02/decay).
					float decay = 0.02f / (1 - sky.intensity / 10);
					dark = Time.time - 0.02f + decay;
					if (decay > 0.3f) thunderAt.Add(Time.time + 1 - decay);
					Assert.Equal(++flashes, storm.LightningVisual.Sum(b => b.BoltsCalled));
				}
				else if (Time.time > dark + 0.01f) Assert.Equal(0, sky.intensity);
				last = sky.intensity;
				Assert.InRange(thunder.oneShots, thunderAt.Count(t => t < Time.time - 0.01f), thunderAt.Count(t => t < Time.time + 0.01f));
			}
		}

		WeaponModel weapon = Find<WeaponModel>();
		weapon.FireWeapon();
		Run(0.08f);
		Assert.True(weapon.Muzzle.gameObject.activeSelf);
		Run(0.1f);
		Assert.False(weapon.Muzzle.gameObject.activeSelf);

		CharacterCamera cam = Find<CharacterCamera>();
		cam.transform.localPosition = new Vector3(1, 1.5f, 0);
		cam.myRigidbody.velocity = new Vector3(3, 0, 0);
		Run(0.2f);
		Near(new Vector3(0.5f, 1.5f, 0), cam.transform.localPosition);
		Near(new Vector3(2.8f, 0, 0), cam.myRigidbody.velocity);
		Run(0.4f);
		Near(new Vector3(0, 1.5f, 0), cam.transform.localPosition);
		Near(new Vector3(2.6f, 0, 0), cam.myRigidbody.velocity);
		cam.transform.localPosition = new Vector3(3, 1.5f, 0);
		Run(0.42f);
		Near(new Vector3(0, 1.5f, 0), cam.transform.localPosition);

		Transform sea = Find<Sea>().transform;
		Run(0.5f);
		Near(new Vector3(0, 0, 358), sea.eulerAngles);
		Run(1);
		Near(new Vector3(0, 0, 2), sea.eulerAngles);
		Near(new Vector3(0, 10, 0), Find<Plateau>().transform.eulerAngles);

		// Interval 3, Duration 0.5, intensity 1 to 8 along a 0-1-0 curve.
		Light light = Find<Lightning>().targetLight;
		Run(3);
		Assert.Equal(1, light.intensity);
		Run(3.12f);
		Assert.Equal(1 + 7 * 0.4f, light.intensity, 0.01f);
		Run(3.32f);
		Assert.Equal(1 + 7 * 0.8f, light.intensity, 0.01f);
		Run(4);
		float after = light.intensity;
		Run(6.3f);
		Assert.Equal(after, light.intensity);
		Run(6.8f);
		Assert.Equal(1 + 7 * 0.96f, light.intensity, 0.01f);

		Run(12);
		Assert.Equal(3, flashes);
		Assert.Equal(1, thunder.oneShots);
		Assert.Contains(thunder.lastOneShot, storm.SoundClips);

		// Turned on again with an authored turn, Sea rocks from that turn.
		sea.gameObject.SetActive(false);
		sea.localEulerAngles = new Vector3(0, 90, 0);
		sea.gameObject.SetActive(true);
		Near(new Vector3(0, 90, 2), sea.eulerAngles);
	}

	/// <summary>A storm with no bolts or thunder clips set still flashes, on its own random times.</summary>
	[Fact]
	public void StormWithoutBoltsOrThunderClipsFlashesQuietly ()
	{
		Random.InitState(1);
		LightningTweened storm = Find<LightningTweened>();
		storm.LightningVisual = new DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase[0];
		storm.SoundClips = new AudioClip[0];
		Wait(12);
		Assert.Empty(PlayerLoop.Errors);
		Assert.Equal(0, storm.GetComponent<AudioSource>().oneShots);
	}

	/// <summary>Basics moves its cubes by (-2, 2, 0) and back, endlessly; Sequences moves, turns and squashes its target, 4 legs back and forth.</summary>
	[Fact]
	public void DOTweenSamplesMoveRotateAndScale ()
	{
		Basics basics = Find<Basics>();
		Transform target = Find<Sequences>().target;
		Wait(0.98f);
		Near(new Vector3(-2, 2, 0), basics.cubeA.position);
		Near(new Vector3(1, 2, 0), basics.cubeB.position);
		Near(new Vector3(2, 2, 0), target.position);
		Near(new Vector3(0, 135, 0), target.eulerAngles);
		Near(Vector3.one, target.localScale);
		Wait(1);
		Near(Vector3.zero, basics.cubeA.position);
		Near(new Vector3(3, 0, 0), basics.cubeB.position);
		Near(new Vector3(4, 2, 0), target.position);
		Near(new Vector3(1, 0.2f, 1), target.localScale);
		Wait(1);
		Near(new Vector3(-2, 2, 0), basics.cubeA.position);
		Wait(7);
		Near(Vector3.zero, target.position);
		Near(Vector3.zero, target.eulerAngles);
		Near(Vector3.one, target.localScale);
	}

	/// <summary>Lightning turned off mid-flash and on again flashes Interval after it is back.</summary>
	[Fact]
	public void LightningFlashesAgainAfterBeingTurnedOffMidFlash ()
	{
		Lightning lightning = Find<Lightning>();
		Wait(3.1f);
		lightning.gameObject.SetActive(false);
		lightning.gameObject.SetActive(true);
		// Back at 3.12, so the next flash starts near 6.13 and is a quarter in at 6.38.
		Wait(3.26f);
		Assert.Equal(1 + 7 * 0.96f, lightning.targetLight.intensity, 0.01f);
	}
}
