/*
 * Counts app launches in PlayerPrefs and shows a rate popup on the 3rd, 8th and 15th launch until
 * the player taps rate, which opens the platform's store page.
 */
using UnityEngine;

public class PopUpRate : MonoBehaviour
{	
	public GameObject RatePopUp;

	static bool _isLoginApp;

	int _countLogInApp;
	bool _isClickedRate ;
	int CountLogInApp
	{
		get
		{
			// Reads PlayerPrefs directly, so a missing key gives 0 and the first launch counts as
			// 1.
			return PlayerPrefs.GetInt ("CountLogInApp");
		}
		set
		{
			_countLogInApp = value;
			PlayerPrefs.SetInt ("CountLogInApp",_countLogInApp);
		}
	}

	bool IsClickedRate
	{
		get
		{
			return (PlayerPrefs.GetInt("IsClickRate") == 1);
		}
		set
		{
			if(_isClickedRate != value)
			{
				_isClickedRate = value;
				PlayerPrefs.SetInt("IsClickRate",(value)?1:0);
			}
		}
	}

	void Awake ()
	{
		// The static flag is set once per app run, so reloading scenes that contain this component
		// does not count extra launches.
		if(_isLoginApp == false)
		{
			_isLoginApp = true;

			CountLogInApp ++;
			if(IsClickedRate == false)
			{
				if(CountLogInApp == 3 || CountLogInApp == 8 || CountLogInApp == 15)
				{
					ShowPopUpRate ();
				}
			}
		}					
	}

	void ShowPopUpRate()
	{
		RatePopUp.SetActive (true);
	}

	public void OnClickedRate ()
	{
		RatePopUp.SetActive(false);
		IsClickedRate = true;
		if (Application.platform == RuntimePlatform.Android){
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("https://itunes.apple.com/us/app/idYOUR_APP_STORE_ID");
		}
	}
}
