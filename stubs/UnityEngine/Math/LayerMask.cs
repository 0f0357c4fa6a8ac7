// Stand-in for the Unity engine's LayerMask: real math, written for the headless build.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A bit mask of layers (bit n set = layer n included).
    public struct LayerMask
    {
        private int m_Mask;

        // Layer names and numbers (0..31). Unity's built-in layers; the host adds the project's named layers.
        public static Dictionary<string, int> Layers = new Dictionary<string, int>(StringComparer.Ordinal)
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName != null && Layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            return -1;
        }

        // Unknown names are skipped.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0 && layer < 32)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
