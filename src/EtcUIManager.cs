using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton for the overlays shared by every screen: input blocker, loading screen, vignette and
/// the got-coins popup. The instance is set in OnAwake.
/// </summary>
public class EtcUIManager : UIManager
{
    static EtcUIManager instance;

    [SerializeField] GameObject blocker;
    [SerializeField] GameObject loading;
    [SerializeField] GameObject vignette;
    [SerializeField] GameObject gotCoin;
    [SerializeField] Text gotCoinText;

    public static EtcUIManager GetInstance
    {
        get { return instance; }
    }

    public bool IsBlock { get { return blocker.activeSelf; } }

    protected override void OnAwake()
    {
        instance = this;
        gotCoin.SetActive(false);
        vignette.SetActive(false);
        blocker.SetActive(false);
    }

    public void SwitchBlock(bool isBlock)
    {
        blocker.SetActive(isBlock);
    }

    public void SwitchLoading(bool isLoading)
    {
        loading.SetActive(isLoading);
    }

    public void SwitchVignette(bool isOn)
    {
        vignette.SetActive(isOn);
    }

    /// <summary>
    /// The one place where a purchase or a watched ad adds coins. "UserCoinAni" goes out before the
    /// total changes, because UserCoinDisplay counts up from the total before the gain.
    /// </summary>
    public void ShowGotCoin(int coin, DlCallbackBool callback)
    {
        gotCoinText.text = "+" + coin;
        gotCoin.SetActive(true);
        MessageManager.GetInstance.SendToListeners(new StandardMessage(gameObject, "UserCoinAni", coin.ToString()));
        GameData.GetInstance.userCoin += coin;
        StartCoroutine(HideGotCoin());
        if (callback != null)
            callback(true);
    }

    IEnumerator HideGotCoin()
    {
        yield return new WaitForSeconds(2f);
        gotCoin.SetActive(false);
    }
}
