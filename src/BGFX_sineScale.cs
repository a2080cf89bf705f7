/*
 * sin값에 따라 오브젝트 크기가 변경
 */

using UnityEngine;


public class BGFX_sineScale : MonoBehaviour
{
   public float waveSpeed;
   public float waveAmplitude;

   Vector3 originalValue;
   Transform myTrans;


   void Start()
   {
      myTrans = transform;
      originalValue = transform.localScale;
   }
   void Update()
   {
      // cVal swings between 0 and 2 × waveAmplitude, so with an amplitude of 0.1 the scale moves
      // between 1.0 and 1.2 times the start scale; real time keeps it moving when timeScale is 0.
      float cVal = waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed) + waveAmplitude;
      myTrans.localScale = originalValue * (1f + cVal);
   }
}
