using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AldaTec.resistanceBlocks.Static;

namespace AldaTec.resistanceBlocks.Engine.Graphics
{
    /// <summary>
    /// Represents a sparkle that is part of the 'sparkle trail' during the game
    /// </summary>
    public class SparkleTrail
    {
        private float Scale = 1.0f;
        private Vector2 Position;
        private Vector2 MoveDirection;
        private float MoveVelocity;
        /// <summary>
        /// Alpha starts at full 255. Its decrease per millisecond is worked out from the lifetime in
        /// the constructors, so it reaches 0 as the sparkle dies.
        /// </summary>
        private float mAlphaValue = 255.0f;
        private float mAlphaChange = 0.1f;
        private string Sprite = "Sparkle-1";

        // The amount of time this sparkle has to live
        private float TimeToLive;
        /// <summary>
        /// Despite the name, this holds the game time at which the sparkle was created, in
        /// milliseconds, and not how long it has been alive.
        /// </summary>
        private float TimeAlive;

        // The sparkle's rotations
        private float Rotation;

        // Private members
        private bool isDead;
        private bool isBreak;

        /// <summary>
        /// Public accessor for if a particular sparkle is dead
        /// </summary>
        public bool IsDead
        {
            get { return isDead; }
        }

        // The loaded sparkle texture
        Texture2D spriteTexture;

        /// <summary>
        /// This is a trail sparkle. Direction, rotation, scale and sprite are all random, and only
        /// the lifetime in milliseconds is set by the caller.
        /// </summary>
        public SparkleTrail(Vector2 startPos, float moveVelocity, float timeToLive)
        {
            // Initialize members
            this.MoveDirection = new Vector2(RandomNumberGenerator.GenerateLimitedRandomNumber(-1, 1),
                RandomNumberGenerator.GenerateLimitedRandomNumber(-1, 1));
            this.MoveVelocity = moveVelocity;
            this.TimeToLive = timeToLive;

            // Store the current total millisecs
            this.TimeAlive = (float)GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds;
            this.Position = startPos;

            // Generate a random rotation and scale
            this.Rotation = RandomNumberGenerator.GenerateLimitedRandomNumber(0, 6);
            // The scale runs from 0.1 to 1.0 at creation, but the first Update clamps it into the
            // range 0.4 to 0.6.
            this.Scale = RandomNumberGenerator.GenerateLimitedRandomNumber(1, 10) / 10.0f;

            // Set the amount by which the alpha value diminishes per millisecond as the sparkle ages
            this.mAlphaChange = this.mAlphaValue / this.TimeToLive;

            // Set the sparkle sprite
            this.Sprite = "Sparkle-" + Convert.ToInt32(MathHelper.Clamp(RandomNumberGenerator.GenerateLimitedRandomNumber(1, 3), 1, 2),
                System.Globalization.CultureInfo.InvariantCulture)
                .ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Load the sparkle sprite
            this.spriteTexture = GlobalObjects.contentManagerObject.Load<Texture2D>(this.Sprite);
        }

        /// <summary>
        /// Constructor overload for sparkle trail constructor
        /// </summary>
        /// <param name="startPos">The starting position of the sparkle trail</param>
        /// <param name="moveVelocity">The velocity of the sparkle trail</param>
        /// <param name="timeToLive">The amount of time the sparkle lives</param>
        /// <param name="sprite">The texture of the sparkle trail</param>
        /// <param name="scale">The scale of the sparkle trail</param>
        /// <param name="moveDirection">The movement direction of the sparkle trail</param>
        public SparkleTrail(Vector2 startPos, float moveVelocity, float timeToLive, string sprite, float scale, Vector2 moveDirection)
        {
            // Initialize members
            this.MoveVelocity = moveVelocity;
            // This is a break sparkle. The caller chooses the sprite, the scale and a fixed
            // direction, and rotation always starts at zero.
            this.TimeToLive = timeToLive;

            // Store the current total millisecs
            this.TimeAlive = (float)GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds;
            this.Position = startPos;

            // Set the rotation and scale
            this.Rotation = 0;
            this.Scale = scale;

            // Set the amount by which the alpha value diminishes per millisecond as the sparkle ages
            this.mAlphaChange = this.mAlphaValue / this.TimeToLive;

            // Set the sparkle sprite
            this.Sprite = sprite;

            // Set the movement direction
            this.MoveDirection = moveDirection;

            // Set the break flag
            this.isBreak = true;

            // If the named sprite fails to load, the sparkle marks itself dead and takes itself
            // out of the tracker during construction. Draw then skips it because spriteTexture stays
            // null.
            try
            {
                // Load the sparkle sprite
                this.spriteTexture = GlobalObjects.contentManagerObject.Load<Texture2D>(this.Sprite);
            }
            catch (ArgumentException)
            {
                // Set the sparkle to dead
                this.isDead = true;

                // Remove the sparkle from the object tracker
                GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
            }
        }

        /// <summary>
        /// Updates a sparkle trail
        /// </summary>
        public void Update()
        {
            // If the sparkle trail is traveling (not breaking)
            if (!this.isBreak)
            {
                // Obtain a reference to the elapsessGameTime
                float dt = (float)GlobalObjects.gameTimeObject.ElapsedGameTime.TotalMilliseconds;

                // Move the sparkle in a random upward direction (this causes sparkles to scatter about in veritcal space)
                this.MoveDirection = Vector2.Normalize(new Vector2(RandomNumberGenerator.GenerateLimitedRandomNumber(-1, 1),
                    RandomNumberGenerator.GenerateLimitedRandomNumber(-1, 0)));

                // Move the sparkle
                this.Position += this.MoveDirection * (this.MoveVelocity / 10) * dt;

                // Rotate the sparkle by a random amount
                this.Rotation += RandomNumberGenerator.GenerateLimitedRandomNumber(-10, 10) / 10.0f;
                // The rotation is clamped and not wrapped, so it sticks at 0 or 2π until the
                // random steps move it away again.
                this.Rotation = MathHelper.Clamp(this.Rotation, 0.0f, MathHelper.TwoPi);

                // Scale the sparkle by a random amount
                this.Scale += RandomNumberGenerator.GenerateLimitedRandomNumber(-10, 10) / 10.0f;
                // Random steps of up to ±1 are much larger than this 0.2 range, so in practice the
                // scale mostly sits at 0.4 or 0.6.
                this.Scale = MathHelper.Clamp(this.Scale, 0.4f, 0.6f);

                // Diminsh the alpha value of the sparkle color
                this.mAlphaValue -= this.mAlphaChange * dt;

                // If the time to live limit has been reached, then kill the sprite
                if (TimeAlive + TimeToLive <= GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds)
                {
                    // Set sprite to dead
                    this.isDead = true;

                    // Kill the sprite
                    GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                }
            }

            // Else the sparkle trail is breaking
            else
            {
                // Obtain a reference to the elapsessGameTime
                float dt = (float)GlobalObjects.gameTimeObject.ElapsedGameTime.TotalMilliseconds;

                // Move the sparkle
                this.Position += this.MoveDirection * (this.MoveVelocity / 100) * dt;

                // Scale the sparkle towards a size of zero as time goes on
                this.Scale -= 1.0f / this.TimeToLive;

                // Diminsh the alpha value of the sparkle color
                this.mAlphaValue -= this.mAlphaChange * dt;

                // If the time to live limit has been reached, then kill the sprite
                if (TimeAlive + TimeToLive <= GlobalObjects.gameTimeObject.TotalGameTime.TotalMilliseconds)
                {
                    // Set sprite to dead
                    this.isDead = true;

                    // Kill the sprite
                    GlobalObjects.CurrentObjectTracker.CurrentObjects.Remove(this);
                }
            }
        }

        /// <summary>
        /// Draws a sparkle trail
        /// </summary>
        public void Draw()
        {
            // Draw the sparkle
            if (this.spriteTexture != null)
            {
                // The alpha is clamped to 0 through 255 before the byte cast, because mAlphaValue
                // keeps dropping below zero and would otherwise wrap around.
                GlobalObjects.spriteBatchObject.Draw(this.spriteTexture, this.Position +
                    new Vector2(HelperFunctions.ObserveTitleSafeX(), HelperFunctions.ObserveTitleSafeY()),
                    null, new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(this.mAlphaValue, 0, 255f)),
                    this.Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.0f);
            }
        }
    }
}
