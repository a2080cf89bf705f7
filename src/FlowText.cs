/*
 * Animates a scrolling arrow strip in a UI Text so it points toward the player who should take the
 * headset. It steps through five frames of left or right arrows, one every 0.09 seconds. Play
 * picks the direction and restarts the cycle, and Update does all the drawing.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Game;

public class FlowText : MonoBehaviour
{
    public Text texSwitchHeadset;

    PlayerTurn currentPlayer;

    /// <summary>
    /// These frames are shown when currentPlayer is P2. leftFlow and rightFlow must hold the same
    /// number of frames, because the wrap check in Update uses rightFlow's length for both.
    /// </summary>
    string[] leftFlow = new string[]
    {"   <<   <<   <<",
        "  <<   <<   << ",
        " <<   <<   <<  ",
        "<<   <<   <<   ",
        "<   <<   <<   <"};

    string[] rightFlow = new string[]
    {">>   >>   >>   ",
        " >>   >>   >>  ",
        "  >>   >>   >> ",
        "   >>   >>   >>",
        ">   >>   >>   >"};

    int textCount = 0;

    float waitTime = 0;
    const float WAITTIME = 0.09f;

    public void Play(PlayerTurn currentPlayer)
    {
        this.currentPlayer = currentPlayer;
        // Zeroing waitTime makes the very next Update draw frame 0 at once.
        textCount = 0;
        waitTime = 0;
    }
    
    // Update is called once per frame
    void Update()
    {
        if ((waitTime -= Time.deltaTime) <= 0)
        {
            switch (currentPlayer)
            {
                
                case PlayerTurn.P2:
                    texSwitchHeadset.text = leftFlow[textCount];
                    break;

                case PlayerTurn.P1:
                    texSwitchHeadset.text = rightFlow[textCount];
                    break;
            }

            // The post-increment compares the old index: after frame 4 is shown, textCount becomes
            // 5 and is reset to 0, so frames 0 to 4 repeat every 0.45 seconds.
            if (textCount++ >= rightFlow.Length - 1)
            {
                textCount = 0;
            }

            waitTime = WAITTIME;
        }
    }
}
