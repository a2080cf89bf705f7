/*
 * Each time the object is enabled, plays the configured animation state and, if any sounds are
 * listed, one randomly chosen talk sound.
 */
using UnityEngine;

public class StevenUI : MonoBehaviour
{
    [SerializeField] private TutorialSystem.ANI defaultAni;
    [SerializeField] private string[] talkSE;

    private Animator ani;

    void Awake()
    {
        this.ani = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        ani.Play(defaultAni.ToString());
        if (talkSE.Length > 0)
        {
            GameData.GetInstance.audio.PlaySE(talkSE[Random.Range(0, talkSE.Length)]);
        }
    }
}
