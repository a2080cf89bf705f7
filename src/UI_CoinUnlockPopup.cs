/*
 * Takes a final score through SetCoinUnlockPopup, stores it and starts the ShowPopup coroutine,
 * which yields one frame and ends.
 */
using UnityEngine;

public class UI_CoinUnlockPopup : MonoBehaviour
{
    [SerializeField]
    ParticleSystem fireworksParticle;
    [SerializeField]
    UnityEngine.UI.Image UI_ScoreIndicator;
    [SerializeField]
    GameObject[] coins;

    GameData GD;
    float finalScore;
    bool isWaitingForInput = false;

    bool[] coinUnlockFlag = new bool[3];

    void Awake ()
    {
        GD = GameData.GetInstance;
    }

    public void SetCoinUnlockPopup(float _score)
    {
        finalScore = _score;

        StartCoroutine(ShowPopup());
    }

	System.Collections.IEnumerator ShowPopup ()
    {
		yield return null;
	}

}
