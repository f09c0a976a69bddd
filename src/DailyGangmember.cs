using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A unit of wave mode: walks its node path and escapes at the path's end, unless it is shot for
/// score first.
/// </summary>
public class DailyGangmember : GangMember
{
	public enum RaceType { Yakuza, Compton, Redneck, Cartel }

	public int scoreWorth;
	public float MoveSpeed;
	// The branch to take at each bifurcation node, in the order of WaveSettings.bifurcationNode
	// with its empty entries left out.
	public List<int> nodeChoice = new List<int>();

	WaveSettings settings;
	Node targetNode;

	public void SetData (WaveSettings newSettings, Node spawn, bool raining)
	{
		settings = newSettings;
		ReachNode(spawn);
	}

	void Update ()
	{
		if (targetNode == null)
			return;

		transform.position = Vector3.MoveTowards(transform.position, targetNode.transform.position, MoveSpeed * Time.deltaTime);
		if (transform.position == targetNode.transform.position)
			ReachNode(targetNode);
	}

	void ReachNode (Node node)
	{
		if (node.NodeConnections.Count == 0)
		{
			Escape();
			return;
		}

		int bifurcation = settings.bifurcationNode.FindAll(n => n != null).IndexOf(node);
		if (bifurcation >= 0 && bifurcation < nodeChoice.Count)
			targetNode = node.NodeConnections[nodeChoice[bifurcation]];
		else
			targetNode = node.NodeConnections[Random.Range(0, node.NodeConnections.Count)];
	}

	/// <summary>
	/// At the escape limit the gotcha panel offers to go on while a Gotcha use is left.
	/// </summary>
	void Escape ()
	{
		targetNode = null;
		settings.escapedPrisoners++;
		settings.waveManager.UpdateScores();
		settings.gangmemberTracker.Remove(this);
		Destroy(gameObject);

		IAPFunctions iapFunctions = settings.waveManager.iapfunctions;
		if (settings.escapedPrisoners >= settings.compareMaxEscapes && iapFunctions.IAPuses[1] > 0 && iapFunctions.IAPusesPerGame[1] > 0)
			iapFunctions.showGotcha(0, true);
		else
			settings.CheckVictory();
	}

	public override void KillNPC (Vector3 hitPoint, bool headshot)
	{
		settings.GiveScore(scoreWorth, headshot);
		settings.RemovePrisoner(this);
	}
}
