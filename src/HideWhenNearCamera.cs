/*
 * Fades a fixed red color on a set of renderers out while a collider whose name starts with
 * NearCollider overlaps this one, and back in after it leaves.
 */
using UnityEngine;

public class HideWhenNearCamera : MonoBehaviour
{
    public Renderer[] hideTogether;

    private bool isFading = false;

    private float fadePerSecond = 2.5f;
    private Color color = new Color(249f / 255f, 12f / 255f, 12f / 255f, 1f);

    private void Update()
    {
        if (isFading == false)
        {
            // Alpha changes by 2.5 per second, so a full fade in or out takes about 0.4 seconds.
            if (color.a < 0.999f) color = new Color(color.r, color.g, color.b, color.a + fadePerSecond * Time.deltaTime);
            SetMaterialColors(color);
        }
        else
        {
            if (color.a > 0.0f) color = new Color(color.r, color.g, color.b, color.a - fadePerSecond * Time.deltaTime);
            else color = new Color(color.r, color.g, color.b, 0.0f);
            SetMaterialColors(color);
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.name.StartsWith("NearCollider"))
            isFading = true;
    }

    private void OnTriggerStay(Collider c)
    {
        // Stay sets fading again if it was cleared while the overlap continued.
        if (c.gameObject.name.StartsWith("NearCollider") && isFading == false)
            isFading = true;
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.name == "Hand")
            return;
        if (c.gameObject.name.StartsWith("NearCollider"))
            isFading = false;
    }

    private void SetMaterialColors(Color _color)
    {
        if (hideTogether.Length > 0)
        {
            for (var i = 0; i < hideTogether.Length; i++)
            {
                // Writing through material gives each renderer its own material instance, and it
                // happens every frame.
                hideTogether[i].material.color = _color;
            }
        }
    }
}
