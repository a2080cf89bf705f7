/*
 * Scene component that starts GameData from Awake, restarts a behaviour across a frame boundary on
 * request, and saves a numbered PNG screenshot when F12 is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GameDataWorker : MonoBehaviour
{
    GameData GD;
    Quadavik.Controller.CustomController control;

    UI_MessagePopup showPopup = null;
    public GameObject objectFactory;

    string[] connectedControllers = null;
    bool beforeConnected = false;

    private void Awake()
    {
        GD = GameData.GetInstance;
        control = Quadavik.Controller.CustomController.GetInstance;

        // InitGameData searches the scene for this component and uses its GameObject, so the
        // worker must already be in the scene when Awake runs.
        GD.InitGameData();
    }
    private void Update()
    {
        ScreenShot();
    }


    public void OnOffScript(Behaviour script)
    {
        StartCoroutine(_OnOffScript(script));
    }

    /// <summary>
    /// Disables the behaviour, waits until the end of the current frame, then enables it, so its
    /// OnDisable and OnEnable both run.
    /// </summary>
    IEnumerator _OnOffScript(Behaviour script)
    {
        script.enabled = false;
        yield return new WaitForEndOfFrame();
        script.enabled = true;
    }

    void ScreenShot()
    {

        if (Input.GetKeyDown(KeyCode.F12))
        {
            // Relative to the process working directory; created on first use.
            string path = "Data/ScreenShot/";

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string[] files = Directory.GetFiles(path, "*.png");
            string[] cutting = null;
            string[] token = { "." };
            int number = 0;
            // The 36 characters of "Data/ScreenShot/QUADAVIK_Screenshot_" are removed from each
            // path, up to the first dot, and the rest is parsed as a number; the highest number
            // found plus one names the new file.
            const int cutLength = 36;
            
            // Example: Data/ScreenShot/QUADAVIK_Screenshot_7.png splits to a stem ending in _7,
            // cutting leaves 7, and the next file is number 8; names that do not parse are
            // ignored, and an empty folder gives 1.
            for (int i = 0; i < files.Length; i++)
            {
                cutting = files[i].Split(token, System.StringSplitOptions.None);
                if(cutting[0].Length > cutLength)
                {
                    StringBuilder str = new StringBuilder();
                    str.Append(cutting[0]);
                    str.Remove(0, cutLength);
                    
                    int temp = 0;
                    if (int.TryParse(str.ToString().Trim(), out temp))
                    {
                        if (number < temp)
                            number = temp;
                    }
                }
            }

            number++;
            string fileName = "QUADAVIK_Screenshot_" + number.ToString() + ".png";
            GD.audio.PlaySE("snd_Switch");
            Debug.Log("Screentshot " + fileName);
            ScreenCapture.CaptureScreenshot(path + fileName);
        }
    }


    public void ShowMessagePopup(string _title, string _content, bool _skippable = true, string _SoundToPlay = "")
    {

    }
}
