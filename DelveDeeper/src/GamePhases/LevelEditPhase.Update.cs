/*
 * Runs the level editor's per-frame input handling. It routes mouse and keyboard state from dd
 * according to formState: the plain map view, the new-map form, the load form, the save form, or
 * the monster party form. Most branches that act on a click arm delayCursor and previousCursorGt,
 * so the same press is not handled again on the following frames. In the map view, clicks select
 * or clear a hex and the selection is then passed to navigator, while clicks on the menu strip
 * call the callbacks that open forms. The monster party form shows four scrolling lists, one per
 * depth, each with its own top index, arrows and row rectangles.
 */
#region USINGS
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using DelveDeeper.Monsters;
#endregion

namespace DelveDeeper.GamePhases {
    public partial class LevelEditPhase : GamePhase {
        /// <summary>
        /// Left empty; no initialisation happens here.
        /// </summary>
        public override void Init() {

        }

        /// <summary>
        /// Left empty; no content is loaded here.
        /// </summary>
        public override void Load() {

        }

        /// <summary>
        /// Reads the mouse position once and routes it by formState. A pending cursor delay returns
        /// before any of that, so while it runs no mouse, keyboard or navigator work is done by
        /// this method.
        /// </summary>
        public override void Update(GameTime gametime) {
            #region MOUSE HANDLING
            // Click debounce: until dd.curTime passes previousCursorGt + CURSOR_DELAY the whole
            // update is skipped. Once that time passes, the flag is cleared and this frame is
            // processed normally.
            if (delayCursor) {
                if (dd.curTime > previousCursorGt + CURSOR_DELAY) {
                    delayCursor = false;
                }
                else return;
            }

            // Unlike the cursor delay, an unexpired keyboard delay does not return early; it only
            // clears delayKeyboard once KEYBOARD_DELAY has passed since previousKeyboardGt.
            if (delayKeyboard) {
                if (dd.curTime > previousKeyboardGt + KEYBOARD_DELAY) {
                    delayKeyboard = false;
                }
            }

            // Read once and shared by every branch below.
            int mX = dd.mouseState.X;
            int mY = dd.mouseState.Y;

            switch (formState) {
                case FormState.NONE:
                    // Runs every frame in the map view, before any click is checked, with the raw
                    // mouse position.
                    UpdateMouseByEdges(mX , mY);

                    #region SECONDARY UPDATE CALLS
                    // A left press outside mainMenuBounds and above the bottom 60 pixels of the
                    // viewport tries to pick a hex when none is selected. The next branch covers
                    // the same area when a hex is selected, so the button branches further down
                    // are reached only when the press is inside mainMenuBounds or in that bottom
                    // strip.
                    if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        selectedHexId == -1 &&
                        !mainMenuBounds.Contains(mX, mY) &&
                        formState == FormState.NONE &&
                        mY < dd.Viewport.Height - 60 &&
                        formState == FormState.NONE) {
                        TryToSelectHex(mX, mY);
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        selectedHexId != -1 &&
                        !mainMenuBounds.Contains(mX, mY) &&
                        formState == FormState.NONE &&
                        mY < dd.Viewport.Height - 60 &&
                        formState == FormState.NONE) {
                        // Clicking anywhere in the map area while a hex is selected clears the
                        // selection instead of picking another hex, and arms the cursor delay so
                        // the same press does not select again on the next frame.
                        levelEditHexes[selectedHexId].isSelected = false;
                        selectedHexId = -1;
                        delayCursor = true;
                        previousCursorGt = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        newButtonBounds.Contains(mX, mY)) {
                        NewButtonCallback();
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        loadButtonBounds.Contains(mX, mY)) {
                        LoadButtonCallback();
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        saveButtonBounds.Contains(mX, mY)) {
                        SaveButtonCallback();
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        quitButtonBounds.Contains(mX, mY)) {
                        QuitButtonCallback();
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        monsterPartyBounds.Contains(mX, mY)) {
                        MonsterPartyButtonCallback();
                    }
                    #endregion

                    // navigator is updated every frame with the selected hex and the full
                    // levelEditHexes array, or with two nulls when selectedHexId is -1.
                    if (selectedHexId != -1)
                        navigator.Update(levelEditHexes[selectedHexId], levelEditHexes);
                    else
                        navigator.Update(null, null);

                    // After the navigator update, a selection is kept only while navigator reports
                    // a state other than NONE. Otherwise the hex is deselected and SetUpPlayHexIds
                    // is called. A hex picked by TryToSelectHex earlier in this same frame goes
                    // through this check too.
                    if (navigator.navigatorState == LevelEditNavagator.NavigatorState.NONE && selectedHexId != -1) {
                        levelEditHexes[selectedHexId].isSelected = false;
                        selectedHexId = -1;
                        SetUpPlayHexIds();
                    }

                    break;
                case FormState.NEW_MAP:
                    #region INPUT
                    // Left clicks go to exactly one handler, chosen by secondaryFormState: the
                    // main new-map form, the name entry or the description entry.
                    if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.NONE) {
                        TestForNewMapInput(mX, mY);
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.MAP_NAME_ENTRY) {
                        TestForMapNameEntryInput(mX, mY);
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.MAP_DESCRIPTION_ENTRY) {
                        TestForMapDescriptionEntryInput(mX, mY);
                    }
                    #endregion

                    #region KEYBOARD
                    // Keyboard entry is checked every frame from its own flags, whatever the mouse
                    // buttons and secondaryFormState are.
                    if (isEditingMapName)
                        TestForMapNameEntryKeyboardInput();

                    if (isEditingMapDescription)
                        TestForMapDescriptionEntryKeyboardInput();
                    #endregion

                    break;
                case FormState.LOAD:
                    if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.NONE) {
                        // Accept and cancel do the same thing in this method: return to the map
                        // view and arm the cursor delay.
                        if (loadFormAcceptBounds.Contains(mX, mY)) {
                            formState = FormState.NONE;
                            delayCursor = true;
                            previousCursorGt = dd.curTime;
                        }
                        else if (loadFormCancelBounds.Contains(mX, mY)) {
                            formState = FormState.NONE;
                            delayCursor = true;
                            previousCursorGt = dd.curTime;
                        }
                        else if (loadFormArrowBounds[1].Contains(mX, mY)) {
                            if(loadFormMapTopIndex < loadFormMapList.Count - 1)
                                loadFormMapTopIndex ++;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (loadFormArrowBounds[0].Contains(mX, mY)) {
                            // loadFormArrowBounds[0] scrolls up and stops at 0.
                            if(loadFormMapTopIndex > 0)
                                loadFormMapTopIndex --;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (loadFormMapsBounds[0].Contains(mX, mY)) {
                            LoadSelectionCallback(0);
                        }
                        else if (loadFormMapsBounds[1].Contains(mX, mY)) {
                            LoadSelectionCallback(1);
                        }
                        else if (loadFormMapsBounds[2].Contains(mX, mY)) {
                            LoadSelectionCallback(2);
                        }
                        else if (loadFormMapsBounds[3].Contains(mX, mY)) {
                            LoadSelectionCallback(3);
                        }
                    }
                    break;
                case FormState.SAVE:
                    // The save form takes no input in this method.
                    break;
                case FormState.MONSTER_PARTY:
                    #region INPUT
                    if (dd.mouseState.LeftButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.NONE) {
                        // Accept closes the form and resets secondaryFormState. The break leaves
                        // the switch case at once, so the row loops below are not tested for this
                        // click.
                        if (monsterPartyFormAcceptBounds.Contains(mX, mY)) {
                            formState = FormState.NONE;
                            secondaryFormState = SecondaryFormState.NONE;
                            delayCursor = true;
                            previousCursorGt = dd.curTime;
                            break;
                        }
                        else if (downArrows[0].Contains(mX, mY)) {
                            if (dirtPartyTopIndex < dirtParties.Count - 1)
                                dirtPartyTopIndex++;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (upArrows[0].Contains(mX, mY)) {
                            if (dirtPartyTopIndex > 0)
                                dirtPartyTopIndex--;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (downArrows[1].Contains(mX, mY)) {
                            if (stonePartyTopIndex < stoneParties.Count - 1)
                                stonePartyTopIndex++;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (upArrows[1].Contains(mX, mY)) {
                            if (stonePartyTopIndex > 0)
                                stonePartyTopIndex--;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (downArrows[2].Contains(mX, mY)) {
                            if (deepPartyTopIndex < deepParties.Count - 1)
                                deepPartyTopIndex++;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (upArrows[2].Contains(mX, mY)) {
                            if (deepPartyTopIndex > 0)
                                deepPartyTopIndex--;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (downArrows[3].Contains(mX, mY)) {
                            if (bonusPartyTopIndex < bonusParties.Count - 1)
                                bonusPartyTopIndex++;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        else if (upArrows[3].Contains(mX, mY)) {
                            if (bonusPartyTopIndex > 0)
                                bonusPartyTopIndex--;

                            delayCursor = true;
                            previousCursorGt = dd.curTime - 100.0;
                        }
                        // The row loops run even when an arrow matched, because they are not part
                        // of the else-if chain. Row i maps to list index top + i. Left-clicking a
                        // row that holds a party does nothing, while a row past the end of the
                        // list starts a new party at that depth. Example: with dirtPartyTopIndex 2
                        // and three dirt parties, row 0 is index 2, an existing party, and row 1
                        // is index 3, which opens the add form.
                        for (int i = 0; i < dirtPartyBounds.Length; i++) {
                            if (dirtPartyBounds[i].Contains(mX, mY)) {
                                int cur = dirtPartyTopIndex + i;
                                if (cur < dirtParties.Count) {
                                    // DO NOTHING
                                }
                                else {
                                    // addPartyDepth and the new addParty get the same depth.
                                    // Switching to ADD_MONSTER_PARTY sends later frames to
                                    // TestForMonsterPartyInput instead of these loops.
                                    addPartyDepth = Depth.DIRT;
                                    secondaryFormState = SecondaryFormState.ADD_MONSTER_PARTY;
                                    addParty = new MonsterParty(Depth.DIRT);
                                    delayCursor = true;
                                    previousCursorGt = dd.curTime;
                                }
                            }
                        }
                        for (int i = 0; i < stonePartyBounds.Length; i++) {
                            if (stonePartyBounds[i].Contains(mX, mY)) {
                                int cur = stonePartyTopIndex + i;
                                if (cur < stoneParties.Count) {
                                    // DO NOTHING
                                }
                                else {
                                    addPartyDepth = Depth.STONE;
                                    secondaryFormState = SecondaryFormState.ADD_MONSTER_PARTY;
                                    addParty = new MonsterParty(Depth.STONE);
                                    delayCursor = true;
                                    previousCursorGt = dd.curTime;
                                }
                            }
                        }
                        for (int i = 0; i < deepPartyBounds.Length; i++) {
                            if (deepPartyBounds[i].Contains(mX, mY)) {
                                int cur = deepPartyTopIndex + i;
                                if (cur < deepParties.Count) {
                                    // DO NOTHING
                                }
                                else {
                                    addPartyDepth = Depth.DEEP;
                                    secondaryFormState = SecondaryFormState.ADD_MONSTER_PARTY;
                                    addParty = new MonsterParty(Depth.DEEP);
                                    delayCursor = true;
                                    previousCursorGt = dd.curTime;
                                }
                            }
                        }
                        for (int i = 0; i < bonusPartyBounds.Length; i++) {
                            if (bonusPartyBounds[i].Contains(mX, mY)) {
                                int cur = bonusPartyTopIndex + i;
                                if (cur < bonusParties.Count) {
                                    // DO NOTHING
                                }
                                else {
                                    // The bonus list creates its parties with Depth.SPECIAL.
                                    addPartyDepth = Depth.SPECIAL;
                                    secondaryFormState = SecondaryFormState.ADD_MONSTER_PARTY;
                                    addParty = new MonsterParty(Depth.SPECIAL);
                                    delayCursor = true;
                                    previousCursorGt = dd.curTime;
                                }
                            }
                        }
                    }
                    else if (dd.mouseState.RightButton == ButtonState.Pressed &&
                        secondaryFormState == SecondaryFormState.NONE) {
                        // Right-click removes the party shown in the clicked row, but only when
                        // the list has more than one entry and the row maps to an existing index,
                        // so each list keeps at least one party. The break ends only this list's
                        // loop after the first matching row; the lists below are still checked.
                        // The cursor delay is armed even when nothing was removed.
                        for (int i = 0; i < dirtPartyBounds.Length; i++) {
                            if (dirtPartyBounds[i].Contains(mX, mY)) {
                                if (dirtParties.Count > 1 && dirtParties.Count > i + dirtPartyTopIndex)
                                    dirtParties.RemoveAt(i + dirtPartyTopIndex);

                                delayCursor = true;
                                previousCursorGt = dd.curTime;

                                break;
                            }
                        }

                        for (int i = 0; i < stonePartyBounds.Length; i++) {
                            if (stonePartyBounds[i].Contains(mX, mY)) {
                                if (stoneParties.Count > 1 && stoneParties.Count > i + stonePartyTopIndex)
                                    stoneParties.RemoveAt(i + stonePartyTopIndex);

                                delayCursor = true;
                                previousCursorGt = dd.curTime;

                                break;
                            }
                        }

                        for (int i = 0; i < deepPartyBounds.Length; i++) {
                            if (deepPartyBounds[i].Contains(mX, mY)) {
                                if (deepParties.Count > 1 && deepParties.Count > i + deepPartyTopIndex)
                                    deepParties.RemoveAt(i + deepPartyTopIndex);

                                delayCursor = true;
                                previousCursorGt = dd.curTime;

                                break;
                            }
                        }

                        for (int i = 0; i < bonusPartyBounds.Length; i++) {
                            if (bonusPartyBounds[i].Contains(mX, mY)) {
                                if (bonusParties.Count > 1 && bonusParties.Count > i + bonusPartyTopIndex)
                                    bonusParties.RemoveAt(i + bonusPartyTopIndex);

                                delayCursor = true;
                                previousCursorGt = dd.curTime;

                                break;
                            }
                        }
                    }
                    else if (secondaryFormState == SecondaryFormState.ADD_MONSTER_PARTY) {
                        // Reached whenever the add form is open, whatever the mouse buttons are,
                        // because both branches above need secondaryFormState NONE. No button
                        // state is checked before this call.
                        TestForMonsterPartyInput(mX, mY);
                    }
                    #endregion

                    break;
            }
            #endregion
        }
    }
}
