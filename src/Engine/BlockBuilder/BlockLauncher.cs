/*
 * Marks the board column that the current piece is being shot into with a pulsing sprite. The
 * constructor stores the board origin and a double-height size. Update moves the sprite above the
 * column given by the shoot index and steps its alpha between 150 and 255. Draw renders it with a
 * black tint at that alpha, offset into the title-safe area.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Static;
using AldaTec.resistanceBlocks.Engine.Graphics;

namespace AldaTec.resistanceBlocks.Engine.BlockBuilder
{
    [Serializable]
    public class BlockLauncher : BlockBase
    {
        public float StartX;
        public float StartY;
        public int LineWidth;
        public int counter;
        public int counterTwo;
        public bool counterUp;

        public int blockShoot;

        float locationY;

        int mAlphaValue = 255;
        bool fadeIn;

        public BlockLauncher() { }

        public BlockLauncher(Vector2 backgroundBoardPosition, int lineWidth, int height, int width)
        {
            LineWidth = lineWidth;
            BlockSize.X = width;
            // Height is doubled, and Update places the sprite BlockSize.Y above the board's top
            // edge, so its bottom edge meets the top of the board.
            BlockSize.Y = height * 2;
            StartX = backgroundBoardPosition.X;
            StartY = backgroundBoardPosition.Y;
            locationY = backgroundBoardPosition.Y;
            // This is the same spot Update computes for column zero: StartX plus one line width.
            BlockPosition = new Vector2(StartX + lineWidth, StartY);

        }

        public void Reset(int currentBlockShoot)
        {
            counterUp = false;
            counterTwo = 0;
            counter = 0;
            blockShoot = currentBlockShoot;
        }

        public void LoadContent()
        {

        }

        public void Update(int currentBlockShoot, int count, int pieceTiming)
        {
            blockShoot = currentBlockShoot;

            BlockPosition = new Vector2((int)(StartX + blockShoot * BlockSize.X + LineWidth * blockShoot + LineWidth), locationY - BlockSize.Y);

            // Alpha starts at 255 with fadeIn false, so it falls by 5 per call and reaches 150
            // after 21 calls. It then turns and climbs back, and the cycle repeats. These two
            // bounds set the direction at each end.
            if (mAlphaValue >= 255)
            {
                mAlphaValue = 255;
                fadeIn = false;
            }
            if (mAlphaValue <= 150)
            {
                mAlphaValue = 150;
                fadeIn = true;
            }

            if (fadeIn)
            {
                mAlphaValue += 5;
            }
            else
            {
                mAlphaValue -= 5;
            }
        }

        public void Draw()
        {
            GlobalObjects.spriteBatchObject.Draw(GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].Texture, new Rectangle((int)BlockPosition.X + HelperFunctions.ObserveTitleSafeX(),
                                                                    (int)BlockPosition.Y + HelperFunctions.ObserveTitleSafeY(),
                                                                    (int)BlockSize.X, (int)BlockSize.Y),
                                                                    GlobalObjects.AvailableLevelSpriteSheets[GlobalObjects.CurrentLevelName].SourceRectangle("BlockLauncher"),
                                                                    new Color((byte)0, (byte)0, (byte)0, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)));

        }

    }
}
