using UnityEngine;

// The sweeper's plow: throws its particles while the sweeper cleans an area.
public class SnowPlow : MonoBehaviour
{
    ParticleSystem particles;

    void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        if (CleaningAreaManager.Instance == null)
            return;
        CleaningAreaManager.Instance.CleaningAreaEnter += HandleCleaningAreaEnter;
        CleaningAreaManager.Instance.CleaningAreaExit += HandleCleaningAreaExit;
    }

    void OnDestroy()
    {
        if (CleaningAreaManager.Instance == null)
            return;
        CleaningAreaManager.Instance.CleaningAreaEnter -= HandleCleaningAreaEnter;
        CleaningAreaManager.Instance.CleaningAreaExit -= HandleCleaningAreaExit;
    }

    void HandleCleaningAreaEnter()
    {
        if (particles)
            particles.Play();
    }

    void HandleCleaningAreaExit()
    {
        if (particles)
            particles.Stop();
    }
}
