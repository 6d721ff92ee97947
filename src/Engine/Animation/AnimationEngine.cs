using System;
using System.Collections.Generic;

namespace AldaTec.resistanceBlocks.Engine.Animation
{
    [Serializable()]
    public class AnimationEngine
    {
        //we need a list of all current animations
        public List<Animation> CurrentAnimations;

        #region Constructor

        /// <summary>
        /// CurrentAnimations is not created here and stays null until a caller assigns it.
        /// </summary>
        public AnimationEngine()
        {
            
        }
        #endregion //Constuctor

    }//class AnimationEngine
}
