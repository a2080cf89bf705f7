/*
 * Pooled one-shot sound. Init stores an active parent, a storage parent and a completion callback,
 * and it must run before Play. Play moves the object under the active parent, sets up the
 * AudioSource and starts a coroutine that polls each frame until playback stops. End then returns
 * the object to storage and reports it through the callback so it can be reused.
 */
using UnityEngine;
using System.Collections;

public class SoundEffect : MonoBehaviour
{
    [SerializeField]
    AudioSource audioSource;

    public string audioName { get { return audioSource.clip.name; } }

    public delegate void EndedSound(SoundEffect effect);

    Transform trnActive;
    Transform trnStorage;

    Transform myTransform;
    EndedSound endedEffect;

    public void Init(Transform trnActive, Transform trnStorage, EndedSound endedEffect)
    {
        this.endedEffect = endedEffect;
        this.trnActive = trnActive;
        this.trnStorage = trnStorage;

        myTransform = transform;
    }

    public void Play(AudioClip clip, Vector3 pos, float volume, float pitch = 1f)
    {
        // With worldPositionStays set to false, pos is taken relative to trnActive.
        myTransform.SetParent(trnActive, false);
        myTransform.localPosition = pos;

        audioSource.clip = clip;
        audioSource.pitch = pitch;
        audioSource.volume = volume;

        StartCoroutine(_Play());
    }

    void End()
    {
        myTransform.SetParent(trnStorage, false);
        myTransform.localPosition = Vector3.zero;

        endedEffect(this);
    }

    IEnumerator _Play()
    {
        audioSource.Play();

        while (audioSource.isPlaying)
        {
            yield return null;
        }

        End();
    }
}
