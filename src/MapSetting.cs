/*
 * Copies this component's fields onto Unity's scene-wide RenderSettings at Start, and again every
 * frame while IsEditor is set, so fog, ambient light, skybox, halo and flare follow the inspector
 * values.
 */
using UnityEngine;

/// <summary>
/// Makes Start and Update also run in the editor, so edits can show without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class MapSetting : MonoBehaviour {

	#region Variable
	
	public bool Fog;
	public Color FogColor;
	public FogMode Fogmode;
	public float FogDensity;
	/// <summary>
	/// The linear start and end distances apply only when Fogmode is Linear; FogDensity drives the
	/// exponential modes.
	/// </summary>
	public float LinearFogStart;
	public float LinearFogEnd;
	public Color AmbientLight;
	public Material SkyboxMaterial;
	public float HaloStrength;
	public float FlareStrength;
	public float FlareFadeSpeed;
	public bool IsEditor;

	#endregion

	#region UnityMethod

	void Start () {
		ChangeValue();
	}

	void Update () {
		// With IsEditor off, field changes made after Start are not applied.
		if (IsEditor){
			ChangeValue();
		}
	}

	#endregion

	#region MyMethod

	/// <summary>
	/// RenderSettings is shared by the scene, so each call overwrites values any other code has
	/// set.
	/// </summary>
	void ChangeValue () {
		RenderSettings.fog = Fog;
		RenderSettings.fogColor = FogColor;
		RenderSettings.fogMode = Fogmode;
		RenderSettings.fogDensity = FogDensity;
		RenderSettings.fogStartDistance = LinearFogStart;
		RenderSettings.fogEndDistance = LinearFogEnd;
		RenderSettings.ambientLight = AmbientLight;
		RenderSettings.skybox = SkyboxMaterial;
		RenderSettings.haloStrength = HaloStrength;
		RenderSettings.flareStrength = FlareStrength;
		RenderSettings.flareFadeSpeed = FlareFadeSpeed;
	}

	#endregion

}
