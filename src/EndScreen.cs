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
	public GameObject VideoButton;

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
		VideoButton.SetActive(true);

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
		if (stats == null || !VideoButton.activeSelf)
			return;

		// Paid once for an end screen: its button is hidden until the next one.
		VideoButton.SetActive(false);
		Account.instance.SoftCurrency += stats.VideoReward;
		Account.instance.Save();
		MenuManager.instance.UpdateTopbar();
	}

	public void CloseEndScreen ()
	{
		EndScreenHolder.SetActive(false);
	}
}
