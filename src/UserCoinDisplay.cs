/*
 * UserCoin UI Display
 */

using UnityEngine;
using UnityEngine.UI;


public class UserCoinDisplay : MonoBehaviour
{
   [SerializeField]
   Text coinText;
   [SerializeField]
   ParticleSystem paticleGetCoin;

   MessageManager message;


   void Awake()
   {
      message = MessageManager.GetInstance;
      message.RegisterListener(new Listener("UserCoin", this.gameObject, "OnUserCoin"));
      message.RegisterListener(new Listener("UserCoinAni", this.gameObject, "OnUserCoinAni"));
   }
   void OnEnable()
   {
      coinText.text = GameData.GetInstance.userCoin.ToString();
   }


   void OnUserCoin(StandardMessage m)
   {
      coinText.text = m.MessageValue;
   }
   void OnUserCoinAni(StandardMessage m)
   {
      // Coroutines cannot start on an inactive object, so the animation is skipped while hidden;
      // OnEnable shows the current total later.
      if (this.gameObject.activeSelf)
         StartCoroutine("UserCoinAni", int.Parse(m.MessageValue));
   }
   System.Collections.IEnumerator UserCoinAni(int coin)
   {
      float aniCoin = 0f;
      // Counts up from the total before this gain ("UserCoinAni" comes before the total changes),
      // so a second gain during an animation still ends on the right total.
      int before = GameData.GetInstance.userCoin;
      paticleGetCoin.Play();
      GameData.GetInstance.audio.PlaySE("bell_pause");

      while (true) {
         // Counts up at twice the gain per second, so any amount takes about half a second.
         aniCoin += coin * Time.deltaTime * 2f;
         if (aniCoin >= coin) break;

         coinText.text = (before + (int)aniCoin).ToString();
         yield return null;
      }

      // The exact final total is set after the loop, since the last step can overshoot.
      coinText.text = (before + coin).ToString();
      yield break;
   }

   public void OnButtonAddCoin()
   {
      MainUIManager.GetInstance.OnShowBuyCoin();
   }
}
