using System.Collections.Generic;

/// <summary>
/// One level of the campaign: its objective sets, unlock state and rewards.
/// </summary>
[System.Serializable]
public class CampaignLevel
{
	public List<ObjectiveSet> ObjectiveSets = new List<ObjectiveSet>();
	public bool Unlocked;
	public int BaseReward;
	public int BaseXP;
	public int ParReward;
	public int VideoReward;
}
