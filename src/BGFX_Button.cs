/*
 * 게임 내 UI 버튼에 대한 효과 및 통제
 */

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BG Object의 Button 스크립트
/// </summary>
[RequireComponent(typeof(Image))]
public class BGFX_Button : MonoBehaviour
{
   Image uiImage;
   Transform myTransform;

   bool isPlay;


   void Awake()
   {
      myTransform = transform;
      uiImage = GetComponent<Image>();
   }

   void OnDisable()
   {
      // StopCoroutine with a new enumerator does not stop the running one; reset of colour and
      // flag happens regardless.
      StopCoroutine(Button());
      uiImage.color = Color.white;
      isPlay = false;
   }

   /// <summary>
   /// Play 버튼의 모션 재생
   /// </summary>
   public void Play()
   {
      // isPlay blocks a second press from stacking scale changes while one runs.
      if (!isPlay) {
         isPlay = true;
         StartCoroutine(Button());
      }
   }


   /// <summary>
   /// 버튼 터치용 키이벤트
   /// </summary>
   /// <returns></returns>
   IEnumerator Button()
   {
      yield return new WaitForSeconds(0.01f);
      // Shrinks by 0.3, grows back, overshoots by 0.2, then snaps to exactly 1.
      myTransform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);

      yield return new WaitForSeconds(0.01f);
      uiImage.color = new Color(255 / 255f, 206 / 255f, 0);
      myTransform.localScale += new Vector3(0.3f, 0.3f, 0.3f);

      yield return new WaitForSeconds(0.01f);
      myTransform.localScale += new Vector3(0.2f, 0.2f, 0.2f);

      yield return new WaitForSeconds(0.01f);
      myTransform.localScale = new Vector3(1f, 1f, 1f);

      isPlay = false;
   }
}
