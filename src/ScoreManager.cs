using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public Text pointText;
	public Text coinText;

	// Update is called once per frame
	void Update()
	{
		pointText.text = "Score : "+Database.PlayerScore;			// score를 text에 넣어줌
		coinText.text = "Coins : "+Database.PlayerCoin;				// 현재 플레이어가 가진 코인 개수 표시
	}
}
