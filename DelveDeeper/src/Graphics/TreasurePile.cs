/*
 * Models a pile of treasure lying on one map hex and draws it as a flat textured quad that grows
 * with the number of items. The pile records each added TreasureType in a list and removes them
 * last in, first out. It tracks one PileType, which is either a single kind or MIXED, and that
 * type chooses the texture band. Changes only set the changed flag; Update rebuilds the vertices
 * on the next frame. Piles read back by serialization get their origin through
 * SetOriginFromSerialization and then need SetUpSerializedTreasurePilesForPlay before play. All
 * piles share one pulsing ambient colour driven by the static UpdateAmbient.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Graphics
{
    public class TreasurePile
    {
        /// <summary>
        /// Values 1 to 4 are the texture bands LoadVertices samples; NONE has no band.
        /// </summary>
        public enum PileType {NONE = 0, GOLD = 1, GEM = 2, MITHRIL = 3, MIXED = 4};

        private PileType pileType;
        private int mapIndex;

        /// <summary>
        /// Shared by every pile and pulsed by UpdateAmbient; only X and Y change.
        /// </summary>
        private static Vector4 ambient = new Vector4(0.75f, 0.75f, 0.5f, 1f);

        private Vector3 origin;
        /// <summary>
        /// Anchor point after the Z offset. LoadVertices moves origin away from it as the pile
        /// grows, so the pile's +Z edge stays fixed here.
        /// </summary>
        private Vector3 curCenter;

        private List<TreasureType> treasures;

        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        private BoundingBox bbox;

        /// <summary>
        /// Item count, kept equal to the treasures list by AddTreasure and RemoveTreasure and reset
        /// from the list after deserialization.
        /// </summary>
        private int ammount;

        private bool changed;
        private bool isEmpty;

        /// <summary>
        /// Starts false, so the pulse first falls from 0.75.
        /// </summary>
        private static bool isAmbientRising;

        public List<TreasureType> Treasures
        {
            get { return treasures; }
            set { treasures = value; }
        }

        public int Ammount
        {
            get { return ammount; }
        }

        public int MapIndex
        {
            get { return mapIndex; }
            set { mapIndex = value; }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
        }

        public BoundingBox Bbox
        {
            get { return bbox; }
        }

        public int Pile_Type
        {
            get { return (int)pileType; }
        }

        /// <summary>
        /// Uses the same placement as the constructor: the 50 by 50 hit box is centred on the given
        /// point, then the drawn origin is shifted 52 along Z and raised to 0.4. curCenter is set
        /// later by SetUpSerializedTreasurePilesForPlay.
        /// </summary>
        public Vector3 SetOriginFromSerialization
        {
            set
            {
                origin = value;
                bbox = new BoundingBox(new Vector3(origin.X - 25, -1f, origin.Z - 25),
                                       new Vector3(origin.X + 25, 2f, origin.Z + 25));
                origin.Z += 52;
                origin.Y = 0.4f;
            }
        }

        public Vector3 Origin
        {
            get { return origin; }
        }

        /// <summary>
        /// Gives the quad corner at (-w/2, 0, -l/2) in world space; together with MousePositionLR
        /// it spans the pile for mouse tests. Both read vertices, so Load must have run.
        /// </summary>
        public Vector3 MousePositionUL
        {
            get { return vertices[0].Position + origin; }
        }

        public Vector3 MousePositionLR
        {
            get { return vertices[1].Position + origin; }
        }

        /// <summary>
        /// The given type only sets the starting PileType; the list stays empty and the amount
        /// stays 0 until AddTreasure is called. The box is taken before origin moves 52 along Z, so
        /// clicks still hit the hex while the drawing sits offset from it.
        /// </summary>
        public TreasurePile(TreasureType incTreasureType, Vector3 incOrigin, int incMapIndex)
        {
            switch (incTreasureType)
            {
                case TreasureType.GOLD:
                    pileType = PileType.GOLD;
                    break;

                case TreasureType.GEM:
                    pileType = PileType.GEM;
                    break;

                case TreasureType.MITHRIL:
                    pileType = PileType.MITHRIL;
                    break;

                default:
                    pileType = PileType.NONE;
                    break;
            }

            treasures = new List<TreasureType>();
            origin = incOrigin;

            origin.Y = .4f;

            bbox = new BoundingBox(new Vector3(origin.X - 25, -1f, origin.Z - 25),
                                    new Vector3(origin.X + 25, 2f, origin.Z + 25));

            origin.Z += 52;
            curCenter = origin;

            mapIndex = incMapIndex;

            ammount = 0;
        }

        public TreasurePile() { }

        /// <summary>
        /// Rebuilds runtime state from the deserialized treasures list: the anchor, the amount, a
        /// pending vertex rebuild and the pile type. A NONE type takes the first item's kind; after
        /// that, the first item of another kind makes it MIXED and ends the scan. Example: GOLD,
        /// GOLD, GEM gives GOLD, then MIXED at the third item.
        /// </summary>
        public void SetUpSerializedTreasurePilesForPlay()
        {
            curCenter = origin;
            ammount = treasures.Count;
            changed = true;

            for (int i = 0; i < treasures.Count; i++)
            {
                if (pileType == PileType.NONE)
                {
                    switch (treasures[i])
                    { 
                        case TreasureType.GOLD:
                            pileType = PileType.GOLD;
                            break;

                        case TreasureType.GEM:
                            pileType = PileType.GEM;
                            break;

                        case TreasureType.MITHRIL:
                            pileType = PileType.MITHRIL;
                            break;
                    }
                }
                else if (pileType == PileType.GOLD)
                {
                    switch (treasures[i])
                    {
                        case TreasureType.GOLD:
                            continue;

                        case TreasureType.GEM:
                            pileType = PileType.MIXED;
                            break;

                        case TreasureType.MITHRIL:
                            pileType = PileType.MIXED;
                            break;
                    }
                }
                else if (pileType == PileType.GEM)
                {
                    switch (treasures[i])
                    {
                        case TreasureType.GEM:
                            continue;

                        case TreasureType.GOLD:
                            pileType = PileType.MIXED;
                            break;

                        case TreasureType.MITHRIL:
                            pileType = PileType.MIXED;
                            break;
                    }
                }
                else if (pileType == PileType.MITHRIL)
                {
                    switch (treasures[i])
                    {
                        case TreasureType.MITHRIL:
                            continue;

                        case TreasureType.GOLD:
                            pileType = PileType.MIXED;
                            break;

                        case TreasureType.GEM:
                            pileType = PileType.MIXED;
                            break;
                    }
                }

                if (pileType == PileType.MIXED)
                {
                    return;
                }
            }
        }

        public void Load(GraphicsDevice device)
        {
            LoadVertices(device);
        }

        /// <summary>
        /// Rebuilds only when an add, a remove or the serialization setup has marked the pile
        /// changed.
        /// </summary>
        public void Update(GraphicsDevice device) 
        {
            if (changed)
            {
                LoadVertices(device);
            }
        }

        /// <summary>
        /// Takes the light type and centre from the tile whose Index matches this pile's mapIndex,
        /// or NONE and Vector3.Zero when none does. It then draws the quad twice with
        /// non-premultiplied blending: first with the alpha texture and the shared ambient, then
        /// with the colour texture and zero ambient.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D treasureTexture, Texture2D treasureAlphaTexture, TileEffectManager tileEffectIncidentalEffect, List<Tile> tiles)
        {
            //Draw the alpha channel so that the treasure draws with a clear background
            TileLightType tlt = TileLightType.NONE;
            Vector3 tileCenter = Vector3.Zero;

            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tlt = tiles[i].TileLightType;
                    tileCenter = tiles[i].Center;
                    break;
                }
            }

            tileEffectIncidentalEffect.SetEffectParams(tlt, treasureAlphaTexture, origin, tileCenter, true, 1f, ambient);
            foreach (EffectPass pass in tileEffectIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Set inside each pass because pass.Apply can apply render state from the effect.
                device.BlendState = BlendState.NonPremultiplied;

                device.SamplerStates[0] = SamplerState.LinearClamp;
            

                device.DrawUserPrimitives
                (
                PrimitiveType.TriangleList, vertices, 0, 2
                );
            }

            // Blend state goes back to Opaque after each group of passes, so later draws are not
            // blended.
            device.BlendState = BlendState.Opaque;

            tileEffectIncidentalEffect.SetEffectParams(tlt, treasureTexture, origin, tileCenter, true, 1f, Vector4.Zero);
            foreach (EffectPass pass in tileEffectIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;

                device.SamplerStates[0] = SamplerState.LinearClamp;


                device.DrawUserPrimitives
                (
                PrimitiveType.TriangleList, vertices, 0, 2
                );
            }

            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Keeps the type single only when the item matches it; any other kind, including the first
        /// item on a NONE pile, makes it MIXED. Example: a GOLD pile stays GOLD when gold is added
        /// and turns MIXED when a gem is added.
        /// </summary>
        public void AddTreasure(TreasureType tt)
        {
            switch (tt)
            {
                case TreasureType.GOLD:
                    if (pileType != PileType.GOLD)
                    {
                        pileType = PileType.MIXED;
                    } 
                    break;

                case TreasureType.GEM:
                    if (pileType != PileType.GEM)
                    {
                        pileType = PileType.MIXED;
                    }
                    break;

                case TreasureType.MITHRIL:
                    if (pileType != PileType.MITHRIL)
                    {
                        pileType = PileType.MIXED;
                    }
                    break;
            }

            treasures.Add(tt);
            ammount++;

            changed = true;
        }

        /// <summary>
        /// Takes the item added last and returns it, or returns NONE when the pile is empty.
        /// PileType is not recomputed, so a MIXED pile stays MIXED. isEmpty is set when the count
        /// reaches zero.
        /// </summary>
        public TreasureType RemoveTreasure()
        {
            TreasureType tt = TreasureType.NONE;

            if (ammount > 0)
            {
                ammount--;

                tt = treasures[treasures.Count - 1];
                treasures.RemoveAt(treasures.Count - 1);

                changed = true;

                if (ammount == 0)
                {
                    isEmpty = true;
                }
            }

            return tt;
        }

        /// <summary>
        /// Each item adds 15% of the base 100 to the side length: 0 items give 100 and 4 give 160.
        /// V spans from ((int)pileType - 1) * 0.25 to pileType * 0.25, so GOLD uses 0 to 0.25 and
        /// MIXED uses 0.75 to 1.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            float drawWidth = ((float)ammount * .15f + 1) * 100;
            float drawLength = ((float)ammount * .15f + 1) * 100;

            vertices = new VertexPositionTexture[6];
            vertices[0].Position = new Vector3(-drawWidth*.5f, 0f, -drawLength*.5f);
            vertices[0].TextureCoordinate.X = 0;
            vertices[0].TextureCoordinate.Y = ((int)pileType-1) * .25f;
            vertices[1].Position = new Vector3(drawWidth*.5f, 0f, drawLength*.5f);
            vertices[1].TextureCoordinate.X = 1;
            vertices[1].TextureCoordinate.Y = ((int)pileType) * .25f;
            vertices[2].Position = new Vector3(-drawWidth*.5f, 0f, drawLength*.5f);
            vertices[2].TextureCoordinate.X = 0;
            vertices[2].TextureCoordinate.Y = ((int)pileType) * .25f;
            vertices[3].Position = new Vector3(drawWidth*.5f, 0f, drawLength*.5f);
            vertices[3].TextureCoordinate.X = 1;
            vertices[3].TextureCoordinate.Y = ((int)pileType) * .25f;
            vertices[4].Position = new Vector3(-drawWidth*.5f, 0f, -drawLength*.5f);
            vertices[4].TextureCoordinate.X = 0;
            vertices[4].TextureCoordinate.Y = ((int)pileType-1) * .25f;
            vertices[5].Position = new Vector3(drawWidth*.5f, 0f, -drawLength*.5f);
            vertices[5].TextureCoordinate.X = 1;
            vertices[5].TextureCoordinate.Y = ((int)pileType-1) * .25f;


            // Pulls origin back by half the length so that the quad runs from curCenter.Z - length
            // to curCenter.Z; a growing pile extends only toward -Z.
            origin.Z = curCenter.Z - drawLength * .5f;

            changed = false;
        }

        /// <summary>
        /// Moves the shared ambient red and green by 0.01 per call, bouncing between 0.5 and 1. The
        /// state is static, so each call changes the colour of every pile; calling it once per pile
        /// per frame speeds the pulse up by the number of piles.
        /// </summary>
        public void UpdateAmbient()
        {
            if (isAmbientRising)
            {
                ambient.X += .01f;
                ambient.Y += .01f;
                if (ambient.X >= 1)
                {
                    isAmbientRising = false;
                }
            }
            else
            {
                ambient.X -= .01f;
                ambient.Y -= .01f;
                if (ambient.X <= .5f)
                {
                    isAmbientRising = true;
                }
            }
        }

    }
}
