using UnityEngine;

[ExecuteInEditMode]
public class PostProcess : MonoBehaviour {
    public Shader shader;
    public static bool forceDisabled;

    Material material;
    
    public void Start() {
        
        // The material is created before the support checks, so it exists even when the effect
        // ends up disabled; with no shader assigned there is none.
        if (shader) material = new Material(shader);
        
        if (!SystemInfo.supportsImageEffects)  {
            enabled = false;
            return;
        }
        
        if (!shader || !shader.isSupported)       {
            enabled = false;
        }
    }

    void OnDestroy() {
        if (material) DestroyImmediate(material);
    }
    
    public void OnRenderImage(RenderTexture inTexture, RenderTexture outTexture) {
        // If the shader is missing, battery-safe mode is on, or the static switch is set, the
        // image is copied through unchanged.
        if (shader != null && !Main.Instance().IsBatterySafeMode() && !forceDisabled) {
            Graphics.Blit(inTexture, outTexture, material);
        } else {
            Graphics.Blit(inTexture, outTexture);
        }
    }
}
