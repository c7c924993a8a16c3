using System;
using UnityEngine;


/// <summary>
/// Runs the action given to SetEvent; a click does nothing until one is set.
/// </summary>
public class Banner : MonoBehaviour
{
	private Action continueRes = null;

	public void SetEvent( Action pos )
	{
		continueRes = pos;
	}

	public void OnClick()
	{
		if( continueRes != null ) continueRes();
	}
}
