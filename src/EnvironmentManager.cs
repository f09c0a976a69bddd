/*
 * Switches scene ambient lighting between a menu preset and a gameplay preset. The first time the
 * menu is requested, it also loads the menu scenes additively in a coroutine. menuLoaded and
 * menuInLoad keep those scenes from loading twice, whether the first load has finished or is still
 * running.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentManager : MonoBehaviour {
	public static EnvironmentManager instance;

	bool menuLoaded;
	bool menuInLoad;

	[System.Serializable]
	public class AmbientSettings
	{
		public Color skyColor;
		public Color equatorColor;
		public Color groundColor;
		public float ambientIntensity;
	}
	public AmbientSettings menuSettings;
	public AmbientSettings gameSettings;

	/// <summary>
	/// Keeps the first instance; later Init calls return without changing anything.
	/// </summary>
	public void Init () 
	{
		if(instance != null)
			return;
		
		instance = this;
		menuLoaded = false;
	}

	public void LoadGame ()
	{
		LoadAmbientSettings(gameSettings);
	}

	public void LoadMenu ()
	{
		// The lighting below is applied at once, without waiting for the scenes to finish loading.
		if(menuLoaded == false && menuInLoad == false)
		StartCoroutine(LoadMenuMesh());

		LoadAmbientSettings(menuSettings);
	}

	void LoadAmbientSettings (AmbientSettings curSettings)
	{
		RenderSettings.ambientSkyColor = curSettings.skyColor;
		RenderSettings.ambientEquatorColor = curSettings.equatorColor;
		RenderSettings.ambientGroundColor = curSettings.groundColor;
		RenderSettings.ambientIntensity = curSettings.ambientIntensity;
	}

	IEnumerator LoadMenuMesh ()
	{
		menuInLoad = true;
		
		// The second scene starts loading only after the first has completed.
		AsyncOperation async = Application.LoadLevelAdditiveAsync("Menu_Lightmapped");
		yield return async;

		async = Application.LoadLevelAdditiveAsync("MiamiSniper");
		yield return async;
		

		menuLoaded = true;
		menuInLoad = false;
	}
}
