/*
 * Keyboard test rig for a Rigidbody. A applies an impulse, Q zeroes velocity and the local pose,
 * and S logs the velocity before and after turning the parent 10° about Y.
 */
using UnityEngine;

public class VelocityTest : MonoBehaviour
{
   public float power;
   public Vector3 addForce;

   Transform parents;
   Rigidbody rigid;

   Vector3 before;


   void Awake()
   {
      parents = transform.parent;
      rigid = GetComponent<Rigidbody>();
   }

   void Update()
   {
      if (Input.GetKeyDown(KeyCode.A)) {
         // The Y component is quartered before scaling: addForce (0,4,2) with power 1 gives an
         // impulse of (0,1,2).
         rigid.AddForce(new Vector3(addForce.x, addForce.y * 0.25f, addForce.z) * power, ForceMode.Impulse);
      }
      if (Input.GetKeyDown(KeyCode.Q)) {
         rigid.velocity = Vector3.zero;
         transform.localEulerAngles = Vector3.zero;
         transform.localPosition = Vector3.zero;
      }
      if (Input.GetKeyDown(KeyCode.S)) {
         Debug.Log("BEFORE : " + rigid.velocity);
         // Records the world angles before the parent turns, so dir holds the change the rotation
         // caused.
         before = transform.eulerAngles;
         parents.Rotate(Vector3.up * 10f);

         var dir = transform.eulerAngles - before;
         var tar = rigid.velocity;

         Debug.Log("AFTER : " + rigid.velocity);
      }
   }
}
