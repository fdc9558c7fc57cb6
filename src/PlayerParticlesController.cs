/*
 * Empties the particle system on restart so particles from the last run don't stay on screen.
 */
using UnityEngine;

public class PlayerParticlesController : MonoBehaviour
{
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
    }

    void RestartGame()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        ps.Clear();
    }
}
