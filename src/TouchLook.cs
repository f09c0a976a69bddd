using UnityEngine;

/// <summary>
/// The player's view, on the object that carries the main camera.
/// </summary>
public class TouchLook : MonoBehaviour
{
	public void ForceRotation (Vector3 euler)
	{
		transform.eulerAngles = euler;
	}
}
