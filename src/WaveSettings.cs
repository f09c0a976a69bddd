/*
 * Spawns waves of gang members in two modes: Daily repeats the DailyVersion picked by thisDay for
 * totalWaves waves, and Infinit plays the unlimitedWaves entries in order. startWave resets the
 * run and calls ProceedWave, which starts one coroutine (spawn, burst pause or wave pause) that
 * calls ProceedWave again when it ends. Units live in gangmemberTracker; CheckVictory calls an
 * empty tracker after the last wave a win and reaching the escape limit a loss, and quitGame
 * removes every unit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// One day of Daily mode: wave count and escape limit, pacing in seconds (spawnRest between units,
/// burstRest after totalBurst units, waveRest after unitsPerWave units), speed tier, spawn-point
/// rotation and each unit's score worth in dollahs.
/// </summary>
[System.Serializable]
public class DailyVersion {
    public int dayNumber;

    public int totalWaves;
    public int maxEscapees;
    public float spawnRest;
    public bool teamUp;

    public int totalBurst;
    public int unitsPerWave;

    public float burstRest = 3.0f;
    public float waveRest = 7.0f;

    public unitSpeed speed = unitSpeed.normal;
    public WaveSettings.ChangeSpawn spawnLike;
    public bool expanded;

    public int dollahs;
    public int tokens;

    public int gold;
    public int BaseReward;
    public int BaseXP;
    public int VideoReward;


    public int YakuzaToken;
    public int ComptonToken;
    public int CartelToken;
    public int RedneckToken;

    public enum unitSpeed {
        slowest, slower, slow, normal, fast, faster, fastest 
    }
}

/// <summary>
/// One Infinit wave: units spawn without a timed pause, with timeTillNextBurst seconds after every
/// amountOfBurst units and timeTillNextWave seconds after amountOfUnits.
/// </summary>
[System.Serializable]
public class OneWave {
    public int amountOfUnits;
    public DailyVersion.unitSpeed amountOfSpeed;
    public int amountOfBurst;
    public int amountOfDollahValue;
    public int timeTillNextWave;
    public int timeTillNextBurst;

    public int BaseReward;
    public int BaseXP;
    public int VideoReward;
    public bool expanded = true;
}

public class WaveSettings : MonoBehaviour {
    public WaveManager waveManager;
    public NodeNetwork nodeNetwork;
    public DailyGangmember.RaceType races;

    public OneWave currOneWave;
    public DailyVersion currDay;
    public List<OneWave> unlimitedWaves = new List<OneWave>();
    public List<DailyVersion> everyDay = new List<DailyVersion>();

    public List<Node> bifurcationNode = new List<Node>();
    /// <summary>
    /// One branch index per non-null bifurcationNode, shared by every unit of the current burst.
    /// </summary>
    private List<int> currentBurstChoice = new List<int>();

    public List<DailyGangmember> gangmemberTracker = new List<DailyGangmember>();

    public enum ChangeSpawn {
        perUnit, perBurst, perWave
    }
    public ChangeSpawn changeWhen;

    /// <summary>
    /// startWave does not reset this, so spawn points keep rotating across runs; under perUnit with
    /// 0 the first unit uses point 1.
    /// </summary>
    public int lastSpawnLocation = 0;
    public enum WavesStyle {
        Daily, Infinit
    }
    public WavesStyle spawnStyle;
    public AnimationCurve curve;

    public int currentWave;
    public int escapedPrisoners;
    int currentTotalSpawns;
    int unitsThisWave;
    int unitsThisBurst;
    /// <summary>
    /// startWave sets compareWaves in both modes but compareMaxEscapes only in Daily, so Infinit
    /// keeps the inspector value.
    /// </summary>
    public int compareWaves;
    public int compareMaxEscapes;
    float currSpeed;

    public float tempScore;
    bool hasWon;
    bool hasLost;
    bool gameStart;
    public bool itsRaining;
    public int thisDay;

    public int cooldownStartTime;
    public int cooldownStartDay;
    public bool cooldownStarted;

    public float scoreMultiplier = 1.0f;

    public void startWave() {
        hasWon = false;
        hasLost = false;
        itsRaining = false;
        currOneWave = null;
        GameManager.instance.player.explosiveRounds = 0;
        escapedPrisoners = 0;
        currentTotalSpawns = 0;
        currentWave = 0;
        unitsThisWave = 0;
        unitsThisBurst = 0;
        tempScore = 0;
        waveManager.MessageParent.ClearAll();
        waveManager = WaveManager.instance;
        waveManager.UpdateScores();

        if (spawnStyle == WavesStyle.Daily) {
            currDay = everyDay[thisDay];
            changeWhen = currDay.spawnLike;
            currSpeed = changeSpeed(currDay.speed);
            compareWaves = currDay.totalWaves;
            compareMaxEscapes = currDay.maxEscapees;
            if (currDay.teamUp) {
                GetChoice();
            }
        } else if (spawnStyle == WavesStyle.Infinit) {
            currOneWave = unlimitedWaves[currentWave];
            currSpeed = changeSpeed(unlimitedWaves[currentWave].amountOfSpeed);
            compareWaves = unlimitedWaves.Count;
            Debug.Log("init infinit "+ unlimitedWaves.Count);
        }

        ProceedWave();
        gameStart = true;
    }

    /// <summary>
    /// The empty branch stops the loop once the run is decided. The wave check comes before the
    /// burst check, so when a wave's last unit also fills a burst only WaveWait runs, resetting
    /// both counters. Daily with unitsPerWave 6 and totalBurst 3: three spawns spawnRest apart, a
    /// burstRest pause, three more, then waveRest.
    /// </summary>
    void ProceedWave() {
        if (hasWon || hasLost) {
        } else if (escapedPrisoners < compareMaxEscapes && currentWave < compareWaves) {
            waveManager.UpdateScores();

            if (spawnStyle == WavesStyle.Daily) {
                if (unitsThisWave == currDay.unitsPerWave) {

                    StartCoroutine(WaveWait(currDay.waveRest));
                } else {
                    if (unitsThisBurst == currDay.totalBurst) {
                        StartCoroutine(BurstWait(currDay.burstRest));
                    } else {
                        StartCoroutine(WaitandSpawn(currDay.spawnRest));
                    }
                }
            } else if (spawnStyle == WavesStyle.Infinit) {
                if (unitsThisWave == currOneWave.amountOfUnits) {

                    StartCoroutine(WaveWait(currOneWave.timeTillNextWave));
                } else {
                    if (unitsThisBurst == currOneWave.amountOfBurst) {

                        StartCoroutine(BurstWait(currOneWave.timeTillNextBurst));
                    } else {
                        StartCoroutine(WaitandSpawn(0));
                    }
                }
            }
        } else {
            CheckVictory();
        }
    }

    public void GiveScore(float Score, bool headshot) {
        float additive = Score;
        string messageString = "shut up";

        additive *= scoreMultiplier;
        messageString = "+" + additive.ToString();

        if (headshot) {
            additive *= 2;
            Debug.Log("OMG ! HEADSHOT@@!");
            messageString = "Headshot  +"+ additive.ToString();
        }
        // Runs before the score is added; the checks read no score.
        CheckVictory();
        tempScore += additive;
        waveManager.UpdateScores();
        waveManager.MessageParent.ShowFeedbackMessage(messageString, 2.5f);
    }

    public void CheckVictory() {
        if (hasWon || hasLost) {
        } else {
            Debug.Log("Has won? Has lost?");
            waveManager.UpdateScores();
            // Units still alive after the last wave delay the win until RemovePrisoner takes the
            // last one. Each outcome sets its flag before quitGame, so its RemovePrisoner calls
            // return from CheckVictory at once.
            if (gangmemberTracker.Count == 0 && currentWave == compareWaves) {
                waveManager.ProcessWin();
                hasWon = true;
                quitGame();
            } else if (escapedPrisoners >= compareMaxEscapes) {
                hasLost = true;
                quitGame();
            }
        }
    }

    public void quitGame() {
        // A run not won is lost before its units are removed, so their checks do not end it again.
        hasLost = !hasWon;
        List <DailyGangmember> Ducklings = new List<DailyGangmember>(gangmemberTracker);
        foreach (DailyGangmember dock in Ducklings) {
            RemovePrisoner(dock);
        }
        // Any unwon run reports a loss, including a direct call from CancelGotcha.
        if (!hasWon) {
            waveManager.ProcessLoss();
            hasLost = true;
        }
    }

    /// <summary>
    /// Each removal re-checks the result, so removing the last unit after the final wave triggers
    /// the win.
    /// </summary>
    public void RemovePrisoner (DailyGangmember DGM) {
        gangmemberTracker.Remove(DGM);
        Destroy(DGM.gameObject);
        CheckVictory(); 
    }

    /// <summary>
    /// Picks one random branch per bifurcation node for the whole burst. Null nodes are skipped, so
    /// this list holds one entry per node that is set.
    /// </summary>
    void GetChoice() {
        currentBurstChoice.Clear();
        for (int i = 0; i < bifurcationNode.Count; i++) {
            if (bifurcationNode[i]) {
                currentBurstChoice.Add(Random.Range(0, bifurcationNode[i].NodeConnections.Count));
            }
        }
    }

    IEnumerator WaveWait(float waitTime) {
        if (currentWave >= compareWaves) {
            CheckVictory();
        } else {
            yield return new WaitForSeconds(waitTime);
            unitsThisWave = 0;
            unitsThisBurst = 0;
            // Waves count from 0: with compareWaves 3, the third wave's pause raises the counter
            // to 3 and the next ProceedWave goes to CheckVictory.
            currentWave++;
            if (spawnStyle == WavesStyle.Infinit) {
                if (currentWave < unlimitedWaves.Count) {
                    currOneWave = unlimitedWaves[currentWave];
                    currSpeed = changeSpeed(currOneWave.amountOfSpeed);
                }
            }
            if (currentWave >= 5) {
                waveManager.iapfunctions.RemoveHeadstart();
            }
            ProceedWave();
        }
    }

    IEnumerator BurstWait(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        unitsThisBurst = 0;
        if (spawnStyle == WavesStyle.Daily) {
            if (currDay.teamUp) {
                GetChoice();
            }
        }
        ProceedWave();
    }

    IEnumerator WaitandSpawn (float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // The run can end during the wait, so nothing spawns after a win or loss.
        if (!hasWon && !hasLost) {
            SetEnemy(GetSpawnLocation());
        }
        ProceedWave();
    }

    int GetSpawnLocation() {
        int location = lastSpawnLocation;
        // Runs before SetEnemy raises the counters, so a zero count marks a burst's or wave's
        // first unit. With 3 points, lastSpawnLocation 2 and perUnit, 3 wraps to 0.
        if (changeWhen == ChangeSpawn.perUnit) {
            location++;
        } else if (changeWhen == ChangeSpawn.perBurst) {
            if(unitsThisBurst == 0) {
                location++;
            }
        } else if (changeWhen == ChangeSpawn.perWave) {
            if (unitsThisWave == 0) {
                location++;
            }
        }
        if(location >= nodeNetwork.NPCSpawns.Count) {
            location = 0;
        }

        lastSpawnLocation = location;
        return location;
    }

    void SetEnemy(int spawnLocation = 0) {
        // Counters rise first, so unitsThisBurst - 1 is the unit's 0-based place in its burst.
        unitsThisBurst++;
        unitsThisWave++;
        currentTotalSpawns++;
        GameObject newNPC;
        SpawnManager.instance.SpawnEnemy(out newNPC, 1);
        DailyGangmember freshOneWithData = newNPC.GetComponent<DailyGangmember>();
        Debug.Log("SET ENEMY");
        float xSpawn = 0;

        if (spawnStyle == WavesStyle.Daily) {
            freshOneWithData.scoreWorth = currDay.dollahs;
            // The curve is read at place / totalBurst, never reaching 1: with totalBurst 4, places
            // 0 to 3 read 0, 0.25, 0.5, 0.75; the value scales pathWidth into a distance ahead of
            // the spawn point.
            xSpawn = curve.Evaluate(1.0f/(currDay.totalBurst) * (unitsThisBurst-1 )) * nodeNetwork.NPCSpawns[spawnLocation].pathWidth;
            if (currDay.teamUp) {
                for (int i = 0; i < bifurcationNode.Count; i++) {
                    if (bifurcationNode[i]) {
                        // Both lists skip null entries, so the unit's next choice is the one at its
                        // own count.
                        freshOneWithData.nodeChoice.Add(currentBurstChoice[freshOneWithData.nodeChoice.Count]);
                    }
                }
            }
            freshOneWithData.scoreWorth = currDay.dollahs;
        }
        if (spawnStyle == WavesStyle.Infinit) {
            xSpawn = curve.Evaluate(1.0f / (currOneWave.amountOfBurst) * (unitsThisBurst - 1)) * nodeNetwork.NPCSpawns[spawnLocation].pathWidth;
            freshOneWithData.scoreWorth = currOneWave.amountOfDollahValue;
        }
        // Turns the spawn point itself 40 degrees of yaw per burst unit, 120 for the third, so a
        // burst fans out; the rotation stays on the point.
        Quaternion rotatorsOnly = Quaternion.Euler(0, 40 * unitsThisBurst, 0);
        nodeNetwork.NPCSpawns[spawnLocation].transform.rotation = rotatorsOnly;
        newNPC.transform.position = nodeNetwork.NPCSpawns[spawnLocation].transform.position + (nodeNetwork.NPCSpawns[spawnLocation].transform.forward * (xSpawn));
        freshOneWithData.MoveSpeed = currSpeed;
        freshOneWithData.SetData(this, nodeNetwork.NPCSpawns[spawnLocation], itsRaining);
        gangmemberTracker.Add(freshOneWithData);
    }

    float changeSpeed (DailyVersion.unitSpeed freshSpeed) {
        float speedToSet = 0;
        // Speeds run from 0.8 for slowest to 3.5 for fastest, normal being 1.5; values outside the
        // enum give 0.
        if(freshSpeed == DailyVersion.unitSpeed.slowest) {
            speedToSet = 0.8f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.slower) {
            speedToSet = 0.99f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.slow) {
            speedToSet = 1.2f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.normal) {
            speedToSet = 1.5f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.fast) {
            speedToSet = 2.0f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.faster) {
            speedToSet = 2.5f;
        }
        if (freshSpeed == DailyVersion.unitSpeed.fastest) {
            speedToSet = 3.5f;
        }

        return speedToSet;

    }
}
