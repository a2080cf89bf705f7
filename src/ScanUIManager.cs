/*
 * Shows scan progress and focus state for plane detection and tracks a four-value state.
 * OnStartScan opens the panel in SCANNING, and OnFocusScanPlane fills the progress until reaching
 * the maximum moves it to TARGET_LOST. OnChangeFocusState then switches between the lost and
 * focused views, and OnEndScan closes everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScanUIManager : MonoBehaviour
{
    private static ScanUIManager instance;
    public static ScanUIManager GetInstance { get { return instance; } }

    public GameObject panel;

    public Image scannigImage;
    public Text persentText;

    public GameObject scanState1;
    public GameObject scanState2;
    public GameObject scanState3;

    public STATE state
    {
        get; private set;
    }
    public enum STATE
    {
        STOP,
        SCANNING,
        TARGET_LOST,
        TARGET_FOCUS
    }
    void Awake()
    {
        instance = this;
        // The panel stays hidden until a scan begins.
        panel.SetActive(false);
        state = STATE.STOP;
    }

    public void OnFocusScanPlane(float scanSize)
    {
        // Example: with scanMax 2, an input of 1.5 gives 0.75 fill and "75 %"; an input of 3
        // clamps to a full bar and ends the scanning phase.
        scanSize = Mathf.Clamp(scanSize, 0, ARSetter.scanMax);
        float persent = scanSize / ARSetter.scanMax;
        scannigImage.fillAmount = persent;
        persentText.text = string.Format("{0} %", (int)(persent * 100));
        if (scanSize >= ARSetter.scanMax)
        {
            state = STATE.TARGET_LOST;
            ScanHelper.GetInstance.OnSwitchHelper(true);
        }
    }
    public void OnChangeFocusState(bool isFocus, Vector3 trackedPos)
    {
        ScanHelper.GetInstance.OnChangeFocusState(isFocus, trackedPos);

        // Focus changes still reach ScanHelper but leave the panel views alone until scanning has
        // filled.
        if (state == STATE.SCANNING || state == STATE.STOP)
            return;

        state = isFocus ? STATE.TARGET_FOCUS : STATE.TARGET_LOST;
        scanState1.SetActive(false);
        scanState2.SetActive(!isFocus);
        scanState3.SetActive(isFocus);
    }

    public void OnStartScan()
    {
        state = STATE.SCANNING;
        scannigImage.fillAmount = 0;
        persentText.text = "0 %";
        scanState1.SetActive(true);
        scanState2.SetActive(false);
        scanState3.SetActive(false);
        panel.SetActive(true);
    }
    public void OnEndScan()
    {
        panel.SetActive(false);
        state = STATE.STOP;
        ScanHelper.GetInstance.OnSwitchHelper(false);
    }
}
