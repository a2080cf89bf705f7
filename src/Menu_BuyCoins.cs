/*
 * 코인 상품의 UI를 구축
 */


using UnityEngine;
using UnityEngine.UI;


public class Menu_BuyCoins : MonoBehaviour
{
   [SerializeField]
   int index;
   [SerializeField]
   Text priceOfCoin;
   [SerializeField]
   Text priceOfMoney;


   void OnEnable()
   {
      // Shows the coinToBuyer entry at this item's index, refreshed each time the object is
      // enabled; priceOfMoney is not written here.
      priceOfCoin.text = SystemValues.coinToBuyer[index].ToString();
   }
}
