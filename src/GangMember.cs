using UnityEngine;

/// <summary>
/// A criminal committing a crime; shooting it stops the crime.
/// </summary>
public class GangMember : MonoBehaviour
{
	public virtual void KillNPC (Vector3 hitPoint, bool headshot)
	{
		ObjectiveManager.instance.StopCrime(this);
		gameObject.SetActive(false);
	}
}
