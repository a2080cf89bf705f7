/*
 * sin값에 따라 오브젝트 Y축이 변경
 */

using UnityEngine;


public class BGFX_sineY : MonoBehaviour
{
   public float waveSpeed;
   public float waveAmplitude;

   Vector3 originalValue;
   Transform myTrans;


   void Start()
   {
      myTrans = transform;
      originalValue = transform.localPosition;
   }
   void Update()
   {
      // The Y offset swings between -waveAmplitude and +waveAmplitude around the start position,
      // driven by real time, so it ignores timeScale.
      myTrans.localPosition = originalValue + new Vector3(0f, waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed), 0f);
   }
}
