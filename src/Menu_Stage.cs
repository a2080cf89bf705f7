/*
 * 한 스테이지에 대한 정보를 표시합니다
 */


using UnityEngine;
using UnityEngine.UI;


public class Menu_Stage : MonoBehaviour
{
   // 끗 색상에 맞는 Sprite
   [SerializeField]
   Sprite[] spr_MainImages;
   // 하나만 표시되는 Boolean
   [SerializeField]
   bool isSingle;

   [SerializeField]
   Image mainImage;
   [SerializeField]
   Text modeName;
   [SerializeField]
   Info coinInfo;
   [SerializeField]
   Info scoreInfo;
   [SerializeField]
   Info multiplierInfo;
   [SerializeField]
   GameObject[] colors;

   GameData GD;


   /// <summary>
   /// Starts with the coin box shown and the score box hidden until UpdateUI runs.
   /// </summary>
   void Awake()
   {
      GD = GameData.GetInstance;
      scoreInfo.obj.SetActive(false);
      coinInfo.obj.SetActive(true);
   }

   public void UpdateUI()
   {
      // 모드에서 참조할 색상을 가져옵니다
      int index = ((GD.difficult == DIFFICULT.HARD) ? 3 : 0) + (int)GD.containerMode;
      // Hard sprites begin at index 3 and others at 0, plus the container mode: for example HARD
      // with mode value 1 gives sprite 4.
      mainImage.sprite = spr_MainImages[index];

      // 모드박스의 이름과 스코어 또는 코인을 표시
      modeName.text = GD.regionText.GetText(Quadavik.XmlData.TextType.ContainerMode, (int)GD.containerMode + 1 + ((GD.containerMode == CONTAINERMODE.MIXED) ? 1 : 0));
      if (isSingle) {
         // An unlocked mode shows the best score; a locked one shows the unlock count in the coin
         // box.
         bool isUnlock = GD.IsUnlock();
         scoreInfo.obj.SetActive(isUnlock);
         coinInfo.obj.SetActive(!isUnlock);
         scoreInfo.text.text = GD.bestScore.ToString();
         coinInfo.text.text = GD.GetUnlockCount().ToString();

         // 코인배율 텍스트를 채움
         int modeIndex = GameData.ModeIndex(GD.difficult, GD.containerMode);
         multiplierInfo.text.text = string.Format("x{0}", SystemValues.COINMULTIPLIER[modeIndex]);
         // The multiplier box is hidden for mode index 0.
         multiplierInfo.obj.SetActive(!modeIndex.Equals(0));
      }
      else {
         scoreInfo.obj.SetActive(false);
         multiplierInfo.obj.SetActive(false);
         coinInfo.obj.SetActive(true);
         // The non-single card shows priceToMulti in place of a score.
         coinInfo.text.text = SystemValues.priceToMulti.ToString();
      }

      // Shows only the colors entry whose index equals the current difficulty value.
      for (int i = 0; i < colors.Length; i++)
         colors[i].SetActive(i == (int)GD.difficult);
   }

   /// <summary>
   /// 정보를 표시하기 위한 서브 UI 정보
   /// </summary>
   [System.Serializable]
   struct Info
   {
      public GameObject obj;
      public Text text;
   }
}
