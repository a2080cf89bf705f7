/*
 * 첫 시작화면의 UI 관련 스크립트
 */

using UnityEngine;


public class MainUIManager : UIManager
{
   /// <summary>
   /// Set in OnAwake, so GetInstance returns null before that runs, and the last instance to wake
   /// replaces any earlier one.
   /// </summary>
   static MainUIManager instance;

   /// <summary>
   /// Indexed by MENU: Main is 0, BuyCoin is 1 and TutorialPopup is 2, so the Inspector order must
   /// match.
   /// </summary>
   [SerializeField]
   GameObject[] resultMenus;
   [SerializeField]
   GameObject removeADS;

   [SerializeField]
   Animation eggAni;

   GameData GD;
   MessageManager Messenger;

   #region CALLBACK DELEGATES
   public delegate void DlBooleanAction(bool isYes);
   #endregion

   DlBooleanAction tutorialCallback;
   DlBooleanAction coinCallback;
   /// <summary>
   /// Set only by ButtonScan, so OnRevertMenu restores the UI only after a scan.
   /// </summary>
   bool isRescan;

   /// <summary>
   /// 메뉴 종류
   /// </summary>
   public enum MENU
   {
      Main, BuyCoin, TutorialPopup,
      Count, None
   };

   public static MainUIManager GetInstance
   {
      get
      {
         return instance;
      }
   }

   protected override void OnAwake()
   {
      instance = this;
      GD = GameData.GetInstance;
      Messenger = MessageManager.GetInstance;	// 현재는 사용 할 곳이 없음

      // Every popup, the main menu included, starts hidden.
      for (int i = 0; i < resultMenus.Length; i++)
         resultMenus[i].SetActive(false);
   }

   protected override void OnStart()
   {
      removeADS.SetActive(!GD.isRemoveAds);
   }

   public void OnButtonTutorial(bool isYes)
   {
      resultMenus[(int)MENU.TutorialPopup].SetActive(false);
      // tutorialCallback is whatever OnShowTutorial last stored; pressing this before any tutorial
      // was shown calls a null delegate.
      tutorialCallback(isYes);
   }

   /// <summary>
   /// 무료로 코인을 받아 교체하는 버튼
   /// </summary>
   public void OnButtonShowMainASD()
   {
      // With enableCheat set, the ad is skipped and priceToShowADS coins are granted at once.
      if (SystemValues.enableCheat) {
         EtcUIManager.GetInstance.ShowGotCoin(SystemValues.priceToShowADS, null);
      }
      else {
         // Coins are granted only when the ad callback reports success.
         UnityAdsHelper.Getinstance.ShowRewardedAd((bool isSuccess) =>
         {
            if (isSuccess) {
               EtcUIManager.GetInstance.ShowGotCoin(SystemValues.priceToShowADS, null);
            }
         });
      }
   }

   public void OnButtonRemoveADS()
   {
      if (SystemValues.enableCheat) {
         SaveDataManager.GetInstance.SetUserData(0, Quadavik.SaveSystem.UserData.DATATYPE.ETC, Quadavik.SaveSystem.UserData.ETC.RemoveAds);
         OnRemoveADS();
      }
      else {
         UnityIapHelper.GetInstance.BuyProductID(UnityIapHelper.PRODUCT.removeads);
      }
   }

   /// <summary>
   /// 재스캔하고 UI를 숨김
   /// </summary>
   public void OnButtonScan()
   {
      StartCoroutine("ButtonScan");
   }

   /// <summary>
   /// Hides the main UI and waits one frame before setting the flag and calling Recenter.
   /// </summary>
   System.Collections.IEnumerator ButtonScan() {
      OnSwitchMainUI(false);
      yield return null;
      isRescan = true;
      ARSetter.GetInstance.Recenter();
   }

   /// <summary>
   /// 다시 UI를 보이게 함
   /// </summary>
   public void OnRevertMenu()
   {
      if (isRescan) {
         // Clearing the flag first means a repeated call does not run OnRecenter again.
         isRescan = false;
         OnSwitchMainUI(true);
         BackgroundManager.GetInstance.OnRecenter();
      }
   }

   /// <summary>
   /// 튜토리얼 팝업 및 답변받을 델리게이트 호출
   /// </summary>
   public void OnShowTutorial(DlBooleanAction callback)
   {
      resultMenus[(int)MENU.TutorialPopup].SetActive(true);
      // Replaces any earlier callback, so only the latest caller receives the answer.
      tutorialCallback = callback;
   }
   /// <summary>
   /// 메인 UI를 보여줄지 안보여줄지에 대한 스위치
   /// </summary>
   /// <param name="isShow"></param>
   public void OnSwitchMainUI(bool isShow)
   {
      resultMenus[(int)MENU.Main].SetActive(isShow);
   }
   /// <summary>
   /// 코인 구매 팝업 및 성공시 돌아올 델리게이트 호출
   /// </summary>
   public void OnShowBuyCoin(DlBooleanAction coinCallback = null)
   {
      resultMenus[(int)MENU.BuyCoin].SetActive(true);
      // A null argument becomes a no-op lambda, so the callback runs without a null check when the
      // window closes.
      this.coinCallback = ((coinCallback == null) ? (bool isBool) => { } : coinCallback);
      // Pairs with the "DisableBuyWindow" message sent in OnButtonOffBuyCoin.
      MessageManager.GetInstance.SendToListeners(new StandardMessage(this.gameObject, "EnableBuyWindow", string.Empty));
   }
   public void OnButtonBuyCoin(int index)
   {
      // Indices 0 to 2 buy buycoin1 to buycoin3; any other index does nothing.
      switch (index)
      {
         case 0:
            UnityIapHelper.GetInstance.BuyProductID(UnityIapHelper.PRODUCT.buycoin1);
            break;
         case 1:
            UnityIapHelper.GetInstance.BuyProductID(UnityIapHelper.PRODUCT.buycoin2);
            break;
         case 2:
            UnityIapHelper.GetInstance.BuyProductID(UnityIapHelper.PRODUCT.buycoin3);
            break;
      }
   }
   public void OnButtonOffBuyCoin(bool isBuy)
   {
      resultMenus[(int)MENU.BuyCoin].SetActive(false);
      if (coinCallback != null)
         coinCallback(isBuy);

      // Cleared so that closing the window again does not repeat the last callback.
      coinCallback = null;
      MessageManager.GetInstance.SendToListeners(new StandardMessage(this.gameObject, "DisableBuyWindow", string.Empty));
   }
   public void OnRemoveADS()
   {
      removeADS.SetActive(false);
   }

   int cheatCount;
   public void OnButtonCheat()
   {
      // Each tap restarts a 0.5 s timer, and DisableCheat resets the count when it fires, so five
      // taps must each come within 0.5 s of the one before.
      CancelInvoke("DisableCheat");
      Invoke("DisableCheat", 0.5f);

      cheatCount += 1;
      // Needs Egg1 equal to 1; writing 0 afterwards makes this reward one-time, and -1000 blocks
      // it until the next timer reset.
      if (cheatCount >= 5 && SaveDataManager.GetInstance.GetUserData<int>(Quadavik.SaveSystem.UserData.DATATYPE.ETC, "Egg1") == 1) {
         CancelInvoke("DisableCheat");
         cheatCount = -1000;
         eggAni.Play();
         GD.audio.PlaySE("GetMoney");
         GD.userCoin += 10;
         SaveDataManager.GetInstance.SetUserData(0, Quadavik.SaveSystem.UserData.DATATYPE.ETC, "Egg1");
      }
   }

   void DisableCheat()
   {
      cheatCount = 0;
   }
}
