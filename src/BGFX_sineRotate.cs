/*
 * sin값에 따라 오브젝트 Y축 회전이 변경
 */

using UnityEngine;


public class BGFX_sineRotate : MonoBehaviour
{
   public float waveSpeed;
   public float waveAmplitude;

   Vector3 originalValue;
   Transform myTrans;


   void Start()
   {
      myTrans = transform;
      originalValue = transform.localEulerAngles;
   }
   void Update()
   {
      // Swings between minus and plus the amplitude in degrees around the starting local angles;
      // real time keeps it moving when time is paused.
      myTrans.localEulerAngles = originalValue + new Vector3(0f, waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed), 0f);
   }
}
