using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AldaTec.resistanceBlocks.Engine.Animation
{
    /// <summary>
    /// Animation Object For Loading An Animation and Passing It Into The Queue
    /// </summary>
    [Serializable]
    public class AnimationObject : AnimationObjectBase
    {
        /// <summary>
        /// Frames are not serialized, so a deserialized object has an empty list until AddFrame is
        /// called again.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, string> FrameList = new Dictionary<int,string>();
        
        public AnimationObject()
        {
        }

        public AnimationObject(string blockType, string animationType)
        {
            BlockType = blockType;
            AnimationType = animationType;
        }
        public void LoadTexture()
        {
        }
        /// <summary>
        /// Adds a frame to the animation object.
        /// </summary>
        /// <param name="frame">Framge number to add</param>
        /// <param name="imagePath">Full path to the image.</param>
        public void AddFrame(int frame, string imagePath)
        {
            //Add It To The List
            FrameList.Add(frame, imagePath.Substring(imagePath.LastIndexOf("\\", StringComparison.CurrentCulture) + 1).Replace(".png", ""));
        }
    }
}
