/*
 * Singleton link between a run's WaveSettings and the HUD: it hands new settings to IAPFunctions
 * and starts the wave, rewrites the wave, score and escape labels, and on a win or loss shows the
 * end screen, stops the alarm and sends an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveManager : MonoBehaviour {
    public static WaveManager instance;
    public WaveSettings currSettings;
    public Text waveNumberText;
    public Text scoreText;
    public Text livesText;
    public MessageCenter MessageParent;
    public IAPFunctions iapfunctions;

    /// <summary>
    /// instance is set here, not on load, so Init must run before WaveSettings.startWave reads
    /// WaveManager.instance.
    /// </summary>
    public void Init() {
        instance = this;
    }

    public void SetWaveData (WaveSettings newSettings) {
        currSettings = newSettings;
        iapfunctions.waveSettings = newSettings;
        newSettings.startWave();
        Debug.Log("startWave");
        SoundManager.instance.PlayAlarm();
    }

    public void UpdateScores () {
        waveNumberText.text = "Current Wave: " + currSettings.currentWave + "/" + currSettings.compareWaves;
        scoreText.text = "Score: " + currSettings.tempScore.ToString();
        livesText.text = "Escapes: " + currSettings.escapedPrisoners + "/" + currSettings.compareMaxEscapes;
    }

    public void ProcessWin () {
        Debug.Log("wie wa winner!");
        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, true);
        // The day advances after the end screen is shown and stops at 4, so a win on day 1 reports
        // Day2 and a win on day 4 reports Day4.
        currSettings.thisDay = Mathf.Clamp(currSettings.thisDay+1, 0, 4);
        SoundManager.instance.StopAlarm();
        Analytics.gua.sendEventHit("Completed Daily", "Daily "+ Account.instance.CampaignLevel.ToString() + " Day"+currSettings.thisDay, null, -1);
    }

    public void ProcessLoss() {
        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, false);
        Debug.Log("YOU LOSE : GAME OVER : LOSER");
        SoundManager.instance.StopAlarm();
        Analytics.gua.sendEventHit("Failed Daily", "Daily " + Account.instance.CampaignLevel.ToString() + " Day" + currSettings.thisDay, null, -1);
    }
}
