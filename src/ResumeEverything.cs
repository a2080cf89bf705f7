/*
 * Restarts a halted scene when Resume is called. Start caches every Rigidbody, every ParticlePause
 * and the AudioManager. Resume restarts the particles, releases the rigidbodies and blasts
 * toExplode, then shows two texts and an image after their own delays. The blast stops spline
 * movers, pushes nearby bodies and sends destruction messages, then shakes this object.
 */
using UnityEngine;
using UnityEngine.UI;
using SWS;

public class ResumeEverything : MonoBehaviour {

	ParticlePause[] pausedPS;
	Rigidbody[] allrigids;
	AudioManager AM;

	public Text text1;
	public Text text2;
	public Image image1;

	public float text1ShowTime;
	public float text2ShowTime;
	public float image1ShowTime;
	public GameObject toExplode;

	public ObjectFactory objectFactory;
	// Use this for initialization
	void Start () {
		allrigids = FindObjectsOfType<Rigidbody> ();
		pausedPS = FindObjectsOfType<ParticlePause> ();
		AM = FindObjectOfType<AudioManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Resume(){
		foreach(ParticlePause ps in pausedPS){
			ps.ResumeParticles ();
		}
		for(int i = 0; i < allrigids.Length; i++){
			// Rigidbodies tagged Finish keep their kinematic state.
			if (allrigids [i].CompareTag ("Finish")) {
				continue;
			}
			allrigids [i].isKinematic = false;

		}
		Explode (toExplode, toExplode.transform);
		// Each delay counts from this call, and the methods are named by string, so renaming them
		// breaks these calls without a compile error.
		Invoke ("ShowText1", text1ShowTime);
		Invoke ("ShowText2", text2ShowTime);
		Invoke ("ShowImage1", image1ShowTime);
	}
	void ShowText1(){
		text1.enabled = true;

	}
	void ShowText2(){
		text2.enabled = true;

	}
	void ShowImage1(){
		image1.enabled = true;

	}
	private void Explode(GameObject _cb, Transform parent)
    {
        _cb.SendMessage("Exploded",SendMessageOptions.DontRequireReceiver);

        float radius = 500f;
        GameData.GetInstance.factory.PlayGameEffect((int)gameEffectType.Explosion_001, parent);
        Vector3 crater = parent.position;
        Collider[] colliders = Physics.OverlapSphere(crater, radius);                                                   //Collider[]에 폭파범위에 들은 콜라이더들의 정보를 넣어 준다.

       

        foreach (Collider hit in colliders)
        {
            splineMove sm = hit.gameObject.GetComponent<splineMove>();
			// Colliders on the GroundFixed or Water layer get no stop, force or destruction
			// message.
			if(hit.gameObject.layer ==LayerMask.NameToLayer ("GroundFixed") || hit.gameObject.layer==LayerMask.NameToLayer("Water"))
				continue;
            if (sm != null)
            {
                sm.Stop();
            }
            float distance = Vector3.Distance(crater, hit.gameObject.transform.position);
            // The force falls from 400000 at the crater to 150000 at 500 units, with 275000 at 250
            // units. AddExplosionForce then adds its own falloff over the same radius and a 3.0
            // upward modifier.
            float bombForce = 250000f * (radius - distance) / radius + 150000f;//범위에 들어온 물체에 곱해질 힘.
            
             Rigidbody explosion_Rigidbody = hit.GetComponent<Rigidbody>();
			if(explosion_Rigidbody !=null){
				if(hit.gameObject.layer ==LayerMask.NameToLayer ("GroundFixed") || hit.gameObject.layer==LayerMask.NameToLayer("Water"))
					continue;
            explosion_Rigidbody.AddExplosionForce(bombForce, crater, radius, 3.0f);
			}
            hit.SendMessage("EnableDynamicDestruction",SendMessageOptions.DontRequireReceiver);
           
        }
		Destroy (GetComponent<Animator> ());
		ShakeCamera ("y", 5, 3);
		AM.PlaySE ("Explosion_000", crater,1);
    }
	public void ShakeCamera(string _direction, float _amount, float _time){
        print("ShakeCamera : " + this.gameObject);
        // The axis name is the hash key, so the call from Explode shakes this object up to 5 units
        // on y for 3 seconds.
        iTween.ShakePosition(this.gameObject, iTween.Hash(_direction, _amount, "time", _time));
    }
}
