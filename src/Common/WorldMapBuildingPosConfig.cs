/*
 * Stores world-map building positions as Vector2 values copied from RectTransforms.
 */
using UnityEngine;
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class WorldMapBuildingPosConfig : JsonData
    {
        public Vector2[] WorldMapBuildingPositions;

        public WorldMapBuildingPosConfig()
        {
        }
        
        public void Init(RectTransform[] rects)
        {
            // Skips rects[0], so five rects give four positions, and rects[1] goes to slot 0; an
            // empty array gives a negative length, which throws.
            WorldMapBuildingPositions = new Vector2[rects.Length - 1];
            for (int i = 1; i < rects.Length; i++)
            {
                WorldMapBuildingPositions[i - 1] = rects[i].anchoredPosition;
            }
        }
    }
}
