using System;
using UnityEngine;

namespace VelsaVio
{
    [Serializable]
    public class SWDText
    {
        public int I;
        public string T;
        public int A;
        public SWDText(int index, string text, int align)
        {
            I = index;
            T = text;
            A = align;
        }
    }
    [Serializable]
    public class SWDScheme
    {
        public int I;
        public string S;
        public string T;
        public int A;
        public SWDScheme(int index, string scheme, string text, int align)
        {
            I = index;
            T = text;
            S = scheme;
            A = align;
        }
    }
    [Serializable]
    public class SWDImage
    {
        public int I;
        public int W;
        public int H;
        public string D;
        public SWDImage(int index, Texture2D tex)
        {
            I = index;
            W = tex.width;
            H = tex.height;
            // The image is kept as PNG bytes in Base64 text so it fits a string field, while W and
            // H keep the size needed to rebuild it.
            D = System.Convert.ToBase64String(tex.EncodeToPNG());
        }
        public Texture2D RetrieveTexture()
        {
            byte[] bin = System.Convert.FromBase64String(D);
            // The width and height here are only initial, because LoadImage replaces the contents
            // and resizes the texture to the decoded PNG.
            Texture2D tex = new Texture2D(W, H);
            tex.LoadImage(bin);
            return tex;
        }
    }

    /// <summary>
    /// A scheme document cluster.
    /// </summary>
    [SerializeField]
    public class SWD_Document
    {
        public SWD_Document(SWDText[] textElements, SWDImage[] imageElements, SWDScheme[] schemeElements)
        {
            TextElements = textElements;
            ImageElements = imageElements;
            SchemeElements = schemeElements;
        }

        public SWDText[] TextElements;
        public SWDImage[] ImageElements;
        public SWDScheme[] SchemeElements;
    }

    /// <summary>
    /// A scheme document cluster.
    /// </summary>
    [Serializable]
    public struct Document_Scheme
    {
        public Vector3 ViewPos;
        public float ViewZoom;
        public Action_CreateComponent[] Components;
        public Action_CreatePin[] Pins;
        /// <summary>
        /// Wires look up their pins by identifier, so the components and pins they name must be
        /// created before the wires.
        /// </summary>
        public Action_CreateWire[] Wires;

        public Document_Scheme(Vector3 pos, float zoom, Action_CreateComponent[] components, Action_CreatePin[] pins, Action_CreateWire[] wires)
        {
            ViewPos = pos;
            ViewZoom = zoom;
            Components = components;
            Pins = pins;
            Wires = wires;
        }
    }
}
