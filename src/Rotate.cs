using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 RotationVector3;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Rotation is in degrees per frame, so the speed depends on the frame rate.
		this.transform.Rotate (RotationVector3.x, RotationVector3.y, RotationVector3.z);
	}
}
