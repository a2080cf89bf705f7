/*
 * The same explosion as TeaserExplosionPoint, but with no key trigger, so CallExplode must be
 * invoked from elsewhere. It sends Exploded to this object and plays the effect. For each collider
 * within 500 units, except the GroundFixed and Water layers, it stops the spline mover, makes the
 * rigidbody non-kinematic and pushes it away. It then plays the explosion sound.
 */
using UnityEngine;


public class TeaserIntroContainer : MonoBehaviour {
    public ObjectFactory objectFactory;

    public AudioManager AM;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
    }

    public void CallExplode()
    {
        Explode(gameObject, this.transform);
    }

    protected void Explode(GameObject _cb, Transform parent)
    {
        // DontRequireReceiver keeps this call from logging an error when no component handles
        // Exploded.
        _cb.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);

        Vector3 parent_pos = parent.position;
        float force_distance = 500.0f;

        GameData.GetInstance.factory.PlayGameEffect(Effect.EXPLOSION, parent);

        Collider[] colls = Physics.OverlapSphere(parent_pos, force_distance);
        foreach (Collider coll in colls)
        {
            // 트레일러 폭발 테스트 코드
            SWS.splineMove _sp = coll.gameObject.GetComponent<SWS.splineMove>();
            if (coll.gameObject.layer == LayerMask.NameToLayer("GroundFixed") || coll.gameObject.layer == LayerMask.NameToLayer("Water"))
                continue;
            if (_sp != null) _sp.Stop();

            float m_force = 0.0f;
            float distance = Vector3.Distance(parent_pos, coll.gameObject.transform.position);
            // For example, a collider 100 units away gets 250000*400/500+150000 = 350000.
            m_force = (250000 * (force_distance - distance) / (force_distance) + 150000);

            Rigidbody _rigid = coll.GetComponent<Rigidbody>();
            if (_rigid != null)
            {
                _rigid.isKinematic = false;
                _rigid.AddExplosionForce(m_force, parent_pos, force_distance, 3.0f);
            }
            coll.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }

        AM.PlaySE("Explosion_000", parent_pos, 1f);
    }
}
