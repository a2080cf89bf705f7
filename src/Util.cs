using UnityEngine;

public class Util : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Linear scaling from 0..initialRange to 0..finalRange, e.g. MapToRange(5, 10, 100) is 50. An
    /// initialRange of 0 gives infinity or NaN.
    /// </summary>
    public static float MapToRange(float num, float initialRange, float finalRange)
    {
        float scaled;

        scaled = num;
        scaled /= initialRange;
        scaled = scaled * finalRange;

        return scaled;
    }


}
