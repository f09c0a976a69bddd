/*
 * Random lightning strikes: time is summed each frame, and when it passes the current trigger time
 * the light jumps to StartIntensity and fades to 0 over a random duration with DOTween, a random
 * bolt effect fires, and a new random trigger time is chosen.
 */
using UnityEngine;
using DG.Tweening;

public class LightningTweened : MonoBehaviour {

    float currentTime;

    public float MaxTimeTrigger = 10;
    /// <summary>
    /// The first strike comes after one second; later gaps are random between 0 and MaxTimeTrigger.
    /// </summary>
    float triggerTime = 1;

    public float StartIntensity = 10;

    Light light;

    public AudioClip[] SoundClips;
    public DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase[] LightningVisual;

    AudioSource aSource;

    // Use this for initialization
    void Start()
    {
        light = GetComponent<Light>();
        aSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update () {
        currentTime += Time.deltaTime;

        if (currentTime > triggerTime)
        {
            triggerTime = Random.value * MaxTimeTrigger;
            light.intensity = StartIntensity;
            var decay = Random.value;
            light.DOIntensity(0, decay);

            // Only fades longer than 0.3 s get thunder, delayed by 1 minus the fade: a 0.6 s fade
            // plays a random clip 0.4 s later.
            if (decay > 0.3)
            {
                Invoke("PlaySound", 1f - decay);
            }

            ShowVisuals();

            currentTime = 0;
        }
    }

    void PlaySound()
    {
        if(aSource != null && SoundClips.Length > 0)
        aSource.PlayOneShot(SoundClips[Random.Range(0, SoundClips.Length)]);
    }

    void ShowVisuals()
    {
        if(LightningVisual!=null && LightningVisual.Length > 0)
        {
            LightningVisual[Random.Range(0, LightningVisual.Length)].CallLightning();
        }
    }
}
