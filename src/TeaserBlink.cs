/*
 * Blinks the text mesh yellow every half second by toggling its alpha between 0 and 1; alpha
 * starts at 0, so the first flip shows the text.
 */
using UnityEngine;

public class TeaserBlink : MonoBehaviour {

    public TextMesh textMesh;

    float timer;
    float alpha;

    void Start()
    {

    }

    void Update()
    {
        timer += Time.deltaTime;

        if(timer >= 0.5f)
        {
            if (alpha == 1.0f)
            {
                alpha = 0f;
            }
            else if(alpha == 0)
            {
                alpha = 1.0f;
            }

            textMesh.color = new Color(1f, 1f, 0f, alpha);

            timer = 0;
        }
    }
}
