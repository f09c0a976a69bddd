using UnityEngine;

/// <summary>
/// The menu's bar of buttons.
/// </summary>
public class MenuBar : MonoBehaviour
{
	public void ShowMenuBar ()
	{
		gameObject.SetActive(true);
	}
}
