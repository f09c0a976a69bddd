using UnityEngine;

/// <summary>
/// An item shown in the customize menu by its icon.
/// </summary>
public class CustomizeItem : MonoBehaviour
{
	public Sprite MenuIcon;
}
