// Stand-ins for the camera image effects (mobile bloom, radial blur, blurred UI backdrop): there is no renderer, so they hold what the game sets.
using UnityEngine;

public class ImageEffect_MoblieBloom : MonoBehaviour
{
    public Color colorMix = Color.white;
    public float threshold;
    public float intensity;
    public float BlurSize;
}

public class ImageEffect_RadialBlur : MonoBehaviour
{
    public float SampleStrength;
}

public static class H3DUIBlur
{
    /// <summary>
    /// The blurred shot of what the cameras see: with no renderer, a blank texture of the size
    /// asked for.
    /// </summary>
    public static RenderTexture CaptureScreenshot(Camera[] cameras, int width, int height, int blurTimes)
    {
        RenderTexture texture = new RenderTexture(width, height, 0);
        texture.name = "H3DUIBlur";
        return texture;
    }

    public static void ReleaseRenderTexture(RenderTexture texture)
    {
    }
}
