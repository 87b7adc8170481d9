/*
 * On start, unless GameModel.China is set, asks for a review through the Prime31 Android plugin.
 * The message names Google Play or Amazon according to GameModel.IsAmazon.
 */
using UnityEngine;
using Prime31;

public class Review : MonoBehaviour {

	float _timer = 0;
	bool _showedAskForReview = false;

	void Start(){
		if(GameModel.China == true)
		{
			return;
		}

		if(GameModel.IsAmazon == false)
			EtceteraAndroid.askForReview( 2, 1, 1, "Hello!", "If you enjoyed this game please review in Google Play- I will add more guns :)", false);		
		else
			EtceteraAndroid.askForReview( 2, 1, 1, "Hello!", "If you enjoyed this game please review in Amazon- I will add more guns :)", false);		
	}

	void Update()
	{
	}
}
