using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cross-fades screens by their CanvasGroup in unscaled time, so fades run behind a pause. A newer
/// fade of a group takes it over from an older one.
/// </summary>
public class FadeManager : MonoBehaviour
{
	public static FadeManager instance;

	public bool inTransition;
	public float fadeTime = 0.3f;

	Dictionary<CanvasGroup, int> fadeOwner = new Dictionary<CanvasGroup, int>();
	int fadeCount;
	int runningFades;

	public void Init ()
	{
		instance = this;
	}

	public void DoFade (CanvasGroup fadeOut, CanvasGroup fadeIn = null)
	{
		StartCoroutine(Fade(fadeOut, fadeIn, ++fadeCount));
	}

	IEnumerator Fade (CanvasGroup fadeOut, CanvasGroup fadeIn, int id)
	{
		runningFades++;
		inTransition = true;
		if (fadeOut != null)
			fadeOwner[fadeOut] = id;
		if (fadeIn != null)
		{
			fadeOwner[fadeIn] = id;
			fadeIn.gameObject.SetActive(true);
		}

		for (float t = 0; t < fadeTime; t += Time.unscaledDeltaTime)
		{
			SetAlpha(fadeOut, id, 1 - t / fadeTime);
			SetAlpha(fadeIn, id, t / fadeTime);
			yield return null;
		}

		SetAlpha(fadeOut, id, 0);
		SetAlpha(fadeIn, id, 1);
		if (Owns(fadeOut, id))
			fadeOut.gameObject.SetActive(false);

		runningFades--;
		inTransition = runningFades > 0;
	}

	bool Owns (CanvasGroup group, int id)
	{
		return group != null && fadeOwner[group] == id;
	}

	void SetAlpha (CanvasGroup group, int id, float alpha)
	{
		if (Owns(group, id))
			group.alpha = alpha;
	}
}
