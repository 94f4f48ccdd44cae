/*
 * Runs one fight on a hex frame by frame, as a small state machine over parallel lists. Units join
 * through AddAttacker and AddDefenceDwarves or AddDefenceMonsters, which each append a combatant,
 * a CombatState, a map index and an entrance direction at the same position. Each Update then
 * takes one branch: it waits out monster animation type 7 at the end of a round, steps units still
 * walking into line through ArrangeForBattle, lands a strike through MakeStrike when the swinging
 * unit raises its striking flag, or calls the Resolve method for the pairing, which uses
 * SetNextStriker to mark a mover and MakeAttack to pick its target. Damage goes through Fudgify,
 * and knocked-out units drop their goods into fallenTreasures and fallenRelics. Once IsFinished is
 * set, GetWinnerColor, RepositionWinners and RepositionLosers read the filled lists to score the
 * fight and put survivors back on the hex, and only after that may Reset empty them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using DelveDeeper.GamePhases;
using DelveDeeper.Monsters;

namespace DelveDeeper.Combat
{
    /// <summary>
    /// Runs one fight on a single play hex, in one of three pairings: dwarves against dwarves,
    /// dwarves attacking monsters, or monsters attacking dwarves. Each combatant list is paired
    /// index for index with a state list, an index list and an entrance-direction list. Those four
    /// lists must always be added to and cleared together.
    /// </summary>
    public class Combat
    {
        #region [==========PLAYHEXINDEX==========]
        /// <summary>
        /// Hex the fight takes place on. Units are removed from its occupant lists when they join
        /// and put back by RepositionWinners.
        /// </summary>
        public PlayHex playHex;
        /// <summary>
        /// AddDefenceDwarves compares each hex dwarf's Owner with defenceColor, so in the
        /// dwarf-against-dwarf and monster-against-dwarf pairings it must be the owner of the
        /// dwarves being attacked. The dwarves-attacking-monsters constructor leaves defenceColor
        /// unset because the defenders there are monsters. The monster-attacking constructor leaves
        /// attackerColor unset for the same reason.
        /// </summary>
        private PlayerColor defenceColor, attackerColor;
        /// <summary>
        /// Init creates only the two lists that match the pairing, and the other two stay null for
        /// the whole fight. Knocked-out units are never taken out of these lists. The index a unit
        /// gets when it joins therefore stays valid until Reset, and every per-index list below can
        /// be read with it.
        /// </summary>
        public List<Dwarf> defenceDwarves, attackerDwarves;
        public List<Monster> defenceMonsters, attackerMonsters;
        /// <summary>
        /// Filled with every item a knocked-out dwarf or monster was carrying, in the order the
        /// knock-outs happen. GetFallenTreasures and PeekFallenTreasures read from the front. Reset
        /// does not touch this queue or fallenRelics, so anything not taken out stays queued after
        /// the combatant lists are emptied.
        /// </summary>
        public Queue<TreasureType> fallenTreasures;
        /// <summary>
        /// Holds the RelicIndex of each dwarf as it is knocked out, one entry per knock-out,
        /// including -1 for a dwarf that held no relic. Monsters add nothing here, because only the
        /// dwarf knock-out branches enqueue a relic.
        /// </summary>
        public Queue<int> fallenRelics;
        /// <summary>
        /// One state per combatant, at the same index as attackerDwarves/attackerMonsters and
        /// defenceDwarves/defenceMonsters.
        /// </summary>
        private List<CombatState> attackerStates, defenderStates;
        /// <summary>
        /// Opening each unit came through. It picks the walking path in
        /// AdvanceCombatantToReadyPosition: NONE, LEFT and RIGHT walk along X only, while the four
        /// corner openings first move diagonally until Z matches. Only the dwarf AddAttacker passes
        /// a real direction; every defender and every monster attacker is given NONE.
        /// </summary>
        private List<Openings> attackerEntranceDirections, defenderEntranceDirections;
        /// <summary>
        /// Set by a crit and cleared by the next Draw, so the screen flash lasts one frame.
        /// </summary>
        bool makeDwarfCrit, makeMobCrit;
        /// <summary>
        /// Map-wide indices of the combatants, parallel to the combatant lists. GetUpdatedDwarf and
        /// GetUpdatedMonster search these.
        /// </summary>
        public List<int> attackerIndices, defenceIndices;
        /// <summary>
        /// bestAttackIndex is the target chosen by MakeAttack, or -1 when nobody is left to hit.
        /// MakeStrike does nothing while it is -1.
        /// </summary>
        private int playHexIndex, bestAttackIndex;
        /// <summary>
        /// Holds Row in X and Column in Y, which is a grid address rather than a world position.
        /// The walking and slot code never reads it and works from playHex.Center instead.
        /// </summary>
        private Vector2 location;
        /// <summary>
        /// Fixed by whichever constructor ran. Nearly every method switches on it to decide which
        /// of the four combatant lists to read, so a method may only touch the lists Init created
        /// for this value.
        /// </summary>
        private CombatType combatType;
        /// <summary>
        /// Index of the attacking unit and of the defending unit in the current exchange, or -1
        /// between exchanges. The Resolve method writes the swinging unit's own index, and
        /// MakeAttack writes the opposing index with the chosen target. While an exchange runs,
        /// both therefore point at entries of their side's lists.
        /// </summary>
        private int currentAttackerAnimating, currentDefenderAnimating;
        /// <summary>
        /// currentMoverAnimating is set when a Resolve method starts a swing. It is cleared when
        /// Update sees both the swing and the hit reaction end. attackerAttack records which side
        /// swung during that time. isResolving is only kept for the IsResolving property.
        /// </summary>
        private bool currentMoverAnimating, attackerAttack, isResolving, isFinished;
        /// <summary>
        /// Z advanced per unit of X while a unit walks in diagonally from an upper or lower
        /// opening. With velocity 5, Z moves about 8.57 per update.
        /// </summary>
        public const float RISE_COEFF = 1.714285f;
        /// <summary>
        /// Set when every combatant has struck this round. The next Update waits for monster
        /// animation type 7 to end, then starts a new round.
        /// </summary>
        private bool areReadyForNextRound;
        /// <summary>
        /// The same fudge value is given to both sides with opposite signs, so any bonus to one
        /// side is a matching penalty to the other.
        /// </summary>
        private int fudgeFactorAttacker, fudgeFactorDefender;
        /// <summary>
        /// Dwarves and monsters reaching their spot get FRAMEDELAY * 20 = 200 as their next frame
        /// delay.
        /// </summary>
        private const float FRAMEDELAY = 10; //ms
        #endregion

        # region LIFECYCLE
        /// <summary>
        /// Dwarf against dwarf. Combatant lists are only created by Init, which must run before any
        /// Add or Update call.
        /// </summary>
        public Combat(PlayerColor incDefenceColor, PlayerColor incAttackerColor, PlayHex incPlayHex, int incPlayHexIndex, int fudgeFactor)
        {
            // In this pairing both colours are known from the start. defenceColor is the one that
            // matters later, because AddDefenceDwarves takes only the hex dwarves owned by it.
            defenceColor = incDefenceColor;
            attackerColor = incAttackerColor;
            playHex = incPlayHex;
            playHexIndex = incPlayHexIndex;
            // The row and column are copied once here, so later changes to the hex's row or column
            // do not show up in Location.
            location = new Vector2(playHex.Row, playHex.Column);
            combatType = CombatType.DWARF_V_DWARF;
            // Both animating indices start at -1, meaning no exchange is running. Update only
            // indexes the lists with them once currentMoverAnimating is true, and the Resolve
            // methods set that flag together with the indices.
            currentAttackerAnimating = -1;
            currentDefenderAnimating = -1;
            // Because this starts at -1, a MakeStrike call before any MakeAttack deals no damage:
            // every single-target branch tests for -1 first.
            bestAttackIndex = -1;
            isFinished = false;
            // A positive fudge favours the attacker. For example, fudgeFactor 25 gives +5 damage
            // on attacker hits and -5 on defender hits (see Fudgify).
            fudgeFactorAttacker = fudgeFactor;
            fudgeFactorDefender = -fudgeFactor;
        }
        /// <summary>
        /// Dwarves attacking the monsters on a hex. defenceColor is never set here; the defenders
        /// are monsters.
        /// </summary>
        public Combat(PlayerColor incAttackerColor, PlayHex incPlayHex, int fudgeFactor)
        {
            // Only the attacking colour is given. The defenders are gathered later by
            // AddDefenceMonsters, which matches monsters against this hex's index, so playHexIndex
            // is taken from the hex itself here.
            attackerColor = incAttackerColor;
            playHex = incPlayHex;
            playHexIndex = incPlayHex.index;
            location = new Vector2(playHex.Row, playHex.Column);
            combatType = CombatType.DWARF_V_MOB;
            currentAttackerAnimating = -1;
            currentDefenderAnimating = -1;
            bestAttackIndex = -1;
            isFinished = false;
            // As in the first constructor, a positive fudge favours the attacking dwarves. For
            // example, fudgeFactor 16 adds 4 to their rolls and takes 4 from the monsters' rolls,
            // with a floor of 1 on both.
            fudgeFactorAttacker = fudgeFactor;
            fudgeFactorDefender = -fudgeFactor;
        }
        /// <summary>
        /// Monsters attacking a dwarf hex. The dwarves are the defenders, so the fudge signs are
        /// swapped: a positive value favours the dwarves.
        /// </summary>
        public Combat(PlayHex incPlayHex, PlayerColor incDwarfColor, int fudgeFactor)
        {
            // Only the defending colour is given, so that AddDefenceDwarves can pick the hex
            // dwarves owned by it. attackerColor is not set in this pairing.
            defenceColor = incDwarfColor;
            playHex = incPlayHex;
            playHexIndex = incPlayHex.index;
            location = new Vector2(playHex.Row, playHex.Column);
            combatType = CombatType.MOB_V_DWARF;
            currentAttackerAnimating = -1;
            currentDefenderAnimating = -1;
            bestAttackIndex = -1;
            isFinished = false;
            // The fudge follows the dwarves here, not the attacker.
            fudgeFactorDefender = fudgeFactor;
            fudgeFactorAttacker = -fudgeFactor;
        }
        /// <summary>
        /// Creates only the lists this pairing uses. The other side's lists stay null, which
        /// Update, Reset and the GetUpdated lookups test for.
        /// </summary>
        public void Init(ContentManager content)
        {
            // The loot queues are made for every pairing, since both dwarves and monsters can drop
            // treasure. Calling Init a second time replaces every list with a new empty one, which
            // also drops any loot still queued.
            fallenTreasures = new Queue<TreasureType>();
            fallenRelics = new Queue<int>();

            // Exactly one case runs for each pairing. Update's first check, Reset and the
            // GetUpdated lookups all test for the list left null for the kind of unit that is
            // absent.
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    attackerDwarves = new List<Dwarf>();
                    defenceDwarves = new List<Dwarf>();
                    break;
                case CombatType.DWARF_V_MOB:
                    attackerDwarves = new List<Dwarf>();
                    defenceMonsters = new List<Monster>();
                    break;
                case CombatType.MOB_V_DWARF:
                    attackerMonsters = new List<Monster>();
                    defenceDwarves = new List<Dwarf>();
                    break;
            }

            // The index, state and direction lists are created for both sides in every pairing,
            // because each side has them whatever kind of unit it holds. Every Add method appends
            // to them together with the combatant list.
            attackerIndices = new List<int>();
            defenceIndices = new List<int>();
            attackerStates = new List<CombatState>();
            defenderStates = new List<CombatState>();

            // The direction lists are filled only by the Add methods and are not changed
            // afterwards. ArrangeForBattle reads them on every walk-in, including the walk-in that
            // starts each new round.
            attackerEntranceDirections = new List<Openings>();
            defenderEntranceDirections = new List<Openings>();
        }
        #endregion

        #region [ UPDATE ]
        /// <summary>
        /// Runs the walk-in step on its own. ArrangeForBattle moves every unit still in
        /// MOVING_TO_BATTLE_POSITION by one step. No strike, round check or end check runs, and
        /// isFinished is not changed.
        /// </summary>
        public void Update()
        {
            ArrangeForBattle();
        }

        /// <summary>
        /// The order of the branches matters. A pending new round is set up first, then walk-ins
        /// are finished, then a running exchange is watched, and the pairing's Resolve method runs
        /// only when none of these applies. As a result no swing starts while any unit is still
        /// walking, and no new mover is chosen while a swing or hit reaction is playing. Each
        /// branch either returns or falls through to the overlay update at the end.
        /// </summary>
        public void Update(Matrix curView, Matrix curProj, GameTime gameTime, GraphicsDevice device, List<NormalNumbers> normalNumbers, BattleOverlay battleOverlay, List<PopUpWindow> popUpWindows, Random randomClass)
        {
            // If either side has no list at all, there is nothing to fight, so the combat ends at
            // once.
            if (attackerDwarves == null && attackerMonsters == null || defenceDwarves == null && defenceMonsters == null)
            {
                // Before Init runs, every combatant list is null. An Update at that point ends the
                // fight here, before the state lists are read, since they would still be null as
                // well.
                isFinished = true;
                return;
            }

            // Make the next round of combat possible when you have to
            if (areReadyForNextRound)
            {
                // isReady starts true, so a pairing without monsters, or with none still in
                // animation type 7, goes straight on to the reset.
                bool isReady = true;
                switch (combatType)
                {
                    case CombatType.DWARF_V_DWARF:
                        // Dwarf-only fights have no monster animation to wait for.
                        isReady = true;
                        break;
                    case CombatType.DWARF_V_MOB:
                        // Only living defending monsters are checked, so a knocked-out one still
                        // in animation type 7 does not hold up the round. One match is enough to
                        // wait, and the same test repeats on every later update until nothing
                        // matches.
                        for (int i = 0; i < defenceMonsters.Count; i++)
                        {
                            if (defenceMonsters[i].GetAnimationType() == 7 && defenceMonsters[i].hp > 0)
                            {
                                isReady = false;
                            }
                        }
                        break;
                    case CombatType.MOB_V_DWARF:
                        // The same wait applies to the attacking monsters when monsters are the
                        // attackers.
                        for (int i = 0; i < attackerMonsters.Count; i++)
                        {
                            if (attackerMonsters[i].GetAnimationType() == 7 && attackerMonsters[i].hp > 0)
                            {
                                isReady = false;
                            }
                        }
                        break;
                }
                // Returning here leaves areReadyForNextRound set, so the same test runs again on
                // the next update.
                if (!isReady)
                {
                    return;
                }

                // Clearing the flag first keeps this block from running again on the next update
                // once the reset has been done.
                areReadyForNextRound = false;
                // Living units go back to MOVING_TO_BATTLE_POSITION, and SetNextStriker then marks
                // whoever is eligible as the first mover of the round.
                ResetForNewRound();
                SetNextStriker();
            }

            // Check to see if any attackers need to go into position
            for (int i = 0; i < attackerStates.Count; i++)
            {
                // One ArrangeForBattle call moves every walking unit on both sides, so the first
                // walking attacker found is enough. Every case of the switch below returns, which
                // means the defender loop and the turn logic are skipped for this update.
                if (attackerStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                {
                    // isFinished is set and then cleared as soon as one living attacker is found.
                    // If every attacker is down, the walk-in ends the combat.
                    ArrangeForBattle();
                    isFinished = true;
                    switch (combatType)
                    {
                        case CombatType.DWARF_V_DWARF:
                        case CombatType.DWARF_V_MOB:
                            // DWARF_V_DWARF falls through to DWARF_V_MOB because both pairings
                            // have dwarf attackers. The first attacker with Hp above 0 clears
                            // isFinished again.
                            for (int j = 0; j < attackerDwarves.Count; j++)
                            {
                                if (attackerDwarves[j].Hp > 0)
                                {
                                    isFinished = false;
                                    return;
                                }
                            }
                            // Reached only when no attacking dwarf has Hp above 0. isFinished
                            // stays true, and the fight ends during the walk-in, before any
                            // Resolve method has run.
                            return;
                        case CombatType.MOB_V_DWARF:
                            // Monster attackers are tested by their lower-case hp field under the
                            // same rule.
                            for (int j = 0; j < attackerMonsters.Count; j++)
                            {
                                if (attackerMonsters[j].hp > 0)
                                {
                                    isFinished = false;
                                    return;
                                }
                            }
                            return;
                    }
                }
            }

            // Check to see if any defenders need to go into position
            for (int i = 0; i < defenderStates.Count; i++)
            {
                // Reached only when no attacker is walking. This check has the same shape as the
                // attacker check above, but tests the defending side's own Hp.
                if (defenderStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                {
                    ArrangeForBattle();
                    isFinished = true;
                    switch (combatType)
                    {
                        case CombatType.DWARF_V_DWARF:
                        case CombatType.MOB_V_DWARF:
                            // Both pairings with dwarf defenders share this branch.
                            for (int j = 0; j < defenceDwarves.Count; j++)
                            {
                                if (defenceDwarves[j].Hp > 0)
                                {
                                    isFinished = false;
                                    return;
                                }
                            }
                            return;
                        case CombatType.DWARF_V_MOB:
                            // Here the defenders are monsters, tested by their hp field.
                            for (int j = 0; j < defenceMonsters.Count; j++)
                            {
                                if (defenceMonsters[j].hp > 0)
                                {
                                    isFinished = false;
                                    return;
                                }
                            }
                            return;
                    }
                }
            }

            // If the combat is currently animating
            if (currentMoverAnimating)
            {
                // The striking flags are not raised in this class. While either animation plays,
                // this branch returns on each update. The first update that sees the striking flag
                // calls MakeStrike and clears the flag at once, so a swing deals its damage
                // exactly once even though the branch repeats many times.
                switch (combatType)
                {
                    case CombatType.DWARF_V_DWARF:
                        // attackerAttack chooses which pair of flags to watch. For an attacker's
                        // swing these are the attacker's IsAttacking and the defender's
                        // IsGettingHit. MakeStrike sets IsGettingHit on the target, so the wait
                        // carries on into the hit reaction.
                        if (
                            (attackerAttack &&
                                    (attackerDwarves[currentAttackerAnimating].IsAttacking ||
                                    defenceDwarves[currentDefenderAnimating].IsGettingHit)))
                        {
                            if (attackerDwarves[currentAttackerAnimating].IsStriking)
                            {
                                MakeStrike(true, normalNumbers, device, popUpWindows, randomClass);
                                attackerDwarves[currentAttackerAnimating].IsStriking = false;
                            }
                            // Return while either the swing or the hit reaction is still playing,
                            // so the next striker waits for both to end.
                            return;
                        }
                        else if (
                            !attackerAttack &&
                                (defenceDwarves[currentDefenderAnimating].IsAttacking ||
                                attackerDwarves[currentAttackerAnimating].IsGettingHit))
                        {
                            // On a defender's swing the roles swap. The defender's striking flag
                            // triggers MakeStrike(false), and the attacker plays the hit reaction.
                            if (defenceDwarves[currentDefenderAnimating].IsStriking)
                            {
                                MakeStrike(false, normalNumbers, device, popUpWindows, randomClass);
                                defenceDwarves[currentDefenderAnimating].IsStriking = false;
                            }
                            return;
                        }
                        break;
                    // Monsters expose the same three flags as lower-case fields: isAttacking,
                    // isStriking and isGettingHit.
                    case CombatType.MOB_V_DWARF:
                        if (
                            (attackerAttack &&
                                    (attackerMonsters[currentAttackerAnimating].isAttacking ||
                                    defenceDwarves[currentDefenderAnimating].IsGettingHit)))
                        {
                            // For a dragon or diviner, MakeStrike hands the hit to StrikeAll,
                            // which sets IsGettingHit on every living defender. Only the dwarf at
                            // currentDefenderAnimating is watched here, however.
                            if (attackerMonsters[currentAttackerAnimating].isStriking)
                            {
                                MakeStrike(true, normalNumbers, device, popUpWindows, randomClass);
                                attackerMonsters[currentAttackerAnimating].isStriking = false;
                            }
                            return;
                        }
                        else if (
                            !attackerAttack &&
                                (defenceDwarves[currentDefenderAnimating].IsAttacking ||
                                attackerMonsters[currentAttackerAnimating].isGettingHit))
                        {
                            if (defenceDwarves[currentDefenderAnimating].IsStriking)
                            {
                                MakeStrike(false, normalNumbers, device, popUpWindows, randomClass);
                                defenceDwarves[currentDefenderAnimating].IsStriking = false;
                            }
                            return;
                        }
                        break;
                    // Dwarves attack monsters here, so the hit reaction watched on the monster
                    // side is isGettingHit.
                    case CombatType.DWARF_V_MOB:
                        if (
                            (attackerAttack &&
                                    (attackerDwarves[currentAttackerAnimating].IsAttacking ||
                                    defenceMonsters[currentDefenderAnimating].isGettingHit)))
                        {
                            if (attackerDwarves[currentAttackerAnimating].IsStriking)
                            {
                                MakeStrike(true, normalNumbers, device, popUpWindows, randomClass);
                                attackerDwarves[currentAttackerAnimating].IsStriking = false;
                            }
                            return;
                        }
                        else if (
                            !attackerAttack &&
                                (defenceMonsters[currentDefenderAnimating].isAttacking ||
                                attackerDwarves[currentAttackerAnimating].IsGettingHit))
                        {
                            // A defending dragon or diviner also lands here. Its isStriking flag
                            // leads MakeStrike into StrikeAll.
                            if (defenceMonsters[currentDefenderAnimating].isStriking)
                            {
                                MakeStrike(false, normalNumbers, device, popUpWindows, randomClass);
                                defenceMonsters[currentDefenderAnimating].isStriking = false;
                            }
                            return;
                        }
                        break;
                }
                // Both animations have ended, so the current strike is cleared. Resolve picks the
                // next mover on a later update.
                currentAttackerAnimating = -1;
                currentDefenderAnimating = -1;
                attackerAttack = false;
                // Clearing currentMoverAnimating is what lets the next update reach the Resolve
                // branch. Until then, every update comes back into this block.
                currentMoverAnimating = false;
            }

            // See if there are any remaining combatants
            else
            {
                // Reached only when no round change is pending, nobody is walking and no exchange
                // is running. The Resolve method then does one of four things: end the fight,
                // start the swing of a unit already marked MOVING, set the round-end flag, or mark
                // the next mover.
                switch (combatType)
                {
                    case CombatType.DWARF_V_DWARF:
                        ResolveDwarfVDwarf(device, normalNumbers);
                        break;
                    case CombatType.MOB_V_DWARF:
                        ResolveMobVDwarf(device, normalNumbers);
                        break;
                    case CombatType.DWARF_V_MOB:
                        ResolveDwarfVMob(device, normalNumbers);
                        break;
                }
            }

            // The overlay is refreshed only after a frame that resolved or animated combat.
            // Walk-in frames and the end-of-round wait return before this line.
            battleOverlay.CombatUpdate(this);
        }
        #endregion

        #region [ DRAW ]
        /// <summary>
        /// A crit tints the whole 1280x720 screen at half alpha for one frame: white for a dwarf
        /// crit, red for a monster crit. The flags are cleared here, so a crit shows for only one
        /// Draw.
        /// </summary>
        public void Draw(SpriteBatch sb, Texture2D blankTexture)
        {
            // Draw a visual signal that this is a crit
            if (makeDwarfCrit)
            {
                // NonPremultiplied blending treats the colour's 0.5 alpha as straight
                // transparency, so the white layer lightens the frame already drawn instead of
                // replacing it. The batch is begun and ended here, so Draw must not be called
                // while the same SpriteBatch is already between Begin and End.
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                sb.Draw(
                    blankTexture,
                    new Rectangle(0, 0, 1280, 720),
                    new Color(1.0f, 1.0f, 1.0f, 0.5f));
                sb.End();

                makeDwarfCrit = false;
            }

            if (makeMobCrit)
            {
                // The red layer is drawn after the white one. If both kinds of crit happened since
                // the last Draw, red therefore ends up on top.
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                sb.Draw(
                    blankTexture,
                    new Rectangle(0, 0, 1280, 720),
                    new Color(1.0f, 0.0f, 0.0f, 0.5f));
                sb.End();

                makeMobCrit = false;
            }
        }
        #endregion
        
        #region [ PUBLIC ]
        /// <summary>
        /// Empties every list but keeps them, so Init does not need to be called again.
        /// </summary>
        public void Reset()
        {
            // The combatant lists are cleared rather than replaced, so they remain the same list
            // objects. isFinished, the animation indices, bestAttackIndex, areReadyForNextRound
            // and the loot queues all keep their values.
            if (attackerDwarves != null)
            {
                attackerDwarves.Clear();
            }
            if (defenceDwarves != null)
            {
                defenceDwarves.Clear();
            }
            if (attackerMonsters != null)
            {
                attackerMonsters.Clear();
            }
            if (defenceMonsters != null) // This is null when we have a monster attacking someone's base hex!
            {
                defenceMonsters.Clear();
            }
            // The state, index and direction lists are always created by Init, so they are cleared
            // without a null test.
            attackerStates.Clear();
            defenderStates.Clear();
            attackerIndices.Clear();
            defenceIndices.Clear();
            attackerEntranceDirections.Clear();
            defenderEntranceDirections.Clear();
        }
        /// <summary>
        /// Moves every combatant still in MOVING_TO_BATTLE_POSITION one step toward its slot.
        /// Called each update until all have arrived.
        /// </summary>
        public void ArrangeForBattle()
        {
            // These count only living units seen so far in the loop, so knocked-out units do not
            // take a slot in the line.
            int attackerCount = 0, defenceCount = 0;

            // Set the spacing
            float defendXSpacing = 0, attackXSpacing = 0;

            // Each case takes its spacing from the full list count, then walks the state list and
            // reads the combatant list with the same index. Each state list and its combatant list
            // must therefore have the same length, which the Add methods keep by appending to both
            // together.
            switch(combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    // These counts include knocked-out units, while the slot number below counts
                    // only living ones. For example, three defenders with the middle one knocked
                    // out keep spacing 30, and the two living ones stand at 30 and 60 from the
                    // centre.
                    int dwarfDefenceCount = defenceDwarves.Count;
                    int dwarfAttackCount = attackerDwarves.Count;
                    if (dwarfAttackCount > 1)
                    {
                        // Spacing is 30/(n-1)+15. For 3 attackers that is 30, giving slots 30, 60
                        // and 90 from the centre. With one unit the spacing stays 0, so it stands
                        // at 30.
                        attackXSpacing = 30f / (dwarfAttackCount - 1) + 15;
                    }
                    if (dwarfDefenceCount > 1)
                    {
                        defendXSpacing = 30f / (dwarfDefenceCount - 1) + 15;
                    }

                    // Defenders are handled before attackers. Each side's slots depend only on its
                    // own list, so the order of the two loops does not change where anyone stands.
                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        // The living count goes up before the state test. A living unit that has
                        // already arrived therefore still claims its slot and pushes later walkers
                        // outward. With three living defenders, the third walker is placed at 30 +
                        // 30 × 2 = 90 from the centre.
                        if (defenceDwarves[i].Hp > 0)
                        {
                            defenceCount++;
                        }
                        if (defenderStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            // The centre is read fresh for each walker because endLocation is
                            // changed in place below.
                            Vector3 endLocation = playHex.Center;
                            // Defenders line up on the +X side of the hex centre and attackers on
                            // the -X side.
                            endLocation.X += 30 + defendXSpacing * (defenceCount - 1);
                            endLocation.Y += 0.5f;
                            // Dwarves stand 12 up Z from the centre. RepositionWinners uses the
                            // same Z offset for the hex slots after the fight.
                            endLocation.Z += 12;
                            // Dwarves always walk at 5 per update.
                            AdvanceCombatantToReadyPosition(defenceDwarves[i], defenceDwarves[i].Origin, endLocation, defenderEntranceDirections[i], 5, false, i);
                        }
                    }

                    // Attackers follow the same counting rule on their own side.
                    for (int i = 0; i < attackerStates.Count; i++)
                    {
                        if (attackerDwarves[i].Hp > 0)
                        {
                            attackerCount++;
                        }
                        if (attackerStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            Vector3 endLocation = playHex.Center;
                            // Attackers mirror the defenders on the -X side. Two attackers give
                            // spacing 30 / 1 + 15 = 45, so they stand 30 and 75 left of the
                            // centre.
                            endLocation.X -= 30 + attackXSpacing * (attackerCount - 1);
                            endLocation.Y += 0.5f;
                            endLocation.Z += 12;
                            // The true argument tells the advance method to write attackerStates
                            // on arrival and to turn the unit to face left.
                            AdvanceCombatantToReadyPosition(attackerDwarves[i], attackerDwarves[i].Origin, endLocation, attackerEntranceDirections[i], 5, true, i);
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    // The monster count includes knocked-out monsters, so spacing is set by the
                    // starting group size.
                    int dwarfMobDefenceCount = defenceMonsters.Count;
                    int dwarfMobAttackCount = attackerDwarves.Count;
                    if (dwarfMobAttackCount > 1)
                    {
                        attackXSpacing = 30f / (dwarfMobAttackCount - 1) + 15;
                    }
                    if (dwarfMobDefenceCount > 1)
                    {
                        defendXSpacing = 30f / (dwarfMobDefenceCount - 1) + 15;
                    }

                    // For monster defenders, the slot still counts only living monsters, but the
                    // spacing uses every monster that joined.
                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        if (defenceMonsters[i].hp > 0)
                        {
                            defenceCount++;
                        }
                        if (defenderStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            Vector3 endLocation = playHex.Center;
                            // Monsters take the same X slots as dwarves on the +X side.
                            endLocation.X += 30 + defendXSpacing * (defenceCount - 1);
                            endLocation.Y += 0.5f;
                            // Monsters are placed further back on Z the shorter they are. For
                            // example, length 40 gives +30, while dwarves sit at +12.
                            endLocation.Z += 50 - (defenceMonsters[i].length * 0.5f);

                            // A velocity of zero or less would never arrive, so it falls back to 2
                            // per update.
                            float velocity = defenceMonsters[i].velocity;
                            if (velocity <= 0)
                            {
                                velocity = 2f;
                            }
                            // Dragons stand 50 further out so their larger sprite does not overlap
                            // the other side.
                            if (defenceMonsters[i].monsterType == MonsterType.GREEN_DRAGON
                                || defenceMonsters[i].monsterType == MonsterType.RED_DRAGON
                                || defenceMonsters[i].monsterType == MonsterType.BLACK_DRAGON)
                            {
                                // The extra 50 is added to the destination only, not to the slot
                                // count. The next monster therefore still lines up as if the
                                // dragon stood in its normal slot.
                                AdvanceCombatantToReadyPosition(defenceMonsters[i], defenceMonsters[i].origin, new Vector3(endLocation.X + 50, endLocation.Y, endLocation.Z), defenderEntranceDirections[i], velocity, false, i);
                            }
                            else
                            {
                                AdvanceCombatantToReadyPosition(defenceMonsters[i], defenceMonsters[i].origin, endLocation, defenderEntranceDirections[i], velocity, false, i);
                            }
                        }
                    }

                    // The attacking dwarves in this pairing walk exactly as in the
                    // dwarf-against-dwarf case.
                    for (int i = 0; i < attackerStates.Count; i++)
                    {
                        if (attackerDwarves[i].Hp > 0)
                        {
                            attackerCount++;
                        }
                        if (attackerStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            Vector3 endLocation = playHex.Center;
                            endLocation.X -= 30 + attackXSpacing * (attackerCount - 1);
                            endLocation.Y += 0.5f;
                            endLocation.Z += 12;
                            AdvanceCombatantToReadyPosition(attackerDwarves[i], attackerDwarves[i].Origin, endLocation, attackerEntranceDirections[i], 5, true, i);
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    // Here the dwarves defend on the +X side and the monsters attack from the -X
                    // side. The two loops below therefore swap the kinds of unit used in
                    // DWARF_V_MOB.
                    int mobDwarfDefenceCount = defenceDwarves.Count;
                    int mobDwarfAttackCount = attackerMonsters.Count;
                    if (mobDwarfAttackCount > 1)
                    {
                        attackXSpacing = 30f / (mobDwarfAttackCount - 1) + 15;
                    }
                    if (mobDwarfDefenceCount > 1)
                    {
                        defendXSpacing = 30f / (mobDwarfDefenceCount - 1) + 15;
                    }

                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        if (defenceDwarves[i].Hp > 0)
                        {
                            defenceCount++;
                        }
                        if (defenderStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            Vector3 endLocation = playHex.Center;
                            endLocation.X += 30 + defendXSpacing * (defenceCount - 1);
                            endLocation.Y += 0.5f;
                            endLocation.Z += 12;
                            AdvanceCombatantToReadyPosition(defenceDwarves[i], defenceDwarves[i].Origin, endLocation, defenderEntranceDirections[i], 5, false, i);
                        }
                    }

                    // The attacking monster loop uses the same counting, Z and speed rules as the
                    // defending monster loop, with X mirrored.
                    for (int i = 0; i < attackerStates.Count; i++)
                    {
                        if (attackerMonsters[i].hp > 0)
                        {
                            attackerCount++;
                        }
                        if (attackerStates[i] == CombatState.MOVING_TO_BATTLE_POSITION)
                        {
                            Vector3 endLocation = playHex.Center;
                            endLocation.X -= 30 + attackXSpacing * (attackerCount - 1);
                            endLocation.Y += 0.5f;
                            // Same Z rule as for defending monsters: length 60 gives 50 - 30 =
                            // +20.
                            endLocation.Z += 50 - (attackerMonsters[i].length * 0.5f);

                            // The same fallback of 2 applies, so an attacking monster with no
                            // speed still reaches its slot.
                            float velocity = attackerMonsters[i].velocity;
                            if (velocity <= 0)
                            {
                                velocity = 2f;
                            }

                            if (attackerMonsters[i].monsterType == MonsterType.BLACK_DRAGON
                                || attackerMonsters[i].monsterType == MonsterType.RED_DRAGON
                                || attackerMonsters[i].monsterType == MonsterType.GREEN_DRAGON)
                            {
                                // On the attacking side, "further out" means -X, so the dragon
                                // offset is subtracted here.
                                AdvanceCombatantToReadyPosition(attackerMonsters[i], attackerMonsters[i].origin, new Vector3(endLocation.X - 50, endLocation.Y, endLocation.Z), attackerEntranceDirections[i], velocity, true, i);
                            }
                            else
                            {
                                AdvanceCombatantToReadyPosition(attackerMonsters[i], attackerMonsters[i].origin, endLocation, attackerEntranceDirections[i], velocity, true, i);
                            }
                        }
                    }
                    break;
            }
        }       
        /// <summary>
        /// Takes a dwarf off the hex occupant list and into the attacking side. Every attacker
        /// already present is sent back to walking, so the whole line regroups with the newcomer.
        /// </summary>
        public void AddAttacker(Dwarf addDwarf, int addIndex, Openings enteranceDirection)
        {
            // Vector3 is a struct, so Y is changed on a local copy and the whole vector is written
            // back to the dwarf.
            Vector3 origin = addDwarf.Origin;
            // Y is fixed at 0.5 for the whole fight. The advance code never changes Y after this
            // point.
            origin.Y = 0.5f;
            addDwarf.Origin = origin;
            // Removes by value, the dwarf's map index.
            playHex.Dwarves.Remove(addIndex);
            // IsSelected is cleared so the joining dwarf is no longer the selected unit.
            // AddDefenceDwarves sets IsInCombat and UpdateFrameDelay in the same way for defending
            // dwarves.
            addDwarf.IsInCombat = true;
            addDwarf.UpdateFrameDelay = true;
            addDwarf.IsSelected = false;
            // The four Add calls keep the combatant, state, index and direction lists the same
            // length. Appending to one list without the others would shift every later index, and
            // ArrangeForBattle, MakeAttack and MakeStrike would then read the wrong unit.
            attackerDwarves.Add(addDwarf);
            attackerStates.Add(CombatState.MOVING_TO_BATTLE_POSITION);
            attackerIndices.Add(addIndex);
            attackerEntranceDirections.Add(enteranceDirection);

            // Start near all the dwarves again or monsters (depending on the mode)
            for (int i = 0; i < attackerDwarves.Count; i++)
            {
                // Knocked-out attackers keep KOED, so a late joiner does not bring them back into
                // the line or into the turn order.
                if (attackerStates[i] == CombatState.KOED)
                {
                    continue;
                }
                attackerDwarves[i].IsMovingToBattlePosition = true;
                // Resetting earlier attackers to MOVING_TO_BATTLE_POSITION lets ArrangeForBattle
                // shift everyone into the new spacing for the larger group.
                attackerStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
            }

            // Plays the joining dwarf's wake-up sound. A dwarf type other than these three plays
            // none.
            switch (addDwarf.DwarfType)
            {
                case DwarfType.FIGHTER:
                    Sound.Combat.Awaken.Fighter.Play();
                    break;
                case DwarfType.MINER:
                    Sound.Combat.Awaken.Miner.Play();
                    break;
                case DwarfType.SCOUT:
                    Sound.Combat.Awaken.Scout.Play();
                    break;
            }
        }
        /// <summary>
        /// Monster version of AddAttacker. It stops any automove and turns the monster into its
        /// fighting animation. Monsters always enter with Openings.NONE, so they walk straight
        /// along X.
        /// </summary>
        public void AddAttacker(Monster addMonster, int addIndex)
        {
            // Y is pinned to 0.5 for monsters too, again through a local copy of the struct.
            Vector3 origin = addMonster.origin;
            origin.Y = 0.5f;
            addMonster.origin = origin;
            // Removal is by value, so addIndex must equal the monster's entry in the hex's
            // Monsters list. The same value is stored as the index that GetUpdatedMonster
            // searches.
            playHex.Monsters.Remove(addIndex);
            addMonster.isAutomoving = false;
            addMonster.automoveDestination = Vector3.Zero;
            // Facing RIGHT and the Walking animation are set before the walk-in. ArrangeForBattle
            // turns the monster to its side's battle facing when it arrives.
            addMonster.UpdateFacing((int)Monster.Facing.RIGHT);
            addMonster.UpdateAnimationType((int)MonsterAnimationType.Walking);
            addMonster.isInCombat = true;
            // Zero delay makes the new animation start on the next frame.
            addMonster.nextFrameDelay = 0;
            // As with dwarves, the four lists grow together so that every index lines up.
            attackerMonsters.Add(addMonster);
            attackerStates.Add(CombatState.MOVING_TO_BATTLE_POSITION);
            attackerIndices.Add(addIndex);
            attackerEntranceDirections.Add(Openings.NONE);           

            // Start near all the dwarves again or monsters (depending on the mode)
            for (int i = 0; i < attackerMonsters.Count; i++)
            {
                if (attackerStates[i] == CombatState.KOED)
                {
                    continue;
                }
                attackerMonsters[i].isMovingToBattlePosition = true;
                attackerStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
            }

            // DEEP_GOBLIN plays the goblin sound here. JARETH has no case and joins silently.
            switch (addMonster.monsterType)
            {
                case MonsterType.BLUE_SLIME:
                case MonsterType.GREEN_SLIME:
                case MonsterType.RED_SLIME:
                    Sound.Combat.Awaken.Slime.Play();
                    break;
                case MonsterType.GELATINOUS_CUBE:
                case MonsterType.ROYAL_JELLY:
                    Sound.Combat.Awaken.Cube.Play();
                    break;
                case MonsterType.DEEP_GOBLIN:
                case MonsterType.GRAY_GOBLIN:
                case MonsterType.GREEN_GOBLIN:
                    Sound.Combat.Awaken.Goblin.Play();
                    break;
                case MonsterType.DARK_GUARD:
                    Sound.Combat.Awaken.Guard.Play();
                    break;
                case MonsterType.DARK_DIVINER:
                    Sound.Combat.Awaken.Diviner.Play();
                    break;
                case MonsterType.MIMIC:
                    Sound.Combat.Awaken.Mimic.Play();
                    break;
                case MonsterType.GRAY_RATMANCER:
                case MonsterType.GREEN_RATMANCER:
                    Sound.Combat.Awaken.Ratmancer.Play();
                    break;
                case MonsterType.GREEN_DRAGON:
                case MonsterType.RED_DRAGON:
                case MonsterType.BLACK_DRAGON:
                    Sound.Combat.Awaken.Dragon.Play();
                    break;
            }
        }
        /// <summary>
        /// Collects every dwarf on the hex owned by the defending colour. playHex.Dwarves holds
        /// indices into the dwarves list, and -1 marks an empty entry.
        /// </summary>
        public void AddDefenceDwarves(List<Dwarf> dwarves)
        {
            // Add all dwarves that could potentially be in combat on the defence
            for (int i = 0; i < playHex.Dwarves.Count; i++)
            {
                // This needs defenceDwarves, so it only works in the two pairings whose Init
                // creates that list. Hex dwarves owned by any other colour stay on the hex and out
                // of the fight. Each call appends every match again, including dwarves already in
                // defenceDwarves. Unlike AddAttacker, it leaves the hex's Dwarves list unchanged.
                if (playHex.Dwarves[i] != -1 && dwarves[playHex.Dwarves[i]].Owner == defenceColor)
                {
                    defenceDwarves.Add(dwarves[playHex.Dwarves[i]]);
                    defenceIndices.Add(playHex.Dwarves[i]);
                    defenderStates.Add(CombatState.MOVING_TO_BATTLE_POSITION);

                    // Defenders are given NONE, so they walk straight along X to their slot.
                    defenderEntranceDirections.Add(Openings.NONE);

                    // The dwarf just appended is read back through Count - 1.
                    defenceDwarves[defenceDwarves.Count - 1].IsInCombat = true;
                    defenceDwarves[defenceDwarves.Count - 1].IsMovingToBattlePosition = true;
                    defenceDwarves[defenceDwarves.Count - 1].UpdateFrameDelay = true;

                    switch (defenceDwarves[defenceDwarves.Count - 1].DwarfType)
                    {
                        case DwarfType.FIGHTER:
                            Sound.Combat.Awaken.Fighter.Play();
                            break;
                        case DwarfType.MINER:
                            Sound.Combat.Awaken.Miner.Play();
                            break;
                        case DwarfType.SCOUT:
                            Sound.Combat.Awaken.Scout.Play();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Every monster whose mapIndex is this hex joins the defence, so all monsters on the hex
        /// fight together.
        /// </summary>
        public void AddDefenceMonsters(List<Monster> monsters)
        {
            // Scans the whole monster list passed in, not the hex's own list, so whether a monster
            // is present is decided only by its mapIndex. The hex's Monsters list is not changed
            // here.
            for (int i = 0; i < monsters.Count; i++)
            {
                if (monsters[i].mapIndex == playHexIndex)
                {
                    // Automove is switched off and its destination set to zero before the walk-in
                    // starts, as AddAttacker does for monster attackers.
                    monsters[i].isAutomoving = false;
                    monsters[i].automoveDestination = Vector3.Zero;
                    monsters[i].UpdateFacing((int)Monster.Facing.RIGHT);
                    monsters[i].UpdateAnimationType((int)MonsterAnimationType.Walking); // Make them get ready to fight
                    monsters[i].isInCombat = true;
                    // A zero delay lets the Walking animation start on the next frame.
                    monsters[i].nextFrameDelay = 0;
                    monsters[i].isMovingToBattlePosition = true;
                    defenceMonsters.Add(monsters[i]);
                    // The monster's own index is stored, not its position in monsters.
                    // GetUpdatedMonster matches on this value.
                    defenceIndices.Add(monsters[i].index);
                    defenderStates.Add(CombatState.MOVING_TO_BATTLE_POSITION);

                    defenderEntranceDirections.Add(Openings.NONE);

                    // Same sound table as the monster AddAttacker, except that DEEP_GOBLIN has no
                    // case here. Like JARETH, it joins silently.
                    switch (monsters[i].monsterType)
                    {
                        case MonsterType.BLUE_SLIME:
                        case MonsterType.GREEN_SLIME:
                        case MonsterType.RED_SLIME:
                            Sound.Combat.Awaken.Slime.Play();
                            break;
                        case MonsterType.GELATINOUS_CUBE:
                        case MonsterType.ROYAL_JELLY:
                            Sound.Combat.Awaken.Cube.Play();
                            break;
                        case MonsterType.GRAY_GOBLIN:
                        case MonsterType.GREEN_GOBLIN:
                            Sound.Combat.Awaken.Goblin.Play();
                            break;
                        case MonsterType.DARK_GUARD:
                            Sound.Combat.Awaken.Guard.Play();
                            break;
                        case MonsterType.DARK_DIVINER:
                            Sound.Combat.Awaken.Diviner.Play();
                            break;
                        case MonsterType.MIMIC:
                            Sound.Combat.Awaken.Mimic.Play();
                            break;
                        case MonsterType.GRAY_RATMANCER:
                        case MonsterType.GREEN_RATMANCER:
                            Sound.Combat.Awaken.Ratmancer.Play();
                            break;
                        case MonsterType.GREEN_DRAGON:
                        case MonsterType.RED_DRAGON:
                        case MonsterType.BLACK_DRAGON:
                            Sound.Combat.Awaken.Dragon.Play();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds a combatant by map index and returns the instance held by this fight, or null if
        /// that index is not in it. Defenders are searched first.
        /// </summary>
        public Dwarf GetUpdatedDwarf(int index)
        {
            // defenceIndices is read with the same index as defenceDwarves. In DWARF_V_MOB it
            // holds monster indices, but defenceDwarves is null in that pairing, so this loop is
            // skipped and no monster index is mistaken for a dwarf.
            if (defenceDwarves != null)
            {
                for (int i = 0; i < defenceDwarves.Count; i++)
                {
                    if (defenceIndices[i] == index)
                    {
                        return defenceDwarves[i];
                    }
                }
            }

            // If an index were present on both sides, the defending entry would be returned, since
            // defenders are searched first.
            if (attackerDwarves != null)
            {
                for (int i = 0; i < attackerDwarves.Count; i++)
                {
                    if (attackerIndices[i] == index)
                    {
                        return attackerDwarves[i];
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Monster counterpart of GetUpdatedDwarf. It matches against the value stored in the index
        /// list: the monster's own index for defenders added by AddDefenceMonsters, or the addIndex
        /// given to AddAttacker for attackers. Defenders are searched first, and null is returned
        /// when neither side holds the index.
        /// </summary>
        public Monster GetUpdatedMonster(int index)
        {
            if (defenceMonsters != null)
            {
                for (int i = 0; i < defenceMonsters.Count; i++)
                {
                    if (defenceIndices[i] == index)
                    {
                        return defenceMonsters[i];
                    }
                }
            }

            if (attackerMonsters != null)
            {
                for (int i = 0; i < attackerMonsters.Count; i++)
                {
                    if (attackerIndices[i] == index)
                    {
                        return attackerMonsters[i];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// A side counts as winning if any of its units is UNMOVED, MOVING or MOVED. KOED and
        /// MOVING_TO_BATTLE_POSITION do not count. Attackers are checked first. NONE means nobody
        /// on either side is in a fighting state.
        /// </summary>
        public PlayerColor GetWinnerColor()
        {
            // During a round this reports the attackers' colour as soon as any attacker has
            // arrived, and NONE during the walk-in. Its answer only means the winner after the
            // fight has finished.
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerStates[i] == CombatState.MOVED
                            || attackerStates[i] == CombatState.MOVING
                            || attackerStates[i] == CombatState.UNMOVED)
                        {
                            // For dwarves the colour comes from the first unit standing, so all
                            // units on one side are assumed to share an owner.
                            return attackerDwarves[i].Owner;
                        }
                    }

                    // Defenders are only looked at when no attacker is in MOVED, MOVING or
                    // UNMOVED.
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVED
                            || defenderStates[i] == CombatState.MOVING
                            || defenderStates[i] == CombatState.UNMOVED)
                        {
                            return defenceDwarves[i].Owner;
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerStates[i] == CombatState.MOVED
                            || attackerStates[i] == CombatState.MOVING
                            || attackerStates[i] == CombatState.UNMOVED)
                        {
                            // Monster sides report MONSTER rather than a player colour.
                            return PlayerColor.MONSTER;
                        }
                    }

                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVED
                            || defenderStates[i] == CombatState.MOVING
                            || defenderStates[i] == CombatState.UNMOVED)
                        {
                            return defenceDwarves[i].Owner;
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerStates[i] == CombatState.MOVED
                            || attackerStates[i] == CombatState.MOVING
                            || attackerStates[i] == CombatState.UNMOVED)
                        {
                            return attackerDwarves[i].Owner;
                        }
                    }

                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVED
                            || defenderStates[i] == CombatState.MOVING
                            || defenderStates[i] == CombatState.UNMOVED)
                        {
                            return PlayerColor.MONSTER;
                        }
                    }
                    break;
            }
            // Reached when neither side has a unit in MOVED, MOVING or UNMOVED, for example while
            // everyone is still walking in.
            return PlayerColor.NONE; 
        }
        /// <summary>
        /// Returns units to the hex after a fight, scores the win and gives each surviving dwarf
        /// one of five slots and an automove target.
        /// </summary>
        public void RepositionWinners(List<Monster> monsters, Random randomClass, PlayersData playerData)
        {
            // The winner is worked out again from the state lists, so this method has to run
            // before Reset empties them.
            PlayerColor winnerColor = GetWinnerColor();

            // playHexCenter is reused below as a scratch vector for each surviving dwarf's
            // destination.
            Vector3 playHexCenter = playHex.Center;
            // Stays 0 when the winner is NONE or MONSTER. The kill counts below then go to the
            // first player in the list.
            int winningPlayerIndex = 0;
            switch(winnerColor)
            {
                case PlayerColor.NONE:
                case PlayerColor.MONSTER:
                    break;
                default:
                    // The first player with the winning colour gets the win and becomes the target
                    // for the kill counts, and the loop stops there.
                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].PlayerColor == winnerColor)
                        {
                            winningPlayerIndex = i;
                            playerData.players[i].battlesWon++;
                            break;
                        }
                    }
                    break;
            }

            // Each case takes both sides out of combat, empties the hex lists it rebuilds, then
            // adds back only the winning side.
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    // The hex's dwarf list is rebuilt from scratch with AddDwarf, only for the
                    // survivors of the winning side.
                    playHex.Dwarves.Clear();
                    // All units leave combat here, knocked out or not.
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        attackerDwarves[i].IsInCombat = false;
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        defenceDwarves[i].IsInCombat = false;
                    }
                    // 1.) The attackers lost
                    if (defenceDwarves.Count > 0 && defenceDwarves[0].Owner == winnerColor)
                    {
                        // Always true at this point, since the condition above already checked it.
                        if (defenceDwarves[0].Owner == winnerColor)
                        {
                            // The kill count adds the whole attacking group, knocked out or not.
                            playerData.players[winningPlayerIndex].dwarvesKilled += attackerDwarves.Count;

                            //Set available Hex positions
                            FindHexPositions(false);

                            // FindHexPositions(false) has just given each living defender without
                            // a slot the first free one of five. The switch below turns that slot
                            // into an offset from the centre.
                            for (int i = 0; i < defenceDwarves.Count; i++)
                            {
                                // Knocked-out dwarves on the winning side are still sent home and
                                // are not added back to the hex.
                                if (defenceDwarves[i].Hp <= 0)
                                {
                                    // -1 marks the dwarf for its home base instead of a hex slot.
                                    defenceDwarves[i].HexPostition = -1; // Go home!
                                }
                                else
                                {
                                    // The centre is reloaded for each dwarf because the switch
                                    // changes playHexCenter in place.
                                    playHexCenter = playHex.Center;
                                    // Slot offsets from the hex centre on X: 0 centre, 1 and 2 at
                                    // ∓75, 3 and 4 at ∓32.5. Every slot sits at Z +12 with Y fixed
                                    // at 0.5.
                                    switch (defenceDwarves[i].HexPostition)
                                    {
                                        case 0:
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 1:
                                            playHexCenter.X -= 0.75f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 2:
                                            playHexCenter.X += 0.75f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 3:
                                            playHexCenter.X -= .325f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 4:
                                            playHexCenter.X += .325f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                    }
                                    // AddDwarf puts the survivor back into the list cleared above.
                                    // A survivor whose slot stayed -1, for example a sixth
                                    // survivor, matches no case and is sent to the plain hex
                                    // centre.
                                    playHex.AddDwarf(defenceDwarves[i].Index);
                                    defenceDwarves[i].IsAutomoving = true;
                                    defenceDwarves[i].AutomoveDestination = playHexCenter;
                                    defenceDwarves[i].AutomoveDirection = Openings.NONE;
                                }
                            }
                        }
                    }
                    // 2.) The defenders lost
                    else
                    {
                        // Any result other than a win by the defending owner lands here. The
                        // attacking side is handled as the winner, and the defenders' count is
                        // added as kills.
                        playerData.players[winningPlayerIndex].dwarvesKilled += defenceDwarves.Count;

                        //Set available Hex positions
                        FindHexPositions(true);

                        // Same slot handling as for winning defenders, except that on the attacker
                        // side slots 3 and 4 use ±37.5 instead of ±32.5.
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            // The centre is reset at the top of the loop, before the knock-out
                            // test, because the switch changes it in place.
                            playHexCenter = playHex.Center;
                            if (attackerDwarves[i].Hp <= 0)
                            {
                                attackerDwarves[i].HexPostition = -1; // Go home!
                            }
                            else
                            {
                                switch (attackerDwarves[i].HexPostition)
                                {
                                    case 0:
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 1:
                                        playHexCenter.X -= 0.75f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 2:
                                        playHexCenter.X += 0.75f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 3:
                                        // On the attacker side, slots 3 and 4 are ∓37.5.
                                        playHexCenter.X -= 0.375f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 4:
                                        playHexCenter.X += 0.375f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;

                                }
                                playHex.AddDwarf(attackerDwarves[i].Index);
                                attackerDwarves[i].IsAutomoving = true;
                                attackerDwarves[i].AutomoveDestination = playHexCenter;
                                attackerDwarves[i].AutomoveDirection = Openings.NONE;
                            }
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    // Both occupant lists are cleared. Only winning dwarves are added back here;
                    // winning monsters come back through AddMonsterToHex.
                    playHex.Dwarves.Clear();
                    playHex.Monsters.Clear();
                    // Both sides leave combat before either side is put back on the hex.
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        attackerMonsters[i].isInCombat = false;
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        defenceDwarves[i].IsInCombat = false;
                    }
                    // 1.) The attackers lost; a hex with no defenders goes to the monsters
                    if (defenceDwarves.Count > 0 || winnerColor == PlayerColor.MONSTER)
                    {
                        // The attackers are monsters, so a dwarf winner can only be the defending
                        // owner.
                        if (defenceDwarves.Count > 0 && defenceDwarves[0].Owner == winnerColor)
                        {
                            // The defending dwarves won, so every attacking monster counts as a
                            // kill for their owner.
                            playerData.players[winningPlayerIndex].monstersKilled += attackerMonsters.Count;

                            //Set available Hex positions
                            FindHexPositions(false);

                            // Winning defenders are placed as in the dwarf-against-dwarf case,
                            // using the ±32.5 slots.
                            for (int i = 0; i < defenceDwarves.Count; i++)
                            {
                                if (defenceDwarves[i].Hp <= 0)
                                {
                                    defenceDwarves[i].HexPostition = -1; // Go home!
                                }
                                else
                                {
                                    playHexCenter = playHex.Center;
                                    switch (defenceDwarves[i].HexPostition)
                                    {
                                        case 0:
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 1:
                                            playHexCenter.X -= 0.75f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 2:
                                            playHexCenter.X += 0.75f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 3:
                                            playHexCenter.X -= 0.325f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                        case 4:
                                            playHexCenter.X += 0.325f * 100;
                                            playHexCenter.Y = 0.5f;
                                            playHexCenter.Z += 12;
                                            break;
                                    }
                                    playHex.AddDwarf(defenceDwarves[i].Index);
                                    defenceDwarves[i].IsAutomoving = true;
                                    defenceDwarves[i].AutomoveDestination = playHexCenter;
                                    defenceDwarves[i].AutomoveDirection = Openings.NONE;
                                }
                            }
                        }
                        else
                        {
                            // 2.) The defenders lost
                            for (int i = 0; i < attackerMonsters.Count; i++)
                            {
                                // Each surviving monster is handed back to the hex through its own
                                // AddMonsterToHex, which also gets the map-wide monster list and
                                // the random source.
                                attackerMonsters[i].AddMonsterToHex(playHex, playHex.index, attackerMonsters[i].index, monsters, randomClass);                                
                            }
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    // Both occupant lists are emptied. Only the winners are put back: dwarves
                    // through AddDwarf and monsters through AddMonsterToHex.
                    playHex.Dwarves.Clear();
                    playHex.Monsters.Clear();
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        attackerDwarves[i].IsInCombat = false;
                    }
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        defenceMonsters[i].isInCombat = false;
                    }
                    // 1.) The attackers lost
                    if (winnerColor == PlayerColor.MONSTER)
                    {
                        // No hp test is made here, so every defending monster is passed to
                        // AddMonsterToHex.
                        for (int i = 0; i < defenceMonsters.Count; i++)
                        {
                            defenceMonsters[i].AddMonsterToHex(playHex, playHex.index, defenceMonsters[i].index, monsters, randomClass);                                
                        }
                    }
                    // 2.) The defenders lost
                    else
                    {
                        // A monster win adds nothing to any player's counts. Only a dwarf win adds
                        // kills, here one for each defending monster.
                        playerData.players[winningPlayerIndex].monstersKilled += defenceMonsters.Count;

                        //Set available Hex positions
                        FindHexPositions(true);

                        // Winning attackers are placed as in the dwarf-against-dwarf case, using
                        // the ±37.5 slots.
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].Hp <= 0)
                            {
                                attackerDwarves[i].HexPostition = -1; // Go home!
                            }
                            else
                            {
                                playHexCenter = playHex.Center;

                                switch (attackerDwarves[i].HexPostition)
                                {
                                    case 0:
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 1:
                                        playHexCenter.X -= 0.75f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 2:
                                        playHexCenter.X += 0.75f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 3:
                                        playHexCenter.X -= 0.375f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;
                                    case 4:
                                        playHexCenter.X += 0.375f * 100;
                                        playHexCenter.Y = 0.5f;
                                        playHexCenter.Z += 12;
                                        break;

                                }
                                playHex.AddDwarf(attackerDwarves[i].Index);
                                attackerDwarves[i].IsAutomoving = true;
                                attackerDwarves[i].AutomoveDestination = playHexCenter;
                                attackerDwarves[i].AutomoveDirection = Openings.NONE;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Sends the losing side's dwarves home (HexPostition -1) and adds a loss to their owner.
        /// Must be called while combatant lists are still filled, that is before Reset.
        /// </summary>
        public void RepositionLosers(PlayersData playerData)
        {
            // Reads the same state and combatant lists as RepositionWinners, so both methods run
            // on the same filled lists before Reset.
            PlayerColor winnerColor = GetWinnerColor();

            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    // Each side is tested against winnerColor on its own. If the result is NONE,
                    // both dwarf sides differ from it, so both are sent home and both owners are
                    // charged a loss.
                    if (defenceDwarves.Count > 0)
                    {
                        if (defenceDwarves[0].Owner != winnerColor)
                        {
                            // Set the defenders stuff to home base
                            for (int i = 0; i < defenceDwarves.Count; i++)
                            {
                                defenceDwarves[i].HexPostition = -1;
                            }
                            // Every player with the losing colour is updated, because this loop
                            // does not stop at the first match.
                            for (int i = 0; i < playerData.players.Count; i++)
                            {
                                if (playerData.players[i].PlayerColor == defenceDwarves[0].Owner)
                                {
                                    playerData.players[i].battlesLost++;
                                    for (int j = 0; j < attackerDwarves.Count; j++)
                                    {
                                        if (attackerDwarves[j].Hp <= 0)
                                        {
                                            // The losing player is credited with each opposing
                                            // dwarf they knocked out.
                                            playerData.players[i].dwarvesKilled++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The attackers are tested even if the defenders were just sent home, since
                    // both tests use the same winnerColor.
                    if (attackerDwarves.Count > 0 && attackerDwarves[0].Owner != winnerColor)
                    {
                        // Set the attackers stuff to home base
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            attackerDwarves[i].HexPostition = -1;
                        }
                        
                        for (int i = 0; i < playerData.players.Count; i++)
                        {
                            if (playerData.players[i].PlayerColor == attackerDwarves[0].Owner)
                            {
                                playerData.players[i].battlesLost++;
                                for (int j = 0; j < defenceDwarves.Count; j++)
                                {
                                    if (defenceDwarves[j].Hp <= 0)
                                    {
                                        playerData.players[i].dwarvesKilled++;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Only a dwarf loss is handled here. A losing monster side gets nothing from this
                // method.
                case CombatType.DWARF_V_MOB:
                    // The attacking dwarves lost to the monsters, so they are all sent home.
                    if (attackerDwarves.Count > 0 && attackerDwarves[0].Owner != winnerColor)
                    {
                        // Set the attackers stuff to home base
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            attackerDwarves[i].HexPostition = -1;
                        }
                        for (int i = 0; i < playerData.players.Count; i++)
                        {
                            if (playerData.players[i].PlayerColor == attackerDwarves[0].Owner)
                            {
                                playerData.players[i].battlesLost++;
                                // The losers' owner is still credited with each defending monster
                                // whose hp is at or below 0. Knocked-out monsters are set to -2,
                                // so all of them count.
                                for (int j = 0; j < defenceMonsters.Count; j++)
                                {
                                    if (defenceMonsters[j].hp <= 0)
                                    {
                                        playerData.players[i].monstersKilled++;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    // The defending dwarves lost to the attacking monsters.
                    if (defenceDwarves.Count > 0 && defenceDwarves[0].Owner != winnerColor)
                    {
                        // Set the defenders stuff to home base
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            defenceDwarves[i].HexPostition = -1;
                        }
                        for (int i = 0; i < playerData.players.Count; i++)
                        {
                            if (playerData.players[i].PlayerColor == defenceDwarves[0].Owner)
                            {
                                playerData.players[i].battlesLost++;
                                // Kills are counted among the attacking monsters by hp at or below
                                // 0, which includes every knocked-out one at -2.
                                for (int j = 0; j < attackerMonsters.Count; j++)
                                {
                                    if (attackerMonsters[j].hp <= 0)
                                    {
                                        playerData.players[i].monstersKilled++;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// The hex this combat was built for.
        /// </summary>
        public PlayHex GetPlayHex()
        {
            return playHex;
        }
        /// <summary>
        /// Hands out dropped treasure one item at a time. It returns NONE when the queue is empty,
        /// so callers can loop until NONE.
        /// </summary>
        public TreasureType GetFallenTreasures()
        {
            // An empty queue gives NONE instead of the exception Dequeue would throw.
            if (fallenTreasures.Count > 0)
            {
                return fallenTreasures.Dequeue();
            }
            else
            {
                return TreasureType.NONE;
            }
        }
        /// <summary>
        /// Queue.Peek throws on an empty queue, so check GetFallenTreasuresCount first.
        /// </summary>
        public TreasureType PeekFallenTreasures()
        {
            return fallenTreasures.Peek();
        }
        public int GetFallenTreasuresCount()
        {
            return fallenTreasures.Count;
        }
        #endregion

        #region [ PRIVATE ]
        /// <summary>
        /// One step of dwarf against dwarf. It ends the fight when one side has no unit left
        /// standing, starts the marked mover's swing, or marks the next mover. An attacker marked
        /// MOVING always goes before a defender marked MOVING.
        /// </summary>
        private void ResolveDwarfVDwarf(GraphicsDevice device, List<NormalNumbers> normalNumbers)
        {
            // A side is out only when none of its states has one of the four listed values. An
            // empty state list also counts as out, so a fight with nobody on one side ends on the
            // first call.
            bool noAttackersLeft = true, noDefendersLeft = true;
            // Units still walking in count as present, so a side is only out when all of its units
            // are KOED or in some other state.
            foreach(CombatState state in attackerStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noAttackersLeft = false;
                    break;
                }
            }
            foreach (CombatState state in defenderStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noDefendersLeft = false;
                    break;
                }
            }
            if (noAttackersLeft || noDefendersLeft)
            {
                // Once this is set, the states that caused it do not change, so each later Update
                // that reaches a Resolve call lands here again.
                isFinished = true;
                return;
            }
            else
            {
                // Worked round: one attacking scout and one defending fighter, both UNMOVED. The
                // first call finds no unit marked MOVING and marks the scout. The next call starts
                // its swing and marks it MOVED. After the hit has played out, a later call marks
                // the fighter and the call after that starts its swing. Once both are MOVED, the
                // round-end flag is set.
                bool hasAnimationBegun = false;
                for (int i = 0; i < attackerStates.Count; i++)
                {
                    if (attackerStates[i] == CombatState.MOVING)
                    {
                        // Target selection must come before the animation flags: MakeAttack writes
                        // currentDefenderAnimating, which the Update strike checks read.
                        MakeAttack(true);
                        currentAttackerAnimating = i;
                        // IsAttacking starts the swing animation, which Update watches on each
                        // later frame.
                        attackerDwarves[currentAttackerAnimating].IsAttacking = true;
                        currentMoverAnimating = true;
                        attackerAttack = true;
                        // Marked MOVED before the swing lands, so this unit cannot be chosen again
                        // this round.
                        attackerStates[i] = CombatState.MOVED;
                        hasAnimationBegun = true;
                        // Returning at once keeps the round-over test below from running in the
                        // same call as a swing start.
                        return;
                    }
                }
                if (!hasAnimationBegun)
                {
                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVING)
                        {
                            // For a defender's swing, MakeAttack(false) searches the attackers and
                            // writes the target into currentAttackerAnimating.
                            MakeAttack(false);
                            currentDefenderAnimating = i;
                            defenceDwarves[currentDefenderAnimating].IsAttacking = true;
                            currentMoverAnimating = true;
                            attackerAttack = false;
                            defenderStates[i] = CombatState.MOVED;
                            return;
                        }
                    }
                }

                // The round ends when no unit on either side is UNMOVED. A KOED unit never holds
                // up the round.
                bool isCombatRoundOver = true;
                // No state here can be MOVING_TO_BATTLE_POSITION, since Update only calls this
                // method after every walker has arrived.
                foreach (CombatState state in attackerStates)
                {
                    if (state == CombatState.UNMOVED)
                    {
                        isCombatRoundOver = false;
                        break;
                    }
                }
                if (isCombatRoundOver)
                {
                    foreach (CombatState state in defenderStates)
                    {
                        if (state == CombatState.UNMOVED)
                        {
                            isCombatRoundOver = false;
                            break;
                        }
                    }
                }
                // See if we can't find any more attacks to do...
                if (isCombatRoundOver)
                {
                    // The flag sends the next Update into the round-change block at its top. That
                    // block resets the living units and starts a fresh walk-in.
                    areReadyForNextRound = true;
                    return;
                }
                else
                {
                    // The next mover only becomes MOVING here. It is started on the next Update,
                    // not in this call.
                    SetNextStriker();
                }
            }
        }
        /// <summary>
        /// Same as ResolveDwarfVDwarf, with monsters as the attackers.
        /// </summary>
        private void ResolveMobVDwarf(GraphicsDevice device, List<NormalNumbers> normalNumbers)
        {
            // Same outcome test as the dwarf version: a side is out only when none of its states
            // is a fighting or walking value.
            bool noAttackersLeft = true, noDefendersLeft = true;
            foreach (CombatState state in attackerStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noAttackersLeft = false;
                    break;
                }
            }
            foreach (CombatState state in defenderStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noDefendersLeft = false;
                    break;
                }
            }

            if (noAttackersLeft || noDefendersLeft)
            {
                // When the monsters lose, the end of the fight waits until every attacking
                // monster's alpha reaches 0, so defeated monsters fade out before the hex is
                // rebuilt.
                if (noAttackersLeft)
                {
                    // Wait until the fallen monsters have faded out
                    foreach (Monster monster in attackerMonsters)
                    {
                        // alpha is not lowered in this class. The fight simply waits here, update
                        // after update, until every attacking monster reports alpha 0.
                        if (monster.alpha > 0)
                        {
                            return;
                        }
                    }
                }
                // Reached at once when the dwarves are out. Only a monster loss waits for the
                // fade.
                isFinished = true;
                return;
            }

            else
            {
                bool hasAnimationBegun = false;
                for (int i = 0; i < attackerStates.Count; i++)
                {
                    if (attackerStates[i] == CombatState.MOVING)
                    {
                        MakeAttack(true);
                        currentAttackerAnimating = i;
                        // The monster's isAttacking field plays the role of the dwarf's
                        // IsAttacking. Most monster types were already switched to the Attacking
                        // animation when SetNextStriker marked them.
                        attackerMonsters[currentAttackerAnimating].isAttacking = true;
                        currentMoverAnimating = true;
                        attackerAttack = true;
                        attackerStates[i] = CombatState.MOVED;
                        hasAnimationBegun = true;
                        return;
                    }
                }
                if (!hasAnimationBegun)
                {
                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVING)
                        {
                            // A defending dwarf's swing at the monsters picks its target among
                            // attackerMonsters.
                            MakeAttack(false);
                            currentDefenderAnimating = i;
                            defenceDwarves[currentDefenderAnimating].IsAttacking = true;
                            currentMoverAnimating = true;
                            attackerAttack = false;
                            defenderStates[i] = CombatState.MOVED;
                            return;
                        }
                    }
                }

                bool isCombatRoundOver = true;
                foreach (CombatState state in attackerStates)
                {
                    if (state == CombatState.UNMOVED)
                    {
                        isCombatRoundOver = false;
                        break;
                    }
                }
                if (isCombatRoundOver)
                {
                    foreach (CombatState state in defenderStates)
                    {
                        if (state == CombatState.UNMOVED)
                        {
                            isCombatRoundOver = false;
                            break;
                        }
                    }
                }
                // See if we can't find any more attacks to do...
                if (isCombatRoundOver)
                {
                    // As in the dwarf version, the round-change block at the top of Update takes
                    // over from here. For this pairing it also waits for the attacking monsters to
                    // leave animation type 7.
                    areReadyForNextRound = true;
                    return;
                }
                else
                {
                    SetNextStriker();
                }
            }
        }
        /// <summary>
        /// Same as ResolveDwarfVDwarf, with monsters as the defenders.
        /// </summary>
        private void ResolveDwarfVMob(GraphicsDevice device, List<NormalNumbers> normalNumbers)
        {
            bool noAttackersLeft = true, noDefendersLeft = true;
            foreach (CombatState state in attackerStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noAttackersLeft = false;
                    break;
                }
            }
            foreach (CombatState state in defenderStates)
            {
                if (state == CombatState.MOVED || state == CombatState.MOVING
                    || state == CombatState.MOVING_TO_BATTLE_POSITION
                    || state == CombatState.UNMOVED)
                {
                    noDefendersLeft = false;
                    break;
                }
            }

            // Here the defenders are monsters, so the fade wait applies when the defenders are
            // out.
            if (noAttackersLeft || noDefendersLeft)
            {
                // Waits for defeated defending monsters to fade to alpha 0 before finishing.
                if (noDefendersLeft)
                {
                    // Wait until the fallen monsters have faded out
                    foreach (Monster monster in defenceMonsters)
                    {
                       // Every defending monster must reach alpha 0 before the fight finishes.
                       if (monster.alpha > 0)
                       {
                            return;
                       }
                    }
                }
                // When the attacking dwarves are out instead, the fight ends at once with no fade.
                isFinished = true;
                return;
            }

            else
            {
                bool hasAnimationBegun = false;
                for (int i = 0; i < attackerStates.Count; i++)
                {
                    // Attacking dwarves are scanned before defending monsters, as in the other
                    // pairings.
                    if (attackerStates[i] == CombatState.MOVING)
                    {
                        MakeAttack(true);
                        currentAttackerAnimating = i;
                        attackerDwarves[currentAttackerAnimating].IsAttacking = true;
                        currentMoverAnimating = true;
                        attackerAttack = true;
                        attackerStates[i] = CombatState.MOVED;
                        hasAnimationBegun = true;
                        return;
                    }
                }
                if (!hasAnimationBegun)
                {
                    for (int i = 0; i < defenderStates.Count; i++)
                    {
                        if (defenderStates[i] == CombatState.MOVING)
                        {
                            MakeAttack(false);
                            currentDefenderAnimating = i;
                            // A defending monster's swing. MakeAttack(false) has already set
                            // currentAttackerAnimating to its target dwarf.
                            defenceMonsters[currentDefenderAnimating].isAttacking = true;
                            currentMoverAnimating = true;
                            attackerAttack = false;
                            defenderStates[i] = CombatState.MOVED;
                            return;
                        }
                    }
                }
                bool isCombatRoundOver = true;
                foreach (CombatState state in attackerStates)
                {
                    if (state == CombatState.UNMOVED)
                    {
                        isCombatRoundOver = false;
                        break;
                    }
                }
                if (isCombatRoundOver)
                {
                    foreach (CombatState state in defenderStates)
                    {
                        if (state == CombatState.UNMOVED)
                        {
                            isCombatRoundOver = false;
                            break;
                        }
                    }
                }
                // See if we can't find any more attacks to do...
                if (isCombatRoundOver)
                {
                    // In this pairing, the round-change block waits on the defending monsters'
                    // animation type 7.
                    areReadyForNextRound = true;
                    return;
                }
                else
                {
                    SetNextStriker();
                }
            }
        }

        /// <summary>
        /// Applies one swing's damage to the target picked by MakeAttack, and handles any knock-out
        /// and loot drop.
        /// </summary>
        private void MakeStrike(bool isAttacker, List<NormalNumbers> normalNumbers, GraphicsDevice device, List<PopUpWindow> popUpWindows, Random randomClass)
        {
            // Dragons and diviners strike every opponent at once
            if (combatType == CombatType.DWARF_V_MOB && !isAttacker
                && (defenceMonsters[currentDefenderAnimating].monsterType == MonsterType.BLACK_DRAGON
                || defenceMonsters[currentDefenderAnimating].monsterType == MonsterType.RED_DRAGON
                || defenceMonsters[currentDefenderAnimating].monsterType == MonsterType.GREEN_DRAGON
                || defenceMonsters[currentDefenderAnimating].monsterType == MonsterType.DARK_DIVINER))
            {
                // StrikeAll(false) hits every living attacking dwarf, so the single target chosen
                // by MakeAttack is not used for these four monster types.
                StrikeAll(false, normalNumbers, device, popUpWindows, randomClass);
                return;
            }
            if (combatType == CombatType.MOB_V_DWARF && isAttacker
                && (attackerMonsters[currentAttackerAnimating].monsterType == MonsterType.BLACK_DRAGON
                || attackerMonsters[currentAttackerAnimating].monsterType == MonsterType.RED_DRAGON
                || attackerMonsters[currentAttackerAnimating].monsterType == MonsterType.GREEN_DRAGON
                || attackerMonsters[currentAttackerAnimating].monsterType == MonsterType.DARK_DIVINER))
            {
                // An attacking dragon or diviner likewise hits every living defending dwarf,
                // through StrikeAll(true).
                StrikeAll(true, normalNumbers, device, popUpWindows, randomClass);
                return;
            }

            // Every other strike hits one unit: bestAttackIndex, chosen by MakeAttack when the
            // swing began. The striker's stats come from currentAttackerAnimating or
            // currentDefenderAnimating, depending on isAttacker.
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    // A -1 target means MakeAttack found nobody, and this swing deals nothing.
                    if (bestAttackIndex != -1)
                    {
                        if (isAttacker)
                        {
                            int damage = 0;
                            // Random.Next(0,100) returns 0 to 99, and a crit happens when the roll
                            // is at or below CritChance. CritChance 10 therefore gives 11 crits in
                            // 100; CritChance 0 still gives 1 in 100.
                            if (randomClass.Next(0, 100) > attackerDwarves[currentAttackerAnimating].CritChance)
                            {
                                // The upper bound of Next is exclusive, hence MaxDmg + 1. For
                                // example, Min 2 and Max 5 rolls 2 to 5 before the fudge is added.
                                damage = Fudgify(randomClass.Next(attackerDwarves[currentAttackerAnimating].MinDmg, attackerDwarves[currentAttackerAnimating].MaxDmg + 1), fudgeFactorAttacker);
                            }
                            else
                            {
                                // Crits ignore the fudge and deal MaxDmg × 1.5, truncated. For
                                // example, MaxDmg 7 gives 10.
                                damage = (int)(attackerDwarves[currentAttackerAnimating].MaxDmg * 1.5f);

                                // Every crit adds a popup with one of the king's lines, and
                                // makeDwarfCrit makes the next Draw flash white.
                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                // DONTUSE selects the dwarf-against-dwarf lines in
                                // GetKinglyResponseGood.
                                crit.AddStatement(FaceType.KING_EXCITED, GetKinglyResponseGood(MonsterType.DONTUSE, attackerDwarves[currentAttackerAnimating].DwarfType, randomClass));
                                popUpWindows.Add(crit);
                                makeDwarfCrit = true;
                            }

                            // Hp may go below 0 here; the checks that follow set it back to 0.
                            defenceDwarves[bestAttackIndex].Hp -= damage;
                            defenceDwarves[bestAttackIndex].IsGettingHit = true;
                            // Zero delay makes the hit animation start on the next frame.
                            defenceDwarves[bestAttackIndex].NextFrameDelay = 0;

                            // The damage number appears at the target's X, at height 1, 20 in
                            // front of the hex centre.
                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(defenceDwarves[bestAttackIndex].Origin.X, 1, playHex.Center.Z - 20));
                            // Load is given the device before the number is added to the shared
                            // list.
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            // A dwarf whose Hp reaches 0 or below is set to Hp 0 and Sleep 2. Its
                            // treasure and relic are queued for the winner, and its relic slot is
                            // set to -1.
                            if (defenceDwarves[bestAttackIndex].Hp < 0)
                            {
                                defenceDwarves[bestAttackIndex].Hp = 0;
                                defenceDwarves[bestAttackIndex].Sleep = 2;
                                // KOED takes the unit out of MakeAttack targeting, SetNextStriker
                                // and the win checks.
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike
                                
                                // Store THEIR treasure!
                                TreasureType treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                // The relic index is queued even when it is -1, so fallenRelics
                                // can hold -1 entries.
                                fallenRelics.Enqueue(defenceDwarves[bestAttackIndex].RelicIndex);
                                defenceDwarves[bestAttackIndex].RelicIndex = -1;
                                // RemoveTreasure is called until it returns NONE, so every carried
                                // item ends up in fallenTreasures.
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (defenceDwarves[bestAttackIndex].Hp == 0 || defenceDwarves[bestAttackIndex].Hp == -1)
                            {
                                // Hp of exactly 0 gets the same knock-out handling as negative Hp,
                                // so a blow that leaves a dwarf at 0 also knocks it out.
                                defenceDwarves[bestAttackIndex].Hp = 0;
                                defenceDwarves[bestAttackIndex].Sleep = 2;
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                // Store THEIR treasure!
                                TreasureType treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(defenceDwarves[bestAttackIndex].RelicIndex);
                                defenceDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                        }
                        else
                        {
                            // The defender's swing uses fudgeFactorDefender, the negated value.
                            // With fudge 25, a defender roll of 4 becomes 4 - 5 = -1, which
                            // Fudgify raises to 1.
                            int damage = 0;
                            if (randomClass.Next(0, 100) > defenceDwarves[currentDefenderAnimating].CritChance)
                            {
                                damage = Fudgify(randomClass.Next(defenceDwarves[currentDefenderAnimating].MinDmg, defenceDwarves[currentDefenderAnimating].MaxDmg + 1), fudgeFactorDefender);
                            }
                            else
                            {
                                damage = (int)(defenceDwarves[currentDefenderAnimating].MaxDmg * 1.5f);

                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                crit.AddStatement(FaceType.KING_EXCITED, GetKinglyResponseGood(MonsterType.DONTUSE, defenceDwarves[currentDefenderAnimating].DwarfType, randomClass));
                                popUpWindows.Add(crit);
                                makeDwarfCrit = true;
                            }

                            // The target is an attacker, chosen by MakeAttack(false).
                            attackerDwarves[bestAttackIndex].Hp -= damage;
                            attackerDwarves[bestAttackIndex].IsGettingHit = true;
                            attackerDwarves[bestAttackIndex].NextFrameDelay = 0;

                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(attackerDwarves[bestAttackIndex].Origin.X, 1, playHex.Center.Z - 20));
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            if (attackerDwarves[bestAttackIndex].Hp < 0)
                            {
                                attackerDwarves[bestAttackIndex].Hp = 0;
                                attackerDwarves[bestAttackIndex].Sleep = 2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike
                                
                                TreasureType treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(attackerDwarves[bestAttackIndex].RelicIndex);
                                attackerDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (attackerDwarves[bestAttackIndex].Hp == 0 || attackerDwarves[bestAttackIndex].Hp == -1)
                            {
                                attackerDwarves[bestAttackIndex].Hp = 0;
                                attackerDwarves[bestAttackIndex].Sleep = 2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(attackerDwarves[bestAttackIndex].RelicIndex);
                                attackerDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    // Only single-target monsters reach here as attackers, since dragons and
                    // diviners already returned above through StrikeAll.
                    if (bestAttackIndex != -1)
                    {
                        if (isAttacker)
                        {
                            int damage = 0;
                            // Monster stats use lower-case fields, and the crit roll has the same
                            // floor of 1 in 100 as for dwarves.
                            if (randomClass.Next(0, 100) > attackerMonsters[currentAttackerAnimating].critChance)
                            {
                                damage = Fudgify(randomClass.Next(attackerMonsters[currentAttackerAnimating].minDmg, attackerMonsters[currentAttackerAnimating].maxDmg + 1), fudgeFactorAttacker);
                            }
                            else
                            {
                                // Monster crits use the same MaxDmg × 1.5 truncation. For example,
                                // maxDmg 9 gives 13.
                                damage = (int)((float)attackerMonsters[currentAttackerAnimating].maxDmg * 1.5);

                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                // The king reacts unhappily, using the line for the attacking
                                // monster's type.
                                crit.AddStatement(FaceType.KING_UNHAPPY, GetKinglyResponseBad(attackerMonsters[currentAttackerAnimating].monsterType, randomClass));
                                popUpWindows.Add(crit);
                                makeMobCrit = true;
                            }

                            // The target is a defending dwarf and is handled exactly as in the
                            // dwarf-against-dwarf case.
                            defenceDwarves[bestAttackIndex].Hp -= damage;
                            defenceDwarves[bestAttackIndex].IsGettingHit = true;
                            defenceDwarves[bestAttackIndex].NextFrameDelay = 0;

                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(defenceDwarves[bestAttackIndex].Origin.X, 1, playHex.Center.Z - 20));
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            // A knocked-out defender drops its relic and every treasure it
                            // carries, as in the other dwarf branches.
                            if (defenceDwarves[bestAttackIndex].Hp < 0)
                            {
                                defenceDwarves[bestAttackIndex].Hp = 0;
                                defenceDwarves[bestAttackIndex].Sleep = 2;
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(defenceDwarves[bestAttackIndex].RelicIndex);
                                defenceDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (defenceDwarves[bestAttackIndex].Hp == 0 || defenceDwarves[bestAttackIndex].Hp == -1)
                            {
                                defenceDwarves[bestAttackIndex].Hp = 0;
                                defenceDwarves[bestAttackIndex].Sleep = 2;
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(defenceDwarves[bestAttackIndex].RelicIndex);
                                defenceDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                        }
                        else
                        {
                            // A defending dwarf strikes an attacking monster, using the defender's
                            // fudge.
                            int damage = 0;
                            if (randomClass.Next(0, 100) > defenceDwarves[currentDefenderAnimating].CritChance)
                            {
                                damage = Fudgify(randomClass.Next(defenceDwarves[currentDefenderAnimating].MinDmg, defenceDwarves[currentDefenderAnimating].MaxDmg + 1), fudgeFactorDefender);
                            }
                            else
                            {
                                damage = (int)(defenceDwarves[currentDefenderAnimating].MaxDmg * 1.5f);

                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                // The line is chosen by the type of the monster being hit.
                                crit.AddStatement(FaceType.KING_EXCITED, GetKinglyResponseGood(attackerMonsters[bestAttackIndex].monsterType, defenceDwarves[currentDefenderAnimating].DwarfType, randomClass));
                                popUpWindows.Add(crit);
                                makeDwarfCrit = true;
                            }

                            // The monster's lower-case hp is reduced in the same way. The
                            // knock-out test below uses hp at or below 0.
                            attackerMonsters[bestAttackIndex].hp -= damage;
                            attackerMonsters[bestAttackIndex].isGettingHit = true;
                            attackerMonsters[bestAttackIndex].nextFrameDelay = 0;

                            // For monsters, the damage number's Z offset is a quarter of the
                            // monster's length instead of the fixed 20.
                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(attackerMonsters[bestAttackIndex].origin.X, 1, playHex.Center.Z - attackerMonsters[bestAttackIndex].length * 0.25f));
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            if (attackerMonsters[bestAttackIndex].hp <= 0)
                            {
                                // Knocked-out monsters are set to hp -2, not 0. They carry no
                                // relic, so only treasure is dropped.
                                attackerMonsters[bestAttackIndex].hp = -2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                // Monsters carry no relic, so only their treasure is drained into
                                // the queue.
                                TreasureType treasure = attackerMonsters[bestAttackIndex].RemoveTreasure();
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerMonsters[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (attackerMonsters[bestAttackIndex].hp == 0)
                            {
                                attackerMonsters[bestAttackIndex].hp = -2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = attackerMonsters[bestAttackIndex].RemoveTreasure();
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerMonsters[bestAttackIndex].RemoveTreasure();
                                }
                            }
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    if (bestAttackIndex != -1)
                    {
                        if (isAttacker)
                        {
                            int damage = 0;
                            // Dwarves attacking monsters use the attacker's fudge and crit rules
                            // as in the dwarf-against-dwarf case. The crit line is chosen by the
                            // type of the monster being hit.
                            if (randomClass.Next(0, 100) > attackerDwarves[currentAttackerAnimating].CritChance)
                            {
                                damage = Fudgify(randomClass.Next(attackerDwarves[currentAttackerAnimating].MinDmg, attackerDwarves[currentAttackerAnimating].MaxDmg + 1), fudgeFactorAttacker);
                            }
                            else
                            {
                                damage = (int)(attackerDwarves[currentAttackerAnimating].MaxDmg * 1.5f);

                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                crit.AddStatement(FaceType.KING_EXCITED, GetKinglyResponseGood(defenceMonsters[bestAttackIndex].monsterType, attackerDwarves[currentAttackerAnimating].DwarfType, randomClass));
                                popUpWindows.Add(crit);
                                makeDwarfCrit = true;
                            }

                            // On a monster hit, hp is reduced and the hit reaction starts at once
                            // through a zero frame delay.
                            defenceMonsters[bestAttackIndex].hp -= damage;
                            defenceMonsters[bestAttackIndex].isGettingHit = true;
                            defenceMonsters[bestAttackIndex].nextFrameDelay = 0;

                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(defenceMonsters[bestAttackIndex].origin.X, 1, playHex.Center.Z - defenceMonsters[bestAttackIndex].length * 0.25f));
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            // A knocked-out defending monster is set to -2 and drops its treasure.
                            // It keeps its place in the list, so its index stays valid.
                            if (defenceMonsters[bestAttackIndex].hp < 0)
                            {
                                defenceMonsters[bestAttackIndex].hp = -2;
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = defenceMonsters[bestAttackIndex].RemoveTreasure();
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceMonsters[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (defenceMonsters[bestAttackIndex].hp == 0)
                            {
                                defenceMonsters[bestAttackIndex].hp = -2;
                                defenderStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                TreasureType treasure = defenceMonsters[bestAttackIndex].RemoveTreasure();
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = defenceMonsters[bestAttackIndex].RemoveTreasure();
                                }
                            }
                        }
                        else
                        {
                            // This is always a single-target defending monster, since dragons and
                            // diviners took the StrikeAll path at the top.
                            int damage = 0;
                            if (randomClass.Next(0, 100) > defenceMonsters[currentDefenderAnimating].critChance)
                            {
                                damage = Fudgify(randomClass.Next(defenceMonsters[currentDefenderAnimating].minDmg, defenceMonsters[currentDefenderAnimating].maxDmg + 1), fudgeFactorDefender);
                            }
                            else
                            {
                                damage = (int)((float)defenceMonsters[currentDefenderAnimating].maxDmg * 1.5);

                                PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                                // The king's unhappy line is chosen by the striking monster's
                                // type.
                                crit.AddStatement(FaceType.KING_UNHAPPY, GetKinglyResponseBad(defenceMonsters[currentDefenderAnimating].monsterType, randomClass));
                                popUpWindows.Add(crit);
                                makeMobCrit = true;
                            }

                            // The target is the attacking dwarf that MakeAttack(false) picked.
                            attackerDwarves[bestAttackIndex].Hp -= damage;
                            attackerDwarves[bestAttackIndex].IsGettingHit = true;
                            attackerDwarves[bestAttackIndex].NextFrameDelay = 0;

                            NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(attackerDwarves[bestAttackIndex].Origin.X, 1, playHex.Center.Z - 20));
                            nn.Load(device);
                            normalNumbers.Add(nn);

                            // On a knock-out at Hp 0 or below, the dwarf's relic and all of its
                            // treasure go into the queues.
                            if (attackerDwarves[bestAttackIndex].Hp <= 0)
                            {
                                attackerDwarves[bestAttackIndex].Hp = 0;
                                attackerDwarves[bestAttackIndex].Sleep = 2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike
                                
                                // STORE THEIR TREASURE!
                                TreasureType treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(attackerDwarves[bestAttackIndex].RelicIndex);
                                attackerDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                }
                            }
                            else if (attackerDwarves[bestAttackIndex].Hp == 0 || attackerDwarves[bestAttackIndex].Hp == -1)
                            {
                                attackerDwarves[bestAttackIndex].Hp = 0;
                                attackerDwarves[bestAttackIndex].Sleep = 2;
                                attackerStates[bestAttackIndex] = CombatState.KOED; // this lets other combatants start to strike

                                // STORE THEIR TREASURE!
                                TreasureType treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                fallenRelics.Enqueue(attackerDwarves[bestAttackIndex].RelicIndex);
                                attackerDwarves[bestAttackIndex].RelicIndex = -1;
                                while (treasure != TreasureType.NONE)
                                {
                                    fallenTreasures.Enqueue(treasure);
                                    treasure = attackerDwarves[bestAttackIndex].RemoveTreasure();
                                }                                
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Hits every living dwarf on the opposing side, rolling crit and damage separately for
        /// each one. A crit raises the king popup once per dwarf it hits.
        /// </summary>
        private void StrikeAll(bool isAttacker, List<NormalNumbers> normalNumbers, GraphicsDevice device, List<PopUpWindow> popUpWindows, Random randomClass)
        {
            // isAttacker true means an attacking monster hits the defending dwarves, as in
            // MOB_V_DWARF. false means a defending monster hits the attacking dwarves, as in
            // DWARF_V_MOB. Which list is read for the striker follows from that.
            if (isAttacker)
            {
                for (int i = 0; i < defenceDwarves.Count; i++)
                {
                    // Dwarves already at Hp 0 or below are skipped, so a knocked-out dwarf is not
                    // hit again and does not drop its goods twice.
                    if (defenceDwarves[i].Hp > 0)
                    {
                        int damage = 0;
                        // Each target gets its own rolls from the one striker's stats: two random
                        // draws per dwarf. The first is the crit roll; the second is either the
                        // damage roll or, on a crit, the pick of the king's line.
                        if (randomClass.Next(0, 100) > attackerMonsters[currentAttackerAnimating].critChance)
                        {
                            damage = Fudgify(randomClass.Next(attackerMonsters[currentAttackerAnimating].minDmg, attackerMonsters[currentAttackerAnimating].maxDmg + 1), fudgeFactorAttacker);
                        }
                        else
                        {
                            damage = (int)((float)attackerMonsters[currentAttackerAnimating].maxDmg * 1.5f);

                            PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                            crit.AddStatement(FaceType.KING_UNHAPPY, GetKinglyResponseBad(attackerMonsters[currentAttackerAnimating].monsterType, randomClass));
                            popUpWindows.Add(crit);
                            makeMobCrit = true;
                        }

                        // Damage is applied to each dwarf in list order.
                        defenceDwarves[i].Hp -= damage;
                        defenceDwarves[i].IsGettingHit = true;
                        defenceDwarves[i].NextFrameDelay = 0;

                        // Odd-indexed targets show their number at the hex centre and even ones 20
                        // behind it, so numbers for neighbouring dwarves do not overlap.
                        int zOffset = -20;
                        if (i % 2 == 1)
                        {
                            zOffset = 0;
                        }

                        // The number sits above the dwarf's X at height 1, with the Z offset
                        // chosen above.
                        NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(defenceDwarves[i].Origin.X, 1, playHex.Center.Z - zOffset));
                        nn.Load(device);
                        normalNumbers.Add(nn);

                        // A knock-out here is handled as in MakeStrike: Hp goes to 0, Sleep to 2,
                        // the state to KOED, and the relic and all treasure are queued.
                        if (defenceDwarves[i].Hp < 0)
                        {
                            defenceDwarves[i].Hp = 0;
                            defenceDwarves[i].Sleep = 2;
                            defenderStates[i] = CombatState.KOED;
                            
                            // Store THEIR treasure!
                            TreasureType treasure = defenceDwarves[i].RemoveTreasure();
                            fallenRelics.Enqueue(defenceDwarves[i].RelicIndex);
                            defenceDwarves[i].RelicIndex = -1;
                            while (treasure != TreasureType.NONE)
                            {
                                fallenTreasures.Enqueue(treasure);
                                treasure = defenceDwarves[i].RemoveTreasure();
                            }                            
                        }
                        else if (defenceDwarves[i].Hp == 0 || defenceDwarves[i].Hp == -1)
                        {
                            defenceDwarves[i].Hp = 0;
                            defenceDwarves[i].Sleep = 2;
                            defenderStates[i] = CombatState.KOED;

                            // Store THEIR treasure!
                            TreasureType treasure = defenceDwarves[i].RemoveTreasure();
                            fallenRelics.Enqueue(defenceDwarves[i].RelicIndex);
                            defenceDwarves[i].RelicIndex = -1;
                            while (treasure != TreasureType.NONE)
                            {
                                fallenTreasures.Enqueue(treasure);
                                treasure = defenceDwarves[i].RemoveTreasure();
                            }
                        }
                    }
                }
            }
            else
            {
                // Mirror branch: the defending monster's stats and fudgeFactorDefender are used
                // against each living attacking dwarf.
                for (int i = 0; i < attackerDwarves.Count; i++)
                {
                    if (attackerDwarves[i].Hp > 0)
                    {
                        int damage = 0;
                        if (randomClass.Next(0, 100) > defenceMonsters[currentDefenderAnimating].critChance)
                        {
                            damage = Fudgify(randomClass.Next(defenceMonsters[currentDefenderAnimating].minDmg, defenceMonsters[currentDefenderAnimating].maxDmg + 1), fudgeFactorDefender);
                        }
                        else
                        {
                            damage = (int)((float)defenceMonsters[currentDefenderAnimating].maxDmg * 1.5f);

                            PopUpWindow crit = new PopUpWindow(PopUpType.CRITICAL_HIT);
                            crit.AddStatement(FaceType.KING_UNHAPPY, GetKinglyResponseBad(defenceMonsters[currentDefenderAnimating].monsterType, randomClass));
                            popUpWindows.Add(crit);
                            makeMobCrit = true;
                        }

                        attackerDwarves[i].Hp -= damage;
                        attackerDwarves[i].IsGettingHit = true;
                        attackerDwarves[i].NextFrameDelay = 0;

                        int zOffset = -20;
                        if (i % 2 == 1)
                        {
                            zOffset = 0;
                        }
                        NormalNumbers nn = new NormalNumbers(NormalNumbers.NumberType.COMBAT_DAMAGE, damage, new Vector3(attackerDwarves[i].Origin.X, 1, playHex.Center.Z - zOffset));
                        nn.Load(device);
                        normalNumbers.Add(nn);

                        if (attackerDwarves[i].Hp <= 0)
                        {
                            attackerDwarves[i].Hp = 0;
                            attackerDwarves[i].Sleep = 2;
                            attackerStates[i] = CombatState.KOED;

                            TreasureType treasure = attackerDwarves[i].RemoveTreasure();
                            fallenRelics.Enqueue(attackerDwarves[i].RelicIndex);
                            attackerDwarves[i].RelicIndex = -1;
                            while (treasure != TreasureType.NONE)
                            {
                                fallenTreasures.Enqueue(treasure);
                                treasure = attackerDwarves[i].RemoveTreasure();
                            }
                        }
                        else if (attackerDwarves[i].Hp == 0 || attackerDwarves[i].Hp == -1)
                        {
                            attackerDwarves[i].Hp = 0;
                            attackerDwarves[i].Sleep = 2;
                            attackerStates[i] = CombatState.KOED;

                            TreasureType treasure = attackerDwarves[i].RemoveTreasure();
                            fallenRelics.Enqueue(attackerDwarves[i].RelicIndex);
                            attackerDwarves[i].RelicIndex = -1;
                            while (treasure != TreasureType.NONE)
                            {
                                fallenTreasures.Enqueue(treasure);
                                treasure = attackerDwarves[i].RemoveTreasure();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Chooses the opposing unit with the lowest Move as the target; ties go to the earliest
        /// index. Units in state UNUSED or KOED are skipped. Returns false and leaves bestAttackIndex at
        /// -1 when nobody qualifies.
        /// </summary>
        private bool MakeAttack(bool isAttacker)
        {
            // Starting value 100 means a unit whose Move is 100 or more is never chosen.
            int lowestMove = 100;
            // Cleared first so a target from an earlier swing is never reused. Every case writes
            // the result into the opposing side's animating index, even when the result is -1.
            bestAttackIndex = -1;
            switch(combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    if (isAttacker)
                    {
                        // An attacker's swing looks for a target among the defenders.
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            // Strict less-than keeps the first unit on a tie, so Move values 3, 2,
                            // 2 pick index 1. Units in MOVING_TO_BATTLE_POSITION, UNMOVED, MOVING
                            // and MOVED can all be chosen as targets.
                            if (defenceDwarves[i].Move < lowestMove && defenderStates[i] != CombatState.UNUSED && defenderStates[i] != CombatState.KOED)
                            {
                                lowestMove = defenceDwarves[i].Move;
                                bestAttackIndex = i;
                            }
                        }
                        // The target's index goes into the opposing side's animating slot, which
                        // Update reads to play its hit reaction.
                        currentDefenderAnimating = bestAttackIndex;
                    }
                    else
                    {
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].Move < lowestMove && attackerStates[i] != CombatState.UNUSED && attackerStates[i] != CombatState.KOED)
                            {
                                lowestMove = attackerDwarves[i].Move;
                                bestAttackIndex = i;
                            }
                        }
                        // A defender's target is an attacker, so the attacker's animating index is
                        // written here.
                        currentAttackerAnimating = bestAttackIndex;
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    if (isAttacker)
                    {
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            if (defenceDwarves[i].Move < lowestMove && defenderStates[i] != CombatState.UNUSED && defenderStates[i] != CombatState.KOED)
                            {
                                lowestMove = defenceDwarves[i].Move;
                                bestAttackIndex = i;
                            }
                        }
                        currentDefenderAnimating = bestAttackIndex;
                    }
                    else
                    {
                        // Monsters are compared by their lower-case move field under the same
                        // rule.
                        for (int i = 0; i < attackerMonsters.Count; i++)
                        {
                            if (attackerMonsters[i].move < lowestMove && attackerStates[i] != CombatState.UNUSED && attackerStates[i] != CombatState.KOED)
                            {
                                lowestMove = attackerMonsters[i].move;
                                bestAttackIndex = i;
                            }
                        }
                        currentAttackerAnimating = bestAttackIndex;
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    if (isAttacker)
                    {
                        // Defending monsters are picked by move, lowest first, with the same tie
                        // rule.
                        for (int i = 0; i < defenceMonsters.Count; i++)
                        {
                            if (defenceMonsters[i].move < lowestMove && defenderStates[i] != CombatState.UNUSED && defenderStates[i] != CombatState.KOED)
                            {
                                lowestMove = defenceMonsters[i].move;
                                bestAttackIndex = i;
                            }
                        }
                        currentDefenderAnimating = bestAttackIndex;
                    }
                    else
                    {
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].Move < lowestMove && attackerStates[i] != CombatState.UNUSED && attackerStates[i] != CombatState.KOED)
                            {
                                lowestMove = attackerDwarves[i].Move;
                                bestAttackIndex = i;
                            }
                        }
                        currentAttackerAnimating = bestAttackIndex;
                    }
                    break;
            }

            // Returns true exactly when a target was found.
            if (bestAttackIndex != -1) // If there's someone available to attack...
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends every living unit back to MOVING_TO_BATTLE_POSITION for the new round. KOED units
        /// keep their state.
        /// </summary>
        private void ResetForNewRound()
        {
            // Whether a unit walks again depends on its Hp, not its state: only units with Hp
            // above 0 go back, and knocked-out units keep KOED. Going back to
            // MOVING_TO_BATTLE_POSITION rather than UNMOVED makes Update run ArrangeForBattle
            // again. A unit already standing on its slot arrives after a single step, because the
            // advance code clamps to the end point.
            switch(combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].Hp > 0)
                        {
                            attackerStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                        }
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenceDwarves[i].Hp > 0)
                        {
                            defenderStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].hp > 0)
                        {
                            attackerStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                            // Monsters switch to walking so they animate while ArrangeForBattle
                            // moves them back into line.
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Walking);
                        }
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenceDwarves[i].Hp > 0)
                        {
                            defenderStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].Hp > 0)
                        {
                            attackerStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                        }
                    }
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].hp > 0)
                        {
                            defenderStates[i] = CombatState.MOVING_TO_BATTLE_POSITION;
                            // Defending monsters also switch to Walking while they take their
                            // places again.
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Walking);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Marks exactly one UNMOVED unit as MOVING, following a fixed priority. Returns after the
        /// first match; if nothing matches, no one is marked.
        /// </summary>
        private void SetNextStriker()
        {
            // Within a pairing the loops run top to bottom and the first match wins; inside a loop
            // the lowest index wins. Dwarves get no animation change here, because their swing
            // starts when a Resolve method sets IsAttacking. Most monster types are switched to
            // the Attacking animation the moment they are marked.
            switch(combatType)
            {
                case CombatType.DWARF_V_DWARF:
                    // 3 - look for dwarfs with scout
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        // The order is scouts, then miners, then fighters, with the attacking side
                        // first at each level. For example, with an attacking fighter and a
                        // defending scout, both UNMOVED, the defending scout is marked first.
                        if (attackerDwarves[i].DwarfType == DwarfType.SCOUT && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenceDwarves[i].DwarfType == DwarfType.SCOUT && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 2 - look for dwarf with miner
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].DwarfType == DwarfType.MINER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenceDwarves[i].DwarfType == DwarfType.MINER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 1 - look for dwarf with fighter
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].DwarfType == DwarfType.FIGHTER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        if (defenceDwarves[i].DwarfType == DwarfType.FIGHTER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // If every loop misses, nobody is marked on this call.
                    break;
                case CombatType.MOB_V_DWARF:
                    // 5: JARETH K'DONO
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        // In this pairing the order is simply the order of the loops from top to
                        // bottom, mixing monster types with the defending dwarves' types. The
                        // numbers in the loop comments do not set that order.
                        if (attackerMonsters[i].monsterType == MonsterType.JARETH && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            // The Attacking animation starts as soon as the monster is marked, one
                            // call before its Resolve method sets isAttacking.
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 4: DEEP GOBLIN (ONLY IN THE CORE)
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.DEEP_GOBLIN && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 3: GREEN GOBLIN
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.GREEN_GOBLIN && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 2: DWARF WITH SCOUT
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        // A defending scout comes after the three leading monster types and before
                        // all the rest.
                        if (defenceDwarves[i].DwarfType == DwarfType.SCOUT && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 1: MIMIC
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.MIMIC && attackerStates[i] == CombatState.UNMOVED)
                        {
                            // MIMIC is marked without an animation change, so it keeps whatever
                            // animation it had when it arrived.
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 0: GRAY GOBLIN
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.GRAY_GOBLIN && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 7: DARK GUARD
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        // Each DARK_GUARD loop marks at most one guard and then returns, so a
                        // single call never marks two guards.
                        if (attackerMonsters[i].monsterType == MonsterType.DARK_GUARD && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 6: DARK GUARD
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.DARK_GUARD && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 5: DARK GUARD
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.DARK_GUARD && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 4: DARK GUARD
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.DARK_GUARD && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 3: DWARF WITH MINER
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        // Defending miners come after the dark guards.
                        if (defenceDwarves[i].DwarfType == DwarfType.MINER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 2: GREEN RATMANCER
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.GREEN_RATMANCER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 1: RED SLIME
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.RED_SLIME && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: GRAY_RATMANCER
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.GRAY_RATMANCER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 2: DARK DIVINER
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.DARK_DIVINER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: DRAGONS
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        // All three dragon types share one loop here, so among dragons the lowest
                        // index goes first.
                        if ((attackerMonsters[i].monsterType == MonsterType.BLACK_DRAGON || attackerMonsters[i].monsterType == MonsterType.RED_DRAGON
                            || attackerMonsters[i].monsterType == MonsterType.GREEN_DRAGON) && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 1: DWARF WITH FIGHTER
                    for (int i = 0; i < defenceDwarves.Count; i++)
                    {
                        // Defending fighters come after the dragons and before the slimes, the
                        // jelly and the cube.
                        if (defenceDwarves[i].DwarfType == DwarfType.FIGHTER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 0: BLUE SLIME
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.BLUE_SLIME && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: GREEN SLIME
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.GREEN_SLIME && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: ROYAL JELLY
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        if (attackerMonsters[i].monsterType == MonsterType.ROYAL_JELLY && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // Last: GELATINOUS_CUBE
                    for (int i = 0; i < attackerMonsters.Count; i++)
                    {
                        // GELATINOUS_CUBE is the last type checked in this pairing.
                        if (attackerMonsters[i].monsterType == MonsterType.GELATINOUS_CUBE && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            attackerMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    // 5: JARETH K'DONO
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        // In this pairing the attacking dwarves sit between monster tiers: scouts
                        // after DEEP_GOBLIN, miners after DARK_GUARD, and fighters after the three
                        // dragons.
                        if (defenceMonsters[i].monsterType == MonsterType.JARETH && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 4: DEEP GOBLIN (ONLY IN CORE)
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.DEEP_GOBLIN && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 3: SCOUT WITH DWARF
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].DwarfType == DwarfType.SCOUT && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 2: GREEN GOBLIN
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GREEN_GOBLIN && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 1: GRAY GOBLIN
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GRAY_GOBLIN && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: DARK GUARD
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.DARK_GUARD && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 2: DWARF WITH MINER
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].DwarfType == DwarfType.MINER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 1: GREEN RATMANCER
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GREEN_RATMANCER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: BLACK DRAGON
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        // The dragons are checked in separate loops here: BLACK, then RED, then
                        // GREEN.
                        if (defenceMonsters[i].monsterType == MonsterType.BLACK_DRAGON && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: RED DRAGON
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.RED_DRAGON && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: GREEN DRAGON
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GREEN_DRAGON && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 2: DWARF WITH FIGHTER
                    for (int i = 0; i < attackerDwarves.Count; i++)
                    {
                        if (attackerDwarves[i].DwarfType == DwarfType.FIGHTER && attackerStates[i] == CombatState.UNMOVED)
                        {
                            attackerStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 1: MIMIC
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        // MIMIC is again marked without an animation change.
                        if (defenceMonsters[i].monsterType == MonsterType.MIMIC && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            return;
                        }
                    }

                    // 0: GRAY RATMANCER
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GRAY_RATMANCER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: RED SLIME
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.RED_SLIME && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: DARK DIVINER
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.DARK_DIVINER && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: BLUE SLIME
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.BLUE_SLIME && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: GREEN SLIME
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GREEN_SLIME && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // 0: ROYAL JELLY
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.ROYAL_JELLY && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }

                    // Last: GELATINOUS_CUBE
                    for (int i = 0; i < defenceMonsters.Count; i++)
                    {
                        if (defenceMonsters[i].monsterType == MonsterType.GELATINOUS_CUBE && defenderStates[i] == CombatState.UNMOVED)
                        {
                            defenderStates[i] = CombatState.MOVING;
                            defenceMonsters[i].UpdateAnimationType((int)MonsterAnimationType.Attacking);
                            return;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives living dwarves without a slot the first free one of five, in order 0, 1, 2, 3, 4.
        /// Slots already held by any dwarf on that side are kept. A sixth living dwarf keeps -1.
        /// </summary>
        private void FindHexPositions(bool isAttacker)
        {
            // Entry i of this array stands for the same slot i that RepositionWinners turns into
            // an X offset.
            bool[] takenPositions = new bool[5]; // 0: center, 1: far left, 2: far right, 3: middle left, 4: middle right
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:

                    // This branch handles attacking dwarves only; the defender branch is below.
                    if (isAttacker)
                    {
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].HexPostition != -1)
                            {
                                // HexPostition must be -1 or 0 to 4, since it indexes a
                                // five-element array.
                                takenPositions[attackerDwarves[i].HexPostition] = true;
                            }
                        }
                        // Example: three living dwarves holding slots -1, 2 and -1. The first pass
                        // marks slot 2, then the first -1 dwarf takes 0 and the second takes 1.
                        // The first pass does not test Hp, so slots held by knocked-out dwarves
                        // are marked as taken too.
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].Hp > 0)
                            {
                                if (attackerDwarves[i].HexPostition == -1)
                                {
                                    // Free slots are handed out in the order 0, 1, 2, 3, 4, centre
                                    // first.
                                    if (!takenPositions[0])
                                    {
                                        attackerDwarves[i].HexPostition = 0;
                                        takenPositions[0] = true;
                                    }
                                    else if (!takenPositions[1])
                                    {
                                        attackerDwarves[i].HexPostition = 1;
                                        takenPositions[1] = true;
                                    }
                                    else if (!takenPositions[2])
                                    {
                                        attackerDwarves[i].HexPostition = 2;
                                        takenPositions[2] = true;
                                    }
                                    else if (!takenPositions[3])
                                    {
                                        attackerDwarves[i].HexPostition = 3;
                                        takenPositions[3] = true;
                                    }
                                    else if (!takenPositions[4])
                                    {
                                        attackerDwarves[i].HexPostition = 4;
                                        takenPositions[4] = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The same two passes run for the defending dwarves.
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            if (defenceDwarves[i].HexPostition != -1)
                            {
                                takenPositions[defenceDwarves[i].HexPostition] = true;
                            }
                        }
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            if (defenceDwarves[i].Hp > 0)
                            {
                                if (defenceDwarves[i].HexPostition == -1)
                                {
                                    if (!takenPositions[0])
                                    {
                                        defenceDwarves[i].HexPostition = 0;
                                        takenPositions[0] = true;
                                    }
                                    else if (!takenPositions[1])
                                    {
                                        defenceDwarves[i].HexPostition = 1;
                                        takenPositions[1] = true;
                                    }
                                    else if (!takenPositions[2])
                                    {
                                        defenceDwarves[i].HexPostition = 2;
                                        takenPositions[2] = true;
                                    }
                                    else if (!takenPositions[3])
                                    {
                                        defenceDwarves[i].HexPostition = 3;
                                        takenPositions[3] = true;
                                    }
                                    else if (!takenPositions[4])
                                    {
                                        defenceDwarves[i].HexPostition = 4;
                                        takenPositions[4] = true;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case CombatType.MOB_V_DWARF:
                    // Only the dwarf side has slots. Monster attackers are placed by
                    // AddMonsterToHex instead.
                    if (!isAttacker)
                    {
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            if (defenceDwarves[i].HexPostition != -1)
                            {
                                takenPositions[defenceDwarves[i].HexPostition] = true;
                            }
                        }
                        for (int i = 0; i < defenceDwarves.Count; i++)
                        {
                            if (defenceDwarves[i].Hp > 0)
                            {
                                if (defenceDwarves[i].HexPostition == -1)
                                {
                                    if (!takenPositions[0])
                                    {
                                        defenceDwarves[i].HexPostition = 0;
                                        takenPositions[0] = true;
                                    }
                                    else if (!takenPositions[1])
                                    {
                                        defenceDwarves[i].HexPostition = 1;
                                        takenPositions[1] = true;
                                    }
                                    else if (!takenPositions[2])
                                    {
                                        defenceDwarves[i].HexPostition = 2;
                                        takenPositions[2] = true;
                                    }
                                    else if (!takenPositions[3])
                                    {
                                        defenceDwarves[i].HexPostition = 3;
                                        takenPositions[3] = true;
                                    }
                                    else if (!takenPositions[4])
                                    {
                                        defenceDwarves[i].HexPostition = 4;
                                        takenPositions[4] = true;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case CombatType.DWARF_V_MOB:
                    // Only the attacking dwarves have slots in this pairing. A call with false
                    // does nothing, since the defending monsters are placed by AddMonsterToHex.
                    if (isAttacker)
                    {
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].HexPostition != -1)
                            {
                                takenPositions[attackerDwarves[i].HexPostition] = true;
                            }
                        }
                        for (int i = 0; i < attackerDwarves.Count; i++)
                        {
                            if (attackerDwarves[i].Hp > 0)
                            {
                                if (attackerDwarves[i].HexPostition == -1)
                                {
                                    if (!takenPositions[0])
                                    {
                                        attackerDwarves[i].HexPostition = 0;
                                        takenPositions[0] = true;
                                    }
                                    else if (!takenPositions[1])
                                    {
                                        attackerDwarves[i].HexPostition = 1;
                                        takenPositions[1] = true;
                                    }
                                    else if (!takenPositions[2])
                                    {
                                        attackerDwarves[i].HexPostition = 2;
                                        takenPositions[2] = true;
                                    }
                                    else if (!takenPositions[3])
                                    {
                                        attackerDwarves[i].HexPostition = 3;
                                        takenPositions[3] = true;
                                    }
                                    else if (!takenPositions[4])
                                    {
                                        attackerDwarves[i].HexPostition = 4;
                                        takenPositions[4] = true;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Colour for the attacking side's banner. Monsters get brown; an empty dwarf side falls
        /// back to red.
        /// </summary>
        public Color GetAttackerColor()
        {
            // A dwarf side takes the colour of its first dwarf's owner, so a side with mixed
            // owners would show only the first owner's colour.
            switch(combatType)
            {
                case CombatType.DWARF_V_DWARF:
                case CombatType.DWARF_V_MOB:
                    if (attackerDwarves.Count == 0)
                    {
                        return Color.Red;
                    }
                    // An owner outside the four player colours is shown in white.
                    switch (attackerDwarves[0].Owner)
                    {
                        case PlayerColor.RED:
                            return Color.Red;
                        case PlayerColor.BLUE:
                            return Color.Blue;
                        case PlayerColor.GREEN:
                            return Color.LawnGreen;
                        case PlayerColor.YELLOW:
                            return Color.Yellow;
                        default:
                            return Color.White;
                    }
                default:
                    return Color.Brown;
            }
        }
        /// <summary>
        /// Defender counterpart of GetAttackerColor: the colour of the first defending dwarf's
        /// owner, red when the dwarf side is empty, and brown in the pairing where monsters defend.
        /// </summary>
        public Color GetDefenderColor()
        {
            switch (combatType)
            {
                case CombatType.DWARF_V_DWARF:
                case CombatType.MOB_V_DWARF:
                    if (defenceDwarves.Count == 0)
                    {
                        return Color.Red;
                    }
                    switch (defenceDwarves[0].Owner)
                    {
                        case PlayerColor.RED:
                            return Color.Red;
                        case PlayerColor.BLUE:
                            return Color.Blue;
                        case PlayerColor.GREEN:
                            return Color.LawnGreen;
                        case PlayerColor.YELLOW:
                            return Color.Yellow;
                        default:
                            return Color.White;
                    }
                default:
                    return Color.Brown;
            }
        }
        /// <summary>
        /// Moves a dwarf one step toward its slot. Once it arrives, it turns to face the other side
        /// and is marked UNMOVED: attackers face left, defenders face right.
        /// </summary>
        private void AdvanceCombatantToReadyPosition(Dwarf dwarf, Vector3 origin, Vector3 destination, Openings enterDirection, float velocity, bool isAttacker, int index)
        {
            // origin and destination are passed by value, so the method works on local X and Z and
            // writes the result back to dwarf.Origin at the end of each case.
            float curX = origin.X, endX = destination.X;
            // Diagonal entrances adjust Z until it matches, then walk along X. Straight entrances
            // set Z at once.
            float curZ = origin.Z, endZ = destination.Z; // 2D animations: Never change Y once the hex is decided!
            // Each call moves one step of velocity. ArrangeForBattle calls it once per update for
            // each walking unit, so a dwarf 100 from its slot at speed 5 arrives on the 20th
            // update.
            switch (enterDirection)
            {
                case Openings.NONE:
                    // While walking, a step toward -X faces Right and a step toward +X faces Left.
                    // Arrival then sets the side's battle facing.
                    if (curX > endX)
                    {
                        curX -= velocity;
                        dwarf.SetFacing((int)Directions.Right);
                        // Overshoot is clamped to endX, so a speed that does not divide the
                        // distance evenly still lands exactly on the slot.
                        if (curX <= endX)
                        {
                            // The arrival work is the same on every path: the state becomes
                            // UNMOVED, the unit faces the other side, leaves the stairs, clears
                            // its walking flag and holds its next frame.
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Left);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                // A 200 delay holds the arrival frame before the idle animation
                                // resumes.
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Right);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                        }
                    }
                    else
                    {
                        // With equal X this branch runs: the unit steps past the slot and is
                        // clamped straight back, so a unit already on its slot arrives in one
                        // call.
                        curX += velocity;
                        dwarf.SetFacing((int)Directions.Left);
                        if (curX >= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Left);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Right);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                        }
                    }
                    // Z is taken from the destination, so a straight entrance snaps to the slot's
                    // row on the first step.
                    dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);
                    break;
                // Example at speed 5: each diagonal step adds 5 to X and about 8.57 to Z. A unit
                // starting 30 below its row reaches it on the fourth step (8.57, 17.14, 25.71,
                // then clamped to 30) before the X-only walk begins.
                case Openings.UPPERLEFT:
                    if (curZ < endZ)
                    {
                        dwarf.SetFacing((int)Directions.Left);
                        curX += velocity;
                        // A diagonal step from the upper left raises Z by RISE_COEFF per unit of X
                        // and clamps at endZ, so the unit never passes the slot's row.
                        curZ += RISE_COEFF * velocity;

                        if (curZ > endZ)
                        {
                            curZ = endZ;
                        }

                        dwarf.Origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        // Once the unit is on the row, X is walked in either direction with the
                        // same arrival rules as NONE.
                        if (curX < endX)
                        {
                            curX += velocity;
                            dwarf.SetFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            dwarf.SetFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                // Mirror of UPPERLEFT: Z falls toward endZ while X rises, then X is walked alone.
                case Openings.LOWERLEFT:
                    if (curZ > endZ)
                    {
                        dwarf.SetFacing((int)Directions.Left);
                        curX += velocity;
                        curZ -= RISE_COEFF * velocity;

                        if (curZ < endZ)
                        {
                            curZ = endZ;
                        }

                        dwarf.Origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            dwarf.SetFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            dwarf.SetFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                // LEFT and RIGHT share a plain X walk. It differs from NONE only at equal X, where
                // this path steps toward -X before clamping.
                case Openings.LEFT:
                case Openings.RIGHT:
                    if (curX < endX)
                    {
                        curX += velocity;
                        dwarf.SetFacing((int)Directions.Left);
                        if (curX >= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Left);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Right);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                        }
                    }
                    else
                    {
                        curX -= velocity;
                        dwarf.SetFacing((int)Directions.Right);
                        if (curX <= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Left);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                dwarf.SetFacing((int)Directions.Right);
                                dwarf.IsOnStairs = false;
                                dwarf.IsMovingToBattlePosition = false;
                                dwarf.NextFrameDelay = FRAMEDELAY * 20;
                            }
                        }
                    }
                    dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);
                    break;
                // Z rises as for UPPERLEFT, but X falls during the diagonal part.
                case Openings.UPPERRIGHT:
                    if (curZ < endZ)
                    {
                        dwarf.SetFacing((int)Directions.Right);
                        curX -= velocity;
                        curZ += RISE_COEFF * velocity;
                        if (curZ > endZ)
                        {
                            curZ = endZ;
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            dwarf.SetFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            dwarf.SetFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                // Z falls as for LOWERLEFT, and X falls as well.
                case Openings.LOWERRIGHT:
                    if (curZ > endZ)
                    {
                        dwarf.SetFacing((int)Directions.Right);
                        curX -= velocity;
                        curZ -= RISE_COEFF * velocity;
                        if (curZ < endZ)
                        {
                            curZ = endZ;
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            dwarf.SetFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            dwarf.SetFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Left);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    dwarf.SetFacing((int)Directions.Right);
                                    dwarf.IsOnStairs = false;
                                    dwarf.IsMovingToBattlePosition = false;
                                    dwarf.NextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        dwarf.Origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
            }
        }
        /// <summary>
        /// Monster version of the dwarf advance. On arrival it switches to Idle and sets changed,
        /// so the animation bounds are recomputed.
        /// </summary>
        private void AdvanceCombatantToReadyPosition(Monster monster, Vector3 origin, Vector3 destination, Openings enterDirection, float velocity, bool isAttacker, int index)
        {
            // Follows the same paths as the dwarf version; only the arrival work and the facing
            // call differ.
            float curX = origin.X, endX = destination.X;
            float curZ = origin.Z, endZ = destination.Z; // 2D animations: Never change Y once the hex is decided!
            switch (enterDirection)
            {
                case Openings.NONE:
                    if (curX > endX)
                    {
                        curX -= velocity;
                        monster.UpdateFacing((int)Directions.Right);
                        if (curX <= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Left);
                                // Idle replaces the Walking animation that was set when the
                                // monster joined or when the round was reset.
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Right);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                        }
                    }
                    else
                    {
                        curX += velocity;
                        monster.UpdateFacing((int)Directions.Left);
                        if (curX >= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Left);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Right);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                        }
                    }
                    // Z snaps to the slot's row, as in the dwarf version.
                    monster.origin = new Vector3(curX, destination.Y, destination.Z);
                    break;
                case Openings.UPPERLEFT:
                    if (curZ < endZ)
                    {
                        monster.UpdateFacing((int)Directions.Left);
                        curX += velocity;
                        curZ += RISE_COEFF * velocity;

                        if (curZ > endZ)
                        {
                            curZ = endZ;
                        }
                        monster.origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            monster.UpdateFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            monster.UpdateFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                            }
                        }
                        monster.origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                case Openings.LOWERLEFT:
                    if (curZ > endZ)
                    {
                        monster.UpdateFacing((int)Directions.Left);
                        curX += velocity;
                        curZ -= RISE_COEFF * velocity;

                        if (curZ < endZ)
                        {
                            curZ = endZ;
                        }
                        monster.origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            monster.UpdateFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    // LOWERLEFT and LOWERRIGHT arrivals set a 200 frame delay and
                                    // do not switch to Idle.
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            monster.UpdateFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        monster.origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                case Openings.LEFT:
                case Openings.RIGHT:
                    if (curX < endX)
                    {
                        curX += velocity;
                        monster.UpdateFacing((int)Directions.Left);
                        if (curX >= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Left);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Right);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                        }
                    }
                    else
                    {
                        curX -= velocity;
                        monster.UpdateFacing((int)Directions.Right);
                        if (curX <= endX)
                        {
                            curX = endX;
                            if (isAttacker)
                            {
                                attackerStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Left);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                            else
                            {
                                defenderStates[index] = CombatState.UNMOVED;
                                monster.UpdateFacing((int)Directions.Right);
                                monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                monster.changed = true; // Give it a new set of animation bounds
                                monster.isMovingToBattlePosition = false;
                            }
                        }
                    }
                    monster.origin = new Vector3(curX, destination.Y, destination.Z);
                    break;
                case Openings.UPPERRIGHT:
                    if (curZ < endZ)
                    {
                        monster.UpdateFacing((int)Directions.Right);
                        curX -= velocity;
                        curZ += RISE_COEFF * velocity;
                        if (curZ > endZ)
                        {
                            curZ = endZ;
                        }
                        monster.origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            monster.UpdateFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            monster.UpdateFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.UpdateAnimationType((int)MonsterAnimationType.Idle);
                                    monster.changed = true; // Give it a new set of animation bounds
                                    monster.isMovingToBattlePosition = false;
                                }
                            }
                        }
                        monster.origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
                case Openings.LOWERRIGHT:
                    if (curZ > endZ)
                    {
                        monster.UpdateFacing((int)Directions.Right);
                        curX -= velocity;
                        curZ -= RISE_COEFF * velocity;
                        if (curZ < endZ)
                        {
                            curZ = endZ;
                        }
                        monster.origin = new Vector3(curX, destination.Y, curZ);
                    }
                    else
                    {
                        if (curX < endX)
                        {
                            curX += velocity;
                            monster.UpdateFacing((int)Directions.Left);
                            if (curX >= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        else
                        {
                            curX -= velocity;
                            monster.UpdateFacing((int)Directions.Right);
                            if (curX <= endX)
                            {
                                curX = endX;
                                if (isAttacker)
                                {
                                    attackerStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Left);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                                else
                                {
                                    defenderStates[index] = CombatState.UNMOVED;
                                    monster.UpdateFacing((int)Directions.Right);
                                    monster.changed = true;
                                    monster.isMovingToBattlePosition = false;
                                    monster.nextFrameDelay = FRAMEDELAY * 20;
                                }
                            }
                        }
                        monster.origin = new Vector3(curX, destination.Y, destination.Z);                        
                    }
                    break;
            }
        }

        /// <summary>
        /// Shifts damage by the square root of the fudge, truncated, clamped to the range -100 to
        /// 100. Fudge 50 gives +7, fudge -30 gives -5, and the most any fudge can add or remove is
        /// 10. Damage never drops below 1, but 0 fudge returns the roll unchanged.
        /// </summary>
        private int Fudgify(int damage, int fudgeFactor)
        {
            if (fudgeFactor == 0)
            {
                return damage;
            }
            if (fudgeFactor > 100)
            {
                fudgeFactor = 100;
            }
            if (fudgeFactor < -100)
            {
                fudgeFactor = -100;
            }
            // The sign is kept separately because the square root is taken of the absolute value.
            int sign = 1;
            if (fudgeFactor < 0)
            {
                sign = -1;
            }
            // Even small fudges move damage: fudge 1 to 3 shifts it by 1, 4 to 8 by 2, and 9 to 15
            // by 3.
            damage += sign * (int)Math.Sqrt(Math.Abs(fudgeFactor));
            // The floor of 1 applies only to shifted rolls, so a negative fudge can never turn a
            // hit into 0 damage.
            if (damage < 1)
            {
                damage = 1;
            }

            return damage;
        }

        /// <summary>
        /// Picks the king's comment on a dwarf crit. Next(1,11) gives 1 to 10; rolls 1 to 3 (3 in
        /// 10) pick a line for the type, and 4 to 10 each pick a fixed line.
        /// </summary>
        private string GetKinglyResponseGood(MonsterType mt, DwarfType dt, Random randomClass)
        {
            int responseRarity = randomClass.Next(1,11);

            // DONTUSE means the target is a dwarf, so the line depends on the striking dwarf's
            // type.
            if (mt == MonsterType.DONTUSE)
            {
                // A dwarf type outside the three gets the default line.
                if (responseRarity <= 3)
                {
                    switch (dt)
                    {
                        case DwarfType.SCOUT:
                            return "Right between the eyes!";
                        case DwarfType.MINER:
                            return "Looks like he's mining your pockets!";
                        case DwarfType.FIGHTER:
                            return "I think he just AXED you a question! I'll be here all week!";
                        default:
                            return "A regal blow!";
                    }
                }
                else if (responseRarity == 4)
                {
                    return "Hey! I'm not paying you guys to relax!";
                }
                else if (responseRarity == 5)
                {
                    return "My money's on the short one!";
                }
                else if (responseRarity == 6)
                {
                    return "That'll sober him up!";
                }
                else if (responseRarity == 7)
                {
                    return "If he dies, all clan assets default to the state...";
                }
                else if (responseRarity == 8)
                {
                    return "Oof, there went a tooth!";
                }
                else if (responseRarity == 9)
                {
                    return "When all you've got is a battleaxe, everything looks like a goblin.";
                }
                else
                {
                    return "A kingly strike!";
                }
            }
            else
            {
                // Monster types with no case get the default line.
                if (responseRarity <= 3)
                {
                    switch (mt)
                    {
                        case MonsterType.BLACK_DRAGON:
                            return "That'll quench his fire!";
                        case MonsterType.BLUE_SLIME:
                            return "Didn't stand a chance!";
                        case MonsterType.DARK_DIVINER:
                            return "Deus vult!";
                        case MonsterType.DARK_GUARD:
                            return "Take that! Imposter!";
                        case MonsterType.DEEP_GOBLIN:
                            return "You ruined his evening!";
                        case MonsterType.GELATINOUS_CUBE:
                            return "Be careful not to muck up my walls!";
                        case MonsterType.GRAY_GOBLIN:
                            return "I could feel that from here!";
                        case MonsterType.GRAY_RATMANCER:
                            return "Rats! I hate rats!";
                        case MonsterType.GREEN_DRAGON:
                            return "Pathetic little whelp!";
                        case MonsterType.GREEN_GOBLIN:
                            return "I love the sound of skullcrushing in the morning!";
                        case MonsterType.GREEN_RATMANCER:
                            return "Majestically clobbered indeed!";
                        case MonsterType.GREEN_SLIME:
                            return "The green ones must not be ripe yet!";
                        case MonsterType.JARETH:
                            return "Let's see your magic dance now!";
                        case MonsterType.MIMIC:
                            return "Bash that treacherous box!";
                        case MonsterType.RED_DRAGON:
                            return "Chastise that overgrown lizard!";
                        case MonsterType.RED_SLIME:
                            return "Go for the eyes!";
                        case MonsterType.ROYAL_JELLY:
                            return "And your crown's ugly too!";
                        default:
                            return "A regal blow!";
                    }
                }
                else if (responseRarity == 4)
                {
                    return "That'll leave a mark!";
                }
                else if (responseRarity == 5)
                {
                    return "A kingly strike!";
                }
                else if (responseRarity == 6)
                {
                    return "An excellent move!";
                }
                else if (responseRarity == 7)
                {
                    return "Impressive!";
                }
                else if (responseRarity == 8)
                {
                    return "FINISH HIM!";
                }
                else if (responseRarity == 9)
                {
                    return "That'll teach em'!";
                }
                else
                {
                    return "Attention Choppers: Enemy Torsos, half off!";
                }
            }
        }

        /// <summary>
        /// King's comment when a monster crits a dwarf. Same roll split as GetKinglyResponseGood: 1
        /// to 3 pick a line for the monster's type.
        /// </summary>
        private string GetKinglyResponseBad(MonsterType mt, Random randomClass)
        {
            int responseRarity = randomClass.Next(1, 11);

            if (responseRarity <= 3)
            {
                switch (mt)
                {
                    case MonsterType.BLACK_DRAGON:
                        return "That purple fire looks EXTRA painful.";
                    case MonsterType.BLUE_SLIME:
                        return "You gonna let him ooze on you like that?";
                    case MonsterType.DARK_DIVINER:
                        return "Shocking!";
                    case MonsterType.DARK_GUARD:
                        return "Hey! Pick on someone your own size!";
                    case MonsterType.DEEP_GOBLIN:
                        return "Hey! Watch the beard!";
                    case MonsterType.GELATINOUS_CUBE:
                        return "You'll need a shower after that one...";
                    case MonsterType.GRAY_GOBLIN:
                        return "Are you gonna take that from that runty one?";
                    case MonsterType.GRAY_RATMANCER:
                        return "Aww rats!";
                    case MonsterType.GREEN_DRAGON:
                        return "Toasty!";
                    case MonsterType.GREEN_GOBLIN:
                        return "Now that's what I call a CLOSE SHAVE. Get it?";
                    case MonsterType.GREEN_RATMANCER:
                        return "Oof! What is it about the green ones?";
                    case MonsterType.GREEN_SLIME:
                        return "Is that all you got?";
                    case MonsterType.JARETH:
                        return "Looks like he just told you to 'chilly down'... I'm so sorry.";
                    case MonsterType.MIMIC:
                        return "Death awaits you... With big, sharp, pointy teeth!";
                    case MonsterType.RED_DRAGON:
                        return "You'll have to put some ice on that one.";
                    case MonsterType.RED_SLIME:
                        return "And all over your new beard... tut tut.";
                    case MonsterType.ROYAL_JELLY:
                        return "Aww, purple dosen't come out of ANYTHING.";
                    default:
                        return "That's gotta hurt!";
                }
            }
            else if (responseRarity == 4)
            {
                return "That's gotta hurt!";
            }
            else if (responseRarity == 5)
            {
                return "OOF! I can't look!";
            }
            else if (responseRarity == 6)
            {
                return "Oh the pain, the pain!";
            }
            else if (responseRarity == 7)
            {
                return "Ouch!";
            }
            else if (responseRarity == 8)
            {
                return "Yeah, but you should see the other guy...";
            }
            else if (responseRarity == 9)
            {
                return "Did that used to bend that way? ";
            }
            else
            {
                return "That wasn't a very happy sound...";
            }
        }
        #endregion
        #region [ PROPERTIES ]
        /// <summary>
        /// Only read and written from outside. Nothing in this class sets or reads isResolving.
        /// </summary>
        public bool IsResolving
        {
            get
            {
                return isResolving;
            }
            set
            {
                isResolving = value;
            }
        }
        /// <summary>
        /// True once one side is out. It is also briefly true during walk-in updates, until a
        /// living unit clears it again.
        /// </summary>
        public bool IsFinished
        {
            get
            {
                return isFinished;
            }
        }
        /// <summary>
        /// The pairing chosen by the constructor. Nothing in the class changes it afterwards.
        /// </summary>
        public CombatType CombatType
        {
            get
            {
                return combatType;
            }
        }
        /// <summary>
        /// Row and column of the hex, taken at construction.
        /// </summary>
        public Vector2 Location
        {
            get
            {
                return location;
            }
        }
        /// <summary>
        /// Given as an argument in the dwarf-against-dwarf constructor and copied from
        /// playHex.index in the other two. AddDefenceMonsters compares each monster's mapIndex with
        /// it.
        /// </summary>
        public int PlayHexIndex
        {
            get
            {
                return playHexIndex;
            }
        }
        #endregion
    }
}
