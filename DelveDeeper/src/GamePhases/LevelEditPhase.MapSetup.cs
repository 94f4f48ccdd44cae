using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// The editor's grid set-up, hex selection, edge scrolling, the New and Load forms' callbacks
    /// and the box that shows what the selected hex holds.
    /// </summary>
    public partial class LevelEditPhase : GamePhase
    {
        /// <summary>
        /// A fresh grid of width * height nothing hexes, stored row by row (hex (x, y) at
        /// y * width + x). As in the game, rows under depthDeep are deep, rows under depthStone
        /// stone and the rest dirt; the four tints alternate so no two neighbours share one.
        /// </summary>
        void SetUpForNewMap()
        {
            Color[] dirtColors = { DIRT_HEX_COLOR_1, DIRT_HEX_COLOR_2, DIRT_HEX_COLOR_3, DIRT_HEX_COLOR_4 };
            Color[] stoneColors = { STONE_HEX_COLOR_1, STONE_HEX_COLOR_2, STONE_HEX_COLOR_3, STONE_HEX_COLOR_4 };
            Color[] deepColors = { DEEP_HEX_COLOR_1, DEEP_HEX_COLOR_2, DEEP_HEX_COLOR_3, DEEP_HEX_COLOR_4 };

            levelEditHexes = new List<LevelEditHex>();
            selectedHexId = -1;
            upperLeft = new Point(0, 0);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    LevelEditHex h = new LevelEditHex();
                    h.row = y;
                    h.col = x;
                    if (y < depthDeep)
                        h.depth = Depth.DEEP;
                    else if (y < depthStone)
                        h.depth = Depth.STONE;
                    else
                        h.depth = Depth.DIRT;
                    int tint = (y % 2) * 2 + x % 2;
                    h.color = h.depth == Depth.DEEP ? deepColors[tint] : (h.depth == Depth.STONE ? stoneColors[tint] : dirtColors[tint]);
                    h.SetToTTId0();
                    levelEditHexes.Add(h);
                }
            }
        }

        /// <summary>
        /// Map rectangles of the hexes, below the 60 pixel menu bar. Row 0 is drawn lowest and odd
        /// rows sit half a hex to the right, so the camp art (two hexes wide, its lower half one
        /// row down and half a hex right) covers the start hex and the two hexes the Camp button
        /// marks.
        /// </summary>
        void SetUpLevelHexBounds()
        {
            foreach (LevelEditHex h in levelEditHexes)
            {
                h.bounds = new Rectangle(10 + h.col * HEX_WIDTH + (h.row % 2) * HEX_WIDTH / 2,
                    70 + (height - 1 - h.row) * HEX_HEIGHT, HEX_WIDTH, HEX_HEIGHT);
            }
        }

        /// <summary>
        /// Numbers the playable hexes (all but nothing and the outer border) in saved order; these
        /// are the hex ids the map file uses. Other hexes get -1.
        /// </summary>
        void SetUpPlayHexIds()
        {
            int id = 0;
            foreach (LevelEditHex h in levelEditHexes)
            {
                if (h.isNothing || (h.tileTypeId > 200 && h.tileTypeId < 300))
                    h.playHexId = -1;
                else
                    h.playHexId = id++;
            }
        }

        void TryToSelectHex(int mX, int mY)
        {
            // hex bounds are map positions, the mouse is a screen position
            for (int i = 0; i < levelEditHexes.Count; i++)
            {
                if (levelEditHexes[i].bounds.Contains(mX + upperLeft.X, mY + upperLeft.Y))
                {
                    selectedHexId = i;
                    levelEditHexes[i].isSelected = true;
                    delayCursor = true;
                    previousCursorGt = dd.curTime;
                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls the view 10 pixels per update while the mouse is within 5 pixels of a screen
        /// edge, no further than the map reaches (plus room for the navigator bar at the bottom).
        /// </summary>
        void UpdateMouseByEdges(int mX, int mY)
        {
            int mapRight = 10 + width * HEX_WIDTH + HEX_WIDTH / 2 + 10;
            int mapBottom = 70 + height * HEX_HEIGHT + HEX_Z_OFFSET + 60;

            if (mX < 5 && upperLeft.X > 0)
                upperLeft.X -= 10;
            else if (mX > dd.Viewport.Width - 5 && upperLeft.X < mapRight - dd.Viewport.Width)
                upperLeft.X += 10;

            if (mY < 5 && upperLeft.Y > 0)
                upperLeft.Y -= 10;
            else if (mY > dd.Viewport.Height - 5 && upperLeft.Y < mapBottom - dd.Viewport.Height)
                upperLeft.Y += 10;
        }

        /// <summary>
        /// Opens the new map form, keeping the current settings for its Cancel button.
        /// </summary>
        void NewButtonCallback()
        {
            if (formState == FormState.NONE)
            {
                old_width = width;
                old_height = height;
                old_depthStone = depthStone;
                old_depthDeep = depthDeep;
                old_backgroundIndex = backgroundIndex;
                old_mapName = mapName;
                old_mapDescription = mapDescription;

                formState = FormState.NEW_MAP;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            }
        }

        /// <summary>
        /// Opens the load form listing the .map files in the custom map folder.
        /// </summary>
        void LoadButtonCallback()
        {
            if (formState == FormState.NONE)
            {
                loadFormMapList.Clear();
                loadFormMapFullPathList.Clear();
                if (Directory.Exists(DelveDeeper.GetCustomMapDirectory()))
                {
                    foreach (string file in Directory.GetFiles(DelveDeeper.GetCustomMapDirectory(), "*.map"))
                    {
                        loadFormMapList.Add(Path.GetFileNameWithoutExtension(file));
                        loadFormMapFullPathList.Add(file);
                    }
                }
                loadFormMapTopIndex = 0;

                formState = FormState.LOAD;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            }
        }

        /// <summary>
        /// Loads the map in the clicked row of the load form (boxIndex is the visible row, the
        /// list is scrolled by loadFormMapTopIndex); an empty row does nothing.
        /// </summary>
        void LoadSelectionCallback(int boxIndex)
        {
            int index = boxIndex + loadFormMapTopIndex;
            if (index >= loadFormMapFullPathList.Count)
                return;

            JalneNex.MapData.MapData md;
            try
            {
                md = new JalneNex.MapData.MapData().Deserialize(File.ReadAllBytes(loadFormMapFullPathList[index]));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                delayCursor = true;
                previousCursorGt = dd.curTime;
                return;
            }

            mapName = md.mapName;
            mapDescription = md.mapDescription;
            width = md.width;
            height = md.height;
            depthDeep = md.depth_deep;
            depthStone = md.depth_stone;
            backgroundIndex = (int)md.backgroundType;

            SetUpForNewMap();
            SetUpLevelHexBounds();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    LevelEditHex h = levelEditHexes[y * width + x];
                    h.tileTypeId = md.playableHexMap[x, y];
                    h.isNothing = h.tileTypeId == 0;
                    h.isStartHex = h.tileTypeId == 2;
                    h.hasBazaar = h.tileTypeId / 100 == 3;
                    h.hasBank = h.tileTypeId / 100 == 4;
                    h.hasFairy = h.tileTypeId / 100 == 5;
                }
            }
            SetUpPlayHexIds();

            // the playable hexes in id order
            List<LevelEditHex> playHexes = levelEditHexes.FindAll(leh => leh.playHexId != -1);
            for (int i = 0; i < md.mineralCount; i++)
            {
                LevelEditHex h = playHexes[md.mineralPlayHexIds[i]];
                if (md.mineralTypes[i] == JalneNex.MapData.TreasureType.GOLD)
                    h.mineralGoldCount = md.mineralAmmounts[i];
                else if (md.mineralTypes[i] == JalneNex.MapData.TreasureType.GEM)
                    h.mineralGemCount = md.mineralAmmounts[i];
                else
                    h.mineralMithrilCount = md.mineralAmmounts[i];
            }
            for (int i = 0; i < md.pileCount; i++)
            {
                LevelEditHex h = playHexes[md.pilePlayHexIds[i]];
                for (int j = 0; j < md.pileGoldAmmounts[i]; j++)
                    h.treasurePile.Add(TreasureType.GOLD);
                for (int j = 0; j < md.pileGemAmmounts[i]; j++)
                    h.treasurePile.Add(TreasureType.GEM);
                for (int j = 0; j < md.pileMithrilAmmounts[i]; j++)
                    h.treasurePile.Add(TreasureType.MITHRIL);
            }
            // relic depths are saved as 1 dirt, 2 stone, 3 deep
            for (int i = 0; i < md.relicCount; i++)
                playHexes[md.relicPlayHexIds[i]].relics.Add(md.relicDepths[i] == 1 ? Depth.DIRT : (md.relicDepths[i] == 2 ? Depth.STONE : Depth.DEEP));
            for (int i = 0; i < md.monsterCount; i++)
                playHexes[md.monsterPlayHexIds[i]].monsters.Add((MonsterType)md.monsterTypes[i]);

            dirtParties = LoadParties(Depth.DIRT, md.dirtPartyCount, md.dirtPartyCounts, md.dirtPartyMonsters);
            stoneParties = LoadParties(Depth.STONE, md.stonePartyCount, md.stonePartyCounts, md.stonePartyMonsters);
            deepParties = LoadParties(Depth.DEEP, md.deepPartyCount, md.deepPartyCounts, md.deepPartyMonsters);
            bonusParties = LoadParties(Depth.SPECIAL, md.bonusPartyCount, md.bonusPartyCounts, md.bonusPartyMonsters);
            dirtPartyTopIndex = stonePartyTopIndex = deepPartyTopIndex = bonusPartyTopIndex = 0;

            formState = FormState.NONE;
            delayCursor = true;
            previousCursorGt = dd.curTime;
        }

        List<MonsterParty> LoadParties(Depth depth, int count, int[] lengths, int[,] monsters)
        {
            List<MonsterParty> parties = new List<MonsterParty>();
            for (int i = 0; i < count; i++)
            {
                MonsterParty mp = new MonsterParty(depth);
                for (int j = 0; j < lengths[i]; j++)
                    mp.AddMonsterToParty((MonsterType)monsters[i, j]);
                parties.Add(mp);
            }
            return parties;
        }

        /// <summary>
        /// A box beside the selected hex listing what it holds.
        /// </summary>
        void DrawHexInternalsBox(SpriteBatch sb)
        {
            LevelEditHex h = levelEditHexes[selectedHexId];
            int[] pile = new int[3];
            foreach (TreasureType tt in h.treasurePile)
                pile[tt == TreasureType.GOLD ? 0 : (tt == TreasureType.GEM ? 1 : 2)]++;
            int[] relicCounts = new int[3];
            foreach (Depth d in h.relics)
                relicCounts[d == Depth.DIRT ? 0 : (d == Depth.STONE ? 1 : 2)]++;
            string monsterNames = "";
            foreach (MonsterType mt in h.monsters)
                monsterNames += GetMonsterString(mt);

            string[] lines = {
                string.Format("Hex {0}, Tile {1}", h.playHexId, h.tileTypeId),
                string.Format("Minerals: Gold {0}, Gem {1}, Mith {2}", h.mineralGoldCount, h.mineralGemCount, h.mineralMithrilCount),
                string.Format("Pile: Gold {0}, Gem {1}, Mith {2}", pile[0], pile[1], pile[2]),
                string.Format("Relics: Com {0}, Unc {1}, Rare {2}", relicCounts[0], relicCounts[1], relicCounts[2]),
                "Monsters: " + monsterNames };

            int lineHeight = (int)dd.cookies12.MeasureString("T").Y + 5;
            int boxWidth = 0;
            foreach (string s in lines)
                boxWidth = Math.Max(boxWidth, (int)dd.cookies12.MeasureString(s).X);
            Rectangle box = new Rectangle(h.bounds.Right - upperLeft.X + 10, h.bounds.Top - upperLeft.Y,
                boxWidth + 20, lines.Length * lineHeight + 10);

            sb.Draw(dd.blankTexture, box, Color.Silver);
            for (int i = 0; i < lines.Length; i++)
                sb.DrawString(dd.cookies12, lines[i], new Vector2(box.Left + 10, box.Top + 5 + i * lineHeight), Color.SaddleBrown);
        }
    }
}
