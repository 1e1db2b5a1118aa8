using UnityEngine;

// Forces the particle system to use unscaled time.
[RequireComponent(typeof(ParticleSystem))]
public class UnscaledTimeParticle : MonoBehaviour
{
  ParticleSystem particleSystem_;
 
  void Awake()
  {
    particleSystem_ = GetComponentInParent<ParticleSystem>();
  }

  /// <summary>
  /// Only steps the system while the game is nearly or fully paused (timeScale below 0.01).
  /// </summary>
  void Update ()
  {
        if (Time.timeScale < 0.01f)
            particleSystem_.Simulate(Time.unscaledDeltaTime, true, false);
  }
}
