using UnityEngine;

public class Duck : MonoBehaviour
{
    GameData GD;
    GameController GC;

    void Awake()
    {
        GD = GameData.GetInstance;

        GC = GameObject.FindObjectOfType<GameController>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision c)
    {
        // Any tag beginning with Ground triggers the landing.
        if (c.gameObject.tag.StartsWith("Ground"))
        {
            GD.audio.PlaySE("snd_Bell", transform.position, 1f);

            // Spark plays at the first contact point, bell at the duck's own position.
            GD.audio.PlaySE("snd_Spark3", c.contacts[0].point, 1f);

            GD.factory.PlayGameEffect((int)EffectIndex.SPARK, transform.position, null);

            Destroy(gameObject);
        }
    }
}
