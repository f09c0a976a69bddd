/*
 * Runs a two-step purchase dialog. HandlePayment or HandleTokens records the price, the currency
 * and a completion callback, checks the balance on Account.instance, and fades in either the
 * confirm panel or the not-enough panel. ProcessPayment, run on confirmation, deducts from the
 * recorded currency, invokes the callback, refreshes the top bar, saves the account and fades the
 * dialog out. The close methods only fade out and clear the token flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPurchase : MonoBehaviour {
	
	public static ConfirmPurchase instance;

	/// <summary>
	/// Stored by HandlePayment or HandleTokens and invoked only in ProcessPayment.
	/// </summary>
	System.Action onPurchaseComplete;
	bool withSoft = true;
	bool withTokens;

	int Amount;
	/// <summary>
	/// 0 Yakuza, 1 Compton, 2 Redneck, 3 Cartel; also used as an index into Tokens.
	/// </summary>
	int TokenID;

	public GameObject ConfirmPurchaseScreen;

	public GameObject EnoughCurrencyScreen;
	public Text AmountLabel;
	public GameObject SoftIcon;
	public GameObject HardIcon;
	public GameObject NotEnoughSoft;
	public GameObject NotEnoughHard;
	public GameObject NotEnoughCurrencyScreen;
	public System.Collections.Generic.List<GameObject> Tokens = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Sets instance, so it has to run before any code calls ConfirmPurchase.instance.
	/// </summary>
	public void Init () 
	{
		instance = this;
		ConfirmPurchaseScreen.SetActive(false);
	}

	public void HandlePayment (int amount, bool soft, System.Action onComplete)
	{
		withTokens = false;
		Amount = amount;
		withSoft = soft;
		onPurchaseComplete = onComplete;

		if (soft) 
		{
			// A balance equal to the price is enough. 50 soft against a price of 50 leaves 0, so
			// the confirm panel shows; a price of 60 gives -10 and the not-enough panel.
			if (Account.instance.SoftCurrency - amount < 0)
			{
				NotEnoughCurrency ();
			} 
			else 
			{
				EnoughCurrency ();
			}
		} 
		else 
		{
			if(Account.instance.HardCurrency - amount < 0)
			{
				NotEnoughCurrency();
			}
			else
			{
				EnoughCurrency();
			}
		}

		FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>());

	}

	public void HandleTokens(int token, int amount, System.Action onComplete)
	{
		withTokens = true;
		Amount = amount;
		onPurchaseComplete = onComplete;

		
		// A token id outside 0 to 3 reaches neither panel method, so the panels stay as they were
		// last set.
		if(token == 0) // YAKUZA
		{
			if (Account.instance.YakuzaTokens - amount < 0)
			{
				NotEnoughCurrency ();
			} 
			else 
			{
				EnoughTokens(token);
			}
		}
		else if (token == 1) // COMPTON
		{
			if (Account.instance.ComptonTokens - amount < 0)
			{
				NotEnoughCurrency ();
			} 
			else 
			{
				EnoughTokens(token);
			}
		}
		else if (token == 2) // REDNECK
		{
			if (Account.instance.RedneckTokens - amount < 0)
			{
				NotEnoughCurrency ();
			} 
			else 
			{
				EnoughTokens(token);
			}
		}
		else if (token == 3) // CARTEL
		{
			if (Account.instance.CartelTokens - amount < 0)
			{
				NotEnoughCurrency ();
			} 
			else 
			{
				EnoughTokens(token);
			}
		}

		// Kept so that ProcessPayment deducts from the same token type that was checked.
		TokenID = token;
		
		FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
		
	}
	
	void EnoughTokens (int token)
	{
		AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);
		SoftIcon.SetActive(false);
		HardIcon.SetActive(false);
		
		foreach (GameObject Token in Tokens)
		{
			Token.SetActive(false);
		}
		
		// Tokens needs an icon for each token id, in id order.
		Tokens[token].SetActive(true);
		
		NotEnoughCurrencyScreen.SetActive(false);
		EnoughCurrencyScreen.SetActive(true);
	}

	void EnoughCurrency ()
	{
		AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);
		SoftIcon.SetActive(withSoft);
		HardIcon.SetActive(!withSoft);

		foreach(GameObject Token in Tokens)
		{
			Token.SetActive(false);
		}

		NotEnoughCurrencyScreen.SetActive(false);
		EnoughCurrencyScreen.SetActive(true);
	}

	public void CloseEnoughCurrency ()
	{
		FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
		withTokens = false;
	}

	void NotEnoughCurrency()
	{
		NotEnoughCurrencyScreen.SetActive(true);
		EnoughCurrencyScreen.SetActive(false);
		withTokens = false;
	}

	public void CloseNotEnoughCurrency()
	{
		FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
		withTokens = false;
	}

	/// <summary>
	/// Uses the Amount, withTokens, withSoft and TokenID from the last Handle call and does not
	/// check the balance again.
	/// </summary>
	public void ProcessPayment ()
	{

		// Take money

		if(withTokens)
		{
			if(TokenID == 0) // YAKUZA
			{
				Account.instance.YakuzaTokens -= Amount;
			}
			if(TokenID == 1) // COMPTON
			{
				Account.instance.ComptonTokens -= Amount;
			}
			if(TokenID == 2) // REDNECK	
			{
				Account.instance.RedneckTokens -= Amount;
			}
			if(TokenID == 3) // CARTEL
			{
				Account.instance.CartelTokens -= Amount;
			}

			withTokens = false;
		}
		else
		{
			if(withSoft)
			{
				Account.instance.SoftCurrency -= Amount;
			}
			else
			{
				Account.instance.HardCurrency -= Amount;
			}
		}




		// Return result

		onPurchaseComplete.Invoke();

		// Runs after the callback, so the top bar and the save include anything the callback
		// changed.
		MenuManager.instance.UpdateTopbar();
		Account.instance.Save();
		FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
		withTokens = false;
	}
}
