using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel with a level line and a count: the level-up screen, and the gotcha panel of wave mode.
/// </summary>
public class LevelUpScreen : MonoBehaviour
{
	public Text LevelText;
	public Text IAPLeft;
}
