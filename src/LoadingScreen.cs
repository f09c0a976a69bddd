using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shows the loading screen for a short fake load in unscaled time (the game stops time behind
/// it), then hides it and calls back once no fade is running.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen Instance;

	public GameObject Screen;
	public float fakeLoadTime = 1f;

	void Awake ()
	{
		Instance = this;
	}

	public void LoadFake (Action onLoaded)
	{
		Screen.SetActive(true);
		StartCoroutine(FakeLoad(onLoaded));
	}

	IEnumerator FakeLoad (Action onLoaded)
	{
		yield return new WaitForSecondsRealtime(fakeLoadTime);

		while (FadeManager.instance.inTransition)
			yield return null;

		Screen.SetActive(false);
		onLoaded();
	}
}
