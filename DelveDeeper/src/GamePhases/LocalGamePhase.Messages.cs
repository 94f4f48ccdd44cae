/*
 * Turns score and relic totals, the level briefing and the current input mode into king pop-ups
 * and a status line, and draws the hex board in two passes. Each reaction picks a tier from its
 * total, draws a line from the shared game.randomClass, and appends a PopUpWindow holding that
 * line to popUpWindows. The briefing builds one TUTORIAL window from map lines followed by a
 * turn-limit set. DrawTileBGs must run before DrawTileFGs, since both cull tiles with the same
 * tests and foregrounds are drawn after backgrounds; each pass draws the ghost preview last.
 * SetCurrentActionMessage writes currentActionMessage and DrawCurrentActionMessage only reads it,
 * so the setter must run first for the text to be current.
 */
using DelveDeeper.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.GamePhases {
    public partial class LocalGamePhase : GamePhase {
        /// <summary>
        /// Adds a king pop-up only for a total of 5 or more; a smaller total adds nothing. The
        /// 10-or-more branch is checked first, so a total of 12 gets only the excited line and
        /// never the pleased one.
        /// </summary>
        private void SetKinglyScoringMessage(int total) {
            // A total of exactly 10 takes this branch. A total of 9 fails here and falls to the
            // 5-or-more test, and a total of 4 fails both and returns without touching
            // popUpWindows.
            if (total >= 10) {
                // The empty starting value is what AddStatement receives if the switch below
                // assigns nothing.
                string message = "";
                // Random.Next excludes its upper bound, so this draws a case number from 1 to 11
                // on the shared game Random.
                int i = game.randomClass.Next(1, 12);
                // The draw maps straight to a fixed line. For example, a draw of 4 yields "A
                // kingly haul!" and a draw of 8 yields "Oooh! Sparkly!".
                switch (i) {
                    case 1:
                        message = "That's more gold than I've seen since the great gold extravaganza of aught 7.";
                        break;
                    case 2:
                        message = "That contribution just paid for an extension to the royal cave.";
                        break;
                    case 3:
                        message = "Excellent!  Now I can afford that new crown I had my eye on.";
                        break;
                    case 4:
                        message = "A kingly haul!";
                        break;
                    case 5:
                        message = "It's good to be the king!";
                        break;
                    case 6:
                        message = "We're going to have to expand the royal treasury!";
                        break;
                    case 7:
                        message = "You must have struck the mother lode!";
                        break;
                    case 8:
                        message = "Oooh! Sparkly!";
                        break;
                    case 9:
                        message = "Money by the pound!";
                        break;
                    case 10:
                        message = "And to think, at one point I thought a king could tire of gold!";
                        break;
                    case 11:
                        message = "The best things in life are free, but you can leave it to the Elves and trees.";
                        break;
                    case 12:
                        message = "And they called it a mine. A miiiine!";
                        break;
                    default:
                        break;
                }

                // The pop-up is queued on popUpWindows rather than shown here. Each call that
                // passes the threshold adds one more window to the queue.
                PopUpWindow statement = new PopUpWindow(PopUpType.SCORING);
                // The excited face marks this top tier. The 5-to-9 tier below pairs its lines with
                // KING_PLEASED, so the face tells the player which tier was reached.
                statement.AddStatement(FaceType.KING_EXCITED, message);
                popUpWindows.Add(statement);
            }
            else if (total >= 5) {
                // Reached only for totals 5 through 9, since 10 and above were taken by the branch
                // above.
                string message = "";
                // Random.Next excludes its upper bound, so the draw is 1 to 11, matching the
                // eleven lines below one-for-one.
                int i = game.randomClass.Next(1, 12);
                // Each draw picks one fixed line. For example, a draw of 3 gives "Paydirt!" and a
                // draw of 11 gives "You might make your quota afterall!".
                switch (i) {
                    case 1:
                        message = "Every bit helps!";
                        break;
                    case 2:
                        message = "A mighty haul!";
                        break;
                    case 3:
                        message = "Paydirt!";
                        break;
                    case 4:
                        message = "It's for a noble cause. Your King!";
                        break;
                    case 5:
                        message = "Good pickings! Next time put your beard into it!";
                        break;
                    case 6:
                        message = "All that burden for me? You shouldn't have.";
                        break;
                    case 7:
                        message = "Here, let me help you with those bags...";
                        break;
                    case 8:
                        message = "Keep digging! There's more down there!";
                        break;
                    case 9:
                        message = "Not a bad start...";
                        break;
                    case 10:
                        message = "No time for rest! There's treasure afoot.";
                        break;
                    case 11:
                        message = "You might make your quota afterall!";
                        break;
                    default:
                        break;
                }

                // Queued the same way as the excited tier: one SCORING window holding a single
                // statement for each call that reaches this branch.
                PopUpWindow statement = new PopUpWindow(PopUpType.SCORING);
                statement.AddStatement(FaceType.KING_PLEASED, message);
                popUpWindows.Add(statement);
            }
        }

        /// <summary>
        /// Reacts only at the two ends of the relic value. A total of 0 or below gets a sad line,
        /// and 5 or above gets a pleased or excited line. Totals from 1 to 4 add no window at all.
        /// </summary>
        private void SetKinglyRelicMessage(int total) {
            // The test is <= 0 rather than == 0, so a negative relic value such as -3 also gets a
            // sad line.
            if (total <= 0) {
                string message = "";
                // Uses the same shared Random and the same 1-to-11 draw as the scoring messages,
                // so the calls advance one common sequence.
                int i = game.randomClass.Next(1, 12);
                // As with the scoring lines, the draw selects a fixed string. For example, a draw
                // of 7 gives "Well, at least the box is worth something.".
                switch (i) {
                    case 1:
                        message = "Get that out of my throne room!";
                        break;
                    case 2:
                        message = "Hmm... Why don't you keep this one...";
                        break;
                    case 3:
                        message = "Some things are better left in the mines...";
                        break;
                    case 4:
                        message = "Why don't you put this in my special collection... behind the outhouse.";
                        break;
                    case 5:
                        message = "Wow! How about... THAT...";
                        break;
                    case 6:
                        message = "Where exactly do you get something like this?";
                        break;
                    case 7:
                        message = "Well, at least the box is worth something.";
                        break;
                    case 8:
                        message = "How about you put that back where you found it?";
                        break;
                    case 9:
                        message = "Is that the best you can do?";
                        break;
                    case 10:
                        message = "Please tell me you got a receipt with that.";
                        break;
                    case 11:
                        message = "Not even my in-laws give me gifts this awful.";
                        break;
                    case 12:
                        message = "You're just asking for an audit, aren't you?";
                        break;
                    default:
                        break;
                }

                // Sad reactions use the SCORING window type as well, so they share the
                // popUpWindows queue and its order with score reactions.
                PopUpWindow statement = new PopUpWindow(PopUpType.SCORING);
                statement.AddStatement(FaceType.KING_SAD, message);
                popUpWindows.Add(statement);
            }
            else if (total >= 5) {
                string message = "";
                // Exactly one draw is made for a qualifying call, and it happens before the face
                // is chosen. The face test below uses only total and does not consume another
                // random value.
                int i = game.randomClass.Next(1, 12);
                switch (i) {
                    case 1:
                        message = "It will have a place of honor near my throne!";
                        break;
                    case 2:
                        message = "Just what I needed to fill out my trophy collection.";
                        break;
                    case 3:
                        message = "A king can never have too many of these!";
                        break;
                    case 4:
                        message = "A rare find!";
                        break;
                    case 5:
                        message = "It belongs in a museum! Good thing I have one.";
                        break;
                    case 6:
                        message = "I thought this was lost forever!";
                        break;
                    case 7:
                        message = "Behold! The spoils of excavation!";
                        break;
                    case 8:
                        message = "It must be my birthday!";
                        break;
                    case 9:
                        message = "They don't make 'em like they used to!";
                        break;
                    case 10:
                        message = "Fantastic!  Now I have a matching set.";
                        break;
                    case 11:
                        message = "Just because it's priceless doesn't mean I can't sell it for something!";
                        break;
                    default:
                        break;
                }

                // The line is already chosen at this point, so the same line can appear with
                // either face; only the total decides between pleased and excited.
                PopUpWindow statement = new PopUpWindow(PopUpType.SCORING);
                // The face threshold of 10 matches the excited tier in SetKinglyScoringMessage. A
                // relic worth 7 shows KING_PLEASED, and one worth 10 shows KING_EXCITED.
                if (total >= 10) {
                    statement.AddStatement(FaceType.KING_EXCITED, message);
                }
                else {
                    statement.AddStatement(FaceType.KING_PLEASED, message);
                }

                popUpWindows.Add(statement);
            }
        }

        /// <summary>
        /// Builds a single TUTORIAL pop-up. It starts with the lines tied to the map, then appends
        /// one randomly chosen set of lines that quote the turn limit. Statements are shown in the
        /// order they are added.
        /// </summary>
        private void SetLevelBasedKingMessage() {
            // TUTORIAL marks this window apart from the SCORING reactions that the other methods
            // queue on the same list.
            PopUpWindow statement = new PopUpWindow(PopUpType.TUTORIAL);
            // level dependent message
            switch (mapName) {
                // A C# string switch compares exactly and is case-sensitive, so a map name that
                // differs in spelling or letter case falls to default and gets no map lines.
                case "Faceoff":
                    statement.AddStatement(FaceType.KING_EXCITED, "Two teams enter, one team leaves!");
                    statement.AddStatement(FaceType.KING_BORED, "Just kidding, you'll both get out safely.");
                    statement.AddStatement(FaceType.KING_PLEASED, "Probably...");
                    statement.AddStatement(FaceType.KING_EXCITED, "But don't forget to bring back my riches first!");
                    break;

                case "Escape From Slime Mountain":
                    statement.AddStatement(FaceType.KING_UNHAPPY, "Those filthy slimes are practically at my doorstep!");
                    statement.AddStatement(FaceType.KING_PLEASED, "See if you can't reduce their numbers a bit,");
                    statement.AddStatement(FaceType.KING_EXCITED, "and bring bring back some treasure while you're at it!");
                    break;

                case "Hilltop":
                    statement.AddStatement(FaceType.KING_SAD, "This used to be such a lovely castle, now look at it.");
                    statement.AddStatement(FaceType.KING_EXCITED, "Clear out those goblins,");
                    statement.AddStatement(FaceType.KING_HAPPY, "and their treasuries...");
                    statement.AddStatement(FaceType.KING_EXCITED, "I mean, MY treasuries!");
                    break;

                // Statements play in the order added, so the face for each line of the exchange is
                // set one statement at a time here.
                case "Dragon's Gate":
                    statement.AddStatement(FaceType.KING_PLEASED, "Knock knock!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Who's there?");
                    statement.AddStatement(FaceType.KING_PLEASED, "Dragon!");
                    statement.AddStatement(FaceType.KING_PLEASED, "Dragon who?");
                    statement.AddStatement(FaceType.KING_EXCITED, "They'll be 'draggin' pieces of you out of this mine for years! Haha!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Now get mining.");
                    break;

                case "The Desert Divide":
                    statement.AddStatement(FaceType.KING_SAD, "I don't see any 'boobles' in here at all!");
                    statement.AddStatement(FaceType.KING_EXCITED, "But I DO see plenty of gold.... hmm...");
                    statement.AddStatement(FaceType.KING_HAPPY, "Okay, new plan!  One of you kill the other and bring me that gold!");
                    break;

                case "Oldcastle Mountain":
                    statement.AddStatement(FaceType.KING_NEUTRAL, "In life, Ulfgar was jovial, rotund and a good friend.");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "In death... he's jovial, rotund, undead...");
                    statement.AddStatement(FaceType.KING_EXCITED, "... and loaded!");
                    statement.AddStatement(FaceType.KING_HAPPY, "Clear out the remnants of this tragic wedding party and bring me Ulfgar's bounty!");
                    break;

                case "Halls of Ratmancy":
                    statement.AddStatement(FaceType.KING_UNHAPPY, "Garlbarx the Black Dragon has been putting dangerous 'union ideals' into these goblins' tiny craniums.");
                    statement.AddStatement(FaceType.KING_HAPPY, "Clear out this cult of rancid ratmancers and put their rodent revolution to a timely end!");
                    break;

                case "Cave of Crittery":
                    statement.AddStatement(FaceType.KING_UNHAPPY, "This labyrinth is a goblin kingdom?");
                    statement.AddStatement(FaceType.KING_PLEASED, "How can you be a king without a crown?  Preposterous!");
                    statement.AddStatement(FaceType.KING_EXCITED, "Show these wig-wearing pretenders what a real king looks like!");
                    break;

                case "Mines of Mordia":
                    statement.AddStatement(FaceType.KING_EXCITED, "... and they called it a mine. A mine!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Now a tomb for precious ore...");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "Are those drums I hear?  Goblin hordes from the deep must be approaching...");
                    statement.AddStatement(FaceType.KING_EXCITED, "Run you fools!");
                    statement.AddStatement(FaceType.KING_HAPPY, "Run and get my gold back.");
                    break;

                case "Crater":
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Long ago a star of pure true-silver fell from on high and landed here.");
                    statement.AddStatement(FaceType.KING_HAPPY, "Dig it out.");
                    statement.AddStatement(FaceType.KING_PLEASED, "And bring it HERE!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Be forwarned, the last team I sent on the same task has grown...");
                    statement.AddStatement(FaceType.KING_SAD, "'strangely attached' to it.");
                    break;

                // An unknown map adds nothing here, leaving the window to hold only the generic
                // lines appended next.
                default:
                    break;
            }

            // Add generic messages
            int num = game.randomClass.Next(1, 14);
            switch (num) {
                case 1:
                    // totalTurns is read when the window is built. If the turn limit changes
                    // later, the text already queued keeps the old number.
                    statement.AddStatement(FaceType.KING_HAPPY, "You have " + turnCounter.totalTurns + " turns to accomplish this task before I have to take my royal bath.");
                    break;

                // In this set the turn limit is the second statement, after the hurry line, rather
                // than the first.
                case 2:
                    statement.AddStatement(FaceType.KING_EXCITED, "And step on it!");
                    statement.AddStatement(FaceType.KING_HAPPY, "There are only " + turnCounter.totalTurns + " turns before halftime!");
                    break;
                case 3:
                    statement.AddStatement(FaceType.KING_PLEASED, "I decree that there shall only be " + turnCounter.totalTurns + " turns to bring me my treasures!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "I have to see a dwarf about a warg...");
                    break;
                case 4:
                    statement.AddStatement(FaceType.KING_NEUTRAL, "You'll only have " + turnCounter.totalTurns + " turns to do so.");
                    statement.AddStatement(FaceType.KING_EXCITED, "I can't miss my soaps...");
                    break;
                case 5:
                    statement.AddStatement(FaceType.KING_EXCITED, "And be quick about it!");
                    // The number is concatenated at the front of the text, so with a totalTurns of
                    // 20 the statement reads "20 turns only!".
                    statement.AddStatement(FaceType.KING_EXCITED, turnCounter.totalTurns + " turns only!");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "All this waiting give me wrinkles.");
                    break;
                case 6:
                    statement.AddStatement(FaceType.KING_NEUTRAL, "The royal masseuse will be here in " + turnCounter.totalTurns + " turns.");
                    statement.AddStatement(FaceType.KING_EXCITED, "So hurry up!");
                    statement.AddStatement(FaceType.KING_HAPPY, "She has a most lovely beard you see...");
                    break;
                case 7:
                    statement.AddStatement(FaceType.KING_PLEASED, "And if you can't finish within " + turnCounter.totalTurns + " turns...");
                    statement.AddStatement(FaceType.KING_EXCITED, "I'm sending the Royal Guard after you!");
                    break;
                case 8:
                    statement.AddStatement(FaceType.KING_HAPPY, "Don't skimp on the valuables either!");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "The Gnomes are calling in my loans in " + turnCounter.totalTurns + " turns.");
                    break;
                case 9:
                    // The longest generic set, with five statements. Only the first one quotes the
                    // turn limit.
                    statement.AddStatement(FaceType.KING_NEUTRAL, "But if you take more than " + turnCounter.totalTurns + " turns...");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "I'll throw your family in the Royal Dungeons!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "...");
                    statement.AddStatement(FaceType.KING_PLEASED, "Just kidding!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "Maybe.");
                    break;
                case 10:
                    statement.AddStatement(FaceType.KING_EXCITED, "Don't take too long though, I'll be sober in " + turnCounter.totalTurns + " turns,");
                    statement.AddStatement(FaceType.KING_SAD, "and you wouldn't like me when I'm sober.");
                    break;
                case 11:
                    statement.AddStatement(FaceType.KING_HAPPY, "Whoever gets the most by " + turnCounter.totalTurns + " turns wins...");
                    statement.AddStatement(FaceType.KING_EXCITED, "... a five-pack of ale!");
                    break;
                case 12:
                    statement.AddStatement(FaceType.KING_HAPPY, "I'm betting the team on the left wins.");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "You've got " + turnCounter.totalTurns + " turns, pal.");
                    statement.AddStatement(FaceType.KING_UNHAPPY, "Seriously, I've got a lot riding on this one... Don't lose my money.");
                    break;
                case 13:
                    statement.AddStatement(FaceType.KING_EXCITED, "The losing team gets to scrub the Royal Bath Wing!");
                    statement.AddStatement(FaceType.KING_NEUTRAL, "You've got " + turnCounter.totalTurns + " turns.");
                    statement.AddStatement(FaceType.KING_EXCITED, "It's really hairy in there.  I'll get your toothbrushes ready.");
                    break;
                default:
                    break;
            }

            // The window is added even for an unknown map, since the generic lines always supply
            // at least one statement.
            popUpWindows.Add(statement);
        }

        /// <summary>
        /// Draws tile backgrounds before DrawTileFGs draws the foregrounds. Both loops test the
        /// same visibility and view bounds, so a tile culled here is culled there as well.
        /// </summary>
        private void DrawTileBGs() {
            // Tiles are visited by index in list order, so the order of tiles sets the order in
            // which backgrounds are issued.
            for (int i = 0; i < tiles.Count; i++) {
                // Null hexes get no background. Their only drawing is the foreground pass, where
                // the BLOCKED tileset uses the null sheet.
                if (tiles[i].IsVisable && TestForViewBounds(tiles[i].Center) && !tiles[i].IsNullHex) {
                    // Every tileset shares sheet_background and tileEffect here; only the
                    // foreground pass picks a sheet by tileset and depth.
                    tiles[i].DrawBG(game.GraphicsDevice, sheet_background, tileEffect);
                }
            }

            // The ghost preview is drawn after every board tile, so it lies on top of the map. It
            // appears only while a tile is being dropped, a ghost exists, and isCentered is set.
            // It uses its own BasicEffect rather than tileEffect.
            if (inputMode == InputMode.TILEDROP && ghostTile != null && isCentered) {
                ghostTile.DrawBGWithBasicEffect(game.GraphicsDevice, sheet_background, ghostTileBasicEffect);
            }
        }

        /// <summary>
        /// Picks the sprite sheet from the tileset and the depth together. Each tileset has sheets
        /// for only some depths, and the else arm catches every depth without its own sheet.
        /// </summary>
        private void DrawTileFGs() {
            // Declared once outside the loop and overwritten for each tile, then read by the
            // switch below.
            TilesetType tsType;
            Depth depth;

            for (int i = 0; i < tiles.Count; i++) {
                tsType = tiles[i].TilesetType;
                depth = tiles[i].Depth;
                // There is no IsNullHex test in this pass, so a null hex still reaches the switch
                // and is drawn by whichever case matches its TilesetType.
                if (tiles[i].IsVisable && TestForViewBounds(tiles[i].Center)) {
                    switch (tsType) {
                        case TilesetType.CROOK:
                            // Crook has only stone and deep sheets, so any depth other than STONE,
                            // dirt included, draws with the deep sheet.
                            if (depth == Depth.STONE) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_crook_stone, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_crook_deep, tileEffect);
                            }
                            break;
                        case TilesetType.CROSS:
                            // Cross has only dirt and stone sheets, so any non-DIRT depth, deep
                            // included, draws with the stone sheet. Fork, manifold and split
                            // follow the same rule below.
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_cross_dirt, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_cross_stone, tileEffect);
                            }
                            break;
                        case TilesetType.FORK:
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_fork_dirt, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_fork_stone, tileEffect);
                            }
                            break;
                        case TilesetType.JOG:
                            // Jog follows the crook rule: STONE uses the stone sheet and every
                            // other depth uses the deep sheet.
                            if (depth == Depth.STONE) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_jog_stone, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_jog_deep, tileEffect);
                            }
                            break;
                        // The joints and straight are the only tilesets with a sheet for all three
                        // depths.
                        case TilesetType.JOINT_LEFT:
                            // A three-way test: DIRT picks the dirt sheet, STONE picks the stone
                            // sheet, and any other depth picks the deep sheet. A JOINT_LEFT tile
                            // at STONE therefore draws with sheet_joint_left_stone.
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_left_dirt, tileEffect);
                            }
                            else if (depth == Depth.STONE) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_left_stone, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_left_deep, tileEffect);
                            }
                            break;
                        case TilesetType.JOINT_RIGHT:
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_right_dirt, tileEffect);
                            }
                            else if (depth == Depth.STONE) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_right_stone, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_joint_right_deep, tileEffect);
                            }
                            break;
                        case TilesetType.MANIFOLD:
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_manifold_dirt, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_manifold_stone, tileEffect);
                            }
                            break;
                        case TilesetType.SPLIT:
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_split_dirt, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_split_stone, tileEffect);
                            }
                            break;
                        case TilesetType.STRAIGHT:
                            // Same three-way choice as the joints. A STRAIGHT tile at DIRT uses
                            // sheet_straight_dirt, and one at any depth other than DIRT or STONE
                            // uses sheet_straight_deep.
                            if (depth == Depth.DIRT) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_straight_dirt, tileEffect);
                            }
                            else if (depth == Depth.STONE) {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_straight_stone, tileEffect);
                            }
                            else {
                                tiles[i].DrawFG(game.GraphicsDevice, sheet_straight_deep, tileEffect);
                            }
                            break;
                        // Blocked tiles ignore depth and always use the null dirt sheet with the
                        // incidental effect, not tileEffect.
                        case TilesetType.BLOCKED:
                            // DrawNull is a separate draw call from DrawFG and is used for this
                            // tileset only.
                            tiles[i].DrawNull(game.GraphicsDevice, sheet_null_dirt, tileEffectIncidental);
                            break;
                        // A tileset without a case here draws no foreground, even though
                        // DrawTileBGs may already have drawn its background.
                        default:
                            break;
                    }
                }
            }

            // The ghost uses the same sheet for each tileset and depth as the board tiles, so the
            // preview matches the placed tile. BLOCKED has no case here, so a blocked ghost draws
            // its background only.
            if (inputMode == InputMode.TILEDROP && ghostTile != null && isCentered) {
                // The ghost switch repeats the board-tile mapping above case by case, so a change
                // to any tileset-to-sheet pairing must be made in both switches to keep the
                // preview matching the placed tile.
                TilesetType ghostTSType = ghostTile.TilesetType;
                Depth ghostDepth = ghostTile.Depth;
                switch (ghostTSType) {
                    case TilesetType.CROOK:
                        if (ghostDepth == Depth.STONE) {
                            // Each ghost case calls DrawFGWithBasicEffect with
                            // ghostTileBasicEffect, just as the ghost background pass does,
                            // instead of DrawFG with tileEffect.
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_crook_stone, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_crook_deep, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.CROSS:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_cross_dirt, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_cross_stone, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.FORK:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_fork_dirt, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_fork_stone, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.JOG:
                        if (ghostDepth == Depth.STONE) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_jog_stone, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_jog_deep, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.JOINT_LEFT:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_left_dirt, ghostTileBasicEffect);
                        }
                        else if (ghostDepth == Depth.STONE) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_left_stone, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_left_deep, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.JOINT_RIGHT:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_right_dirt, ghostTileBasicEffect);
                        }
                        else if (ghostDepth == Depth.STONE) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_right_stone, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_joint_right_deep, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.MANIFOLD:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_manifold_dirt, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_manifold_stone, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.SPLIT:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_split_dirt, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_split_stone, ghostTileBasicEffect);
                        }
                        break;
                    case TilesetType.STRAIGHT:
                        if (ghostDepth == Depth.DIRT) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_straight_dirt, ghostTileBasicEffect);
                        }
                        else if (ghostDepth == Depth.STONE) {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_straight_stone, ghostTileBasicEffect);
                        }
                        else {
                            ghostTile.DrawFGWithBasicEffect(game.GraphicsDevice, sheet_straight_deep, ghostTileBasicEffect);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds currentActionMessage from the input mode. Modes without a case leave the
        /// previous message in place.
        /// </summary>
        private void SetCurrentActionMessage() {
            string playerName = "";
            // With no current player (-1), the name is empty and the message begins with the bare
            // verb, as in " is healing".
            if (playerData.CurrentPlayer != -1) {
                // CurrentPlayer is used directly as an index into players, so any value other than
                // -1 must be a valid position in that list.
                playerName = playerData.players[playerData.CurrentPlayer].Name;
            }
            // The switch only assigns currentActionMessage and draws nothing.
            // DrawCurrentActionMessage later shows whatever text was last assigned here.
            switch (inputMode) {
                case InputMode.DWARFAI:
                    // AI turns get their own wording, because the AI tracks its own sub-mode in
                    // dwarfAIMode.
                    SetCurrentAIActionMessage(playerName);
                    break;
                case InputMode.BOT_MAINTENENCE_HEALING:
                    // With a player named "Reds" this reads "Reds is healing", in the singular
                    // form used for human turns.
                    currentActionMessage = playerName + " is healing";
                    break;
                case InputMode.CAMPSELECT:
                    currentActionMessage = playerName + " is selecting a starting camp";
                    break;
                case InputMode.COMBATRESOULITON:
                    currentActionMessage = playerName + " is in combat";
                    break;
                case InputMode.DWARF_INDIVIDUALMOVE:
                    // Names the moving dwarf rather than the team, so it depends on curDwarf
                    // pointing at a valid dwarf.
                    currentActionMessage = playerData.dwarves[curDwarf].Name + " is moving";
                    break;
                case InputMode.DWARF_TEAMMOVE:
                    currentActionMessage = playerName + " is selecting a dwarf to move";
                    break;
                case InputMode.ENEMYMOVE:
                    // The alternate line appears on turns whose position in the cycle, CurrentTurn
                    // modulo turnsPerCycle, equals 6. Every other enemy turn shows the map line.
                    if (turnCounter.CurrentTurn % turnCounter.turnsPerCycle == 6) {
                        currentActionMessage = "What a horrible night to have a curse.";
                    }
                    else {
                        // The enemy lines ignore playerName. With mapName "Crater" this reads
                        // "Crater has more and more monsters these days...".
                        currentActionMessage = mapName + " has more and more monsters these days...";
                    }
                    break;
                case InputMode.EOT_MAINTENENCE_MINE:
                    currentActionMessage = playerName + " is mining";
                    break;
                case InputMode.EOT_MAINTENENCE_LANTERN:
                    currentActionMessage = playerName + " is placing lanterns";
                    break;
                case InputMode.EOT_MAINTENENCE_SCORE_BANK:
                    currentActionMessage = playerName + " is visiting a gnome bank";
                    break;
                case InputMode.EOT_MAINTENENCE_SCORE_CAMP:
                    currentActionMessage = playerName + " is selling their loot";
                    break;
                case InputMode.RELICSELL:
                    currentActionMessage = playerName + " is selling some relics";
                    break;
                case InputMode.TILEDROP:
                    currentActionMessage = playerName + " is placing a tile";
                    break;
                case InputMode.TILESELECT:
                    currentActionMessage = playerName + " is selecting a tile";
                    break;
                // Unlisted modes fall through here, so the previous text stays on screen until a
                // listed mode replaces it.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reports AI activity with plural phrasing ("are") after the player name. An AI-driven
        /// single-dwarf move takes priority over dwarfAIMode.
        /// </summary>
        private void SetCurrentAIActionMessage(string currentPlayerName) {
            // Checks curDwarf != -1 before indexing dwarves, so the dwarf name is used only when a
            // dwarf is actually selected.
            if (dwarfIndividualMoveAI != null && curDwarf != -1) {
                // For example, with curDwarf 2 the name of the dwarf at index 2 is shown, whatever
                // dwarfAIMode holds.
                currentActionMessage = playerData.dwarves[curDwarf].Name + " is moving";
            }
            else {
                // Reached when no AI individual move object exists or no dwarf is selected. The
                // wording then follows dwarfAIMode rather than inputMode.
                switch (dwarfAIMode) {
                    case InputMode.BOT_MAINTENENCE_HEALING:
                        // With a player named "Reds" this reads "Reds are healing", the plural
                        // form that sets AI messages apart from the human ones.
                        currentActionMessage = currentPlayerName + " are healing";
                        break;
                    case InputMode.CAMPSELECT:
                        currentActionMessage = currentPlayerName + " are selecting a starting camp";
                        break;
                    case InputMode.COMBATRESOULITON:
                        currentActionMessage = currentPlayerName + " are in combat";
                        break;
                    case InputMode.DWARF_INDIVIDUALMOVE:
                        currentActionMessage = playerData.dwarves[curDwarf].Name + " is moving";
                        break;
                    case InputMode.DWARF_TEAMMOVE:
                        currentActionMessage = currentPlayerName + " are selecting a dwarf to move";
                        break;
                    case InputMode.ENEMYMOVE:
                        // Unlike the human ENEMYMOVE case, this always shows the map line and
                        // never the turn-cycle line.
                        currentActionMessage = mapName + " has more and more monsters these days...";
                        break;
                    case InputMode.EOT_MAINTENENCE_MINE:
                        currentActionMessage = currentPlayerName + " are mining";
                        break;
                    case InputMode.EOT_MAINTENENCE_LANTERN:
                        currentActionMessage = currentPlayerName + " are placing lanterns";
                        break;
                    case InputMode.EOT_MAINTENENCE_SCORE_BANK:
                        currentActionMessage = currentPlayerName + " are visiting a gnome bank";
                        break;
                    case InputMode.EOT_MAINTENENCE_SCORE_CAMP:
                        currentActionMessage = currentPlayerName + " are selling their loot";
                        break;
                    case InputMode.RELICSELL:
                        currentActionMessage = currentPlayerName + " are selling some relics";
                        break;
                    case InputMode.TILEDROP:
                        currentActionMessage = currentPlayerName + " are placing a tile";
                        break;
                    case InputMode.TILESELECT:
                        currentActionMessage = currentPlayerName + " are selecting a tile";
                        break;
                    // An unlisted dwarfAIMode leaves currentActionMessage unchanged, as the
                    // human-turn switch does.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Right-aligns the text 50 pixels from the right edge and 50 from the top. For a 1280-wide
        /// viewport and a 200-pixel string, x = 1280 - 200 - 50 = 1030.
        /// </summary>
        private void DrawCurrentActionMessage(SpriteBatch sb) {
            // The width is measured with the same cookies14 font used to draw below, so the right
            // margin stays 50 pixels whatever the message length.
            Vector2 strLen = game.cookies14.MeasureString(currentActionMessage);
            // Opens and closes its own batch, so it must be called while no other Begin is open on
            // this SpriteBatch; XNA throws on a nested Begin.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The cast truncates the measured width. A width of 200.7 subtracts 200, so x comes
            // out one pixel further right than the exact value would give.
            sb.DrawString(game.cookies14, currentActionMessage, new Vector2(game.Viewport.Width - (int)strLen.X - 50, 50), Color.White);
            // With SpriteSortMode.Deferred the text is submitted when End runs, so it is drawn
            // here rather than at the DrawString call.
            sb.End();
        }
    }
}
