using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat's speech bubble. LocalizationManager fills the lines in the player's language; the
/// customer shows one of them at random.
/// </summary>
public class RandomizeDialogue : MonoBehaviour {
	public Text dialogueText;

	public List<string> randomSeatString;
	public List<string> randomStrings;
	public List<string> randomLeaveSeatString;

	public void showRandomString(List<string> strings) {
		dialogueText.text = strings[Random.Range(0, strings.Count)];
		gameObject.SetActive(true);
	}
}
