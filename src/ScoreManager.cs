using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public Text pointText;
	public Text coinText;

	private float score;		// the running total, fractions included

	// Update is called once per frame
	void Update()
	{
		// Each frame of a run adds the card's score speed, twice that while overclocked.
		if (Database.GameStartFlag && !PauseScript.paused)
		{
			score += Database.OverClockFlag ? Database.ScoreCount * GameConstants.DEFAULT_OVERCLOCK : Database.ScoreCount;
			// The score is truncated, so with a ScoreCount of 0.25 the shown score rises by one
			// every fourth frame.
			Database.PlayerScore = (int)score;
		}
		// Both texts keep refreshing while paused or before a run starts.
		pointText.text = "Score : "+Database.PlayerScore;			// score를 text에 넣어줌
		coinText.text = "Coins : "+Database.PlayerCoin;				// 현재 플레이어가 가진 코인 개수 표시
	}
}
