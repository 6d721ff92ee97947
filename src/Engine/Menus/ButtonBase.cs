using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Menus
{
    /// <summary>
    /// What every menu button holds: its identity, label, state, action and placement.
    /// </summary>
    [Serializable]
    public class ButtonBase
    {
        public int ID;                                  // Identification number within its menu
        public string Text;                             // Label, or sprite name for an icon button
        public bool Active;                             // True while the button is highlighted
        public GlobalObjects.ButtonEvent ClickEvent;    // What a click does
        public Vector2 ButtonPosition;                  // Where the label is drawn
        public SpriteFont Font;                         // Font of the label
        public Color FontColor;                         // Color of the label
    }
}
