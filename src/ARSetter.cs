using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;

/// <summary>
/// Singleton that scans the table and places the game on it. While ScanUIManager scans, the tracked
/// plane's size and the screen-centre hit are fed to it; a tap while focused makes the anchor.
/// scanMax is the plane size at which the scan is complete. The instance is set in Awake.
/// </summary>
public class ARSetter : MonoBehaviour
{
    static ARSetter instance;

    public static float scanMax = 1f;

    GameData GD;
    List<DetectedPlane> planes = new List<DetectedPlane>();
    // The screen brought back after a Recenter; Searching until the first placement.
    ARSTATE revertState = ARSTATE.Searching;

    public static ARSetter GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        GD = GameData.GetInstance;
    }

    void Update()
    {
        ScanUIManager scan = ScanUIManager.GetInstance;
        if (scan.state == ScanUIManager.STATE.STOP)
            return;

        Session.GetTrackables(planes);
        if (planes.Count == 0)
            return;
        if (scan.state == ScanUIManager.STATE.SCANNING)
            scan.OnFocusScanPlane(planes[0].ExtentX * planes[0].ExtentZ);

        TrackableHit hit;
        bool isFocus = Frame.Raycast(Screen.width / 2f, Screen.height / 2f, TrackableHitFlags.PlaneWithinPolygon, out hit);
        scan.OnChangeFocusState(isFocus, hit.Pose.position);

        if (scan.state == ScanUIManager.STATE.TARGET_FOCUS && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            Place(hit);
    }

    void Place(TrackableHit hit)
    {
        Anchor before = GD.anchor;
        GD.anchor = hit.Trackable.CreateAnchor(hit.Pose);
        GD.trackable = hit.Trackable;
        GD.arCam = Camera.main.gameObject;
        ScanUIManager.GetInstance.OnEndScan();
        MenuManager.GetInstance.transform.position = GD.anchor.transform.position;

        if (before == null)
        {
            MenuManager.GetInstance.StartMenu();
            return;
        }

        // A rescan moves what stood on the old anchor (the game) onto the new one.
        foreach (Transform child in before.transform)
            child.SetParent(GD.anchor.transform, false);
        Destroy(before.gameObject);
        GD.ArState = revertState;
        if (revertState == ARSTATE.GAME)
            GameUIManager.GetInstance.OnRevertMenu();
        else
            MainUIManager.GetInstance.OnRevertMenu();
    }

    /// <summary>
    /// Scans again; the next placement brings back the menu or the game that was showing.
    /// </summary>
    public void Recenter()
    {
        revertState = GD.ArState;
        GD.ArState = ARSTATE.Searching;
        ScanUIManager.GetInstance.OnStartScan();
    }
}
