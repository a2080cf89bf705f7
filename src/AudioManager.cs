/*
 * 오디오를 제어하는 매니저 스크립트
 */


#region using statement
using UnityEngine;

using System.Linq;
using System.Collections;
using System.Collections.Generic;
#endregion


public class AudioManager : MonoBehaviour
{
   /// <summary>
   /// Clips are picked by (int)BGM, so this list must follow the enum order from Main_Day to
   /// Inside_02; Count and None are not meant as list entries.
   /// </summary>
   [SerializeField]
   List<AudioClip> BGMs;
   [SerializeField]
   AudioSource myAudio;
   [SerializeField]
   AudioSource gearSource;
   [SerializeField]
   Transform storage;

   /// <summary>
   /// Both dictionaries are keyed by clip name from Resources/SoundEffects; effectCounts tracks how
   /// many of each clip are out, rising in PlaySE(string, ...) and falling in EndedSound.
   /// </summary>
   SortedDictionary<string, AudioClip> effectSoundList = new SortedDictionary<string, AudioClip>();
   SortedDictionary<string, int> effectCounts = new SortedDictionary<string, int>();
   /// <summary>
   /// Holds idle SoundEffect instances: PlaySE pops one, EndedSound pushes it back, and
   /// CreateEffect adds one when the stack is empty.
   /// </summary>
   Stack<SoundEffect> soundEffects = new Stack<SoundEffect>();

   GameObject soundEffect;
   Transform parentActive;

   SaveDataManager save;

   // BGM 타입
   public enum BGM
   {
      Main_Day, Main_Night, Game_Day, Game_Night, Inside_01, Inside_02,
      Count, None
   };
   /// <summary>
   /// None is the starting value, so the first PlayBGM call starts playback whatever type it
   /// passes.
   /// </summary>
   BGM thisBGM = BGM.None;

   // 페이드 타입
   private enum Fade
   {
      In, Out
   }

   #region PUBLIC_VARIABLE
   /// <summary>
   /// Kept out of serialization because SetVolume loads both values from save data.
   /// </summary>
   [System.NonSerialized]
   public float volumeBGM, volumeSE;
   #endregion

   #region INNER_VARIABLE
   /// <summary>
   /// Frames left during which gearSource stays audible; PlayGear sets it to 2 and Update counts it
   /// down.
   /// </summary>
   int gearCount;
   float pitch;
   #endregion


   /// <summary>
   /// 오디오매니저 초기화. 사운드파일소환, 클립배열화, 사운드이펙트 준비
   /// </summary>
   public void InitAudioManager()
   {
      // InitAudioManager must run before any play or volume call: it sets save, fills the
      // dictionaries and fills the pool.
      save = SaveDataManager.GetInstance;
      parentActive = this.transform;

      // 사운드 준비
      AudioClip[] sounds = Resources.LoadAll("SoundEffects").Cast<AudioClip>().ToArray();
      for (int i = 0; i < sounds.Length; i++) {
         // Dictionary.Add throws on a repeated key, so two clips with the same name in
         // SoundEffects stop initialisation here.
         effectSoundList.Add(sounds[i].name, sounds[i]);
         effectCounts.Add(sounds[i].name, 0);
      }

      // 사운드이펙트 준비
      soundEffect = Resources.Load("ONSP_AudioSource") as GameObject;
      soundEffect.name = "SoundEffect";
      // Fills the pool with 20 instances up front; more are added on demand in PlaySE.
      for (int i = 0; i < 20; i++) {
         CreateEffect();
      }

      SetVolume();
   }

   /// <summary>
   /// 사운드 이펙트 만들기
   /// </summary>
   private void CreateEffect()
   {
      GameObject temp = Instantiate(soundEffect, storage);
      SoundEffect tempEffect = temp.GetComponent<SoundEffect>();
      // Passes EndedSound as the return callback, which puts the effect back on the stack and
      // lowers its clip's count.
      tempEffect.Init(parentActive, storage, EndedSound);
      soundEffects.Push(tempEffect);
   }

   /// <summary>
   /// 사운드 이펙트가 끝났을 때의 반납
   /// </summary>
   /// <param name="effect"></param>
   private void EndedSound(SoundEffect effect)
   {
      effectCounts[effect.audioName]--;
      soundEffects.Push(effect);
   }

   #region SOUND_EFFECT_PLAY
   /// <summary>
   /// 사운드이펙트 플레이
   /// </summary>
   void PlaySE(AudioClip clip, Vector3 pos, float pitch = 1f)
   {
      // The pool is never empty when popped, so it grows to the largest number of effects taken at
      // once.
      if (soundEffects.Count <= 0) {
         CreateEffect();
      }
      SoundEffect tempEffect = soundEffects.Pop();
      tempEffect.Play(clip, pos, volumeSE, pitch);
   }

   /// <summary>
   /// 이펙트보이스 플레이
   /// </summary>
   /// <param name="effectName"></param>
   public void PlaySE(string effectName)
   {
      PlaySE(effectName, transform.position);
   }

   /// <summary>
   /// 이펙트보이스 플레이
   /// </summary>
   /// <param name="effectName"></param>
   /// <param name="pos"></param>
   public void PlaySE(string effectName, Vector3 pos, float pitch = 1f)
   {
      bool skip = false;
      switch (effectName)
      {
         // Caps the two Crash clips only: at a count of 10 the clip still plays and the count
         // becomes 11, then 11 > 10 skips it. Other names have no cap.
         case "Crash_000": if (effectCounts[effectName] > 10) skip = true;
            break;
         case "Crash_001": if (effectCounts[effectName] > 10) skip = true;
            break;
      }

      if (!skip)
      {
         // The count rises only when the clip really plays, which keeps it in step with the
         // decrement in EndedSound; an unknown name throws KeyNotFoundException.
         effectCounts[effectName]++;
         PlaySE(effectSoundList[effectName], pos, pitch);
      }
   }
   #endregion

   #region BGM_PLAY
   /// <summary>
   /// BGM 재생
   /// </summary>
   /// <param name="type"></param>
   /// <param name="loopPlay"></param>
   public void PlayBGM(BGM type, bool loopPlay = true)
   {
      // Asking for the current track does nothing. Otherwise StopAllCoroutines also cancels a
      // running fade-out or crossfade before the new one starts.
      if (!type.Equals(thisBGM)) {
         StopAllCoroutines();
         thisBGM = type;
         StartCoroutine(_PlayBGM(loopPlay));
      }
   }

   /// <summary>
   /// Restarts even when type equals the current track, for example to replay a track started with
   /// loopPlay false.
   /// </summary>
   public void PlayBGMCompulsion(BGM type, bool loopPlay = true)
   {
      StopAllCoroutines();
      thisBGM = type;
      StartCoroutine(_PlayBGM(loopPlay));
   }
   #endregion

   #region etcControl
   /// <summary>
   /// BGM을 페이드 아웃으로 끊음
   /// </summary>
   public void FadeOutBGM()
   {
      StopAllCoroutines();
      // Resetting to None lets the next PlayBGM start any track, including the one just faded out.
      thisBGM = BGM.None;
      StartCoroutine("FadeOutBGMProcess");
   }

   public void SetPtich(float ptich)
   {
      myAudio.pitch = ptich;
   }

   /// <summary>
   /// 볼륨값 임의 조정
   /// </summary>
   /// <param name="isBGM"></param>
   /// <param name="isUp"></param>
   public void ChangeVolume(bool isBGM, bool isUp)
   {
      // Steps by 0.1 and clamps to 0 to 1: for example 0.95 up gives 1.05, clamped to 1.0, and
      // 0.05 down gives -0.05, clamped to 0.
      float volume = (isBGM ? volumeBGM : volumeSE) + (isUp ? 0.1f : -0.1f);
      volume = Mathf.Clamp(volume, 0f, 1f);

      if (isBGM) volumeBGM = volume;
      else volumeSE = volume;
      save.SetData(Quadavik.SaveSystem.UserData.DATATYPE.Option, (isBGM ? Quadavik.SaveSystem.UserData.OPTION.BGM : Quadavik.SaveSystem.UserData.OPTION.SE), volume);

      // The BGM source is refreshed in both cases; a new SE volume reaches effects started later
      // through PlaySE and reaches gearSource in Update.
      myAudio.volume = volumeBGM;
   }

   /// <summary>
   /// 볼륨을 세팅(저장된 값이 있다면 해당 값으로)
   /// </summary>
   void SetVolume()
   {
      volumeBGM = save.GetDataToValue<float>(Quadavik.SaveSystem.UserData.DATATYPE.Option, Quadavik.SaveSystem.UserData.OPTION.BGM);
      volumeSE = save.GetDataToValue<float>(Quadavik.SaveSystem.UserData.DATATYPE.Option, Quadavik.SaveSystem.UserData.OPTION.SE);
      myAudio.volume = volumeBGM;
   }
   #endregion

   /// <summary>
   /// 백그라운드 뮤직 플레이
   /// </summary>
   /// <returns></returns>
   IEnumerator _PlayBGM(bool playLoop)
   {
      yield return null;	// 함수 스타트에서 설정하면 사운드가 덜읽히는 경우가 있을 수 있음

      // The target is read once, so a volume change during the fade is replaced by this value at
      // the end.
      float maxVolume = volumeBGM;
      float fadeVolume = maxVolume;

      // Fades out at 1 unit per second, so a volume of 0.6 takes about 0.6 s, then fades the new
      // clip in at the same rate.
      if (myAudio.isPlaying) {
         while (true) {
            fadeVolume -= 1f * Time.deltaTime;
            myAudio.volume = fadeVolume;
            if (fadeVolume <= 0d) {
               fadeVolume = 0f;
               break;
            }
            yield return null;
         }

         myAudio.volume = fadeVolume;
         myAudio.Stop();
         yield return null;
      }

      myAudio.clip = BGMs[(int)thisBGM];
      myAudio.loop = playLoop;
      myAudio.Play();

      // When nothing was playing, fadeVolume is still maxVolume, so this loop exits on its first
      // pass and the track starts at full volume; a fade-in follows only a fade-out.
      while (true) {
         fadeVolume += 1f * Time.deltaTime;
         myAudio.volume = fadeVolume;
         if (fadeVolume >= maxVolume) break;

         yield return null;
      }
      // The last step overshoots, so the exact target is set here.
      myAudio.volume = maxVolume;

      yield break;
   }

   /// <summary>
   /// Each step waits 0.02 s but subtracts only one frame's deltaTime, so at high frame rates this
   /// fade can take longer than the one in _PlayBGM.
   /// </summary>
   IEnumerator FadeOutBGMProcess()
   {
      float maxVolume = volumeBGM;
      float fadeVolume = maxVolume;

      if (myAudio.isPlaying) {
         while (true) {
            fadeVolume -= 1f * Time.deltaTime;
            myAudio.volume = fadeVolume;
            if (fadeVolume <= 0d) {
               fadeVolume = 0f;
               break;
            }
            yield return new WaitForSeconds(0.02f);
         }

         myAudio.volume = fadeVolume;
         myAudio.Stop();
         yield return null;
      }
      yield return null;
   }
   
   private void Update()
   {
      // The gear sound is heard only while PlayGear keeps being called; two Updates after the last
      // call its volume drops to 0. The source is muted, not stopped.
      bool isPlaying = (gearCount > 0);
      if (isPlaying) gearCount--;

      gearSource.volume = isPlaying ? volumeSE : 0f;
   }

   public void PlayGear(float slide)
   {
      gearCount = 2;

      // slide maps linearly and is not clamped: 0 gives pitch 0.8, 0.5 gives 1.0, 1 gives 1.2, and
      // 2 gives 1.6.
      pitch = 0.8f + (slide * 0.4f);
      gearSource.pitch = pitch;
   }
}
