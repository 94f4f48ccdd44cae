/*
 * Draws a battle panel over the screen: a translucent backdrop, then a column of stat boxes for
 * live attackers on the left and a mirrored column for live defenders on the right. Callers set
 * isFadingIn or isFadingOut, and Update then steps the alpha over time until it reaches 1 or 0.
 * CombatUpdate counts live combatants and resizes the box arrays. The Update* methods lay the
 * boxes out, and Draw fills each box with the portrait, name, HP, average damage and crit chance
 * of the matching live combatant. Load must run before Draw so the textures and font exist.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics.PackedVector;

using DelveDeeper.Monsters;

namespace DelveDeeper.Combat
{
    public class BattleOverlay
    {
        /// <summary>
        /// Least gap in gt units between two fade steps; at 0.05 alpha per step a full fade takes
        /// 20 steps, so just over 20 * 50 units.
        /// </summary>
        private const float FADE_DELAY = 50f;
        /// <summary>
        /// Size of one stat box and of its frame source region in the incidentals texture.
        /// BOX_HEIGHT is also reused as a horizontal offset for the second column and for the
        /// defender portrait.
        /// </summary>
        private const int BOX_HEIGHT = 120;
        private const int BOX_WIDTH = 200;

        /// <summary>
        /// Static so the textures are loaded once and shared by every instance; Load checks each
        /// one for null before loading it.
        /// </summary>
        private static Texture2D alphaOverlay;
        private static Texture2D battleOverlay;
        private static Texture2D battleIncidentals;

        private static SpriteFont font;

        /// <summary>
        /// Panel area. Box x positions are taken from its Right edge and from 0, and box y
        /// positions from half its Height.
        /// </summary>
        private Rectangle safeDrawBounds;

        /// <summary>
        /// One layout rectangle per live combatant, indexed in the same order that Draw walks the
        /// live entries of the combat lists. Null until CombatUpdate sees a live count that differs
        /// from the stored one.
        /// </summary>
        private Rectangle[] attackerBounds;
        private Rectangle[] defenderBounds;

        /// <summary>
        /// gt value at the last fade step, used to pace the steps by FADE_DELAY.
        /// </summary>
        private double previousGT;

        /// <summary>
        /// Current opacity, 0 to 1. It scales the alpha of every sprite and text drawn.
        /// </summary>
        private float alpha;

        public Boolean isFadingIn;
        public Boolean isFadingOut;

        public Int32 numAttackers, numDefenders;

        public Color attackerColor, defenderColor;

        /// <summary>
        /// Cleared on every fade step so that the next Update lays the boxes out again. Reset also
        /// clears it.
        /// </summary>
        public Boolean updated;

        public BattleOverlay(Rectangle safeDrawBounds, DelveDeeper game)
        {
            this.safeDrawBounds = safeDrawBounds;
        }

        /// <summary>
        /// Each texture is only loaded if it is still null, so a second instance reuses the first
        /// one's textures. The font is reassigned from the game on every call.
        /// </summary>
        public void Load(ContentManager content, DelveDeeper game)
        {
            if (alphaOverlay == null)
            {
                alphaOverlay = content.Load<Texture2D>("Backgrounds\\Sidebar_Alpha");
            }
            if (battleOverlay == null)
            {
                battleOverlay = content.Load<Texture2D>("Backgrounds\\Sidebar_Battle");
            }
            if (battleIncidentals == null)
            {
                battleIncidentals = content.Load<Texture2D>("Backgrounds\\Sidebar_Incidentals");
            }

            font = game.cookies14;
        }

        /// <summary>
        /// The layout refresh is skipped while alpha is 0, which covers a fully faded or reset
        /// panel. Past that point, nothing changes unless a fade flag is set.
        /// </summary>
        public void Update(double gt)
        {
            if (!updated && alpha != 0)
            {
                UpdateAttackerBounds();
                UpdateDefenderBounds();

                updated = true;
            }
            if (!isFadingIn && !isFadingOut)
            {
                return;
            }
            // At most one step per call. If calls come far apart, the fade still moves only 0.05
            // per call, never by elapsed time.
            if (gt > previousGT + FADE_DELAY)
            {
                if (isFadingIn)
                {
                    alpha += (0.05f);
                    updated = false;
                    // Adding 0.05 twenty times in float may land slightly off 1.0, so the value is
                    // clamped and the fade-in flag is cleared here.
                    if (alpha >= 1.0f)
                    {
                        alpha = 1.0f;
                        isFadingIn = false;
                    }
                }
                else if (isFadingOut)
                {
                    alpha -= (0.05f);
                    updated = false;
                    // Once fully transparent, Reset clears both flags, the counts and the bounds,
                    // and the panel stays hidden until a fade-in starts again.
                    if (alpha <= 0.0f)
                    {
                        Reset();
                    }
                }
                previousGT = gt;
            }
        }

        /// <summary>
        /// Tallies entries with HP above zero on each side of the current combat type. A combat
        /// type not listed leaves both counts at 0. Arrays are reallocated and laid out again only
        /// when a count changes, so calling this every frame costs a scan and no allocation.
        /// </summary>
        public void CombatUpdate(Combat combat)
        {
            attackerColor = combat.GetAttackerColor();
            defenderColor = combat.GetDefenderColor();

            Int32 attLive = 0, defLive = 0;
            switch (combat.CombatType)
            {
                case CombatType.DWARF_V_DWARF:
                    for (Int32 i = 0; i < combat.attackerDwarves.Count; i++)
                    {
                        if (combat.attackerDwarves[i].Hp > 0)
                        {
                            attLive++;
                        }
                    }
                    for (Int32 i = 0; i < combat.defenceDwarves.Count; i++)
                    {
                        if (combat.defenceDwarves[i].Hp > 0)
                        {
                            defLive++;
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    for (Int32 i = 0; i < combat.attackerDwarves.Count; i++)
                    {
                        if (combat.attackerDwarves[i].Hp > 0)
                        {
                            attLive++;
                        }
                    }
                    for (Int32 i = 0; i < combat.defenceMonsters.Count; i++)
                    {
                        if (combat.defenceMonsters[i].hp > 0)
                        {
                            defLive++;
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    for (Int32 i = 0; i < combat.attackerMonsters.Count; i++)
                    {
                        if (combat.attackerMonsters[i].hp > 0)
                        {
                            attLive++;
                        }
                    }
                    for (Int32 i = 0; i < combat.defenceDwarves.Count; i++)
                    {
                        if (combat.defenceDwarves[i].Hp > 0)
                        {
                            defLive++;
                        }
                    }
                    break;
            }

            // numAttackers must equal the live count and the length of attackerBounds, because
            // Draw indexes attackerBounds by 0..numAttackers-1 and matches each box to the next
            // live entry.
            if (attLive != numAttackers)
            {
                numAttackers = attLive;
                attackerBounds = new Rectangle[numAttackers];
                UpdateAttackerBounds();
            }
            if (defLive != numDefenders)
            {
                numDefenders = defLive;
                defenderBounds = new Rectangle[numDefenders];
                UpdateDefenderBounds();
            }
        }

        /// <summary>
        /// Backdrop textures are stretched over the whole panel with the fade colour.
        /// NonPremultiplied blending makes the alpha byte of spriteColor act as plain opacity.
        /// Deferred sorting draws in call order, so later boxes paint over earlier ones where they
        /// overlap.
        /// </summary>
        public void Draw(SpriteBatch sb, Combat combat, Texture2D dwarfPortraits, Texture2D monsterPortraits)
        {
            Color spriteColor = new Color(1.0f, 1.0f, 1.0f, alpha);

            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            sb.Draw(alphaOverlay, safeDrawBounds, spriteColor);
            sb.Draw(battleOverlay, safeDrawBounds, spriteColor);

            // With no combat, only the backdrop is drawn, so a fade can run before any combatant
            // data exists.
            if (combat == null)
            {
                sb.End();

                return;
            }

            String text1 = "", text2 = "";
            Int32 statValue;
            // Positions in the combat lists of the last combatant drawn. Each box resumes its
            // search just after the previous one, so the boxes map onto live entries in list
            // order.
            Int32 attIndex = -1, defIndex = -1;
            Vector2 measure1, measure2;
            Rectangle sourceRect = new Rectangle();

            // Two dimmer copies of the fade colour for box frames. The byte alpha is lowered by 96
            // (trans) or 64 (deeper) and clamped at 0 to avoid byte wrap. Example: alpha 1.0 gives
            // A=255, so deeper is 191 and trans is 159. Alpha 0.3 gives A about 77, so deeper is
            // 13 and trans is 0.
            Color trans = spriteColor;
            if (trans.A < 96)
            {
                trans.A = 0;
            }
            else
            {
                trans.A -= 96;
            }
            Color deeper = spriteColor;
            if (deeper.A < 64)
            {
                deeper.A = 0;
            }
            else
            {
                deeper.A -= 64;
            }

            // i counts down while tempI counts up from 0. The test i < 5 therefore selects the
            // last five boxes in layout order for the deeper frame, and any earlier boxes get
            // trans. With 7 attackers, boxes 0 and 1 use trans and boxes 2 to 6 use deeper.
            for (Int32 i = numAttackers - 1; i >= 0; i--)
            {
                Int32 tempI = numAttackers - 1 - i;

                if (i < 5)
                {
                    sb.Draw(battleIncidentals, attackerBounds[tempI], new Rectangle(0, 0, BOX_WIDTH, BOX_HEIGHT), deeper);
                }
                else
                {
                    sb.Draw(battleIncidentals, attackerBounds[tempI], new Rectangle(0, 0, BOX_WIDTH, BOX_HEIGHT), trans);
                }
                if (combat != null)
                {
                    // Name strip across the top of the box, taken from the 180x20 region under the
                    // frame in the incidentals texture and tinted with the side colour from the
                    // combat.
                    sb.Draw(battleIncidentals, new Rectangle(attackerBounds[tempI].Left + 10, attackerBounds[tempI].Top + 5, attackerBounds[tempI].Width - 20, 20), new Rectangle(0, BOX_HEIGHT, 180, 20), attackerColor);

                    switch (combat.CombatType)
                    {
                        case CombatType.DWARF_V_DWARF:
                        case CombatType.DWARF_V_MOB:
                            // Finds the next living attacker after the last one drawn.
                            for (Int32 j = attIndex + 1; j < combat.attackerDwarves.Count; j++)
                            {
                                if (combat.attackerDwarves[j].Hp > 0)
                                {
                                    attIndex = j;
                                    break;
                                }
                            }
                            // If no living entry was ever found, the rest of this box is skipped.
                            // The frame and name strip are already drawn.
                            if (attIndex == -1)
                            {
                                continue;
                            }
                            text1 = combat.attackerDwarves[attIndex].Name;
                            // Portrait cells are 96px and PortLocX/PortLocY count from 1. For
                            // example, PortLocX=2 and PortLocY=3 select the source at (96,192).
                            // The 96px cell is drawn scaled to 90x90 and flipped so attackers face
                            // right.
                            sourceRect = new Rectangle(96 * combat.attackerDwarves[attIndex].PortLocX - 96, 96 * combat.attackerDwarves[attIndex].PortLocY - 96, 96, 96);
                            sb.Draw(dwarfPortraits, new Rectangle(attackerBounds[tempI].Left + 30, attackerBounds[tempI].Top + 25, 90, 90), sourceRect, spriteColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                            statValue = combat.attackerDwarves[attIndex].Hp;
                            text2 = statValue.ToString();
                            measure1 = font.MeasureString(text2);
                            // Each stat is centred in a 30x30 cell whose left edge is Left+156.
                            // Half the leftover width and height is added to its offset. Rows sit
                            // at Top+25, +55 and +85.
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure1.X) * 0.5f, attackerBounds[tempI].Top + 25 + (30.0f - measure1.Y) * 0.5f), Color.OrangeRed);

                            // Shows the midpoint of the damage range, truncated: min 3 and max 8
                            // give 2.5 + 3 = 5.5, shown as 5.
                            statValue = (Int32)((combat.attackerDwarves[attIndex].MaxDmg - combat.attackerDwarves[attIndex].MinDmg) * 0.5f + combat.attackerDwarves[attIndex].MinDmg);
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure2.X) * 0.5f, attackerBounds[tempI].Top + 55 + (30.0f - measure2.Y) * 0.5f), Color.Maroon);

                            statValue = combat.attackerDwarves[attIndex].CritChance;
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure2.X) * 0.5f, attackerBounds[tempI].Top + 85 + (30.0f - measure2.Y) * 0.5f), Color.Red);

                            break;
                        case CombatType.MOB_V_DWARF:
                            for (Int32 j = attIndex + 1; j < combat.attackerMonsters.Count; j++)
                            {
                                if (combat.attackerMonsters[j].hp > 0)
                                {
                                    attIndex = j;
                                    break;
                                }
                            }
                            if (attIndex == -1)
                            {
                                continue;
                            }
                            text1 = combat.attackerMonsters[attIndex].name;
                            // Monster portraits come from a single row of 96px cells indexed by
                            // the enum value minus one.
                            sourceRect = GetPortraitLocationByMonsterType(combat.attackerMonsters[attIndex].monsterType);
                            sb.Draw(monsterPortraits, new Rectangle(attackerBounds[tempI].Left + 30, attackerBounds[tempI].Top + 25, 90, 90), sourceRect, spriteColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                            statValue = combat.attackerMonsters[attIndex].hp;
                            text2 = statValue.ToString();
                            measure1 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure1.X) * 0.5f, attackerBounds[tempI].Top + 25 + (30.0f - measure1.Y) * 0.5f), Color.OrangeRed);

                            statValue = (Int32)((combat.attackerMonsters[attIndex].maxDmg - combat.attackerMonsters[attIndex].minDmg) * 0.5f + combat.attackerMonsters[attIndex].minDmg);
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure2.X) * 0.5f, attackerBounds[tempI].Top + 55 + (30.0f - measure2.Y) * 0.5f), Color.Maroon);

                            statValue = combat.attackerMonsters[attIndex].critChance;
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(attackerBounds[tempI].Left + 156 + (30.0f - measure2.X) * 0.5f, attackerBounds[tempI].Top + 85 + (30.0f - measure2.Y) * 0.5f), Color.Red);

                            break;
                    }

                    Vector2 fontMeasure = font.MeasureString(text1);
                    // The name is centred across the full box width and vertically within a 20px
                    // band starting 7px below the box top.
                    sb.DrawString(font, text1, new Vector2(attackerBounds[tempI].Left + (attackerBounds[tempI].Width - fontMeasure.X) * 0.5f, attackerBounds[tempI].Top + 7.0f + (20.0f - fontMeasure.Y) * 0.5f), spriteColor);

                    // Stat icons from the 20px cells at row 140 of the incidentals texture:
                    // columns 0, 20 and 40 give the icons beside the HP, damage and crit rows.
                    sb.Draw(battleIncidentals, new Rectangle(attackerBounds[tempI].Left + 131, attackerBounds[tempI].Top + 30, 20, 20), new Rectangle(0, 140, 20, 20), spriteColor);
                    sb.Draw(battleIncidentals, new Rectangle(attackerBounds[tempI].Left + 131, attackerBounds[tempI].Top + 60, 20, 20), new Rectangle(20, 140, 20, 20), spriteColor);
                    sb.Draw(battleIncidentals, new Rectangle(attackerBounds[tempI].Left + 131, attackerBounds[tempI].Top + 90, 20, 20), new Rectangle(40, 140, 20, 20), spriteColor);
                }
            }

            // Same scheme as the attacker loop, mirrored. Frames are flipped horizontally, stats
            // sit at Left+10, the portrait sits at Right-120 unflipped, and the icons sit at
            // Right-151. Left+49 in a 200-wide box is the mirror of the attackers' Left+131.
            for (Int32 i = numDefenders - 1; i >= 0; i--)
            {
                Int32 tempI = numDefenders - 1 - i;

                if (i < 5)
                {
                    sb.Draw(battleIncidentals, defenderBounds[tempI], new Rectangle(0, 0, BOX_WIDTH, BOX_HEIGHT), deeper, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    sb.Draw(battleIncidentals, defenderBounds[tempI], new Rectangle(0, 0, BOX_WIDTH, BOX_HEIGHT), trans, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
                if (combat != null)
                {
                    sb.Draw(battleIncidentals, new Rectangle(defenderBounds[tempI].Left + 10, defenderBounds[tempI].Top + 5, defenderBounds[tempI].Width - 20, 20), new Rectangle(0, BOX_HEIGHT, 180, 20), defenderColor);
                    switch (combat.CombatType)
                    {
                        case CombatType.DWARF_V_DWARF:
                        case CombatType.MOB_V_DWARF:
                            // Dwarf defenders appear in both dwarf-versus-dwarf and
                            // monster-versus-dwarf combat, so the two cases share this branch.
                            for (Int32 j = defIndex + 1; j < combat.defenceDwarves.Count; j++)
                            {
                                if (combat.defenceDwarves[j].Hp > 0)
                                {
                                    defIndex = j;
                                    break;
                                }
                            }
                            if (defIndex == -1)
                            {
                                continue;
                            }
                            text1 = combat.defenceDwarves[defIndex].Name;
                            sourceRect = new Rectangle(96 * combat.defenceDwarves[defIndex].PortLocX - 96, 96 * combat.defenceDwarves[defIndex].PortLocY - 96, 96, 96);
                            // Right - BOX_HEIGHT places the 90px portrait at Left+80, the mirror
                            // of the attacker portrait at Left+30.
                            sb.Draw(dwarfPortraits, new Rectangle(defenderBounds[tempI].Right - BOX_HEIGHT, defenderBounds[tempI].Top + 25, 90, 90), sourceRect, spriteColor);

                            statValue = combat.defenceDwarves[defIndex].Hp;
                            text2 = statValue.ToString();
                            measure1 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure1.X) * 0.5f, defenderBounds[tempI].Top + 25 + (30.0f - measure1.Y) * 0.5f), Color.OrangeRed);

                            statValue = (Int32)((combat.defenceDwarves[defIndex].MaxDmg - combat.defenceDwarves[defIndex].MinDmg) * 0.5f + combat.defenceDwarves[defIndex].MinDmg);
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure2.X) * 0.5f, defenderBounds[tempI].Top + 55 + (30.0f - measure2.Y) * 0.5f), Color.Maroon);

                            statValue = combat.defenceDwarves[defIndex].CritChance;
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure2.X) * 0.5f, defenderBounds[tempI].Top + 85 + (30.0f - measure2.Y) * 0.5f), Color.Red);

                            break;
                        case CombatType.DWARF_V_MOB:
                            for (Int32 j = defIndex + 1; j < combat.defenceMonsters.Count; j++)
                            {
                                if (combat.defenceMonsters[j].hp > 0)
                                {
                                    defIndex = j;
                                    break;
                                }
                            }
                            if (defIndex == -1)
                            {
                                continue;
                            }
                            text1 = combat.defenceMonsters[defIndex].name;
                            sourceRect = GetPortraitLocationByMonsterType(combat.defenceMonsters[defIndex].monsterType);
                            sb.Draw(monsterPortraits, new Rectangle(defenderBounds[tempI].Right - BOX_HEIGHT, defenderBounds[tempI].Top + 25, 90, 90), sourceRect, spriteColor);

                            statValue = combat.defenceMonsters[defIndex].hp;
                            text2 = statValue.ToString();
                            measure1 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure1.X) * 0.5f, defenderBounds[tempI].Top + 25 + (30.0f - measure1.Y) * 0.5f), Color.OrangeRed);

                            statValue = (Int32)((combat.defenceMonsters[defIndex].maxDmg - combat.defenceMonsters[defIndex].minDmg) * 0.5f + combat.defenceMonsters[defIndex].minDmg);
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure2.X) * 0.5f, defenderBounds[tempI].Top + 55 + (30.0f - measure2.Y) * 0.5f), Color.Maroon);

                            statValue = combat.defenceMonsters[defIndex].critChance;
                            text2 = statValue.ToString();
                            measure2 = font.MeasureString(text2);
                            sb.DrawString(font, text2, new Vector2(defenderBounds[tempI].Left + 10 + (30.0f - measure2.X) * 0.5f, defenderBounds[tempI].Top + 85 + (30.0f - measure2.Y) * 0.5f), Color.Red);

                            break;
                    }

                    Vector2 fontMeasure = font.MeasureString(text1);
                    sb.DrawString(font, text1, new Vector2(defenderBounds[tempI].Left + (defenderBounds[tempI].Width - fontMeasure.X) * 0.5f, defenderBounds[tempI].Top + 7.0f + (20.0f - fontMeasure.Y) * 0.5f), spriteColor);

                    sb.Draw(battleIncidentals, new Rectangle(defenderBounds[tempI].Right - 151, defenderBounds[tempI].Top + 30, 20, 20), new Rectangle(0, 140, 20, 20), spriteColor);
                    sb.Draw(battleIncidentals, new Rectangle(defenderBounds[tempI].Right - 151, defenderBounds[tempI].Top + 60, 20, 20), new Rectangle(20, 140, 20, 20), spriteColor);
                    sb.Draw(battleIncidentals, new Rectangle(defenderBounds[tempI].Right - 151, defenderBounds[tempI].Top + 90, 20, 20), new Rectangle(40, 140, 20, 20), spriteColor);
                }
            }

            sb.End();
        }

        /// <summary>
        /// Returns the panel to its hidden state. Nulling the bounds arrays makes the next
        /// CombatUpdate reallocate them when it finds any live combatant. Textures and font are
        /// kept.
        /// </summary>
        public void Reset()
        {
            attackerBounds = null;
            defenderBounds = null;
            numAttackers = 0;
            numDefenders = 0;

            isFadingIn = false;
            isFadingOut = false;
            alpha = 0.0f;

            updated = false;
        }

        /// <summary>
        /// Lays out attacker boxes at the left edge, centred on half the panel height with 10px
        /// gaps. Up to five boxes form one column. Beyond five, the first five shift right by 120px
        /// and the rest start a second column at x=0, half a box lower, drawn over the first where
        /// they overlap.
        /// </summary>
        private void UpdateAttackerBounds()
        {
            if (attackerBounds == null)
            {
                return;
            }
            Int32 yCenter = (Int32)(safeDrawBounds.Height / 2.0f);
            Int32 totalHeight = 0;
            if (attackerBounds.Length == 1)
            {
                // A single box is centred directly: 60 is half of BOX_HEIGHT.
                attackerBounds[0] = new Rectangle(0, yCenter - 60, BOX_WIDTH, BOX_HEIGHT);
                return;
            }
            else if (attackerBounds.Length == 0)
            {
                return;
            }
            else if (attackerBounds.Length < 5)
            {
                // Height of n boxes with n-1 gaps: for n=3, 360 + 20 = 380, so the first box top
                // sits at yCenter-190.
                totalHeight = (BOX_HEIGHT * attackerBounds.Length) + (10 * (attackerBounds.Length - 1));
            }
            else
            {
                // Five or more boxes use the height of five boxes and four gaps, 640, so the first
                // column's top is yCenter-320.
                totalHeight = (5 * BOX_HEIGHT) + (04 * 10);
            }
            if (attackerBounds.Length <= 5)
            {
                for (Int32 i = 0; i < attackerBounds.Length; i++)
                {
                    if (i == 0)
                    {
                        attackerBounds[i] = new Rectangle(0, yCenter - (Int32)(0.5f * totalHeight), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else
                    {
                        attackerBounds[i] = new Rectangle(0, attackerBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                }
            }
            else
            {
                for (Int32 i = 0; i < attackerBounds.Length; i++)
                {
                    if (i == 0)
                    {
                        attackerBounds[i] = new Rectangle(BOX_HEIGHT, yCenter - (Int32)(0.5f * totalHeight), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else if (i < 5)
                    {
                        attackerBounds[i] = new Rectangle(attackerBounds[i - 1].Left, attackerBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                    else if (i == 5)
                    {
                        // The second column is centred on 640-120=520, so it starts at
                        // yCenter-260, 60px below the first column. Further boxes keep stacking
                        // downward with no limit on count.
                        attackerBounds[i] = new Rectangle(0, yCenter - (Int32)(0.5f * (totalHeight - BOX_HEIGHT)), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else
                    {
                        attackerBounds[i] = new Rectangle(0, attackerBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of UpdateAttackerBounds against the right edge of safeDrawBounds. With more than
        /// five boxes, the first column moves left by 120px and the overflow column sits flush
        /// right.
        /// </summary>
        private void UpdateDefenderBounds()
        {
            if (defenderBounds == null)
            {
                return;
            }
            Int32 yCenter = (Int32)(safeDrawBounds.Height / 2.0f);
            Int32 totalHeight = 0;
            if (defenderBounds.Length == 1)
            {
                defenderBounds[0] = new Rectangle(safeDrawBounds.Right - BOX_WIDTH, yCenter - 60, BOX_WIDTH, BOX_HEIGHT);
                return;
            }
            else if (defenderBounds.Length == 0)
            {
                return;
            }
            else if (defenderBounds.Length < 5)
            {
                totalHeight = (BOX_HEIGHT * defenderBounds.Length) + (10 * (defenderBounds.Length - 1));
            }
            else
            {
                totalHeight = (5 * BOX_HEIGHT) + (04 * 10);
            }
            if (defenderBounds.Length <= 5)
            {
                for (Int32 i = 0; i < defenderBounds.Length; i++)
                {
                    if (i == 0)
                    {
                        defenderBounds[i] = new Rectangle(safeDrawBounds.Right - BOX_WIDTH, yCenter - (Int32)(0.5f * totalHeight), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else
                    {
                        defenderBounds[i] = new Rectangle(defenderBounds[i - 1].Left, defenderBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                }
            }
            else
            {
                for (Int32 i = 0; i < defenderBounds.Length; i++)
                {
                    if (i == 0)
                    {
                        defenderBounds[i] = new Rectangle(safeDrawBounds.Right - (BOX_WIDTH + BOX_HEIGHT), yCenter - (Int32)(0.5f * totalHeight), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else if (i < 5)
                    {
                        defenderBounds[i] = new Rectangle(defenderBounds[i - 1].Left, defenderBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                    else if (i == 5)
                    {
                        defenderBounds[i] = new Rectangle(safeDrawBounds.Right - BOX_WIDTH, yCenter - (Int32)(0.5f * (totalHeight - BOX_HEIGHT)), BOX_WIDTH, BOX_HEIGHT);
                    }
                    else
                    {
                        defenderBounds[i] = new Rectangle(defenderBounds[i - 1].Left, defenderBounds[i - 1].Bottom + 10, BOX_WIDTH, BOX_HEIGHT);
                    }
                }
            }
        }

        private Rectangle GetPortraitLocationByMonsterType(MonsterType monsterType)
        {
            // Enum values are treated as 1-based indices into the monster sheet's top row: a value
            // of 3 selects x=192.
            return new Rectangle(((Int32)monsterType - 1) * 96, 0, 96, 96);
        }

        /// <summary>
        /// Read-only view of the current fade opacity.
        /// </summary>
        public float Alpha
        {
            get {
                return alpha;
            }
        }
    }
}
