/*
 * Pauses every ParticleSystem on this object and its children a set time after Start, and plays
 * them again on ResumeParticles.
 */
using UnityEngine;

public class ParticlePause : MonoBehaviour
{
    public float pauseAfter;
    ParticleSystem[] ps;
 
    // Use this for initialization
    void Start()
    {
        // The pause runs after pauseAfter seconds, by which time the next line has filled ps.
        Invoke("PauseParticles", pauseAfter);
        ps = this.GetComponentsInChildren<ParticleSystem>();
    }
     
    // Update is called once per frame
    void Update()
    {
         
    }
 
    void PauseParticles()
    {
        foreach (ParticleSystem parts in ps) {
            parts.Pause();
        }
    }
     
    public void ResumeParticles()
    {
        foreach (ParticleSystem parts in ps) {
            parts.Play();
        }
    }
}
