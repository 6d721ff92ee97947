/*
 * Holds the data for one game block: its identifiers, image names for each display state,
 * animation frame counts and frame-image lookups, grid and on-deck positions, size, drop speed,
 * point value and lifecycle state. The class is marked serializable, but the two frame-image
 * dictionaries are excluded from XML output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using AldaTec.resistanceBlocks.Engine.Graphics;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.BlockBuilder
{
    [Serializable]
    public class BlockBase : IComparable<Object>
    {
        public string Name;
        public int ID;
        public int Number;
        public string BlockImageName;
        public string BlockImageNameNext;
        public string BlockImageNamePrevious;
        public string BlockImageNameActive;
        public int MaxContinuousFrames;
        public int MaxDestroyFrames;
        /// <summary>
        /// XmlSerializer cannot write Dictionary types, so this lookup and the next one are skipped
        /// and come back empty or null after an XML load.
        /// </summary>
        [XmlIgnoreAttribute]
        public Dictionary<int, string> ContinuousAnimationImages;
        [XmlIgnoreAttribute]
        public Dictionary<int, string> DestroyAnimationImages;
        public bool BlockPath;
        public string BlockImageNameCurrent;
        public int AnimationFrame = 1;
        public Vector2 BlockPosition;
        public Vector2 BlockPositionOnDeck;
        public Vector2 BlockSize;
        public string BlockType;
        public float DropSpeed;
        public bool IsRunningAnimation;
        public bool IsRunningContinuousAnimation;
        public int PointValue = 0;
        public BlockState CurrentState;

        public enum BlockState
        {
            Active,
            Passive,
            Disposed,
            OnDeck,
            Disposing
        }

        /// <summary>
        /// Returns -1 for every argument, including this same instance or null, so the result never
        /// depends on the two blocks being compared.
        /// </summary>
        public int CompareTo(Object o)
        {
            return -1;
        }
    }
}
