/*
 * Runs a one-time tutorial. Each gameplay event passes a trigger to GetMessage. The first time
 * that trigger is still pending, GetMessage returns a popup filled with the king's lines; after
 * that it returns null. A private list holds the pending triggers, and each topic removes its own
 * entry, so a topic can appear at most once per Tutorial instance. Most topics also raise a pause
 * flag, which the caller reads and clears through SetPauseWindowForPopUps. Once the list is empty,
 * the next GetMessage call returns a closing popup, turns tutorial mode off in the game's options,
 * saves them and marks the tutorial finished; every call after that returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DelveDeeper.Graphics;

namespace DelveDeeper.Utilities
{
    /// <summary>
    /// One instance carries the whole tutorial's progress. Nothing in this class refills the
    /// pending list or resets isFinished, so starting over means creating a new instance.
    /// </summary>
    public class Tutorial
    {
        /// <summary>
        /// Events a caller can report to GetMessage. The switch matches values by name, so their
        /// numeric order has no effect on which text is shown or on the order topics appear.
        /// </summary>
        public enum PopUpTriggers
        {
            WELCOME_MESSAGE,
            CAMERA_CONTROLS,
            MINING_CAMP,
            TILE_SELECT,
            TILE_DROP,
            DWARF_TEAMMOVE,
            DWARF_INDIVIDUALMOVE,
            PICK_UP_RELIC,
            MINING_A_HEX,
            ENTERING_FIRST_COMBAT,
            RESOLVING_FIRST_COMBAT,
            OPPONENT_FIRST_TURN,
            MONSTER_FIRST_TURN,
            PICK_UP_TREASUREPILE
        }

        /// <summary>
        /// Topics not yet shown. GetMessage shows a topic only while its value is in this list and
        /// removes the value when it does. The closing popup depends on this list reaching zero
        /// entries. The constructor adds each value once, so one Remove call is enough to clear it.
        /// </summary>
        private List<PopUpTriggers> triggers;
        /// <summary>
        /// Set true when any topic other than the welcome one is shown, and cleared by
        /// SetPauseWindowForPopUps. Because it is a single bool, two topics shown before the caller
        /// checks collapse into one pending pause rather than two.
        /// </summary>
        public bool pauseInputForPopUps;
        /// <summary>
        /// Becomes true when the closing popup is produced and is never reset by this class. It
        /// stops the closing text and the options save from happening again once the pending list
        /// stays empty.
        /// </summary>
        public bool isFinished;

        /// <summary>
        /// Fills the pending list with every trigger that GetMessage has a case for. The insertion
        /// order does not matter: topics are shown in whatever order their triggers are reported,
        /// not in list order.
        /// </summary>
        public Tutorial( )
        {
            triggers = new List<PopUpTriggers>();
            triggers.Add( PopUpTriggers.DWARF_INDIVIDUALMOVE );
            triggers.Add( PopUpTriggers.DWARF_TEAMMOVE );
            triggers.Add( PopUpTriggers.ENTERING_FIRST_COMBAT );
            triggers.Add( PopUpTriggers.MINING_A_HEX );
            triggers.Add( PopUpTriggers.MONSTER_FIRST_TURN );
            triggers.Add( PopUpTriggers.OPPONENT_FIRST_TURN );
            triggers.Add( PopUpTriggers.PICK_UP_RELIC );
            triggers.Add( PopUpTriggers.PICK_UP_TREASUREPILE );
            triggers.Add( PopUpTriggers.RESOLVING_FIRST_COMBAT );
            triggers.Add( PopUpTriggers.TILE_DROP );
            triggers.Add( PopUpTriggers.TILE_SELECT );
            triggers.Add( PopUpTriggers.WELCOME_MESSAGE );
        }

        /// <summary>
        /// Returns the popup for a trigger, or null. A pending trigger gets its topic text and is
        /// removed, and every topic except the welcome raises pauseInputForPopUps. An already-shown
        /// trigger, or one without a case, falls out of the switch to the closing check. The
        /// closing popup only comes from a later call, because the call that removes the final
        /// topic returns that topic instead. For example, with only MONSTER_FIRST_TURN left,
        /// calling with it shows the monster text and empties the list; the next call, with any
        /// trigger, even an old one, yields the closing text.
        /// </summary>
        public PopUpWindow GetMessage( PopUpTriggers trigger, DelveDeeper dd )
        {
            // A fresh window is made on every call, so statements from one topic never carry into
            // another. When the method returns null, this window is left unused.
            PopUpWindow pop = new PopUpWindow( PopUpType.TUTORIAL );
            // Each case follows the same steps: check the pending list, add statements, remove the
            // trigger, raise the pause flag where applicable, and return. The Contains check makes
            // repeated reports of a trigger harmless, because a trigger reported again after its
            // topic was shown finds nothing and breaks.
            switch( trigger )
            {
                case PopUpTriggers.WELCOME_MESSAGE:
                    if( triggers.Contains( PopUpTriggers.WELCOME_MESSAGE ) )
                    {
                        pop.AddStatement( FaceType.KING_NEUTRAL, "So I hear you're new to Delve Deeper..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Well don't you worry, I know everything there is to know about mining in these mountains. Stick with me kid, and you'll go far!" );
                        pop.AddStatement( FaceType.KING_HAPPY, "Besides, the whole point of this mining operation is to fill my royal coffers, so I wouldn't want you to go in without some basic knowledge." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You do want to please your king don't you?" );
                        pop.AddStatement( FaceType.KING_EXCITED, "..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Well, the first thing to understand is how to move the camera around. This will aid you in your search for treasures and relics." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Simply click-and-drag using the right mouse button to look around, but if you're using a gamepad, use the right-stick to pan across the map." );
                        pop.AddStatement( FaceType.KING_HAPPY, "You can try that now if you'd like to..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Then again, perhaps you would rather hear about how you can zoom in and out? Use the mouse's scroll wheel or the gamepad's left and right triggers." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Enough sightseeing, let's get to work!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "It looks like there are a few empty Mining Camp sites. Suitable locations are indicated by empty billboards and elevator shafts dug down into the mountain." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Move your mouse over a valid camp, and left click to claim it. On the gamepad, just move the hex cursor over the camp you want and press 'A'." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Your Mining Camp allows you to turn in relics and treasures to me for points, and any wounded dwarves heal up to full if they end their turn there!" );
                        pop.AddStatement( FaceType.KING_HAPPY, "Go ahead and select a position for your Mining Camp now. Choose wisely." );
                        pop.AddStatement( FaceType.KING_EXCITED, "I know I would." );

                        // The welcome branch is the only topic that leaves pauseInputForPopUps
                        // untouched. After it, SetPauseWindowForPopUps reports no pause unless one
                        // was already pending.
                        triggers.Remove( PopUpTriggers.WELCOME_MESSAGE );
                        return pop;
                    }
                    // Reached when the welcome was already shown. Control drops to the closing
                    // check below, which returns null unless every topic has been shown.
                    break;
                case PopUpTriggers.TILE_SELECT:
                    if( triggers.Contains( PopUpTriggers.TILE_SELECT ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "Looks like you built yourself a mining camp." );
                        pop.AddStatement( FaceType.KING_EXCITED, "And a fine looking camp it is..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You may have noticed the menu to the right side of the screen. This is the Tile Selection menu. Each of your turns begins with picking a tile to place." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You may have also noticed that there are three different types of tile to choose from." );
                        pop.AddStatement( FaceType.KING_HAPPY, "This is because there are THREE different layers to each of the Delve Deeper mountains!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Your Mining Camps will always start in the 'dirt' layer, which is highest up the mountain and brownish in hue. It's nice and safe up here, not fit for dwarves!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Farther down is the 'stone' layer, which appears more gray in color. Finally, there is the 'deep' layer which is greenish and eerie with vile vileness." );
                        pop.AddStatement( FaceType.KING_SAD, "It's creepy down in that deep layer!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "The monsters get progressively more dangerous the deeper you travel into the mountain." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Then again, the riches get progressively greater the deeper you go! So Delve Deeper!" );
                        pop.AddStatement( FaceType.KING_EXCITED, "It IS the name of the game after all..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "For now you should concentrate on selecting a tile." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Start by selecting a depth from the menu, then select a the tunnel shape from the next menu. You can rotate these around and fit them together like a puzzle." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "But you can only place tiles on depths you've connected your Camp to. Link your tunnels to a stone or deep tunnel, or empty hex, to unlock those depths." );
                        pop.AddStatement( FaceType.KING_HAPPY, "It's not as complicated as it sounds, give it a try!" );

                        // Removing the trigger before returning is what makes the topic one-shot.
                        // Without it, the same popup would be built and returned every time
                        // TILE_SELECT is reported.
                        triggers.Remove( PopUpTriggers.TILE_SELECT );
                        // Raised after the popup is filled. The caller only learns of it by
                        // calling SetPauseWindowForPopUps, which clears it in the same step.
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.TILE_DROP:
                    // The TILE_DROP text assumes a tile was already selected, but the list is
                    // checked per trigger only. Whichever trigger is reported first is the one
                    // shown first.
                    if( triggers.Contains( PopUpTriggers.TILE_DROP ) )
                    {
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Good, now that's you've selected a tile, you need to place it." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You'll notice the empty hexes are shaded so you can see which depths are playable. Red means that you can't put your tunnel on that depth!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "If you move your tile to a desired location and rotate it so it fits, your cursor will glow a nice green to inform you that it fits there." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Keep in mind, any tile you place must connect to a tunnel somewhere, even if it doesn't connect to one you can get to." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Also, it cannot create tunnels that open into all-black hexes, the outside of the map, or the walls of other tunnels that don't fit with your tile." );
                        pop.AddStatement( FaceType.KING_HAPPY, "If you chose... poorly you can always 'UNDO' the tile you selected and go back to the tile selection menu. Your placement failure secret is safe with me." );
                        pop.AddStatement( FaceType.KING_HAPPY, "You can also 'DISCARD' the tile entirely, and skip the tile placement part of your turn if you so choose." );
                        pop.AddStatement( FaceType.KING_SAD, "Though I don't know why you would want to do that right now." );
                        pop.AddStatement( FaceType.KING_HAPPY, "If you're devious, you can also place your tile off of opponent's tunnels to re-route or impede their progress!" );
                        pop.AddStatement( FaceType.KING_EXCITED, "But you didn't hear that from me..." );

                        triggers.Remove( PopUpTriggers.TILE_DROP );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.DWARF_TEAMMOVE:
                    // The team-move text ends by asking the player to choose a dwarf, and the
                    // DWARF_INDIVIDUALMOVE text assumes one was chosen. Nothing here enforces that
                    // order; each trigger is checked on its own.
                    if( triggers.Contains( PopUpTriggers.DWARF_TEAMMOVE ) )
                    {
                        pop.AddStatement( FaceType.KING_EXCITED, "Another tunnel expanded!" );
                        pop.AddStatement( FaceType.KING_HAPPY, "I can smell the gold already! But you can't get any of it without learning how to move your team. It's the next thing you do after placing tiles." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "So first things first, let's select a dwarf. This is accomplished through the nifty little set of tabs at the bottom of the screen. See those?" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You can only move your dwarves one at a time. If you're using a mouse, you can alternatively select a dwarf by selecting him directly from the map!" );
                        pop.AddStatement( FaceType.KING_HAPPY, "Go ahead and choose a dwarf to move now." );

                        triggers.Remove( PopUpTriggers.DWARF_TEAMMOVE );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.DWARF_INDIVIDUALMOVE:
                    // All the statbox explanations go into one popup, with the statements added in
                    // the order written.
                    if( triggers.Contains( PopUpTriggers.DWARF_INDIVIDUALMOVE ) )
                    {
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Now that you've selected a dwarf to move, let me explain a few things about that statbox at the bottom of the screen." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You'll notice a red bar representing your dwarf's Health, and a green bar representing his movement." );
                        pop.AddStatement( FaceType.KING_SAD, "If the red bar ever falls to zero, your dwarf will be knocked out and unavaliable for movement while his Health is at 0." );
                        pop.AddStatement( FaceType.KING_HAPPY, "But fear not, because dwarves, being both stalwart and hearty, manage to get back to their feet after losing only one turn of movement." );
                        pop.AddStatement( FaceType.KING_UNHAPPY, "Though they will revive with only one measely point of health." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Remedy this by moving your weakened dwarves to your Mining Camp or a blue Faerie Fountain. End your turn there and they'll be healed start of next turn!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Now then, Movement is indicated by the green bar. This represents how many 'hexes' of tunnel this dwarf can travel this turn." );
                        pop.AddStatement( FaceType.KING_HAPPY, "You'll also notice that the maximum range of the selected dwarf is highlighted on the map in a golden glow." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Pretty useful huh?" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "The swords at the bottom are indicators of how strong this dwarf is in combat. Scouts are the weakest, Fighters the strongest." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "The small empty boxes at the bottom will hold minerals to be returned to either your Mining Camp or a Gnome Bank. Things like gold or gems for example." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "The big empty box is for a relic, those glowing treasure chests spread around the map. Turn them in at your Mining Camp or the Bizarre Bazaar." );
                        pop.AddStatement( FaceType.KING_HAPPY, "The basic idea is to grab as many goods as you can safely handle and get them back to the aforementioned locations. Trade them in to score!" );
                        pop.AddStatement( FaceType.KING_EXCITED, "The team with the highest score at the end of the game will be procaimed, by me, as the winner!" );
                        pop.AddStatement( FaceType.KING_UNHAPPY, "The loser does the dishes." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You can monitor the leaders by checking the scoreboard in the upper-left of the screen. This also keeps track of the order of turns, from top to bottom." );
                        pop.AddStatement( FaceType.KING_HAPPY, "More on that later... for now try to mine some minerals from a tunnel wall, grab an available relic, or explore deeper into the depths!" );
                        triggers.Remove( PopUpTriggers.DWARF_INDIVIDUALMOVE );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.PICK_UP_TREASUREPILE:
                    if( triggers.Contains( PopUpTriggers.PICK_UP_TREASUREPILE ) )
                    {
                        pop.AddStatement( FaceType.KING_NEUTRAL, "So I see you've found some treasure..." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Good for you, you'll notice that your dwarf will grab as much as he can carry, any leftovers are placed in a smaller pile where you found this one." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Make sure and send another dwarf to grab the leftover loot! Miners can carry the most loot of all, just so you know." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "If it's convenient, you can send this dwarf to either your Mining Camp or to a Gnome Bank to score his loot." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Keep in mind the gnomes will charge a 2 point 'convenience' fee for their services." );
                        pop.AddStatement( FaceType.KING_SAD, "Bunch of pointy headed scrooges if you ask me." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Treasure piles generally come from fallen monsters or dwarves... but some might even start on the map at the beginning of the game!" );
                        pop.AddStatement( FaceType.KING_EXCITED, "So be sure to keep your eyes peeled." );

                        triggers.Remove( PopUpTriggers.PICK_UP_TREASUREPILE );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.PICK_UP_RELIC:
                    // PICK_UP_RELIC and PICK_UP_TREASUREPILE are separate entries, so picking up
                    // one kind of loot does not use up the other's explanation.
                    if( triggers.Contains( PopUpTriggers.PICK_UP_RELIC ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "Looks like your dwarf has just picked up a relic..." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Relics come in 3 styles of chest. The larger and more ornate the chest, the more likely you have a rare relic." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "However, not all relics are good." );
                        pop.AddStatement( FaceType.KING_SAD, "Sometimes chests from these depths contain 'undesirable' artifacts, and you might be charged a fee for damage to my royal treasury." );
                        pop.AddStatement( FaceType.KING_HAPPY, "But the risk is worth the reward..." );
                        pop.AddStatement( FaceType.KING_AWAITS, "Usually." );
                        pop.AddStatement( FaceType.KING_HAPPY, "You can only carry one relic at a time, so make sure to turn it in to your nearest Bizarre Bazaar, or back to your Mining Camp." );
                        pop.AddStatement( FaceType.KING_SAD, "Though the Ooglers are known to charge an exorbitant 2 point fee for their services." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "I wouldn't risk arguing too much with these large, amorphous, multi-eyed traders..." );

                        triggers.Remove( PopUpTriggers.PICK_UP_RELIC );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.MINING_A_HEX:
                    // Like the other topics, this one appears at most once per Tutorial instance,
                    // however many hexes are mined afterwards.
                    if( triggers.Contains( PopUpTriggers.MINING_A_HEX ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "So it seems you've decided to mine this tunnel..." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Good for you, mining is the first step toward filling my royal coffers!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "In these mountains, there are three types of minerals for you to mine: gold, gems and mithril." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Mithril is the most valued, found only in the deep layer and silver in both color and sparkle." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Gems are the next most valuable, found in the deep and stone layers. They sparkle green, red and blue." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Gold can be found on any layer, and is the least valued of the three." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Not that I don't still love it!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Every dwarf that is on a hex with minerals will mine 1 unit of that mineral at the end of the turn, so long as some is left." );
                        pop.AddStatement( FaceType.KING_HAPPY, "If you send too many dwarves to mine too little gold, someone will have to walk away empty handed." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You can guess how much is left by the mineral veins and amount of sparkle, or look at the nifty signs that happen to populate the mineable tunnels." );
                        pop.AddStatement( FaceType.KING_EXCITED, "I wonder who put all those signs down there?" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Your fighters, miners and scouts have different mineral carrying capacites. They can't mine when they're full, but are too greedy to drop anything!" );
                        pop.AddStatement( FaceType.KING_HAPPY, "So remember to return your loot to your Mining Camp or a Gnome Bank when a dwarf fills up!" );

                        triggers.Remove( PopUpTriggers.MINING_A_HEX );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.ENTERING_FIRST_COMBAT:
                    if( triggers.Contains( PopUpTriggers.ENTERING_FIRST_COMBAT ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "Looks like one of your dwarves has entered a combat..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Did you see those big glowing axes before you entered that hex? Those warn you if you're walking into a fight. Or maybe they walked into you?" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Once in combat, your dwarf will remain in combat pose end of your turn, when you fight it out." );
                        pop.AddStatement( FaceType.KING_EXCITED, "All fights are to the death here in Delve Deeper!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "So to make sure that your side is going to be the winning one, don't fight fair! Send more dwarves to stack the battle in your favor." );
                        pop.AddStatement( FaceType.KING_HAPPY, "All treasure and relics previously carried by the defeated are dropped as well." );
                        pop.AddStatement( FaceType.KING_EXCITED, "To the victor go the spoils! So make sure you're in a position to flee with your ill-gotten gains." );

                        triggers.Remove( PopUpTriggers.ENTERING_FIRST_COMBAT );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.RESOLVING_FIRST_COMBAT:
                    // This topic and ENTERING_FIRST_COMBAT are tracked separately, so each can be
                    // shown once regardless of which combat event is reported first.
                    if( triggers.Contains( PopUpTriggers.RESOLVING_FIRST_COMBAT ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "Looks like you're about to start a combat..." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Now this is what I'm talking about! Fight for the glory of your king! One second while I get my popcorn." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "All combats are to the death and take place automatically, so you don't have too much to worry about." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Every combatant takes turns swinging. The order that they attack in, and who they pick on, is determined by the movement speed." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Speedy combatants attack first and get hit last. The slow strike last and get hit first. Attackers go first in case of a tie." );
                        pop.AddStatement( FaceType.KING_EXCITED, "So it's to your advantage to initiate combat if you think you're going to win! Fortune favors the bold!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "You see those boxes on the sides? Those display the name, hitpoints, average damage, and critical hit percentage for each combatant." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Critical hits can really turn the tide of combat, so watch out for creatures with high critical rates." );
                        pop.AddStatement( FaceType.KING_SAD, "It's one of the multitude of reasons I hate goblins." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Remember! If you end up losing the fight, all those dwarves will be KO'ed for a full turn." );
                        pop.AddStatement( FaceType.KING_HAPPY, "After they revive, you can heal them at your Mining Camp or a Faerie Fountain!" );
                        pop.AddStatement( FaceType.KING_EXCITED, "But enough of my regal blather! To arms!" );

                        triggers.Remove( PopUpTriggers.RESOLVING_FIRST_COMBAT );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.OPPONENT_FIRST_TURN:
                    // OPPONENT_FIRST_TURN and MONSTER_FIRST_TURN each need their own report. The
                    // closing popup waits until both of them, and every other listed topic, have
                    // been shown.
                    if( triggers.Contains( PopUpTriggers.OPPONENT_FIRST_TURN ) )
                    {
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Looks like it's your opponent's turn to move..." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Your dwarven opponents have the same mission as you do, namely to mine, collect, and pilfer their way toward victory." );
                        pop.AddStatement( FaceType.KING_HAPPY, "They also will aggressively seek out your dwarves that are nearby targets if you look too provocative, or laden with gold." );
                        pop.AddStatement( FaceType.KING_SAD, "We wouldn't want that." );
                        pop.AddStatement( FaceType.KING_HAPPY, "However, they will also help clear the monsters out of the mines, build tunnels and light up the passageways." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Did I mention that monsters only spawn in unlit portions of the mine? Place lanterns in your tunnels to prevent monster spawning near you!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Each dwarf will light a lantern when they end their turn without being in combat. Unless there's already a lantern there!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Lanterns can't light around corners, so place lots of lanterns to chase away shadows." );
                        pop.AddStatement( FaceType.KING_SAD, "Some deep, dark and isolated areas of the mine will build up huge piles of angry monsters cut off from the tunnels..." );
                        pop.AddStatement( FaceType.KING_HAPPY, "Use this to your advantage! Connect those hearts of darkness to your foe's tunnels to unleash a horde of monsters upon your dwarven opponents!" );

                        triggers.Remove( PopUpTriggers.OPPONENT_FIRST_TURN );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    break;
                case PopUpTriggers.MONSTER_FIRST_TURN:
                    if( triggers.Contains( PopUpTriggers.MONSTER_FIRST_TURN ) )
                    {
                        pop.AddStatement( FaceType.KING_HAPPY, "The last part of every turn is when the monsters get to move." );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "But, before they move, monsters will spawn in the darkness." );
                        pop.AddStatement( FaceType.KING_HAPPY, "The deeper you explore, the deeper in they will spawn." );
                        pop.AddStatement( FaceType.KING_UNHAPPY, "Those deep monsters give me the willies!" );
                        pop.AddStatement( FaceType.KING_NEUTRAL, "Monsters will usually try to attack the closest dwarves." );
                        pop.AddStatement( FaceType.KING_EXCITED, "Use this to your advantage and open 'convenient' passageways for monsters to harass your opponents!" );

                        triggers.Remove( PopUpTriggers.MONSTER_FIRST_TURN );
                        pauseInputForPopUps = true;
                        return pop;
                    }
                    // After the last case, any trigger that is already shown or has no case
                    // reaches the check below.
                    break;
            }

            // Both conditions are needed. Count == 0 means every topic has been shown, and
            // !isFinished stops the closing popup and the options save from repeating on every
            // later call.
            if( triggers.Count == 0 && !isFinished )
            {
                pop.AddStatement( FaceType.KING_EXCITED, "Phew, that sure was a lot of talking!" );
                pop.AddStatement( FaceType.KING_HAPPY, "Though now you have an idea of what Delving Deeper is all about!" );
                pop.AddStatement( FaceType.KING_NEUTRAL, "If you experiment a bit, you'll find that different mountains require different strategies to conquer." );
                pop.AddStatement( FaceType.KING_HAPPY, "Now go make me proud..." );
                pop.AddStatement( FaceType.KING_EXCITED, "And make me some money!" );

                // This is the only path that uses dd. The topic branches never touch it, so a null
                // dd only matters on the closing call.
                dd.options.TutorialMode = false;
                // Called after TutorialMode is cleared, so the save happens with the flag already
                // set to false.
                dd.options.save( );
                // Set last, after the options are updated. If save throws, isFinished stays false
                // and the closing step can run again on a later call.
                isFinished = true;
                return pop;
            }

            // Null means nothing new is to be shown for this trigger. This happens when the topic
            // was already shown or no case matched. It also covers calls after the closing
            // step.
            return null;
        }

        /// <summary>
        /// Reads and clears the pause flag. It returns true once after one or more topics raised
        /// the flag, then false until another topic sets it. For example, after TILE_SELECT is
        /// shown, two calls here give true and then false.
        /// </summary>
        public bool SetPauseWindowForPopUps( )
        {
            if( pauseInputForPopUps )
            {
                // Clearing the flag before returning true is what keeps the caller from pausing
                // twice for the same popup.
                pauseInputForPopUps = false;
                return true;
            }

            // Also returned after the welcome popup and after the closing popup, unless a pause
            // was already pending, since neither of those sets the flag.
            return false;
        }
    }
}
