/*
 * One row of the objective list: it shows a label, a subtext and an empty or filled check, and is
 * tinted white when it is the current objective and grey otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveEntry : MonoBehaviour {

    public Text Label;
    public Text SubText;
    public GameObject CheckEmpty;
    public GameObject CheckFull;

    public Text curObjectiveText;
    public void SetEntry(string text,string subtext = "")
    {
        Label.text = text;
        SubText.text = subtext;
        // Hides the filled check so a reused row starts unchecked.
        CheckFull.SetActive(false);
    }

    public void SetEntry(int curIndex, int maxIndex, string text, string subtext = "")
    {
        Label.text = text;
        SubText.text = subtext;
        CheckFull.SetActive(false);
        // Shows a one-based counter: curIndex 0 with maxIndex 3 gives "1/3".
        curObjectiveText.text = (curIndex+1) + "/" + maxIndex;
    }

    public void UpdateSubText(string text)
    {
        SubText.text = text;
    }

	public void SetCompleted()
	{
		CheckFull.SetActive (true);
	}

    public void SetCurrent()
    {
        Label.color = Color.white;
        SubText.color = Color.white;
    }

    public void UnsetCurrent()
    {
        Label.color = Color.grey;
        SubText.color = Color.grey;
    }

}
