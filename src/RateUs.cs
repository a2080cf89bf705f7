using System;
using System.Globalization;
using UnityEngine;
using Quadavik.SaveSystem;

/// <summary>
/// Singleton for the rate-us popup. The instance is set in Awake. The popup is not shown before
/// the saved ETC_RateUsTime, stored as DateTime text like its default.
/// </summary>
public class RateUs : MonoBehaviour
{
    static RateUs instance;

    [SerializeField] GameObject popup;

    public static RateUs GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        popup.SetActive(false);
    }

    public void ShowRateUs()
    {
        DateTime showTime;
        string saved = SaveDataManager.GetInstance.GetUserData<string>(UserData.DATATYPE.ETC, UserData.ETC.RateUsTime);
        // An unreadable date counts as due.
        if (DateTime.TryParse(saved, CultureInfo.InvariantCulture, DateTimeStyles.None, out showTime) && DateTime.Now < showTime)
            return;

        popup.SetActive(true);
    }

    /// <summary>
    /// There is no store to open, so rating only stops the prompt for good.
    /// </summary>
    public void OnButtonRate()
    {
        Answer(DateTime.Today.AddYears(100));
    }

    public void OnButtonLater()
    {
        Answer(DateTime.Today.AddDays(3));
    }

    void Answer(DateTime nextTime)
    {
        SaveDataManager.GetInstance.SetUserData(nextTime, UserData.DATATYPE.ETC, UserData.ETC.RateUsTime);
        SaveDataManager.GetInstance.Save();
        popup.SetActive(false);
    }
}
