/*
 * Keeps one material built on Unity's GUI/Text Shader and four textures, all loaded once in the
 * static constructor. Each setter changes that single material in place, so color, texture and
 * scale stay set for every later user until changed again. Callers must set them before drawing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelsaVio
{
    // at the moment the material manager is very basic and it is designed to work with our bare-bones shader, which is derived from the normal text shader.
    public static class MaterialManager
    {
        private static Dictionary<TextureType, Texture> _textures = new Dictionary<TextureType, Texture>();
        private static Material _material;
        /// <summary>
        /// One UV per quad corner: (0,0), (1,0), (1,1), (0,1) run counter-clockwise around the
        /// texture.
        /// </summary>
        public static Vector2[] texCoords = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };

        static MaterialManager()
        {
            _material = new Material(Shader.Find("GUI/Text Shader"));
            _textures.Add(TextureType.Normal, Resources.Load<Texture>("pixel"));
            _textures.Add(TextureType.Dashed, Resources.Load<Texture>("line_dashed"));
            _textures.Add(TextureType.Pin, Resources.Load<Texture>("pin"));
            _textures.Add(TextureType.Midpoint, Resources.Load<Texture>("midpoint"));
        }

        public static Material Material
        {
            get { return _material; }
        }

        public static void SetScale(Vector2 scale)
        {
            _material.mainTextureScale = scale;
        }
        public static void SetColor(Color color)
        {
            _material.SetColor("_Color", color);
        }
        public static void SetTexture(TextureType texture)
        {
            // Only the four types added in the static constructor have entries; any other value
            // throws.
            _material.SetTexture("_MainTex", _textures[texture]);
        }
        public static void SetTexture(Texture texture)
        {
            _material.SetTexture("_MainTex", texture);
        }
    }
}
