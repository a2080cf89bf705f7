/*
 * Singleton that fades a full-screen blind image in or out over a quarter second and runs queued
 * requests one at a time from Update. SwitchFade only adds a request to the queue. Update takes
 * the next request when idle, animates the alpha, and calls the request's callback once the fade
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneMover : MonoBehaviour
{
    private struct Mover
    {
        public bool isFadeIn;
        public System.Action callback;

        public Mover(bool isFadeIn, System.Action callback)
        {
            this.isFadeIn = isFadeIn;
            this.callback = callback;
        }
    }
    private static SceneMover _instance;
    public static SceneMover GetInstance
    {
        get { return _instance ; }
    }

    [SerializeField]
    private Image blind;
    private GameData GD;

    private float time;
    /// <summary>
    /// Fade length in seconds, reset to 0.25 for each request taken from the queue.
    /// </summary>
    private float maxTime = 0.25f;
    private bool isFading;
    private bool isFadeIn;

    public bool isFaiding
    {
        get { return isFading; }
    }
    private Queue<Mover> movers = new Queue<Mover>();
    private Mover mover;

    void Awake()
    {
        _instance = this;
        GD = GameData.GetInstance;
    }
    void Start()
    {
        this.blind.enabled = false;

        blind.color = new UnityEngine.Color(0, 0, 0, 0);
    }

    public void SwitchFade(bool isFadeIn, System.Action callBack = null)
    {
        // Gives every request a callable delegate so Update can invoke it without a null check.
        if (callBack == null)
            callBack = () => { };
        // A fade-in ends fully transparent, so the blind is disabled once it finishes.
        if (isFadeIn)
            callBack += () => this.blind.enabled = false;
        movers.Enqueue(new Mover(isFadeIn, callBack));
    }

    void Update()
    {
        if (!isFading)
        {
            if (movers.Count > 0)
            {
                mover = movers.Dequeue();

                time = 0;
                maxTime = 0.25f;
                isFadeIn = mover.isFadeIn;
                blind.enabled = true;
                // Forces normal time, because the fade advances by Time.deltaTime, which stays
                // zero while the time scale is zero.
                Time.timeScale = 1;
                isFading = true;
            }
        }
        else if (isFading)
        {
            if ((time += Time.deltaTime) >= maxTime)
            {
                blind.color = new UnityEngine.Color(0, 0, 0, (isFadeIn ? 0 : 1));
                mover.callback();
                isFading = false;
            }
            else
            {
                // Example: at 0.1 of 0.25 seconds, alpha is 0.4 when fading out or 0.6 when fading
                // in.
                float persent = time / maxTime;

                blind.color = new UnityEngine.Color(0, 0, 0, (isFadeIn ? 1 - persent : persent));
            }
        }
    }
}
