/*
 * Switches a vehicle between its own materials and flat tinted locked materials. Awake caches each
 * child renderer's original materials and builds one locked material per renderer. SetLocked tints
 * those and puts them in place, and SetUnlocked restores the cached originals. Awake must run
 * before either call.
 */
using System;
using System.Linq;
using UnityEngine;

public class VehicleLocker : MonoBehaviour {

    // Meshes
    private MeshRenderer[] renderers;
    private Material[][] unlockedMaterials;
    private Material[] lockedMaterials;

    // Skinned meshes
    private SkinnedMeshRenderer[] skinnedRenderers;
    private Material[] unlockedSkinnedMaterials;
    private Material[] lockedSkinnedMaterials;

    // Awake is called when the script instance is being loaded.
    private void Awake() {

        renderers = this.gameObject.GetComponentsInChildren<MeshRenderer>();

        unlockedMaterials = new Material[renderers.Length][];
        lockedMaterials = new Material[renderers.Length];
        for (int i = 0; i < renderers.Length; ++i) {

            unlockedMaterials[i] = renderers[i].sharedMaterials;

            // Renderers whose name contains shadow get a copy of their own first material, so they
            // keep its shader. All others get a new gray Diffuse material.
            if (renderers[i].name.ToLower().Contains("shadow")) {
                lockedMaterials[i] = new Material(renderers[i].sharedMaterial);
            }
            else {
                lockedMaterials[i] = new Material(Shader.Find("Diffuse"));
                lockedMaterials[i].color = Color.gray;
            }
        }
        
        // Now the skinned meshes
        skinnedRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        unlockedSkinnedMaterials = new Material[skinnedRenderers.Length];
        lockedSkinnedMaterials = new Material[skinnedRenderers.Length];
        for (int i = 0; i < skinnedRenderers.Length; ++i) {
            unlockedSkinnedMaterials[i] = skinnedRenderers[i].sharedMaterial;

            lockedSkinnedMaterials[i] = new Material(Shader.Find("Diffuse"));
            lockedSkinnedMaterials[i].color = Color.gray;
        }
    }

    public void SetLocked(Color color) {
        for (int i = 0; i < renderers.Length; ++i) {
            // The tint also replaces the color of the shadow copies.
            lockedMaterials[i].color = color;

            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; ++j) {
                materials[j] = lockedMaterials[i];
            }

            // The edited array is assigned back, so every slot of this renderer shares the one
            // locked material.
            renderers[i].sharedMaterials = materials;
        }

        // Set skinned meshes
        for (int i = 0; i < skinnedRenderers.Length; ++i) {
            lockedSkinnedMaterials[i].color = color;
            // Only the first material of a skinned mesh is swapped, and SetUnlocked restores only
            // that one.
            skinnedRenderers[i].sharedMaterial = lockedSkinnedMaterials[i];
        }
    }

    public void SetUnlocked() {
        // Set meshes
        for (int i = 0; i < renderers.Length; ++i) {
            // Restores the arrays taken in Awake, so material changes made after Awake are not
            // kept.
            renderers[i].sharedMaterials = unlockedMaterials[i];
        }

        // Set skinned meshes
        for (int i = 0; i < skinnedRenderers.Length; ++i) {
            skinnedRenderers[i].sharedMaterial = unlockedSkinnedMaterials[i];
        }
    }

    // The locked materials were made in Awake, so they go with this component.
    private void OnDestroy() {
        for (int i = 0; i < lockedMaterials.Length; ++i) {
            Destroy(lockedMaterials[i]);
        }
        for (int i = 0; i < lockedSkinnedMaterials.Length; ++i) {
            Destroy(lockedSkinnedMaterials[i]);
        }
    }
}
