/*
 * Drives one falling container in a stacking game, from setup through being pushed, leaving the
 * tower area and landing. Set configures the box from a ContainerInfo, picks the visible model,
 * starts the per-frame floor tracker and arms ground contact after a short delay. Ray hits push
 * the box and play effects, while trigger and collision callbacks move it between the tower area,
 * water and ground, reporting each change to the shared GameController. Colour can be hidden as
 * grey and restored later, and gas tanks break apart at most once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Quadavik.SaveSystem;
using Quadavik.Game;

using UnityEngine;

using ContainerType = Quadavik.Game.ContainerType;

public class ContainerBox : MonoBehaviour {
  #region Public Variables

  /// <summary>
  /// Set once the gas tank has broken apart, so ExplodeGasTank runs its effect at most once.
  /// </summary>
  [System.NonSerialized] public bool hasExploded = false;

  /// <summary>
  /// Starts true and is reset true by Set; while true, collision and trigger-enter handling is
  /// skipped and the floor tracker keeps running.
  /// </summary>
  [HideInInspector]
  public bool isInsideTriggerArea = true;

  #endregion

  #region Private & Protected Variables

  [SerializeField] ContainerComponent[] containers;

  [SerializeField]
  bool isMatchContainer = false;

  ContainerComponent showContainer;
  ParticleSystem containerPS;
  /// <summary>
  /// Holds the name of the running coroutine so OnEnable can restart it; empty when none needs
  /// resuming.
  /// </summary>
  string ienumerator = string.Empty;

  #endregion

  #region Property

  public ContainerComponent[] Containers {
    get {
      return containers;
    }
  }

  public ContainerType containerType {
    get; // 상자 종류
    private set;
  }

  public ColorType colorType {
    get; // 상자 색
    private set;
  }

  public ContainerItemType itemType {
    get; // 상자 아이템타입
    private set;
  }

  public IAPCONTAINER iapType {
    get; // IAP 종류
    private set;
  }

  /// <summary>
  /// Values are clamped to 1..10, so a raw floor of 0 or 12 is stored as 1 or 10.
  /// </summary>
  public int m_nCurrentFloor {
    get {
      return _currentFloor;
    }
    set {
      _currentFloor = Mathf.Clamp(value, 1, 10);
    }
  }

  public int boxNum {
    get;
    private set;
  }

  public bool isTouchedHand {  // 플레이어 터치 유무
    get;
    private set;
  }

  public bool isHitGround {
    get;  // 상자 바닥 안착 유무
    private set;
  }

  public bool wasColorHiddenByFloorLock {
    get;
    private set;
  }

  public bool isDropSuccess {
    get; // 낙하성공 유무
    private set;
  }

  public bool IsMatchContainer {
    get {
      return isMatchContainer;
    }
  }

  #endregion

  #region Private Variables

  private int _currentFloor = 0;
  private bool isInWater = false;

  // Object
  private GameData GD;
  private GameController GC;
  private Transform myTransform;
  private Collider myCollider;

  private Rigidbody rigid;
  private Floor floor;
  /// <summary>
  /// The parent captured in Awake; the box is moved back under it on leaving the tower area or
  /// landing.
  /// </summary>
  private Transform destroyParent;

  /// <summary>
  /// Stays false until SetBox runs 0.2 seconds after Set, so ground contacts in that window are
  /// ignored.
  /// </summary>
  private bool isSetting;

  #endregion

  #region Main

  void Awake() {
    GD = GameData.GetInstance;
    GC = GameController.GetInstance;

    rigid = GetComponent<Rigidbody>();
    myCollider = GetComponent<Collider>();
    containerPS = GetComponent<ParticleSystem>();
    myTransform = transform;

    destroyParent = transform.parent;

    if (GD.isTutorial) {
      FreezeBox(true);
    }
  }

  /// <summary>
  /// A dead entry only hides the box and marks it as dropped, so nothing else is set up. For a
  /// match container the shown model is the one whose index equals the colour; otherwise a random
  /// model is shown.
  /// </summary>
  public void Set(ContainerInfo info) {
    if (!info.isAlive) {
      gameObject.SetActive(false);
      isDropSuccess = true;
      return;
    }

    for (int i = 0; i < containers.Length; i++) {
      containers[i].SwitchEnalbe(false);
      containers[i].Init(info.iap, (ColorType) i);
    }

    if (isMatchContainer) {
      showContainer = containers[(int) info.color];
    }
    else {
      showContainer = containers[Random.Range(0, containers.Length)];
    }

    showContainer.SwitchEnalbe(true);

    boxNum = info.boxNum;

    // Stopping by name before starting keeps a single floor tracker running when Set is called
    // again.
    StopCoroutine("FloorUpdate");
    StartCoroutine("FloorUpdate");

    containerType = info.container;
    colorType = info.color;
    itemType = info.item;
    iapType = info.iap;

    StringBuilder sb = new StringBuilder();
    sb.Append(iapType);
    sb.Append("_");
    sb.Append(boxNum);

    // The object name becomes the IAP type and box number joined by an underscore.
    name = sb.ToString();

    isDropSuccess = false;

    isInsideTriggerArea = true;

    myCollider.material = ContainerManager.GetInstance.GetPhysicMat(containerType);

    if (info.isHiddenColor) {
      HideColorType(true);
    }
    else {
      SetColorType(colorType);
    }

    Invoke("SetBox", 0.2f);
  }

  void SetBox() {
    isSetting = true;
  }

  #endregion

  #region Public Methods

  #region 상자 공통 함수

  /// <summary>
  /// Has an effect only before landing and while inside the tower area; it marks the box touched
  /// when the number matches and untouched otherwise.
  /// </summary>
  public void SetTouchState(int touchNum) {
    if (!isHitGround && isInsideTriggerArea) {
      isTouchedHand = touchNum.Equals(boxNum);
    }
  }

  public void ContactToRay(Vector3 hitPoint, Vector3 addForce) {
    // 층수벌 차등 힘 계산
    int floorPush = SystemValues.highestFloor - m_nCurrentFloor;
    // Lower boxes are pushed harder: each floor below the highest adds one to the base push power.
    float pushPower = SystemValues.pushPower + floorPush;

    // The vertical part of the push is cut to a quarter of its size.
    rigid.AddForce(new Vector3(addForce.x, addForce.y * 0.25f, addForce.z) * pushPower, ForceMode.Impulse);

    // The effect and sound tier comes from the base push power as a percentage of the maximum, not
    // from the floor-adjusted power; for example 5 of 10 gives 50, which is tier two.
    float currnetPopPower = (float) SystemValues.pushPower / SystemValues.maxPushPower * 100;
    if (currnetPopPower < 33) {
      GD.factory.PlayGameEffect((int) EffectIndex.PUSH_LV1, hitPoint, Quaternion.identity);
    }
    else if (33 <= currnetPopPower && currnetPopPower < 66) {
      GD.factory.PlayGameEffect((int) EffectIndex.PUSH_LV2, hitPoint, Quaternion.identity);
    }
    else {
      GD.factory.PlayGameEffect((int) EffectIndex.PUSH_LV3, hitPoint, Quaternion.identity);
    }

    if (containerType.Equals(ContainerType.Rubber)) {
      if (Random.value < 0.5f)
        GD.audio.PlaySE("snd_Push_Rubber1", myTransform.position);
      else
        GD.audio.PlaySE("snd_Push_Rubber2", myTransform.position);
    }
    else {
      if (currnetPopPower < 33) {
        if (Random.value < 0.5f)
          GD.audio.PlaySE("Push_000", myTransform.position);
        else
          GD.audio.PlaySE("Push_001", myTransform.position);
      }
      else if (33 <= currnetPopPower && currnetPopPower < 66) {
        if (Random.value < 0.5f)
          GD.audio.PlaySE("snd_PushLv2_1", myTransform.position);
        else
          GD.audio.PlaySE("snd_PushLv2_2", myTransform.position);
      }
      else {
        if (Random.value < 0.5f)
          GD.audio.PlaySE("snd_PushLv3_1", myTransform.position);
        else
          GD.audio.PlaySE("snd_PushLv3_2", myTransform.position);
      }
    }

    // Effects still play for a landed box, but item and gas tank handling stop here.
    if (isHitGround) return;
    if (isInsideTriggerArea) {
      GC.OnContainerTouched(boxNum);
    }

    // A freeze item makes the box kinematic and continues; a remove item takes the box away and
    // skips the gas tank check.
    switch(GC.activeItem) {
      case ItemType.FREEZE :
        rigid.isKinematic = true;
        break;
      case ItemType.REMOVE :
        RemoveContainer();
        return;
    }

    // 파괴 불가능상태일 경우 리턴
    if (!myCollider.enabled) return;
    switch (containerType) {
      // 가스통의 경우 연출과 폭발메소드 호출
      case ContainerType.GasTank:
        ExplodeGasTank();
        GC.OnGasTankTouched(this);
        break;
    }
  }

  public void ContactToGound(GameObject target, string targetTag) {
    // Only counts after the arming delay, outside the tower area and against a tag beginning with
    // "Ground".
    if (isSetting && !isInsideTriggerArea && targetTag.StartsWith("Ground")) {
      if(!GC.isGameOver && wasColorHiddenByFloorLock) {
        SetColorType(colorType);
      }

      // Clearing the truck's tag stops it from counting as ground again, so each truck is stopped
      // and recorded once.
      if (targetTag.EndsWith("Truck")) {
        // Stop Truck.
        target.GetComponent<SWS.splineMove>().Stop();
        target.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);

        GD.audio.PlaySE("snd_Honk", target.transform.position);
        target.tag = "Untagged";

        GD.achievement.RecordProgress(UserData.PROGRESS.CountTruck, 1, false);
      }

      // Everything below runs only on the first landing.
      if (isHitGround) return;
      isHitGround = true;

      // 상자가 부숴지지 않도록 태그 변경
      tag = "Ground";

      // 연출이펙트 추가시 정보 저장
      int playEffect = 0;

      // 상자를 파괴 오브젝트의 하위 오브젝트로 넣어줌
      transform.SetParent(destroyParent);

      //터치 불가(비활성)
      isDropSuccess = GC.OnContainerHitGround(this, out playEffect);

      //게임 오버시 가스통 폭발
      if (GC.isGameOver) {
        if (containerType.Equals(ContainerType.GasTank)) {
          ExplodeGasTank();
        }
      }

      // Item boxes break apart on landing; plain boxes play the burst effect chosen by the
      // controller.
      if (itemType != ContainerItemType.None) {
        GD.factory.PlayGameEffect((int) EffectIndex.COLLIDE_ITEM_CON, myTransform);

        GD.audio.PlaySE("Crash_000", myTransform.position);
        GD.audio.PlaySE("Crash_001", myTransform.position);

        showContainer.EnableDynamicDestruction();
      }
      else {
        int[] effectIndex = { ((int) EffectIndex.BURST1),
                                  ((int) EffectIndex.BURST2),
                                  ((int) EffectIndex.BURST3) };

        GD.factory.PlayGameEffect(effectIndex[playEffect], myTransform);
      }
    }
  }

  public void FixedPhysics() {
    rigid.velocity = Vector3.zero;
  }

  #endregion

  #region Trigger & Collision

  void OnCollisionEnter(Collision c) {
    if (isInsideTriggerArea)
      return;

    ContactToGound(c.gameObject, c.gameObject.tag);
  }

  void OnTriggerEnter(Collider c) {
    if (isInsideTriggerArea) {
      return;
    }

    // Coming back into the tower area while outside it is reported so the controller can treat the
    // box as back in play.
    if (c.gameObject.name.StartsWith("ContainerTower")) {
      isInsideTriggerArea = true;
      GC.OnChangeBoxState(GameController.BOXSTATE.GoBackArea);
    }
    else if(c.gameObject.CompareTag("Water")) {
      isInWater = true;
      // Gives a pitch offset between -0.3 and +0.3.
      float pitchRandom = Random.value * 0.1f * 6 - 0.3f;
      GameData.GetInstance.audio.PlaySE("snd_WaterSplash", myTransform.position, 1 + pitchRandom);
      GD.factory.PlayGameEffect((int) EffectIndex.SPLASH_DROP, myTransform.position);
    }
  }

  void OnTriggerExit(Collider c) {
    // Leaving the tower area puts the box back under its original parent and reports it as out of
    // the area.
    if (isInsideTriggerArea == true && c.gameObject.name.StartsWith("ContainerTower")) {
      isInsideTriggerArea = false;
      transform.SetParent(destroyParent);
      GC.OnChangeBoxState(GameController.BOXSTATE.OutOfArea);
    }
    else if(c.gameObject.CompareTag("Water")) {
      isInWater = false;
    }
    else if(c.gameObject.CompareTag("Sky")) {
      // Reaching the sky trigger sends the box back to the world origin.
      transform.position = Vector3.zero;
    }
  }

  #endregion

  void PlaySE() {
    // The pitch multiplier falls between 0.7 and 1.3, and 0.3 lower in water.
    float pitchRandom = Random.value * 0.1f * 6 - 0.3f;
    if(isInWater) {
      pitchRandom -= 0.3f;
    }

    if(containerType.Equals(ContainerType.Rubber)) {
      GD.audio.PlaySE("snd_Rubber_Drop", myTransform.position, 1 + pitchRandom);
    }
    else {
      if (Random.value < 0.5) {
        GD.audio.PlaySE("Crash_000", myTransform.position, 1 + pitchRandom);
      }
      else {
        GD.audio.PlaySE("Crash_001", myTransform.position, 1 + pitchRandom);
      }
    }
  }

  /// <summary>
  /// Match containers switch on only the child for the colour, with grey shown by the dark grey
  /// child; other containers recolour their single shown model.
  /// </summary>
  void SetColorType(ColorType _colorType) {
    if(isMatchContainer) {
      _colorType = _colorType == ColorType.Grey ? ColorType.DarkGray : _colorType;

      for(int i = 0; i < containers.Length; i++) {
        bool isEnable = i.Equals((int)_colorType);
        containers[i].gameObject.SetActive(isEnable);
      }
    }
    else {
      showContainer.SetColor(_colorType);
    }
  }

  void HideColorType(bool isLock = false) {
    SetColorType(ColorType.Grey);
    if (isLock) {
      wasColorHiddenByFloorLock = true;
    }
  }

  /// <summary>
  /// Without unlocking it shows the real colour unless a floor lock hid it. Unlocking a locked box
  /// clears the lock, and also shows the colour with a sound and particles unless the blind item is
  /// active.
  /// </summary>
  public void RestoreColorType(bool isUnlock = false) {
    // 상자 초기화
    if(!wasColorHiddenByFloorLock && !isUnlock) {
      SetColorType(colorType);
    }
    if(wasColorHiddenByFloorLock && isUnlock) {
      if(GC.activeItem != ItemType.BLIND) {
        GD.audio.PlaySE ("snd_UseItem", transform.position, 1.2f);
        containerPS.Emit(50);
        SetColorType(colorType);
      }
      wasColorHiddenByFloorLock = false;
    }
  }

  void ExplodeGasTank() {
    if (hasExploded) return;

    hasExploded = true;
    showContainer.EnableDynamicDestruction();
  }

  public void FreezeBox(bool isFix) {
    if (isFix) {
      rigid.constraints = RigidbodyConstraints.FreezeAll;
      rigid.useGravity = false;
      rigid.isKinematic = true;
    }
    else {
      rigid.constraints = RigidbodyConstraints.None;
      rigid.useGravity = true;
      rigid.isKinematic = false;
    }
  }

  public void SetTutorialColor(ColorType color, bool isFreeze = false) {
    FreezeBox(isFreeze);
    colorType = color;
    SetColorType(colorType);

    if (!isFreeze) {
      tag = "Tutorial";
    }
  }

  /// <summary>
  /// Disables the collider and marks the drop done before the coroutine reports the box to the
  /// controller and hides it.
  /// </summary>
  public void RemoveContainer() {
    GC.OnContainerTouched(boxNum);

    myCollider.enabled = false;
    isDropSuccess = true;

    // The effect is rotated 90 degrees on the z axis relative to the box.
    GD.factory.PlayGameEffect((int) EffectIndex.REMOVE_CONTAINER, transform.position, Quaternion.Euler(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z + 90f));
    GD.audio.PlaySE("snd_Container_Remove", myTransform.position);
    StartCoroutine(RemoveContainerProcess());
  }

  #endregion

  /// <summary>
  /// Unity stops a deactivated object's coroutines, so the saved one is restarted by name when the
  /// box is re-enabled.
  /// </summary>
  void OnEnable() {
    if(!string.IsNullOrEmpty(ienumerator))
      StartCoroutine(ienumerator);
  }

  #region Coroutines

  IEnumerator FloorUpdate() {
    ienumerator = "FloorUpdate";
    floor = new Floor(this);

    // The floor is checked each frame inside the tower area; the loop ends only after landing and
    // otherwise idles.
    while (true) {
      if (isInsideTriggerArea) {
        floor.Check();
      }
      else if(isHitGround) {
        break;
      }

      yield return null;
    }

    ienumerator = string.Empty;
  }

  IEnumerator RemoveContainerProcess() {

    int effectIndex = 0; // 연출 선택용
    GC.OnContainerHitGround(this, out effectIndex, true);
    GC.SendMessage("EndItemEffect");
    gameObject.SetActive(false);
    yield return null;
  }
  #endregion

  //count height.
  IEnumerator CheckToTheMoon() {
    Transform myTransform = gameObject.transform;
    float maxHeight = myTransform.position.y;

    // After the box rises it waits one frame, and if it has not climbed further, it records the
    // floored peak height as progress.
    while(!GC.isEndAllGames) {
      if(maxHeight < myTransform.position.y) {
        maxHeight = myTransform.position.y;

        yield return null;
        if(maxHeight >= myTransform.position.y) {
          GD.achievement.RecordProgress(UserData.PROGRESS.MaxHeight, Mathf.FloorToInt(maxHeight), true);
        }
      }

      yield return null;
    }
  }

  #region Structures
  /// <summary>
  /// Recomputes the floor only when the box leaves a band of a quarter floor spacing above and
  /// below its last measured height. For example, with spacing 2 and a height of 4.9, 4.9 / 2
  /// rounds to 2, giving floor 3 and a band from 4.4 to 5.4.
  /// </summary>
  struct Floor {
    ContainerBox cb;
    Transform trans;
    float minY;
    float maxY;
    float distance;

    public Floor(ContainerBox cb) {
      this.cb = cb;
      trans = cb.gameObject.transform;
      minY = 0;
      maxY = 0;
      distance = SystemValues.distanceOfFloor * 0.25f;
      FloorUpdate();
    }

    void FloorUpdate() {
      minY = trans.localPosition.y - distance;
      maxY = trans.localPosition.y + distance;

      int height = Mathf.RoundToInt(trans.localPosition.y / SystemValues.distanceOfFloor);
      cb.m_nCurrentFloor = height + 1;
    }

    public void Check() {
      if (minY >= trans.localPosition.y || maxY <= trans.localPosition.y) {
        FloorUpdate();
      }
    }
  }
  #endregion
}
