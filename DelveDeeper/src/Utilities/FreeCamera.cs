/*
 * Moves a camera position over the ground plane with the right thumbstick. Once the stick is
 * released, it steps the position back to a fixed origin at a set speed per Update. Each Update
 * reads the stick and decides whether the camera is being steered or drifting back; while steered
 * it updates the shared offset that Draw uses to make four edge arrows bob. Callers read CurLoc
 * for the position and IsFinished to learn when the return has reached the origin.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Utilities
{
    public class FreeCamera
    {
        const float WIDTH = 120;
        const float HEIGHT = 120;
        const int OFFSET = 30;
        /// <summary>
        /// Arrow placements and the bob offset are static, so all instances share them, and each
        /// construction recomputes the arrows for its screen size.
        /// </summary>
        static Rectangle[] arrows;

        Vector3 origin;
        Vector3 curLoc;
        float velocity;
        static int variation;

        bool isFinished;
        bool isAnimating;

        public FreeCamera(Vector3 incOrigin, Vector3 incCurLoc, float incVelocity, int screenWidth, int screenHeight)
        {
            origin = incOrigin;
            curLoc = incCurLoc;
            velocity = incVelocity;
            isAnimating = true;

            InitArrows(screenWidth, screenHeight);
        }

        public void Update(GameTime gameTime, GamePadState gp)
        {
            // Any nonzero deflection counts as steering. Only past a magnitude of 0.75 does the
            // camera move, by up to 35 units per axis per Update, with stick-up mapping to
            // negative Z; Y never changes.
            Vector2 v = gp.ThumbSticks.Right;

            if(v.Length() != 0)
            {
                isAnimating = true;
            }
            else
            {
                isAnimating = false;
            }

            if(isAnimating && v.Length() > .75f)  
            {
                float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds;
                elapsed *= 0.01f;
                // The offset follows a sine of total game time: 0.01 radians per millisecond gives
                // a period of about 628 ms, and the int cast keeps it within -8 to 8.
                variation = (int)(Math.Sin(elapsed) * 8);
                curLoc += new Vector3(v.X * 35, 0, -v.Y * 35);
            }
            else if(isAnimating)
            {
                float elapsed = (float)gameTime.TotalGameTime.TotalMilliseconds;
                elapsed *= 0.01f;
                variation = (int)(Math.Sin(elapsed) * 8);
            }
            else
            {
                // Return step: each axis moves at most velocity toward origin and snaps exactly
                // once it is closer than velocity. With curLoc.X 100, origin 0 and velocity 30, X
                // goes 70, 40, 10, then 0.
                Vector3 remainder = origin - curLoc;
                float incX;
                float incZ;
                bool isDone = false;

                if(-velocity < remainder.X && remainder.X < velocity)
                {
                    incX = remainder.X;
                    isDone = true;
                }
                else if(remainder.X > 0)
                {
                    incX = velocity;
                }
                else
                {
                    incX = -velocity;
                }

                if(-velocity < remainder.Z && remainder.Z < velocity)
                {
                    incZ = remainder.Z;
                }
                else if(remainder.Z > 0)
                {
                    incZ = velocity;
                    // isDone ends true only when both axes were already within range, so the
                    // Update that snaps both axes is the one that lands on origin.
                    isDone = false;
                }
                else
                {
                    incZ = -velocity;
                    isDone = false;
                }
                
                curLoc = new Vector3(curLoc.X + incX, curLoc.Y, curLoc.Z + incZ);

                if(isDone)
                {
                    // Nothing here clears isFinished, so it stays true after the first arrival.
                    isFinished = true;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Texture2D arrowTexture)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // Source frames are 120x120 cells side by side in the texture, in the order top,
                // right, bottom, left, so the texture must be at least 480 pixels wide. Top and
                // bottom shift vertically by opposite signs of variation, and right and left shift
                // horizontally.
                spriteBatch.Draw(arrowTexture, new Rectangle(arrows[0].X, arrows[0].Y + variation, arrows[0].Width, arrows[0].Height),new Rectangle(0, 0, 120, 120), Color.White);
                spriteBatch.Draw(arrowTexture, new Rectangle(arrows[1].X + variation, arrows[1].Y, arrows[1].Width, arrows[1].Height),new Rectangle(120, 0, 120, 120), Color.White);
                spriteBatch.Draw(arrowTexture, new Rectangle(arrows[2].X, arrows[2].Y - variation, arrows[2].Width, arrows[2].Height),new Rectangle(240, 0, 120, 120), Color.White);
                spriteBatch.Draw(arrowTexture, new Rectangle(arrows[3].X - variation, arrows[3].Y, arrows[3].Width, arrows[3].Height),new Rectangle(360, 0, 120, 120), Color.White);
            spriteBatch.End();
        }


        static void InitArrows(int screenWidth, int screenHeight)
        {
            arrows = new Rectangle[4];

            // Arrows are drawn at 100x100, while positions use the 120-pixel constants. On a
            // 1280x720 screen, the top arrow sits at (580, 30) and the right arrow at (1130, 300).
            float aWidth = 120 * (100/120f);
            float aHeight = 120 * (100/120f);

            arrows[0] = new Rectangle((int)((screenWidth - WIDTH) * .5f), OFFSET, (int)aWidth, (int)aHeight);
            arrows[1] = new Rectangle(screenWidth - (int)WIDTH - OFFSET, (int)((screenHeight - HEIGHT) * .5f), (int)aWidth, (int)aHeight);
            arrows[2] = new Rectangle((int)((screenWidth - WIDTH) * .5f), screenHeight - (int)HEIGHT - OFFSET, (int)aWidth, (int)aHeight);
            arrows[3] = new Rectangle(OFFSET, (int)((screenHeight - HEIGHT) * .5f), (int)aWidth, (int)aHeight);
        }


        public Vector3 CurLoc
        {
            get { return curLoc; }
        }

        public bool IsFinished
        {
            get { return isFinished; }
        }

        public bool IsAnimating
        {
            get { return isAnimating; }
        }
    }
}
