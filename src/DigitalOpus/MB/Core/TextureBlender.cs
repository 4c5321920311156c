/*
 * Declares hooks chosen by shader name that adjust texture pixels during tinting, compare and copy
 * non-texture material properties, and supply a color when a texture is missing.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core{
    public interface TextureBlender{
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
