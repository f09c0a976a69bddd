using UnityEngine;

/// <summary>
/// Runs the objective set of a level: turns it on with its criminals, shows the objective entry
/// and counts each stopped crime towards the level.
/// </summary>
public class ObjectiveManager : MonoBehaviour
{
	public static ObjectiveManager instance;

	public ObjectiveEntry objectiveEntry;
	public string objectiveText = "Stop the crimes";

	ObjectiveSet currentSet;
	int crimesStopped;

	public void Init ()
	{
		instance = this;
	}

	public void StartObjectiveSet (ObjectiveSet set)
	{
		currentSet = set;
		crimesStopped = 0;

		set.gameObject.SetActive(true);
		foreach (GangMember criminal in set.GetComponentsInChildren<GangMember>(true))
		{
			criminal.gameObject.SetActive(true);
		}

		objectiveEntry.SetEntry(0, set.AmountOfEvents, objectiveText);
		objectiveEntry.SetCurrent();
	}

	/// <summary>
	/// Only a criminal of the running set counts.
	/// </summary>
	public void StopCrime (GangMember criminal)
	{
		if (currentSet == null || criminal.transform.parent != currentSet.transform)
			return;

		crimesStopped++;
		if (crimesStopped >= currentSet.AmountOfEvents)
			objectiveEntry.SetCompleted();
		else
			objectiveEntry.SetEntry(crimesStopped, currentSet.AmountOfEvents, objectiveText);

		LevelManager.instance.CompleteEvent();
	}

	public void ClearObjectiveSet ()
	{
		if (currentSet != null)
			currentSet.gameObject.SetActive(false);

		currentSet = null;
	}
}
