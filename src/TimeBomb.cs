/*
 * Runs a countdown from 30 seconds that is shown on a label and beeps faster as it nears zero.
 * Start launches a per-frame coroutine that only counts down while StartBombTimer has set the
 * flag. AddBombTimer extends the time, and Boom ends the run at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimeBomb : MonoBehaviour
{
    [SerializeField]
    private Text UIText_BombTime;

    private float MAX_BOMB_TIMER;
    private float TROPHY_BOMB_TIMER;

    /// <summary>
    /// AddBombTimer adds this with no cap, so the time can rise above the 30-second start.
    /// </summary>
    private float BONUS_BOMB_TIMER = 5f;         // 보너스 타이머 항목 획득시 증가 시간(초)

    private bool isBombTime;
    private float bombTime;

    private GameData GD;

    void Awake()
    {
        GD = GameData.GetInstance;
    }

    // Use this for initialization
    void Start ()
    {
        MAX_BOMB_TIMER = 30f;       // 기본시간 30초
        TROPHY_BOMB_TIMER = MAX_BOMB_TIMER - 10f;

        bombTime = MAX_BOMB_TIMER;

        UIText_BombTime.text = "[ " + string.Format("{0:00.00}", MAX_BOMB_TIMER) + " ]";

        // The coroutine is started by name so that Boom can stop it by the same name.
        StartCoroutine("BombUpdate");
    }

    public void StartBombTimer()
    {
        bombTime = MAX_BOMB_TIMER;
        isBombTime = true;
    }

    public void StopBombTimer(bool isEnd)        // true면 컨테이너를 파괴한 경우
    {
        isBombTime = false;
    }

    public void AddBombTimer()
    {
        bombTime += BONUS_BOMB_TIMER;
    }

    private void Boom()
    {
        // Outside the tutorial, the label hides and the countdown stops for good. In the tutorial
        // it sparks, and the coroutine keeps running so StartBombTimer can restart it.
        if (GD.isTutorial == false)
        {
            UIText_BombTime.gameObject.SetActive(false);
            StopCoroutine("BombUpdate");
        }
        else
        {
            GD.audio.PlaySE("snd_Spark3", this.transform.position);
            GD.factory.PlayGameEffect((int)EffectIndex.SPARK, this.transform.position, null);
        }

        UIText_BombTime.text = "00:00";
        StopBombTimer(true);
    }

    private IEnumerator BombUpdate()
    {
        int time = 0;
        Vector3 myPos = transform.position + new Vector3(0, 40, 0);


        while (true)
        {
            if (isBombTime == true)
            {
                time = (int)bombTime;

                bombTime -= Time.deltaTime;
                
                // time holds the whole seconds from before this frame's decrement, so beeps fire
                // once per second boundary. Example: going from 8.01 to 7.99 gives time 8, which
                // plays two beeps 0.2 s apart. Below 6 it plays three, and above 10 it plays one.
                if (time != (int)bombTime)
                {
                    if (time <= 10 && time >= 6)
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                        Invoke("PlayBeep", 0.2f);
                    }
                    else if (time < 6)
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                        Invoke("PlayBeep", 0.1f);
                        Invoke("PlayBeep", 0.2f);
                    }
                    else
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                    }
                }

                if (bombTime <= 0f)
                {
                    Boom();
                }
                else
                {
                    UIText_BombTime.text = "[ " + string.Format("{0:00.00}", bombTime) + " ]";
                }
            }
            yield return null;
        }
    }

    private void PlayBeep()
    {
        GD.audio.PlaySE("snd_Beep", this.transform.position + new Vector3(0, 40, 0));
    }
}
