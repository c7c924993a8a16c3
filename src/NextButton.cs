/*
 * Advances the counter in PopupPageNow, capped at the total in PopupPageNum, and on reaching the
 * last page hides PageObject and shows CloseButton. For example, 2 of 3 becomes 3 and the buttons
 * swap. Both texts must parse as integers, or int.Parse throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextButton : MonoBehaviour {
	[SerializeField]
	private Text PopupPageNow;
	[SerializeField]
	private Text PopupPageNum;
	[SerializeField]
	private GameObject PageObject;

	[SerializeField]
	private GameObject CloseButton;
	
    public void OnClick()
    {
		int NowNumber = int.Parse(PopupPageNow.text);
		int PageNumber = int.Parse (PopupPageNum.text);
		if (NowNumber < PageNumber)
		{
			 NowNumber =  NowNumber + 1;

		}
		if (NowNumber == PageNumber) {

			PageObject.SetActive(false);
			CloseButton.SetActive(true);
		}
		PopupPageNow.text = NowNumber.ToString ();

    }
}
