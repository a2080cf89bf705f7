/*
 * Base for the seagull-led tutorial. It caches the game singletons, advances steps on a new touch,
 * shows and hides dialog lines, and pauses or resumes the seagull's spline movement. Subclasses
 * supply OnAwake and Next. OnPointEnter marks each waypoint by raising pointNum and calling Next,
 * or defers this until the object is enabled again.
 */
using UnityEngine;

using SWS;

public abstract class TutorialSystem : MonoBehaviour 
{
    [SerializeField]
    protected Animator SeagullAnimator;

    [SerializeField]
    protected SpeechBubble speechBubble;

    [SerializeField]
    protected splineMove SeagullSplineMove;

    [SerializeField]
    protected GameObject segullModel;

    [SerializeField]
    protected int pointNum = -1;

    [SerializeField]
    protected int eventNum = -1;

    [SerializeField]
    protected int dialogIndex = -1;

    protected GameData GD;
    protected GameController GC;

    protected bool isMoving = true;

    protected bool isAction;
    protected bool isFocus;

    public enum ANI
    {
        Glide,
        Fly,
        Idle_Bounce,
        Idle_Dance,
        Talk,
        Stand
    }

    private bool pausePointEnter;

    private void Awake()
    {
        GD = GameData.GetInstance;
        GC = GameController.GetInstance;

        // Runs after the singletons are cached, so subclass setup can use GD and GC.
        OnAwake();
    }

    protected abstract void OnAwake();

    private void Update()
    {
        // A tap advances only while a dialog is shown, the step is not an action and this tutorial
        // has focus.
        if (isMoving || isAction || !isFocus) return;

        if (GD.isRayLocked == false)
        {
            if (Input.touchCount > 0)
            {
                // Only a touch that begins this frame counts, so holding a finger down does not
                // keep advancing.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Next();
                }
            }
        }
    }

    protected void Fly()
    {
        SeagullSplineMove.Resume();
        eventNum = -1;
    }

    protected void Wait()
    {
        SeagullSplineMove.Pause(999);
    }

    protected void PlayAni(ANI type)
    {
        SeagullAnimator.Play(type.ToString());
    }

    protected void ShowDialog(bool isAction, int _dialogIndex)
    {
        dialogIndex = _dialogIndex - 1;
        ShowDialog(isAction);
    }

    protected void ShowDialog(bool isAction)
    {
        dialogIndex++;
        speechBubble.ShowDialog(GD.regionText.GetText(Quadavik.XmlData.TextType.Tutorial, dialogIndex));
        this.isAction = isAction;

        // Clearing isMoving lets taps advance, unless isAction blocks them.
        isMoving = false;
    }

    protected void HideDialog()
    {
        speechBubble.HideDialog();
        isMoving = true;
    }

    protected abstract void Next();

    protected struct Tuto_Container
    {
        public ColorType color;
        public int floor;
        public int line;

        public Tuto_Container(ColorType color, int floor, int line)
        {
            this.color = color;
            this.floor = floor;
            this.line = line;
        }

    }

    /// <summary>
    /// A waypoint reached while the object was inactive is replayed here, so that step is not lost.
    /// Subclasses that handle OnEnable call this too.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (pausePointEnter)
        {
            OnPointEnter();
        }
    }

    public void OnPointEnter()
    {
        if (this.gameObject.activeSelf)
        {
            Debug.Log("OnPointer");
            pausePointEnter = false;
            //point상승
            pointNum++;
            //event 초기화
            eventNum = -1;
            //다음이벤트
            Wait();
            Next();
        }
        else
        {
            Debug.Log("OnPause");
            pausePointEnter = true;
            // Holds the path at the waypoint until OnEnable replays it.
            SeagullSplineMove.ForcePause();
        }


    }

    public virtual void SwitchFocus(bool isFocus)
    {
        // Outside the tutorial, focus never changes and the model is left as it is.
        if (!GameData.GetInstance.isTutorial) return;

        this.isFocus = isFocus;
        segullModel.SetActive(isFocus);//모델 활성/비활성
        if(isFocus) Next();
    }
}
