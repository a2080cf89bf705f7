using Quadavik.Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of a game, on the single-play and multiplayer result menus: the score and its
/// parts, the coins earned (credited here), and for two players the round's point.
/// </summary>
public class ResultMobile : MonoBehaviour
{
    [SerializeField] Text ui_Score;
    [SerializeField] Text ui_Container;
    [SerializeField] Text ui_RiskBonus;
    [SerializeField] Text ui_ClearBonus;
    [SerializeField] Text ui_Coin;
    [SerializeField] GameObject newRecord;
    [SerializeField] Text ui_PointP1;
    [SerializeField] Text ui_PointP2;

    public void ResultProcess(bool isClear)
    {
        GameData GD = GameData.GetInstance;
        GameController GC = GameController.GetInstance;
        GC.isEndAllGames = true;

        if (isClear && !GD.isTutorial)
        {
            GC.Score_ClearBonus = SystemValues.CLEARBONUS[(int)GD.difficult];
            GC.Score += GC.Score_ClearBonus;
        }

        // Each RESULTSCORE step the score reaches raises the coin bonus to the matching
        // COINTTOSCORE value.
        int coin = GC.CoinOfDrop;
        int bonus = 0;
        for (int i = 0; i < SystemValues.COINTTOSCORE.Length; i++)
        {
            if (GC.Score >= SystemValues.RESULTSCORE[i])
                bonus = SystemValues.COINTTOSCORE[i];
        }
        coin += bonus;
        GD.userCoin += coin;

        if (GD.isTogether)
        {
            // A round that ends without a clear is lost by the player whose turn it was, so the
            // other takes the point. On a clear the player with more drops takes it; a tie gives none.
            if (isClear ? SystemValues.localMulti.countP1 > SystemValues.localMulti.countP2 : GC.currentPlayer == PlayerTurn.P2)
                SystemValues.localMulti.pointP1++;
            else if (!isClear || SystemValues.localMulti.countP2 > SystemValues.localMulti.countP1)
                SystemValues.localMulti.pointP2++;
            ui_PointP1.text = SystemValues.localMulti.pointP1.ToString();
            ui_PointP2.text = SystemValues.localMulti.pointP2.ToString();
        }
        else
        {
            ui_Score.text = ((int)GC.Score).ToString();
            ui_Container.text = GC.Score_Container.ToString();
            ui_RiskBonus.text = GC.Score_RiskBonus.ToString();
            ui_ClearBonus.text = ((int)GC.Score_ClearBonus).ToString();
            ui_Coin.text = coin.ToString();
            // The tutorial saves no record.
            newRecord.SetActive(!GD.isTutorial && GC.ReportScore());
        }

        SaveDataManager.GetInstance.Save();
        if (!GD.isTutorial)
            AchievementAR.GetInstance.UpdateAchievement();
    }
}
