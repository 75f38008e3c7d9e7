/*
 * Copies the ambient light and fog settings held here into the scene's global RenderSettings, at
 * Start and on each Apply call. ExecuteInEditMode makes Start run in the editor too.
 */
using System;
using UnityEngine;

[Serializable]
public class FogConfiguration {
    public FogMode mode = FogMode.ExponentialSquared;
    public Color color = Color.gray;
    /// <summary>
    /// Density is used by the exponential fog modes. The linear start and end are used only by
    /// Linear.
    /// </summary>
    public float density = 0.01f;
    public float linearStart = 0.0f;
    public float linearEnd = 300.0f;
}

[ExecuteInEditMode]
public class RenderSettingsConfiguration : MonoBehaviour {

    public bool useFog = false;
    public Color ambientLight = Color.gray;

    public FogConfiguration fog = new FogConfiguration();

	// Use this for initialization
	void Start () {
        Apply();
	}
    
    public void Apply() {
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.fog = useFog;
        RenderSettings.fogColor = fog.color;
        RenderSettings.fogMode = fog.mode;
        RenderSettings.fogDensity = fog.density;
        RenderSettings.fogStartDistance = fog.linearStart;
        RenderSettings.fogEndDistance = fog.linearEnd;
    }
}
