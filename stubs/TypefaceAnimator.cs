// Plain stand-in for TypefaceAnimator (text animation plug-in): Play runs progress to 1 over duration.
using UnityEngine;

public class TypefaceAnimator : MonoBehaviour
{
    public float progress;
    public float duration = 1f;
    public bool isPlaying;

    /// <summary>Runs progress from its current value to 1 over duration, frame by frame.</summary>
    public void Play()
    {
        isPlaying = true;
    }

    void Update()
    {
        if (!isPlaying) return;
        progress = duration > 0f ? progress + Time.deltaTime / duration : 1f;
        if (progress >= 0.9999f) // float steps of 1/60 may fall just short of 1
        {
            progress = 1f;
            isPlaying = false;
        }
    }
}
