/*
 * Steps the counter in PopupPageNow back by one, never below 1. Whenever the result is below the
 * total in PopupPageNum, it shows PageObject and hides CloseButton; for example, 3 of 3 becomes 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevButton : MonoBehaviour {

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

		if (NowNumber > 1)
		{
			NowNumber =  NowNumber - 1;
		}
		if (NowNumber < PageNumber) {
			PageObject.SetActive(true);
			CloseButton.SetActive(false);
		}
		PopupPageNow.text = NowNumber.ToString ();

    }
}
