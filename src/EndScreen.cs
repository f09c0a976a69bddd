using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a level or a wave run, with the rewarded-video button.
/// </summary>
public class EndScreen : MonoBehaviour
{
	public GameObject EndScreenHolder;
	public GameObject WonTitle;
	public GameObject LostTitle;
	public Text RewardText;
	public Text XPText;
	public Text TimeText;
	public Text ShotsText;

	LevelManager.CampaignStats stats;

	/// <summary>
	/// stats is null in wave mode when no level was played; the texts are then left as they are.
	/// </summary>
	public void ShowEndScreen (LevelManager.CampaignStats newStats, bool won)
	{
		stats = newStats;
		gameObject.SetActive(true);
		EndScreenHolder.SetActive(true);
		WonTitle.SetActive(won);
		LostTitle.SetActive(!won);

		if (stats == null)
			return;

		RewardText.text = (won ? stats.Reward : 0).ToString();
		XPText.text = (won ? stats.XP : 0).ToString();
		TimeText.text = UIManager.instance.ConvertToTime(stats.CompletionTime);
		ShotsText.text = stats.ShotsFired + " / " + stats.Par;
	}

	public void WatchVideo ()
	{
		VideoAdHandler.instance.ShowAdvertisement(PayVideoReward);
	}

	void PayVideoReward ()
	{
		if (stats == null)
			return;

		Account.instance.SoftCurrency += stats.VideoReward;
		Account.instance.Save();
		MenuManager.instance.UpdateTopbar();
	}

	public void CloseEndScreen ()
	{
		EndScreenHolder.SetActive(false);
	}
}
