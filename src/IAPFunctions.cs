/*
 * Runs five purchasable power-ups, each tied to one slot in IAPuses, IAPusesPerGame, IAPusesLabel
 * and IAPButtons: 0 nuke, 1 gotcha, 2 explosive rounds, 3 headstart, 4 score multiplier. A use
 * spends one from both the stock and the per-game allowance. Once either is empty, pressing only
 * disables that button. Effects act on the WaveSettings that WaveManager.SetWaveData assigns here.
 */
using DG.Tweening;
using AudienceNetwork;
using AudienceNetwork.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class IAPFunctions : MonoBehaviour {

    public WaveSettings waveSettings;
    public WeaponFunctions weaponFunctions;
    public GameObject gotchaPanel;
    public GameObject HeadstartPanel;
    public string[] IAPTitle;

    /// <summary>
    /// Stock left per slot, shown on the labels; IAPusesPerGame separately caps how many can be
    /// spent in one run.
    /// </summary>
    public int[] IAPuses;
    public Text[] IAPusesLabel;
    public Button[] IAPButtons;

    public int[] IAPusesPerGame;
    public float multiplierTime = 15.0f;
    public float multiplierGravity = 1.0f;
    public int amountOfExplosiveRounds = 10;

    public float rainLength = 10.0f;

    void Start() {
        updateUsesLeft();
    }

    public void RemoveHeadstart() {
        HeadstartPanel.SetActive(false);
    }

    /// <summary>
    /// Pauses or resumes play through timeScale and fills the gotcha panel with the wave reached
    /// and the gotcha stock left; Gotcha and CancelGotcha close it with 1 and false.
    /// </summary>
    public void showGotcha(float timescale, bool active) {
        Time.timeScale = timescale;
        gotchaPanel.SetActive(active);
        gotchaPanel.GetComponent<LevelUpScreen>().LevelText.text = "You made it to wave " + waveSettings.currentWave.ToString();
        gotchaPanel.GetComponent<LevelUpScreen>().IAPLeft.text = IAPuses[1].ToString();
    }

    public void Nuke() {//boom
        if (IAPuses[0] > 0 && IAPusesPerGame[0] > 0) {
            IAPuses[0] -= 1;
            IAPusesPerGame[0] -= 1;
            // Kills every tracked prisoner. Iterates a copy because KillNPC removes each one from
            // the tracker.
            foreach (DailyGangmember prisoner in new List<DailyGangmember>(waveSettings.gangmemberTracker)) {
                prisoner.KillNPC(prisoner.transform.position, false);
            }
            updateUsesLeft();
        } else {
            IAPButtons[0].interactable = false;
        }
    }

	public void Gotcha(){//gotcha
        if (IAPuses[1] > 0 && IAPusesPerGame[1] > 0) {
            IAPuses[1] -= 1;
            IAPusesPerGame[1] -= 1;

            // Clears the escape count so ProceedWave's below-the-limit check passes again.
            waveSettings.escapedPrisoners = 0;
            WaveManager.instance.UpdateScores();
            showGotcha(1.0f, false);
            updateUsesLeft();
        } else {
            IAPButtons[1].interactable = false;
        }
    }

    public void CancelGotcha() {
        waveSettings.quitGame();
        showGotcha(1.0f, false);
    }

	public void ExplosiveRounds() {
        if (IAPuses[2] > 0 && IAPusesPerGame[2] > 0) {
            IAPuses[2] -= 1;
            IAPusesPerGame[2] -= 1;
            updateUsesLeft();
            // Sets rather than adds, so a second use refills the count to amountOfExplosiveRounds
            // instead of stacking.
            GameManager.instance.player.explosiveRounds = amountOfExplosiveRounds;
        } else {
            IAPButtons[2].interactable = false;
        }
    }

	public void Headstart() {
        if (IAPuses[3] > 0 && IAPusesPerGame[3] > 0) {
            IAPuses[3] -= 1;
            IAPusesPerGame[3] -= 1;
            updateUsesLeft();
            waveSettings.currentWave = 5;
        } else {
            IAPButtons[3].interactable = false;
        }
    }

    public void ScoreMultiplier() {
        if (IAPuses[4] > 0 && IAPusesPerGame[4] > 0) {
            IAPuses[4] -= 1;
            IAPusesPerGame[4] -= 1;
            updateUsesLeft();
            // Each use adds multiplierGravity and starts its own timer that takes it back, so uses
            // stack: from 1.0, two uses give 3.0 until the first timer ends. WaitForSeconds runs
            // on scaled time, so timers stop while timeScale is 0.
            waveSettings.scoreMultiplier += multiplierGravity;
            StartCoroutine(MultiplierTime(multiplierTime));
        } else {
            IAPButtons[4].interactable = false;
        }
    }

    public void HoldBreath() {
        weaponFunctions.holdBreath = !weaponFunctions.holdBreath;
        if (TutorialManager.instance != null) {
            TutorialManager.instance.HoldBreath();
        }
    }

    public void updateUsesLeft() {
        // IAPusesLabel is indexed by the IAPuses index, so it must be at least as long; empty
        // label slots are skipped.
        for (int i = 0; i < IAPuses.Length; i++) {
            if (IAPusesLabel[i]) {
                IAPusesLabel[i].text = IAPuses[i].ToString();
            }
        }
    }

    IEnumerator MultiplierTime(float length) {
        yield return new WaitForSeconds(length);
        waveSettings.scoreMultiplier -= multiplierGravity;
    }
}
