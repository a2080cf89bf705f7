using UnityEngine;

public class ItemBox : MonoBehaviour
{
    public bool isTaken = false;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OpenItemBox()
    {
        // The isTaken guard makes a second call a no-op, so the sound and the scale tween play
        // only once per box.
        if (isTaken)
            return;

        GameData.GetInstance.audio.PlaySE("bell_pause", this.transform.position, 1.0f);        // [SE]아이템상자 획득
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(5f, 0.1f, 5f), "islocal", true, "time", 0.3f));
        // The tag is cleared before Destroy, so anything that looks objects up by tag no longer
        // sees the box while its tween plays.
        this.gameObject.tag = "Untagged";
        isTaken = true;
        Destroy(this.gameObject, 0.3f);
    }
}
