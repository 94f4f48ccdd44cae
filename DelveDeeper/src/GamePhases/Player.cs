/*
 * Holds one seat in a match: its name, color, score, whether it is human or computer-controlled,
 * and its running statistics. A computer seat owns a DwarfAI, built in the constructor or by
 * SetToAI. The Update and Get methods pass each decision straight to that AI, so they can only be
 * called once it exists. SetToHuman only flips the flag and leaves the AI in place.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Graphics;

namespace DelveDeeper.GamePhases
{
    public class Player
    {
        #region Variables

        private PlayerColor playerColor;
        private int score;
        /// <summary>
        /// Seat number; it is also handed to DwarfAI whenever one is built.
        /// </summary>
        public int index;
        private string name;
        public bool isHuman;
        public bool noValidMovesLeft;
        public bool isGamePad;
        public DwarfAI dwarfAI;

        // statistics
        public int battlesWon, battlesLost, goldCollected, gemsCollected,
            mithrilCollected, relicsCollected, bogusRelicsCollected, monstersKilled,
            dwarvesKilled, tilesPlayed, deepTilesPlayed;

        #endregion

        /// <summary>
        /// The AI is built only for non-human seats, so a human seat has a null dwarfAI until
        /// SetToAI is called.
        /// </summary>
        public Player(string incName, int index, bool isHuman, PlayerColor playerColor, bool isGamePad)
        {
            Score = 0;
            Name = incName;
            this.index = index;
            this.isHuman = isHuman;
            this.playerColor = playerColor;
            this.isGamePad = isGamePad;

            if (!this.isHuman)
                dwarfAI = new DwarfAI(index, playerColor);
        }

        #region Accessors

        /// <summary>
        /// Separate from the int index field and not set by the constructor; it keeps its default
        /// until a caller assigns it.
        /// </summary>
        public PlayerIndex Index
        {
            set;
            get;
        }

        #endregion

        /// <summary>
        /// Replaces any existing AI with a fresh one, built from the current index and color;
        /// isHuman is left unchanged.
        /// </summary>
        public void SetToAI()
        {
            dwarfAI = new DwarfAI(index, playerColor);
        }

        /// <summary>
        /// The AI is kept: taken during the computer's own turn, it plays that turn out (the phase
        /// still runs it), and the player has control from the next turn on, as Abandon Control
        /// takes effect from the next turn.
        /// </summary>
        public void SetToHuman()
        {
            isHuman = true;
        }

        /// <summary>
        /// Like the other delegating methods, this needs dwarfAI to exist, meaning the seat was
        /// created non-human or SetToAI has run.
        /// </summary>
        public int UpdateCampSelect(LocalGamePhase lgp, List<MiningCamp> miningCamps, Random randomClass)
        {
            return dwarfAI.UpdateCampSelect(lgp, miningCamps, randomClass);
        }

        /// <summary>
        /// Forwards the caller's playerColor argument, not the stored playerColor field.
        /// </summary>
        public Tile UpdateTileDrop(LocalGamePhase lgp, List<PlayHex> playableHexes, Map map, List<MiningCamp> miningCamps, 
            List<Dwarf> dwarves, PlayerColor playerColor, int currentTurn, Random randomClass)
        {
            return dwarfAI.UpdateTileDrop(lgp, playableHexes, map, miningCamps, dwarves, playerColor, currentTurn, randomClass);
        }

        public Treasure GetTreasureNeeds(Depth depth, bool isBastard, List<Dwarf> dwarves, Random randomClass)
        {
            return dwarfAI.GetTreasureNeeds(depth, isBastard, dwarves, randomClass);
        }

        public Relic GetRelicNeeds(Depth depth, bool isBastard, List<Dwarf> dwarves, Random randomClass, int monsterSaturation)
        {
            return dwarfAI.GetRelicNeeds(depth, isBastard, dwarves, randomClass, monsterSaturation);
        }

        public bool GetBastardMove()
        {
            return dwarfAI.GetBastardMove();
        }

        #region Accessors

        public PlayerColor PlayerColor
        {
            set { this.playerColor = value; }
            get { return playerColor; }
        }

        public int Score
        {
            set { score = value; }
            get { return score; }
        }

        public String Name
        {
            set { this.name = value; }
            get { return name; }
        }

        public bool IsGamePad
        {
            set { this.isGamePad = value; }
            get { return isGamePad; }
        }

        #endregion
    }
}
