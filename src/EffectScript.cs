using System.Collections;
using UnityEngine;

/// <summary>
/// Pooled effect. Play moves it under the parent or the active transform and plays its particles,
/// and End returns it to storage and reports back through the callback, as SoundEffect does.
/// </summary>
public class EffectScript : MonoBehaviour
{
    [SerializeField]
    float duration = 1f;

    public delegate void EndedEffect(EffectScript effect, int index);

    int index;
    Transform trnActive;
    Transform trnStorage;
    Transform myTransform;
    EndedEffect endedEffect;
    bool isPlaying;

    /// <summary>
    /// Must run before Play, which relies on the transforms and the callback set here.
    /// </summary>
    public void Init(int index, Transform trnActive, Transform trnStorage, EndedEffect endedEffect)
    {
        this.index = index;
        this.endedEffect = endedEffect;
        this.trnActive = trnActive;
        this.trnStorage = trnStorage;
        myTransform = transform;
    }

    public void Play(Transform parent, Quaternion rotation)
    {
        myTransform.SetParent(parent, false);
        myTransform.localPosition = Vector3.zero;
        myTransform.rotation = rotation;
        StartCoroutine(_Play());
    }

    public void Play(Vector3 position, Quaternion rotation)
    {
        myTransform.SetParent(trnActive, false);
        myTransform.position = position;
        myTransform.rotation = rotation;
        StartCoroutine(_Play());
    }

    /// <summary>
    /// Does nothing while the effect is idle in storage, so ending every effect at once does not
    /// push idle ones onto the pool twice.
    /// </summary>
    public void End()
    {
        if (!isPlaying)
            return;
        isPlaying = false;
        StopAllCoroutines();
        myTransform.SetParent(trnStorage, false);
        myTransform.localPosition = Vector3.zero;
        endedEffect(this, index);
    }

    IEnumerator _Play()
    {
        isPlaying = true;
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
            particle.Play();
        yield return new WaitForSeconds(duration);
        End();
    }
}
