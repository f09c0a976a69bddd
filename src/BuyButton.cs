/*
 * Holds inspector references for one shop entry's price labels, purchase buttons, lock and bought
 * states, and token icons; it has no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour {	
	public Text SoftCost;
	public Text HardCost;
	public Text tokenCost;

	public GameObject SoftButton;
	public GameObject HardButton;
	public GameObject tokenButton;
	public GameObject Locked;
	public GameObject NotLocked;
	public GameObject Bought;

	public Button SoftButtonComponent;
	public List<GameObject> TokenIcons = new List<GameObject>();

	public Text LevelRequirementText;
}
