/*
 * Pressing E or calling CallExplode sets off an explosion at this object. It plays the explosion
 * effect, then handles each collider within 500 units, skipping the GroundFixed and Water layers:
 * it stops the collider's spline movement, pushes its rigidbody outward and sends it
 * EnableDynamicDestruction. It ends by playing the explosion sound.
 */
using UnityEngine;


public class TeaserExplosionPoint : MonoBehaviour {

    public ObjectFactory objectFactory;
    public AudioManager AM;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.E))
        {
            CallExplode();
        }
	}

    public void CallExplode()
    {
        Explode(gameObject, this.transform);
    }

    protected void Explode(GameObject _cb, Transform parent)
    {
        _cb.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);
        float force_distance = 500.0f;

        GameData.GetInstance.factory.PlayGameEffect(Effect.EXPLOSION, parent);

        Vector3 parent_pos = parent.position;

        Collider[] colls = Physics.OverlapSphere(parent_pos, force_distance);  
        foreach (Collider coll in colls)
        {
            // 트레일러 폭발 테스트 코드
            SWS.splineMove _sp = coll.gameObject.GetComponent<SWS.splineMove>();
            // Ground and water are skipped before their spline mover or rigidbody is touched.
            if (coll.gameObject.layer == LayerMask.NameToLayer("GroundFixed") || coll.gameObject.layer == LayerMask.NameToLayer("Water"))
                continue;
            if (_sp != null) _sp.Stop();

            float m_force = 0.0f;
            float distance = Vector3.Distance(parent_pos, coll.gameObject.transform.position);
            // The force falls linearly with distance: 400000 at the centre, 275000 at 250 units
            // and 150000 at the 500-unit edge.
            m_force = (250000 * (force_distance - distance) / (force_distance) + 150000);            

            Rigidbody _rigid = coll.GetComponent<Rigidbody>();
            if(_rigid != null)
            {
                // Kinematic bodies ignore forces, so this must come before AddExplosionForce.
                _rigid.isKinematic = false;
                _rigid.AddExplosionForce(m_force, parent_pos, force_distance, 3.0f);
            }
            coll.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }

        AM.PlaySE("Explosion_000", parent_pos, 1f);
    }
}
