using System.Collections.Generic;
using Microsoft.Xna.Framework;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// One cell of the level editor's grid. tileTypeId is the id saved to the map file: 0 nothing,
    /// 1 empty hex, 2 start camp, 3 camp neighbour, 4 null, 1xx tunnels, 2xx outer hexes, and the
    /// tunnel shapes again as 3xx with a bazaar, 4xx with a bank and 5xx with a fairy fountain.
    /// </summary>
    public class LevelEditHex
    {
        // grid position (row 0 is the deepest row) and the editor's screen rectangle for it
        public Rectangle bounds;
        public Color color;
        public int row, col;
        public Depth depth;

        public int tileTypeId;
        public bool isNothing, isSelected, isStartHex;
        public bool hasBank, hasBazaar, hasFairy;

        // index among the playable hexes, the id the map file uses; -1 when not playable
        public int playHexId;

        public int mineralGoldCount, mineralGemCount, mineralMithrilCount;
        public List<TreasureType> treasurePile = new List<TreasureType>();
        public List<Depth> relics = new List<Depth>();
        public List<MonsterType> monsters = new List<MonsterType>();

        /// <summary>
        /// Clear: the hex is nothing, with no contents.
        /// </summary>
        public void SetToTTId0()
        {
            ClearContents();
            tileTypeId = 0;
            isNothing = true;
        }

        /// <summary>
        /// Empty hex: a playable hex with no tunnel and no contents.
        /// </summary>
        public void SetToTTId1()
        {
            ClearContents();
            tileTypeId = 1;
            isNothing = false;
        }

        /// <summary>
        /// Called after a tunnel id (1xx) is written: keeps its shape and puts back the hundreds of
        /// the bazaar, bank or fountain the hex holds.
        /// </summary>
        public void SetToTunnelId()
        {
            isNothing = false;
            isStartHex = false;
            if (hasBazaar)
                tileTypeId = 300 + tileTypeId % 100;
            else if (hasBank)
                tileTypeId = 400 + tileTypeId % 100;
            else if (hasFairy)
                tileTypeId = 500 + tileTypeId % 100;
            else
                tileTypeId = 100 + tileTypeId % 100;
        }

        /// <summary>
        /// One more mineral of a kind, up to the 5 frames of the mineral sheets.
        /// </summary>
        public void AddMineral(TreasureType treasureType)
        {
            if (treasureType == TreasureType.GOLD && mineralGoldCount < 5)
                mineralGoldCount++;
            else if (treasureType == TreasureType.GEM && mineralGemCount < 5)
                mineralGemCount++;
            else if (treasureType == TreasureType.MITHRIL && mineralMithrilCount < 5)
                mineralMithrilCount++;
        }

        public void SubtractMineral(TreasureType treasureType)
        {
            if (treasureType == TreasureType.GOLD && mineralGoldCount > 0)
                mineralGoldCount--;
            else if (treasureType == TreasureType.GEM && mineralGemCount > 0)
                mineralGemCount--;
            else if (treasureType == TreasureType.MITHRIL && mineralMithrilCount > 0)
                mineralMithrilCount--;
        }

        // A hex holds at most one of fairy, bank and bazaar; a tunnel shows it in its id.
        public void ToggleFairy()
        {
            bool on = !hasFairy;
            hasBank = hasBazaar = false;
            hasFairy = on;
            if (tileTypeId > 100)
                SetToTunnelId();
        }

        public void ToggleBank()
        {
            bool on = !hasBank;
            hasFairy = hasBazaar = false;
            hasBank = on;
            if (tileTypeId > 100)
                SetToTunnelId();
        }

        public void ToggleBazaar()
        {
            bool on = !hasBazaar;
            hasFairy = hasBank = false;
            hasBazaar = on;
            if (tileTypeId > 100)
                SetToTunnelId();
        }

        private void ClearContents()
        {
            isStartHex = false;
            hasBank = hasBazaar = hasFairy = false;
            mineralGoldCount = mineralGemCount = mineralMithrilCount = 0;
            treasurePile.Clear();
            relics.Clear();
            monsters.Clear();
        }
    }
}
