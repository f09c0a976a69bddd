/*
 * Flashes a light on a timer: once Interval seconds pass after enabling or after the last flash, a
 * coroutine moves the light's intensity from startIntensity toward endIntensity, shaped by curve
 * over Duration seconds, and then restarts the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Lightning : MonoBehaviour {

    public Light targetLight;
    public float Interval;
    public float Duration;
    public float startIntensity;
    public float endIntensity;
    public AnimationCurve curve;

    bool doLightning;
    float startTime;
    bool LightningStarted;
    float intensityDiff;

	void OnEnable()
    {
        doLightning = true;
        // A flash cut off by disabling never ended, so the next one may start.
        LightningStarted = false;
        startTime = Time.time;
        // Computed once per enable, so changes to the intensity fields take effect on the next
        // enable.
        intensityDiff = (endIntensity - startIntensity);
    }

    void OnDisable()
    {
        doLightning = false;
    }

	// Update is called once per frame
	void Update () {

        if (doLightning)
        {
            if (!LightningStarted)
            {
                if (Time.time > startTime + Interval)
                {
                    StartCoroutine(LightningFlash());
                    // Blocks new flashes until EndLightning clears the flag.
                    LightningStarted = true;
                }
            }
        }
	}


    IEnumerator LightningFlash()
    {
            

        float sTime = Time.time;

        while (Time.time < sTime + Duration)
        {
            // Normalised progress from 0 to 1; with Duration 0.5, a frame 0.25 s in evaluates the
            // curve at 0.5.
            float curTime = (Time.time - sTime) / Duration;

            float modifier = intensityDiff * curve.Evaluate(curTime);

            targetLight.intensity = startIntensity + modifier;

            yield return new WaitForEndOfFrame();
        }

        EndLightning();
        yield return 0;
    }

    void EndLightning()
    {
        // The next wait of Interval is measured from the end of this flash.
        startTime = Time.time;
        LightningStarted = false;
    }
}
