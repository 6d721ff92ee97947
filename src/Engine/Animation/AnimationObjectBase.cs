using System;
using System.Xml.Serialization;
using System.Reflection.Emit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AldaTec.resistanceBlocks.Engine.Animation
{
    //For serialization, base class will get the blockType and AnimationType
    [Serializable]
    public class AnimationObjectBase
    {
        /// <summary>
        /// Both are stored as strings, so any lookups on them must match the text exactly.
        /// </summary>
        public string BlockType;
        public string AnimationType;
        public AnimationObjectBase()
        {
        }
    }
}
