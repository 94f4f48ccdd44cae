using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using JalneNex.MapData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using System.Text;

namespace DelveDeeper.GamePhases
{
    public partial class LevelEditPhase : GamePhase
    {
        /// <summary>
        /// save the map being edited to file.
        /// </summary>
        void SaveButtonCallback()
        {
            //only do this if the user didn't open some kind of dialog
            if (formState == FormState.NONE)
            {
                //compose a path to save the map to
                string fullPath = Path.Combine(DelveDeeper.GetCustomMapDirectory(), string.Format("{0}.map", mapName));

                //make sure that the directory exists
                if (!Directory.Exists(Path.GetDirectoryName(fullPath)))
                {
                    // CreateDirectory builds every missing parent folder too, so the custom map
                    // folder does not need to exist beforehand.
                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                }
                Stream stream;
                try
                {
                    // FileMode.Create overwrites an existing map of the same name, so saving under
                    // the same name replaces the earlier file. The map file name comes straight
                    // from mapName.
                    stream = File.Open(fullPath, FileMode.Create);
                }
                catch (Exception ex)
                {
                    // If the file cannot be opened, the error is shown and the method returns
                    // before any map data is gathered, so nothing is half-written.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    return;
                } //end catch

                BinaryWriter bw = new BinaryWriter(stream);

                //the int array containing the tile type ids that can be looked up in the
                //tile info table
                int[,] tileTypes = new int[width, height];
                // Hexes are stored row by row, so hex (x, y) sits at index y * width + x. For
                // example, on a 10-wide map, (3, 2) is hex 23. levelEditHexes must hold at least
                // width * height entries.
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        tileTypes[x, y] = this.levelEditHexes[y * width + x].tileTypeId;
                    }
                }

                //count up the mineral stuff
                int numMinerals = 0;
                // First pass counts the hexes that carry any mineral, so the arrays below can be
                // sized exactly. This count must match the number of entries the second pass
                // writes.
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    if (levelEditHexes[i].mineralGoldCount > 0 ||
                        levelEditHexes[i].mineralGemCount > 0 ||
                        levelEditHexes[i].mineralMithrilCount > 0)
                        numMinerals++;
                }

                int[] mineralHexIds = new int[numMinerals];
                int[] mineralAmounts = new int[numMinerals];
                JalneNex.MapData.TreasureType[] mineralTypes = new JalneNex.MapData.TreasureType[numMinerals];
                int marker = 0;
                // Each hex gives at most one mineral entry. Gold wins over gem, and gem wins over
                // mithril. This keeps the entry count equal to numMinerals even when a hex has
                // more than one kind set.
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    if (levelEditHexes[i].mineralGoldCount > 0)
                    {
                        // The saved hex id is playHexId, not the list index i. This means
                        // SetUpPlayHexIds must have run on the current layout before saving.
                        mineralHexIds[marker] = levelEditHexes[i].playHexId;
                        mineralAmounts[marker] = levelEditHexes[i].mineralGoldCount;
                        mineralTypes[marker++] = JalneNex.MapData.TreasureType.GOLD;
                    }
                    else if (levelEditHexes[i].mineralGemCount > 0)
                    {
                        mineralHexIds[marker] = levelEditHexes[i].playHexId;
                        mineralAmounts[marker] = levelEditHexes[i].mineralGemCount;
                        mineralTypes[marker++] = JalneNex.MapData.TreasureType.GEM;
                    }
                    else if (levelEditHexes[i].mineralMithrilCount > 0)
                    {
                        mineralHexIds[marker] = levelEditHexes[i].playHexId;
                        mineralAmounts[marker] = levelEditHexes[i].mineralMithrilCount;
                        mineralTypes[marker++] = JalneNex.MapData.TreasureType.MITHRIL;
                    }
                }

                //count up the treasure pile stuff
                int numTreasurePiles = 0;
                // Only hexes with a non-empty pile are saved. Each one becomes a single row of
                // per-kind counts.
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    if (levelEditHexes[i].treasurePile.Count > 0)
                        numTreasurePiles++;
                }
                marker = 0;
                int[] pileHexIds = new int[numTreasurePiles];
                int[] goldQuantities = new int[numTreasurePiles];
                int[] gemQuantities = new int[numTreasurePiles];
                int[] mithrilQuantities = new int[numTreasurePiles];
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    if (levelEditHexes[i].treasurePile.Count > 0)
                    {
                        // The pile is a list of single items, so it is tallied into counts. For
                        // example, a pile of GOLD, GOLD, GEM becomes gold 2, gem 1, mithril 0.
                        int numGold = 0;
                        int numGems = 0;
                        int numMithril = 0;
                        foreach (global::DelveDeeper.Graphics.TreasureType tt in levelEditHexes[i].treasurePile)
                        {
                            if (tt == global::DelveDeeper.Graphics.TreasureType.GOLD)
                                numGold++;
                            else if (tt == global::DelveDeeper.Graphics.TreasureType.GEM)
                                numGems++;
                            else if (tt == global::DelveDeeper.Graphics.TreasureType.MITHRIL)
                                numMithril++;
                        }
                        pileHexIds[marker] = levelEditHexes[i].playHexId;
                        goldQuantities[marker] = numGold;
                        gemQuantities[marker] = numGems;
                        mithrilQuantities[marker] = numMithril;
                        marker++;
                    }
                }

                //count up the relic stuff
                int numRelics = 0;
                // A hex can hold several relics, so the total is summed over every relic, not over
                // hexes.
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    numRelics += levelEditHexes[i].relics.Count;
                }
                int[] relicHexIds = new int[numRelics];
                int[] relicDepths = new int[numRelics];
                marker = 0;
                foreach (LevelEditHex curHex in levelEditHexes)
                {
                    foreach (Depth d in curHex.relics)
                    {
                        relicHexIds[marker] = curHex.playHexId;
                        // Depths are written as numbers: 1 for dirt, 2 for stone, 3 for deep.
                        if (d == Depth.DIRT)
                            relicDepths[marker] = 1;
                        else if (d == Depth.STONE)
                            relicDepths[marker] = 2;
                        else if (d == Depth.DEEP)
                            relicDepths[marker] = 3;
                        marker++;
                    }
                }

                //count up the monster overrides
                int numMonsters = 0;
                // Placed monsters are flattened into parallel arrays with one entry per monster. A
                // hex with three monsters adds three entries that share the same hex id.
                for (int i = 0; i < levelEditHexes.Count; i++)
                {
                    numMonsters += levelEditHexes[i].monsters.Count;
                }
                int[] monsterHexIds = new int[numMonsters];
                int[] monsterTypes = new int[numMonsters];
                marker = 0;
                foreach (LevelEditHex curHex in levelEditHexes)
                {
                    foreach (MonsterType mt in curHex.monsters)
                    {
                        monsterHexIds[marker] = curHex.playHexId;
                        // The monster type is stored as its enum number, so changing the order of
                        // MonsterType values would change what saved maps load as.
                        monsterTypes[marker] = (int)mt;
                        marker++;
                    }
                }

                //all four of these work the same way.  Look up how many different
                //monster parties there are in each list.  Then for each, look up the
                //list of monsters and put them into a row of an array of ints that is
                //as wide as the longest party

                /***** DIRT MONSTER PARTIES *****/
                int numDirtParties = this.dirtParties.Count;
                // Each party's real length is kept here because the grid below pads shorter
                // parties out to the longest one.
                int[] dirtPartyLengths = new int[numDirtParties];
                int maxDirtPartyLength = 0;
                for (int i = 0; i < dirtParties.Count; i++)
                {
                    dirtPartyLengths[i] = dirtParties[i].Count;
                    if (maxDirtPartyLength < dirtParties[i].Count)
                        maxDirtPartyLength = dirtParties[i].Count;
                } //end for each monster party on this level

                // Rows are parties and columns are monsters. Unused cells stay 0. For example,
                // parties of 2 and 3 monsters make a 2x3 grid, and row 0, column 2 is 0 padding.
                // With no parties, the grid is 0x0.
                int[,] dirtMonsterParties = new int[numDirtParties, maxDirtPartyLength];
                for (int i = 0; i < numDirtParties; i++)
                {
                    for (int j = 0; j < dirtParties[i].Count; j++)
                    {
                        dirtMonsterParties[i, j] = (int)dirtParties[i].MonsterTypes[j];
                    } //end for each monster in this monster party
                } //end foreach monster party on this level

                /***** STONE MONSTER PARTIES *****/
                int numStoneParties = stoneParties.Count;
                // Same layout as the dirt parties: the lengths array plus a zero-padded grid.
                int[] stonePartyLengths = new int[numStoneParties];
                int maxStonePartyLength = 0;
                for (int i = 0; i < stoneParties.Count; i++)
                {
                    stonePartyLengths[i] = stoneParties[i].Count;
                    if (maxStonePartyLength < stoneParties[i].Count)
                        maxStonePartyLength = stoneParties[i].Count;
                } //end for each monster party on this level

                int[,] stoneMonsterParties = new int[numStoneParties, maxStonePartyLength];
                for (int i = 0; i < numStoneParties; i++)
                {
                    for (int j = 0; j < stoneParties[i].Count; j++)
                    {
                        stoneMonsterParties[i, j] = (int)stoneParties[i].MonsterTypes[j];
                    } //end for each monster in this monster party
                } //end foreach monster party on this level

                /***** DEEP MONSTER PARTIES *****/
                int numDeepParties = this.deepParties.Count;
                // Same layout as the dirt parties: the lengths array plus a zero-padded grid.
                int[] deepPartyLengths = new int[numDeepParties];
                int maxDeepPartyLength = 0;
                for (int i = 0; i < deepParties.Count; i++)
                {
                    deepPartyLengths[i] = deepParties[i].Count;
                    if (maxDeepPartyLength < deepParties[i].Count)
                        maxDeepPartyLength = deepParties[i].Count;
                } //end for each monster party on this level

                int[,] deepMonsterParties = new int[numDeepParties, maxDeepPartyLength];
                for (int i = 0; i < numDeepParties; i++)
                {
                    for (int j = 0; j < deepParties[i].Count; j++)
                    {
                        deepMonsterParties[i, j] = (int)deepParties[i].MonsterTypes[j];
                    } //end for each monster in this monster party
                } //end foreach monster party on this level

                /***** BONUS MONSTER PARTIES *****/
                int numBonusParties = bonusParties.Count;
                // Same layout as the dirt parties: the lengths array plus a zero-padded grid.
                int[] bonusPartyLengths = new int[numBonusParties];
                int maxBonusPartyLength = 0;
                for (int i = 0; i < bonusParties.Count; i++)
                {
                    bonusPartyLengths[i] = bonusParties[i].Count;
                    if (maxBonusPartyLength < bonusParties[i].Count)
                        maxBonusPartyLength = bonusParties[i].Count;
                } //end for each monster party on this level

                int[,] bonusMonsterParties = new int[numBonusParties, maxBonusPartyLength];
                for (int i = 0; i < numBonusParties; i++)
                {
                    for (int j = 0; j < bonusParties[i].Count; j++)
                    {
                        bonusMonsterParties[i, j] = (int)bonusParties[i].MonsterTypes[j];
                    } //end for each monster in this monster party
                } //end foreach monster party on this level

                //package up the map data
                JalneNex.MapData.MapData md = new JalneNex.MapData.MapData(mapName, mapDescription, width, height, depthDeep,
                    depthStone, (BackgroundType)backgroundIndex, tileTypes, numMinerals,
                    mineralHexIds, mineralAmounts, mineralTypes, numTreasurePiles, pileHexIds,
                    goldQuantities, gemQuantities, mithrilQuantities, numRelics, relicHexIds,
                    relicDepths, numMonsters, monsterHexIds, monsterTypes, numDirtParties,
                    dirtPartyLengths, dirtMonsterParties, numStoneParties, stonePartyLengths,
                    stoneMonsterParties, numDeepParties, deepPartyLengths, deepMonsterParties,
                    numBonusParties, bonusPartyLengths, bonusMonsterParties);

                //serialize the map data to the file
                try
                {
                    // The whole map is written as one serialized value. Only MapWriteException is
                    // caught here.
                    bw.Write(md.Serialize());
                    System.Windows.Forms.MessageBox.Show(string.Format("{0} saved.", mapName));
                }
                catch (MapWriteException)
                {
                    System.Windows.Forms.MessageBox.Show("Failed to save map " + mapName);
                }
                // Closing the writer also closes the underlying file stream.
                bw.Close();
                // Starting the cursor delay stops the same click from being read again once the
                // message box closes.
                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end if form state is none
        } //end SaveButtonCallback

        void QuitButtonCallback()
        {
            this.isFinished = true;
            this.nextPhase = PhaseType.MAIN_MENU;
        } //end QuitButtonCallback

        void MonsterPartyButtonCallback()
        {
            if (formState == FormState.NONE)
            {
                formState = FormState.MONSTER_PARTY;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            }
        } //end MonsterPartyButtonCallback

        /// <summary>
        /// look to see if the user clicked on anything on the new map dialog.
        /// </summary>
        /// <param name="mouseX"></param>
        /// <param name="mouseY"></param>
        void TestForNewMapInput(int mouseX, int mouseY)
        {
            // Index 1 of each bounds array is the decrease arrow and index 3 is the increase
            // arrow. The rules kept below are 5 <= height <= 50, 5 <= width <= 50, and 1 <=
            // depthDeep < depthStone < height.
            if (newMapMapHeightBounds[1].Contains(mouseX, mouseY))
            {
                // When height shrinks, stone and then deep may be pushed down to keep their order.
                // For example, height 6, stone 5, deep 4 becomes height 5, stone 4, deep 3. The
                // minimum height of 5 leaves room for all three.
                if (height > 5)
                    height--;
                if (depthStone == height)
                    depthStone--;
                if (depthStone == depthDeep)
                    depthDeep--;
                delayCursor = true;
                // Setting the delay start 100 back in time makes arrow presses repeat sooner than
                // the buttons that close or open forms.
                previousCursorGt = dd.curTime - 100;
            }//end if decrementing height
            else if (newMapMapHeightBounds[3].Contains(mouseX, mouseY))
            {
                if (height < 50)
                    height++;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if incrementing height
            else if (newMapMapWidthBounds[1].Contains(mouseX, mouseY))
            {
                if (width > 5)
                    width--;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if decrementing width
            else if (newMapMapWidthBounds[3].Contains(mouseX, mouseY))
            {
                if (width < 50)
                    width++;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if incrementing width
            else if (newMapDepthStoneBounds[1].Contains(mouseX, mouseY))
            {
                // Stone may not drop onto or below the deep line.
                if (depthStone > depthDeep + 1)
                    depthStone--;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if decrementing depth stone
            else if (newMapDepthStoneBounds[3].Contains(mouseX, mouseY))
            {
                // Stone must stay at least one row above the map height.
                if (depthStone < height - 1)
                    depthStone++;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if incrementing depth stone
            else if (newMapDepthDeepBounds[1].Contains(mouseX, mouseY))
            {
                // The deep line never goes below 1.
                if (depthDeep > 1)
                    depthDeep--;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if decrementing depth deep
            else if (newMapDepthDeepBounds[3].Contains(mouseX, mouseY))
            {
                // Deep must stay below stone.
                if (depthDeep < depthStone - 1)
                    depthDeep++;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if incrementing depth deep
            else if (newMapBackgroundBounds[1].Contains(mouseX, mouseY))
            {
                // The background choice wraps around in both directions across backgroundNames.
                backgroundIndex--;
                if (backgroundIndex == -1)
                    backgroundIndex = backgroundNames.Length - 1;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if decrementing background style 
            else if (newMapBackgroundBounds[3].Contains(mouseX, mouseY))
            {
                backgroundIndex++;
                if (backgroundIndex == backgroundNames.Length)
                    backgroundIndex = 0;
                delayCursor = true;
                previousCursorGt = dd.curTime - 100;
            } //end else if incrementing background style 
            else if (newMapAcceptBounds.Contains(mouseX, mouseY))
            {
                //close the form
                formState = FormState.NONE;

                //if the user is changing the map height, width, and/or depth of stuff.
                //then create a shiny new map and set up all the bounds
                if (height != old_height || width != old_width ||
                    depthDeep != old_depthDeep || depthStone != old_depthStone)
                {
                    // These run in this order: the new hex list first, then its screen bounds,
                    // then the playHexId values that saving depends on.
                    SetUpForNewMap();
                    SetUpLevelHexBounds();
                    SetUpPlayHexIds();
                }
                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end else if they clicked on the accept button
            else if (newMapCancelBounds.Contains(mouseX, mouseY))
            {
                //close the form
                formState = FormState.NONE;

                //set things to what they were before the user started messing with them
                height = old_height;
                width = old_width;
                depthDeep = old_depthDeep;
                depthStone = old_depthStone;
                mapName = old_mapName;
                mapDescription = old_mapDescription;
                backgroundIndex = old_backgroundIndex;
                delayCursor = true; 
                previousCursorGt = dd.curTime;
            } //end if they clicked the cancel button
            else if (newMapMapNameBounds.Contains(mouseX, mouseY))
            {
                this.secondaryFormState = SecondaryFormState.MAP_NAME_ENTRY;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end if they clicked on the map name
            else if (newMapMapDescriptionBounds.Contains(mouseX, mouseY))
            {
                this.secondaryFormState = SecondaryFormState.MAP_DESCRIPTION_ENTRY;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            }
        } //end TestForNewMapInput

        void TestForMapNameEntryInput(int mouseX, int mouseY)
        {
            if (mapNameEntryAcceptBounds.Contains(mouseX, mouseY))
            {
                isEditingMapName = false;
                this.secondaryFormState = SecondaryFormState.NONE;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end if they clicked on the okay button
            else if (mapNameEntryTextFieldBounds.Contains(mouseX, mouseY))
            {
                // Clicking the text box switches typing on or off.
                if(!isEditingMapName)
                    isEditingMapName = true;
                else
                    isEditingMapName = false;

                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end else if they clicked on the text entry box
        } //end TestForMapNameEntryInput

        void TestForMapDescriptionEntryInput(int mouseX, int mouseY)
        {
            if (editDescriptionAcceptBounds.Contains(mouseX, mouseY))
            {
                isEditingMapDescription = false;
                this.secondaryFormState = SecondaryFormState.NONE;
                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end if they clicked on the okay button
            else if (editDescriptionTextBounds.Contains(mouseX, mouseY))
            {
                if(!isEditingMapDescription)
                    isEditingMapDescription = true;
                else
                    isEditingMapDescription = false;

                delayCursor = true;
                previousCursorGt = dd.curTime;
            } //end else if they clicked on the text entry box
        } //end TestForMapDescriptionEntryInput

        //this function is for dealing with the stuff you type into the form.  You can
        //type into the map name and the map description (hitting enter while editing the
        //map description takes you out of editing mode)
        void TestForMapNameEntryKeyboardInput()
        {
            // This runs while the name form is open. Typed characters are added every call that
            // the mapper returns one.
            KeyboardState ks = Keyboard.GetState();
            Keys[] curKeysArray = ks.GetPressedKeys();
            List<Keys> curKeys = new List<Keys>();
            for (int i = 0; i < curKeysArray.Length; i++)
                curKeys.Add(curKeysArray[i]);

            //return if there are no keys down
            if (curKeys.Count == 0)
                return;
                
            //build up a String from the keyboard input
            StringBuilder sb = new StringBuilder();

            //delete stuff if they hit the backspace key
            if (!delayKeyboard)
            {
                if (curKeys.Contains(Keys.Back))
                {
                    // Backspace on an empty name does nothing. A held backspace is rate-limited by
                    // delayKeyboard.
                    if (mapName.Length > 0)
                        this.mapName = mapName.Substring(0, mapName.Length - 1);

                    delayKeyboard = true;
                    previousKeyboardGt = dd.curTime;
                } //end if the user wants to back up
                else if (curKeys.Contains(Keys.Enter))
                {
                    // Enter ends editing of the name but leaves the form open.
                    this.isEditingMapName = false;
                } //end if the user hit enter
            } //end if we're not on keyboard input delay

            //that is were the key mapper come in really handy.  All I have to do is
            //pass it the keyboard state, and I get back a lower case letter, number, or
            //punctuation mark.  The most important thing it does is that it supports
            //case.  If you hold down shift and hit "a" you'll get "A", and if you hit "a",
            //it gives "a".  It's really quite handy.  It's defined in Utilities.
            char c = mapper.GetChar(ks);
            // A char value of 0 means the mapper found no printable key, so nothing is added.
            if (c != (char)0)
                sb.Append(c);

            //if we're okay, then add the new string
            if (mapName.Length < 40)
            {
                this.mapName = mapName + sb;
            } //end if less than 40
        } //end TestForMapNameEntryKeyboardInput

        void TestForMapDescriptionEntryKeyboardInput()
        {
            KeyboardState ks = Keyboard.GetState();
            Keys[] curKeysArray = ks.GetPressedKeys();
            List<Keys> curKeys = new List<Keys>();
            for (int i = 0; i < curKeysArray.Length; i++)
                curKeys.Add(curKeysArray[i]);

            //return if there are no keys down
            if (curKeys.Count == 0)
                return;
                
            //build up a String from the keyboard input
            StringBuilder sb = new StringBuilder();

            //delete stuff if they hit the backspace key
            if (!delayKeyboard)
            {
                if (curKeys.Contains(Keys.Back))
                {
                    // Backspace on an empty description does nothing. A held backspace is
                    // rate-limited by delayKeyboard.
                    if (mapDescription.Length > 0)
                        this.mapDescription = mapDescription.Substring(0, mapDescription.Length - 1);

                    delayKeyboard = true;
                    previousKeyboardGt = dd.curTime;
                } //end if the user wants to back up
                else if (curKeys.Contains(Keys.Enter))
                {
                    // Enter ends editing of the description but leaves the form open.
                    this.isEditingMapDescription = false;
                } //end if the user hit enter
            } //end if we're not on keyboard input delay

            //that is were the key mapper come in really handy.  All I have to do is
            //pass it the keyboard state, and I get back a lower case letter, number, or
            //punctuation mark.  The most important thing it does is that it supports
            //case.  If you hold down shift and hit "a" you'll get "A", and if you hit "a",
            //it gives "a".  It's really quite handy.  It's defined in Utilities.
            char c = mapper.GetChar(ks);
            if (c != (char)0)
                sb.Append(c);

            //if we're okay, then add the new string
            if (mapDescription.Length < 400)
            {
                this.mapDescription = mapDescription + sb;
            } //end if less than 400
        } //end TestForMapDescriptionEntryKeyboardInput

        /// <summary>
        /// test to see if the user clicked on anything on the add monster party form.
        /// </summary>
        /// <param name="mouseX"></param>
        /// <param name="mouseY"></param>
        void TestForMonsterPartyInput(int mouseX, int mouseY)
        {
            // Only a pressed left button counts. The cursor delay set below keeps a held button
            // from adding the same monster again every frame.
            if (this.dd.mouseState.LeftButton == ButtonState.Pressed)
            {
                bool thereIsInput = false;
                if (addMonsterPartyFormCancelBounds.Contains(mouseX, mouseY))
                {
                    this.secondaryFormState = SecondaryFormState.NONE;
                    thereIsInput = true;
                }
                else if (addMonsterPartyFormAcceptBounds.Contains(mouseX, mouseY))
                {
                    //add this party to the correct list
                    if (addPartyDepth == Depth.DIRT)
                        this.dirtParties.Add(addParty);
                    else if (addPartyDepth == Depth.STONE)
                        this.stoneParties.Add(addParty);
                    else if (addPartyDepth == Depth.DEEP)
                        this.deepParties.Add(addParty);
                    else
                        this.bonusParties.Add(addParty);

                    this.secondaryFormState = SecondaryFormState.NONE;
                    thereIsInput = true;
                } //end else if pressed accept button
                else if (addMonsterPartyMonsterBounds[0].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GREEN_SLIME); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[1].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.BLUE_SLIME); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[2].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.RED_SLIME); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[3].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GELATINOUS_CUBE); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[4].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.ROYAL_JELLY); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[5].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GRAY_GOBLIN); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[6].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GREEN_GOBLIN); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[7].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.DEEP_GOBLIN); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[8].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GRAY_RATMANCER); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[9].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GREEN_RATMANCER); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[10].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.JARETH); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[11].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.DARK_GUARD); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[12].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.DARK_DIVINER); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[13].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GREEN_DRAGON); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[14].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.RED_DRAGON); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[15].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.BLACK_DRAGON); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[16].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.PINK_DRAGON); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[17].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.MIMIC); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[18].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GNOME_GNIGHT); thereIsInput = true; }
                else if (addMonsterPartyMonsterBounds[19].Contains(mouseX, mouseY))
                { addParty.AddMonsterToParty(MonsterType.GNIGHT_ERRANT); thereIsInput = true; }
                if (thereIsInput)
                {
                    this.delayCursor = true;
                    this.previousCursorGt = dd.curTime; 
                }
            } //end if left button is pressed
        } //end TestForMonsterPartyInput

        void DrawAddMonsterPartyContents(SpriteBatch sb)
        {
            //weird constant there
            int cumulativeWidth = 10;
            // Names are drawn left to right, each one shifted by the measured width of the ones
            // before it. The start offset is 10 pixels.
            for (int i = 0; i < addParty.Count; i++)
            {
                string s = GetMonsterString(addParty.GetMonsterByIndex(i));
                Vector2 v = dd.cookies14.MeasureString(s);
                sb.DrawString(dd.cookies14, s, new Vector2(cumulativeWidth + addMonsterPartyFormTextBounds.X + 2,
                    addMonsterPartyFormTextBounds.Top + 2), Color.SaddleBrown);
                cumulativeWidth += (int)v.X;
            }
        } //end DrawAddMonsterPartyContents

        void DrawLoadMapFormListings(SpriteBatch sb, int boxIndex, int mouseX, int mouseY)
        {
            // boxIndex is the visible row and loadFormMapTopIndex is the scroll offset. Rows past
            // the end of the list are left blank.
            if (loadFormMapList.Count > boxIndex + loadFormMapTopIndex)
            {
                string s = loadFormMapList[boxIndex + loadFormMapTopIndex];
                // The hovered row is drawn in white and the others in brown.
                sb.DrawString(dd.cookies14, s, new Vector2(10 + loadFormMapsBounds[boxIndex].X + 2,
                    loadFormMapsBounds[boxIndex].Top + 2), loadFormMapsBounds[boxIndex].Contains(mouseX, mouseY) ?
                    Color.White : Color.SaddleBrown);
            }
        } //end DrawLoadMapFormListings

        void DrawMonsterPartyContents(SpriteBatch sb, Depth depth, int boxIndex, int mouseX, int mouseY)
        {
            //wierd constant there
            int cumulativeWidth = 10;
            string s;
            Vector2 v;
            switch (depth)
            {
                case Depth.DIRT:
                    // boxIndex + dirtPartyTopIndex picks the scrolled party. Boxes past the end of
                    // the list are left empty.
                    if (dirtParties.Count > boxIndex + dirtPartyTopIndex)
                    {
                        for (int i = 0; i < dirtParties[boxIndex + dirtPartyTopIndex].Count; i++)
                        {
                            s = GetMonsterString(dirtParties[boxIndex + dirtPartyTopIndex].GetMonsterByIndex(i));
                            v = dd.cookies14.MeasureString(s);
                            sb.DrawString(dd.cookies14, s, new Vector2(cumulativeWidth + dirtPartyBounds[boxIndex].X + 2,
                                dirtPartyBounds[boxIndex].Top + 2), dirtPartyBounds[boxIndex].Contains(mouseX, mouseY) ?
                                Color.White : Color.SaddleBrown);
                            cumulativeWidth += (int)v.X;
                        }
                    } //end if there are that many monster parties on this depth
                    break;
                case Depth.STONE:
                    if (stoneParties.Count > boxIndex + stonePartyTopIndex)
                    {
                        for (int i = 0; i < stoneParties[boxIndex + stonePartyTopIndex].Count; i++)
                        {
                            s = GetMonsterString(stoneParties[boxIndex + stonePartyTopIndex].GetMonsterByIndex(i));
                            v = dd.cookies14.MeasureString(s);
                            sb.DrawString(dd.cookies14, s, new Vector2(cumulativeWidth + stonePartyBounds[boxIndex].X + 2,
                                stonePartyBounds[boxIndex].Top + 2), stonePartyBounds[boxIndex].Contains(mouseX, mouseY) ?
                                Color.White : Color.SaddleBrown);
                            cumulativeWidth += (int)v.X;
                        }
                    } //end if there are that many monster parties on this depth
                    break;
                case Depth.DEEP:
                    if (deepParties.Count > boxIndex + deepPartyTopIndex)
                    {
                        for (int i = 0; i < deepParties[boxIndex + deepPartyTopIndex].Count; i++)
                        {
                            s = GetMonsterString(deepParties[boxIndex + deepPartyTopIndex].GetMonsterByIndex(i));
                            v = dd.cookies14.MeasureString(s);
                            sb.DrawString(dd.cookies14, s, new Vector2(cumulativeWidth + deepPartyBounds[boxIndex].X + 2,
                                deepPartyBounds[boxIndex].Top + 2), deepPartyBounds[boxIndex].Contains(mouseX, mouseY) ?
                                Color.White : Color.SaddleBrown);
                            cumulativeWidth += (int)v.X;
                        }
                    } //end if there are that many monster parties on this depth
                    break;
                // Bonus parties are drawn under Depth.SPECIAL.
                case Depth.SPECIAL:
                    if (bonusParties.Count > boxIndex + bonusPartyTopIndex)
                    {
                        for (int i = 0; i < bonusParties[boxIndex + bonusPartyTopIndex].Count; i++)
                        {
                            s = GetMonsterString(bonusParties[boxIndex + bonusPartyTopIndex].GetMonsterByIndex(i));
                            v = dd.cookies14.MeasureString(s);
                            sb.DrawString(dd.cookies14, s, new Vector2(cumulativeWidth + bonusPartyBounds[boxIndex].X + 2,
                                bonusPartyBounds[boxIndex].Top + 2), bonusPartyBounds[boxIndex].Contains(mouseX, mouseY) ?
                                Color.White : Color.SaddleBrown);
                            cumulativeWidth += (int)v.X;
                        }
                    } //end if there are that many monster parties on this depth
                    break;
            }
        } //end DrawMonsterPartyContents

        /// <summary>
        /// to facilitate drawing of bonus/dirt/stone/deep monster parties
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        string GetMonsterString(MonsterType mt)
        {
            // Every name ends in ", " because the draw code places names directly after one
            // another with no spacing of its own.
            switch (mt)
            {
                case MonsterType.BLACK_DRAGON:
                    return "B.Dragon, ";
                case MonsterType.BLUE_SLIME:
                    return "B.Slime, ";
                case MonsterType.DARK_DIVINER:
                    return "Diviner, ";
                case MonsterType.DARK_GUARD:
                    return "Guard, ";
                case MonsterType.DEEP_GOBLIN:
                    return "D.Goblin, ";
                case MonsterType.GELATINOUS_CUBE:
                    return "Cube, ";
                case MonsterType.GRAY_GOBLIN:
                    return "Gr.Goblin, ";
                case MonsterType.GRAY_RATMANCER:
                    return "Gr.Rat, ";
                case MonsterType.GREEN_DRAGON:
                    return "G.Dragon, ";
                case MonsterType.GREEN_GOBLIN:
                    return "G.Goblin, ";
                case MonsterType.GREEN_RATMANCER:
                    return "G.Rat, ";
                case MonsterType.GREEN_SLIME:
                    return "G.Slime, ";
                case MonsterType.JARETH:
                    return "Jareth, ";
                case MonsterType.MIMIC:
                    return "Mimic, ";
                case MonsterType.RED_DRAGON:
                    return "R.Dragon, ";
                case MonsterType.RED_SLIME:
                    return "R.Slime, ";
                case MonsterType.ROYAL_JELLY:
                    return "Jelly, ";
                case MonsterType.PINK_DRAGON:
                    return "P.Dragon, ";
                case MonsterType.GNOME_GNIGHT:
                    return "Gnight, ";
                case MonsterType.GNIGHT_ERRANT:
                    return "Errant, ";
                default:
                    return "Some Monster, ";
            }
        } //end GetMonsterString

        /// <summary>
        /// take a string and make srue that it fits into a certain size when drawed out.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        string[] FigureStrings(string text, SpriteFont font, int width)
        {
            // The array size is the estimated line count plus two spare slots. For example, text
            // measuring 250 pixels at width 100 gives 4 slots. Unused slots stay null, so callers
            // must skip nulls.
            int stringLen = ((int)font.MeasureString(text).X);
            string[] parts = new string[stringLen / width + 2];

            int index = 0;
            int shift = 0;
            int partMarker = 0;

            //while I'm still inside the string
            while (index < text.Length)
            {
                // The line keeps growing while the text measured so far is narrower than width.
                // Once it reaches width, it is cut one character earlier.
                if ((int)font.MeasureString(text.Substring(shift, index - shift)).X < width)
                    index++;
                else
                {
                    //step back one character so the line fits
                    index--;
                    parts[partMarker] = text.Substring(shift, index - shift);
                    shift = index;
                    partMarker++;
                } //end else I left the loop
            } //end while I'm in the string

            //if I didn't just print out a line, then print one out now
            if (index != shift && (index - shift) > 0)
                parts[partMarker] = text.Substring(shift, index - shift);
            return parts;
        } //end FigureStrings
    } //end class
} //end namespace
