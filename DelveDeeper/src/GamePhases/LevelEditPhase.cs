/*
 * Fields-only part of a partial game phase class that holds the level editor's state: map size,
 * depth and background settings, name and description, monster party lists, screen bounds for
 * menus and forms, and input delay flags.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using System.Windows.Forms;

namespace DelveDeeper.GamePhases
{
    public partial class LevelEditPhase : GamePhase
    {
        int width, height, depthStone, depthDeep, backgroundIndex;
        string mapName, mapDescription;

        List<MonsterParty> dirtParties;
        List<MonsterParty> stoneParties;
        List<MonsterParty> deepParties;
        List<MonsterParty> bonusParties;
        /// <summary>
        /// A second set of the map settings above, field for field under an old_ prefix, so two
        /// copies of each value can be held at once.
        /// </summary>
        int old_width, old_height, old_depthStone, old_depthDeep, old_backgroundIndex;
        string old_mapName, old_mapDescription;

        Point upperLeft;
        List<LevelEditHex> levelEditHexes;
        DelveDeeper dd;
        bool isEditingMapName, delayKeyboard, delayCursor;
        /// <summary>
        /// These double timestamps pair by name with the delayCursor and delayKeyboard flags above.
        /// </summary>
        double previousCursorGt, previousKeyboardGt;

        LevelEditNavagator navigator;
        Rectangle mainMenuBounds, newButtonBounds, saveButtonBounds, loadButtonBounds, quitButtonBounds, monsterPartyBounds, mapNameBounds;

        /// <summary>
        /// Each form's rectangles are declared together, with the outer form bounds first and its
        /// controls after them.
        /// </summary>
        Rectangle newMapBounds, newMapAcceptBounds, newMapCancelBounds, newMapMapNameBounds, newMapMapDescriptionBounds;
        Rectangle mapNameEntryBounds, mapNameEntryTextFieldBounds, mapNameEntryAcceptBounds;
        Rectangle monsterPartyFormBounds, monsterPartyFormDirtBounds, monsterPartyFormStoneBounds, monsterPartyFormDeepBounds, monsterPartyFormBonusBounds;
        Rectangle monsterPartyFormAcceptBounds;
        Depth addPartyDepth;
        Rectangle addMonsterPartyFormBounds, addMonsterPartyFormAcceptBounds, addMonsterPartyFormCancelBounds, addMonsterPartyFormTextBounds;
        MonsterParty addParty;
        Rectangle loadFormBounds, loadFormMapListingBounds, loadFormAcceptBounds, loadFormCancelBounds;
        Rectangle editDescriptionBounds, editDescriptionTextBounds, editDescriptionAcceptBounds;
        bool isEditingMapDescription;
        KeyMapper mapper;
    }
}
