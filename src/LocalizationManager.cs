using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
	public Text startMoveSplashText;
	public Text newHighScoreText;
	public Text noMoveSplashText;
	public Text shopCloseSplashText;

	public RandomizeDialogue custDialogue_0;
	public RandomizeDialogue custDialogue_1;
	public RandomizeDialogue custDialogue_2;
	public RandomizeDialogue custDialogue_3;

	public Text uiTopMoveText;
	public Text uiTopCoinsTotalText;

	// Singleton

	private static LocalizationManager _instance;

	void Awake ()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad (this);
		}
	}

	public static LocalizationManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<LocalizationManager>();
				if(_instance != null)
				{
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public void randomizeDialogueLocalize(RandomizeDialogue toLocalDiag)
	{
		// Randomize dialogue strings
		toLocalDiag.randomSeatString = new List<string> ();
		toLocalDiag.randomSeatString.Add(Language.Get("SEATIN_0"));

		toLocalDiag.randomStrings = new List<string> ();
		toLocalDiag.randomStrings.Add(Language.Get("SERVE_0"));
		toLocalDiag.randomStrings.Add(Language.Get("SERVE_1"));
		toLocalDiag.randomStrings.Add(Language.Get("SERVE_2"));
		toLocalDiag.randomStrings.Add(Language.Get("SERVE_3"));

		// Randomize dialogue strings
		toLocalDiag.randomLeaveSeatString = new List<string> ();
		toLocalDiag.randomLeaveSeatString.Add(Language.Get("LEAVESEAT_0"));
	}

	public void init()
	{
		noMoveSplashText.text = Language.Get("NOMOVESPLASH");
		shopCloseSplashText.text = Language.Get("SHOPCLOSESPLASH");

		uiTopCoinsTotalText.text = Language.Get("EARNINGS");
		uiTopMoveText.text = Language.Get("MOVES_LEFT");

		startMoveSplashText.text = Language.Get("PREVIOUSBEST");
		newHighScoreText.text = Language.Get("NEWHIGHSCORE");

		// Randomize dialogue strings
		randomizeDialogueLocalize(custDialogue_0);
		randomizeDialogueLocalize(custDialogue_1);
		randomizeDialogueLocalize(custDialogue_2);
		randomizeDialogueLocalize(custDialogue_3);
	}
}
