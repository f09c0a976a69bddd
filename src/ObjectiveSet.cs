using UnityEngine;

/// <summary>
/// A room of a campaign level: where the player stands, how many crimes to stop and the par in
/// shots. Its criminals are its children; it stays inactive until ObjectiveManager starts it.
/// </summary>
public class ObjectiveSet : MonoBehaviour
{
	public Transform PlayerSpawn;
	public int AmountOfEvents;
	public int Par;
}
