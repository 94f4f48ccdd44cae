/*
 * Holds the roster for one game: the players in turn order, a flat list of all their dwarves, and
 * the index of the player whose turn it is. AddPlayer appends one player and then five dwarves, so
 * each player's dwarves sit as a consecutive block in join order, which the human name check
 * relies on. Turn order is an index that starts at -1 and is moved forward by NextPlayer or
 * GetNextPlayer, wrapping past the last player. Scoring, comparison and per-turn AI methods look
 * players up by colour or index and hand the shared dwarf list and random source to the current
 * Player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DelveDeeper.Graphics;
using Microsoft.Xna.Framework;

namespace DelveDeeper.GamePhases {
    public class PlayersData {
        /// <summary>
        /// Kept by hand alongside players.Count: AddPlayer raises it, RemovePlayer lowers it and
        /// Reset zeroes it; GetPlayerScore and ScorePlayer loop up to this value rather than the
        /// list length.
        /// </summary>
        private int numPlayers;
        /// <summary>
        /// Index into players, or -1 before the first turn; the Get... and Update... methods read
        /// players[currentPlayer] directly.
        /// </summary>
        private int currentPlayer;

        public List<Player> players;
        /// <summary>
        /// Five entries per player, appended in the order players were added.
        /// </summary>
        public List<Dwarf> dwarves;

        public string mapName;
        public int numberOfTurns;

        public PlayersData() {
            players = new List<Player>();
            numPlayers = 0;
            currentPlayer = -1;
            dwarves = new List<Dwarf>();
        }

        /// <summary>
        /// The row index picked here also selects the row in AITeamNames and AITeamCompositions, so
        /// all three tables must keep the same number of rows (18) and the same order.
        /// </summary>
        private static string[] AITeams = {
			"The Brute Squad",
			"Thunder Down Under",
			"Fast And Furious",
			"Slow but Steady",
			"Mountain Men",
			"Miner Inconvenince",
			"Dapper Gentlemen",
			"Downardly Mobile",
			"Down And Dirty",
			"The Graniteers",
			"Contenders",
			"The B Team" ,
			"Dragonslayers",
			"The What",
			"Think Tank",
			"Wilde + Crazy Guys",
			"French Connection",
			"Teemo"
		};

        private static string[,] AITeamNames = {
			{"Slab", "Chunk", "Biff", "Chip", "Hank" },
			{"Bruce", "Bruce ", " Bruce", "Bruuce", "Bruce!" },
			{"Memphis", "Ben", "Cameron", "Goodspeed", "Nic" },
			{"Bruno", "Eddie", "Andre", "Bolgan", "Lou" },
			{"Carson", "Grizzly", "Old Man Bill", "Jedediah", "Bocephus" },
			{"Basalt", "Shale", "Schist", "Slate", "Flint" },
			{"Nemo", "Skinner", "Quartermain", "Dante", "Sawyer" },
			{"Thud", "Speedy", "Flash", "Zippy", "Skippy" },
			{"Ol'Hank", "Captain Ron", "Skinny Pete", "One-eyed Bob", "Slim" },
			{"Capt. Granite", "Silica", "Alumni", "Potassi", "Sodi" },
			{"Rocky", "Apollo", "Drago", "Clubber", "Mick"},
			{"Mannibal", "C.A.", "Murdoch", "Spaceman", "Decker"},
			{"George", "Erdrick", "Sigurd", "Tristan", "Marduk"},
			{"Roger", "John", "Keith", "Kenny", "Pete"},
			{"So Crates", "Plato", "Aristotle", "Diogenes", "Epicurus"},
			{"Wilde", "Joyce", "Yeats", "Moore", "Swift"},
			{"Jaques", "Claude", "Antioine", "Pepi", "Filthy Pierre"},
			{"Cloud", "Squall", "Shinji", "Akito", "Sasuke"}
		};

        /// <summary>
        /// Rows are chosen by random index; a row's first name is what AddPlayer compares to tell
        /// if the set is already in use.
        /// </summary>
        private static string[,] HumanTeamNames = {
			{"Bifur", "Bofur", "Bombur", "Balin", "Thorin"},
			{"Dori", "Nori", "Ori", "Fili", "Kili"},
			{"Dopey", "Happy", "Grumpy", "Sleepy", "Sleazy"},
			{"Macgregor", "Macpherson", "Macdougall", "Macduff", "Macduck"},
			{"John", "Paul", "George", "Ringo", "Yoko"},
			{"Blackbeard", "Bart", "Avery", "Morgan", "Kidd"},
			{"Murphy", "Kelly", "O'Brian", "O'Reilly", "Doyle"},
			{"Rossi", "Russo", "Columbo", "Gallo", "Giordano"},
			{"Smirnov", "Ivanov", "Kuznetsov", "Sokolov", "Popov"},
			{"Muller", "Schmidt", "Schneider", "Schulz", "Wagner"},
			{"Bushmill", "Connemara", "Locke", "Collins", "Jameson"},
			{"Balvenie", "Dalmore", "Glenfiddich", "Highland", "Pulteney"},
			{"Ottakringer", "Dreher", "Edelweiss", "Schlos", "Trumer"},
			{"Erdinger", "Paulaner", "Lowenbrau", "Spaten", "Aecht"},
			{"Lett", "Kilkenny", "Smithwick", "Caffrey", "Beamish"}
		};

        /// <summary>
        /// Column i gives the type of the dwarf named in column i of the matching AITeamNames row.
        /// </summary>
        private static DwarfType[,] AITeamCompositions = {
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.SCOUT, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.MINER},

			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.SCOUT, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.MINER, DwarfType.SCOUT, DwarfType.SCOUT, DwarfType.SCOUT},
			{DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.SCOUT, DwarfType.SCOUT, DwarfType.SCOUT, DwarfType.SCOUT},

			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.SCOUT, DwarfType.SCOUT},

			{DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.FIGHTER, DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT},
			{DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.MINER, DwarfType.SCOUT}
		};

        public int NumPlayers {
            get { return numPlayers; }
            set { numPlayers = value; }
        }
        public int CurrentPlayer {
            get { return currentPlayer; }
            set { currentPlayer = value; }
        }

        /// <summary>
        /// Returns false without changes when the colour is taken; otherwise picks a free name set,
        /// adds the player and then five dwarves, returning true. Human teams take their dwarf
        /// types from types, which must hold at least five entries; AI teams use the fixed
        /// composition row.
        /// </summary>
        public bool AddPlayer(PlayerColor playerColor, bool isHuman, PlayerIndex index, Random randomClass, DwarfType[] types, bool isGamePad) {
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].PlayerColor == playerColor) {
                    return false;
                }
            }

            int nameSetIndex = -1;
            // If AI we have to check that we're not duplicating teams
            if (isHuman) {

            } else {
                // Redraws until no existing player carries the drawn team name; only AI players
                // are renamed to a team name, so humans never block a draw.
                while (nameSetIndex == -1) { // Generate until we get a team name that is free
                    nameSetIndex = randomClass.Next(0, AITeams.Length);
                    for (int j = 0; j < players.Count; ++j) {
                        if (players[j].Name == AITeams[nameSetIndex]) {
                            nameSetIndex = -1;
                            break;
                        }
                    }
                }
            }


            // Runs only for humans, since the AI branch has already set nameSetIndex. dwarves[j *
            // 5] is the first dwarf of player j because every player adds exactly five dwarves in
            // a block; a match on that first name marks the row as taken.
            while (nameSetIndex == -1) {
                nameSetIndex = randomClass.Next(0, HumanTeamNames.GetLength(0));
                for (int j = 0; j < players.Count; ++j) {
                    if (dwarves[j * 5].Name == HumanTeamNames[nameSetIndex, 0]) {
                        nameSetIndex = -1;
                        break;
                    }
                }
            }


            // Default name is numbered from numPlayers, e.g. the third player added gets "Player
            // 3"; AI players then overwrite it with their team name.
            Player newPlayer = new Player("Player " + (numPlayers + 1), players.Count, isHuman, playerColor, isGamePad);
            if (isHuman) {
                newPlayer.Index = index;
            } else {
                newPlayer.Name = AITeams[nameSetIndex];
            }
            players.Add(newPlayer);
            numPlayers++;
            // Create the 5 dwarf objects, AI and Human team differences
            if (!isHuman) {
                for (int i = 0; i < 5; ++i) {
                    // dwarves.Count is read before each Add, so the five dwarves receive
                    // consecutive values, e.g. 10 to 14 for a third player.
                    Dwarf newDwarf = new Dwarf(AITeamNames[nameSetIndex, i], playerColor, dwarves.Count, AITeamCompositions[nameSetIndex, i]);
                    dwarves.Add(newDwarf);
                }
            } else {
                for (int i = 0; i < 5; ++i) {
                    Dwarf newDwarf = new Dwarf(HumanTeamNames[nameSetIndex, i], playerColor, dwarves.Count, types[i]);
                    dwarves.Add(newDwarf);
                }
            }
            return true;
        }

        /// <summary>
        /// Always returns true. Dwarves are gathered into a separate list first so the main list is
        /// not changed while it is being indexed.
        /// </summary>
        public bool RemovePlayer(PlayerColor playerColor) {
            Player player = null;
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].PlayerColor == playerColor) {
                    player = players[i];
                    break;
                }
            }
            players.Remove( player );

            List<Dwarf> dwarvesToRemove = new List<Dwarf>();
            for (int i = 0; i < dwarves.Count; ++i) {
                if (dwarves[i].Owner == playerColor) {
                    dwarvesToRemove.Add(dwarves[i]);
                }
            }
            foreach (Dwarf dwarf in dwarvesToRemove) {
                dwarves.Remove(dwarf);
            }
            numPlayers--;
            return true;
        }

        /// <summary>
        /// Returns -1 when no player has the colour.
        /// </summary>
        public int GetPlayerScore(PlayerColor color) {
            for (int i = 0; i < numPlayers; ++i) {
                if (players[i].PlayerColor == color) {
                    return players[i].Score;
                }
            }
            return -1;
        }

        public void ScorePlayer(int score, PlayerColor color) {
            // No break, so every player with the colour is credited.
            for (int i = 0; i < numPlayers; ++i) {
                if (players[i].PlayerColor == color) {
                    players[i].Score += score;
                }
            }
        }

        public PlayerColor GetCurrentPlayer() {
            if (currentPlayer == -1) {
                return PlayerColor.NONE;
            } else {
                return players[currentPlayer].PlayerColor;
            }
        }

        public Player GetCurrentPlayerObject() {
            if (currentPlayer == -1) {
                return null;
            } else {
                return players[currentPlayer];
            }
        }

        /// <summary>
        /// Advances the turn and returns the new player's colour: -1 becomes 0, and with three
        /// players index 2 wraps to 0.
        /// </summary>
        public PlayerColor GetNextPlayer() {
            if (currentPlayer == -1) {
                currentPlayer++;
                return players[0].PlayerColor;
            } else {
                if (currentPlayer + 1 == players.Count) {
                    currentPlayer = 0;
                    return players[0].PlayerColor;
                } else {
                    currentPlayer++;
                    return players[currentPlayer].PlayerColor;
                }
            }
        }

        /// <summary>
        /// Same advance as GetNextPlayer without returning the colour.
        /// </summary>
        public void NextPlayer() {
            if (currentPlayer == -1) {
                currentPlayer++;
            } else {
                if (currentPlayer + 1 == players.Count) {
                    currentPlayer = 0;
                } else {
                    currentPlayer++;
                }
            }
        }

        /// <summary>
        /// Empties both lists and puts the turn index back to -1, matching the constructor state.
        /// </summary>
        public void Reset() {
            players.Clear();
            dwarves.Clear();
            numPlayers = 0;
            currentPlayer = -1;
        }

        /// <summary>
        /// Defender score minus attacker score; a colour not found counts as 0. With attacker 30
        /// and defender 10 the result is -20, so a positive value means the defender leads.
        /// </summary>
        public int GetFudgeFactor(PlayerColor attackerColor, PlayerColor defenderColor) {
            int attacker = 0;
            int defender = 0;
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].PlayerColor == attackerColor) {
                    attacker = players[i].Score;
                    break;
                }
            }
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].PlayerColor == defenderColor) {
                    defender = players[i].Score;
                    break;
                }
            }
            return defender - attacker;
        }

        public int GetFudgeFactor(int attackerIndex, int defenderIndex) {
            return players[defenderIndex].Score - players[attackerIndex].Score;
        }

        /// <summary>
        /// Gap between the leading score and this player's score. The high score starts at 0, so if
        /// every score is negative the gap is measured from 0; scores 12, 40, 25 give 15 for the
        /// player on 25.
        /// </summary>
        public int GetHowFarBehind(PlayerColor color) {
            int highScore = 0;
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].Score > highScore) {
                    highScore = players[i].Score;
                }
            }
            int playerScore = 0;
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].PlayerColor == color) {
                    playerScore = players[i].Score;
                    break;
                }
            }
            return highScore - playerScore;
        }

        /// <summary>
        /// Same as the colour overload but looks the player up by list index, which must be in
        /// range.
        /// </summary>
        public int GetHowFarBehind(int index) {
            int highScore = 0;
            for (int i = 0; i < players.Count; ++i) {
                if (players[i].Score > highScore) {
                    highScore = players[i].Score;
                }
            }
            return highScore - players[index].Score;
        }

        /// <summary>
        /// This and the following methods forward to the current player, passing the shared dwarf
        /// list or the game's random source; they need a turn to have been started, since
        /// players[-1] throws ArgumentOutOfRangeException.
        /// </summary>
        public int UpdateCampSelect(LocalGamePhase lgp, List<MiningCamp> miningCamps) {
            return players[currentPlayer].UpdateCampSelect(lgp, miningCamps,  lgp.game.randomClass);
        }

        public Tile UpdateTileDrop(LocalGamePhase lgp, List<PlayHex> playableHexes, Map map, List<MiningCamp> miningCamps, PlayerColor playerColor, int currentTurn) {
            return players[currentPlayer].UpdateTileDrop(lgp, playableHexes, map, miningCamps, dwarves, playerColor, currentTurn, lgp.game.randomClass);
        }

        public Treasure GetTreasureNeeds(Depth depth, bool isBastard, Random randomClass) {
            return players[currentPlayer].GetTreasureNeeds(depth, isBastard, dwarves, randomClass);
        }

        public Relic GetRelicNeeds(Depth depth, bool isBastard, Random randomClass, int monsterSaturation) {
            return players[currentPlayer].GetRelicNeeds(depth, isBastard, dwarves, randomClass, monsterSaturation);
        }

        public bool GetBastardMove() {
            return players[currentPlayer].GetBastardMove();
        }


    }
}
