// Stand-in for NGUI's UISlider (with the game's AimValue): a progress bar that can run to a target.
using UnityEngine;

public class UISlider : UIProgressBar
{
    /// <summary>
    /// How much of the bar the run to AimValue covers per second.
    /// </summary>
    private const float AimSpeed = 1f;

    /// <summary>
    /// The game's addition: a value the bar runs to from its current value, frame by frame; -1 means none.
    /// Reaching it clears it back to -1.
    /// </summary>
    public float AimValue = -1f;

    protected virtual void Update()
    {
        if (AimValue < 0f)
        {
            return;
        }
        float aim = Mathf.Clamp01(AimValue);
        value = Mathf.MoveTowards(value, aim, AimSpeed * Time.unscaledDeltaTime);
        if (value == aim)
        {
            AimValue = -1f;
        }
    }
}
