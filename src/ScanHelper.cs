using UnityEngine;

/// <summary>
/// Singleton for the placement helper shown at the tracked point once the scan is complete. The
/// instance is set in Awake.
/// </summary>
public class ScanHelper : MonoBehaviour
{
    static ScanHelper instance;

    [SerializeField] GameObject helper;
    bool isOn;

    public static ScanHelper GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        helper.SetActive(false);
    }

    public void OnSwitchHelper(bool isOn)
    {
        this.isOn = isOn;
        if (!isOn)
            helper.SetActive(false);
    }

    public void OnChangeFocusState(bool isFocus, Vector3 trackedPos)
    {
        if (!isOn)
            return;
        helper.SetActive(isFocus);
        helper.transform.position = trackedPos;
    }
}
