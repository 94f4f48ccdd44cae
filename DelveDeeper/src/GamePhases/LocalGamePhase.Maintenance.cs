using System;
using System.Collections.Generic;
using System.Linq;

using DelveDeeper.Graphics;

using static DelveDeeper.Utilities.Sound;
using DelveDeeper.Utilities;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.GamePhases
{
	/// <summary>
	/// The LocalGamePhase is where a game between at least 2 players is played on the board.
	/// </summary>
	public partial class LocalGamePhase : GamePhase
	{
		#region Methods
		void MoveDwarf(Dwarf moveDwarf, int testIndex, int offset, int dwarfnum, Openings direction)
		{
			//Weird bool to test if this was the first move off the previous tile
			bool wasConsecutiveMove;
			// Reaching the hex the dwarf just left counts as a step back, not a fresh move, so the
			// move-completion checks further down are skipped for it.
			if (moveDwarf.PreviousIndex == testIndex)
				wasConsecutiveMove = false;
			else
				wasConsecutiveMove = true;

			moveDwarf.IsSelected = false;

			moveDwarf.MapIndex = testIndex;

			// Whether the dwarf is on a mine is set from the destination hex before ownership or
			// combat is resolved.
			moveDwarf.IsOnMine = map.playableHexes[testIndex].AvailableTreasure != null;

			//Tutorial for first mining hex
			if (moveDwarf.IsOnMine && game.options.TutorialMode)
			{
				PopUpWindow readMining = tutorial.GetMessage(Tutorial.PopUpTriggers.MINING_A_HEX, game);
				if (readMining != null)
					popUpWindows.Add(readMining);
			}

			//Shrink name tags to animate them shrinking and rising when a dwarf hovers over a hex they could move to
			for (int i = 0; i < nametags.Count; i++)
			{
				nametags[i].IsShrinking = true;
				nametags[i].IsAnimating = true;
			}

			PlayerColor testHexColor = map.playableHexes[testIndex].Owner;
			if (testHexColor == PlayerColor.NONE)
			{
				// An unowned hex is claimed by placing the dwarf; only such hexes can wake a
				// bazaar or fountain.
				PlaceDwarfInHex(offset + dwarfnum, testIndex);

				//Awaken any sleeping bazaars
				bool possibleBazaar = false;
				bool possibleFountain = false;

				for (int i = 0; i < tiles.Count; i++)
				{
					if (tiles[i].Index == testIndex)
					{
						if (tiles[i].HasBazaar)
							possibleBazaar = true;
						if (tiles[i].HasFountain)
							possibleFountain = true;
					}
				}
				if (possibleBazaar)
				{
					for (int i = 0; i < bazaars.Count; i++)
					{
						if (bazaars[i].PlayHexIndex == testIndex)
						{
							bazaars[i].Awaken(game.GraphicsDevice);
							break;
						}
					}
				}
				if (possibleFountain)
				{
					for (int i = 0; i < fountains.Count; i++)
					{
						if (fountains[i].PlayHexIndex == testIndex)
						{
							fountains[i].SetToActive(game.GraphicsDevice);
							break;
						}
					}
				}
			}
			//Place down without occurance because player owns it
			else if (moveDwarf.Owner == testHexColor)
				PlaceDwarfInHex(offset + dwarfnum, testIndex);
			//Fight either monster or other dwarves, tested for winning inside hte function.
			else if (testHexColor == PlayerColor.MONSTER)
			{
				// Combat ends this dwarf's movement regardless of the outcome; TestForCombat
				// decides who wins.
				movedDwarves[dwarfnum] = true;
				TestForMonsterCombat(moveDwarf, testIndex, offset + dwarfnum, direction);
			}
			else
			{
				movedDwarves[dwarfnum] = true;
				TestForCombat(moveDwarf, testIndex, offset + dwarfnum, direction);
			}

			//Used to test when a dwarf has reached the end of his move and to turn off their ability to move.
			//Not this if statment based off wasConsecutiveMove. First move off any hex the movement count goes down
			if (wasConsecutiveMove)
			{
				if (playerData.dwarves[offset + dwarfnum].MovesRemaining == 0)
					movedDwarves[dwarfnum] = true;

				if (moveDwarf.PreviousIndex != -1)
					map.playableHexes[moveDwarf.PreviousIndex].ResetIfEmpty();

				if (AllDwarvesMoved())
					NextPlayerOrCombat();
			}

			//Need to set here so that you can test for previous dwarves with the above logic
			curDwarf = -1;
		}
		public void PlaceDwarfInHex(int dwarfIndex, int mapIndex)
		{
			Dwarf movingDwarf = playerData.dwarves[dwarfIndex];

			// The mover takes ownership when the hex has no owner or no occupants at all, so a hex
			// emptied of rivals changes hands.
			if (map.playableHexes[mapIndex].Owner == PlayerColor.NONE || (map.playableHexes[mapIndex].Dwarves.Count == 0 && map.playableHexes[mapIndex].Monsters.Count == 0))
				map.playableHexes[mapIndex].Owner = movingDwarf.Owner;
			// PreviousIndex is recorded from MapIndex, but MoveDwarf has already set MapIndex to
			// the target, so after a call from there both fields hold the new hex.
			movingDwarf.PreviousIndex = movingDwarf.MapIndex;
			movingDwarf.MapIndex = mapIndex;



			Vector3 placeDwarf = Vector3.Zero;

			//Test if there are already dwarves in the hex, and if there are what position they are in.
			bool[] hexPositions = new bool[5];
			for (int i = 0; i < playerData.dwarves.Count; i++)
			{
				if (playerData.dwarves[i].MapIndex == mapIndex && playerData.dwarves[i].HexPostition != -1)
					hexPositions[playerData.dwarves[i].HexPostition] = true;
			}

			//Find first empty slot
			int openHex = 0;
			for (int i = 0; i < 5; i++)
			{
				if (hexPositions[i] == false)
				{
					openHex = i;
					break;
				}
			}
			//Set dwarf vector position
			switch (openHex)
			{
				case 0:
					movingDwarf.HexPostition = 0;
					placeDwarf = map.playableHexes[mapIndex].Center;
					placeDwarf.Y = movingDwarf.Origin.Y;
					// The slots form a pattern around the centre: slot 0 is at the centre, slots 1
					// and 2 are 75 units to either side, slots 3 and 4 are 37.5 units to either
					// side, and all are pushed 12 forward in Z.
					placeDwarf.Z += 12;
					break;
				case 1:
					movingDwarf.HexPostition = 1;
					placeDwarf = map.playableHexes[mapIndex].Center;
					placeDwarf.X -= 75;
					placeDwarf.Y = movingDwarf.Origin.Y;
					placeDwarf.Z += 12;
					break;
				case 2:
					movingDwarf.HexPostition = 2;
					placeDwarf = map.playableHexes[mapIndex].Center;
					placeDwarf.X += 75;
					placeDwarf.Y = movingDwarf.Origin.Y;
					placeDwarf.Z += 12;
					break;
				case 3:
					movingDwarf.HexPostition = 3;
					placeDwarf = map.playableHexes[mapIndex].Center;
					placeDwarf.X -= 37.5f;
					placeDwarf.Y = movingDwarf.Origin.Y;
					placeDwarf.Z += 12;
					break;
				case 4:
					movingDwarf.HexPostition = 4;
					placeDwarf = map.playableHexes[mapIndex].Center;
					placeDwarf.X += 37.5f;
					placeDwarf.Y = movingDwarf.Origin.Y;
					placeDwarf.Z += 12;
					break;
			}

			map.playableHexes[mapIndex].AddDwarf(dwarfIndex);

			// A zero Origin means the dwarf has never been placed, so it appears at the spot
			// directly; otherwise it walks there by automove.
			if (movingDwarf.Origin != Vector3.Zero)
			{
				movingDwarf.IsAutomoving = true;
				movingDwarf.AutomoveDestination = placeDwarf;
				movingDwarf.AutomoveDirection = movingDwarf.GetCurrentHexPosition(map.playableHexes);
			}
			else
				movingDwarf.Origin = placeDwarf;
		}
		/// <summary>
		/// Removes the dwarf from the list of dwarves in the hex he is occuping.
		/// </summary>
		/// <param name="dwarfIndex"></param>
		private void UnanchorDwarfFromHex(int dwarfIndex)
		{
			Dwarf dwarf = playerData.dwarves[dwarfIndex];
			// A position of -1 means the dwarf is not anchored to any hex, so there is nothing to
			// remove.
			if (dwarf.HexPostition == -1)
				return;
			map.playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);

			// The last dwarf to leave clears ownership and puts the hex's bazaar and fountain back
			// to sleep.
			if (map.playableHexes[dwarf.MapIndex].Dwarves.Count == 0)
			{
				map.playableHexes[dwarf.MapIndex].Owner = PlayerColor.NONE;

				//Turn off bazaars/fountains
				for(int i=0; i < bazaars.Count; i++)
					if (bazaars[i].PlayHexIndex == dwarf.MapIndex)
					{
						bazaars[i].Sleep(game.GraphicsDevice);
						break;
					}
				for (int i = 0; i < fountains.Count; i++)
					if (fountains[i].PlayHexIndex == dwarf.MapIndex)
					{
						fountains[i].SetToInactive(game.GraphicsDevice);
						break;
					}
			}

			dwarf.HexPostition = -1;

		}
		private void MoveDwarfForPlay(int dwarfnum, int playHexId)
		{
			PlaceDwarfInHex(dwarfnum, playHexId);
		}
		#region End Of Turn Procedures
		/// <summary>
		/// Manages updating at the end of turn, fading EOT maintenence objects onto the board.
		/// </summary>
		/// <param name="gt"></param>
		private void UpdateEOTMaintenence(GameTime gt)
		{
			//Keep the camera on locations where things are happening until the hold time is over
			if (holdCamLoc != Vector3.Zero)
			{
				// The hold ends once holdCamLength milliseconds have passed since previousGT; with
				// a hold of 1000 set at 5000 ms, the camera is pinned until 6000 ms of game time.
				if (holdCamLength + previousGT <= gt.TotalGameTime.TotalMilliseconds)
				{
					holdCamLength = 0;
					holdCamLoc = Vector3.Zero;
				}
				else
				{
					camera.Position = holdCamLoc;
					return;
				}
			}

			if (inputMode == InputMode.EOT_MAINTENENCE_LANTERN)
			{
				//In EOT_MAITENENCE
				//Test all playable hexes for dwarves
				if (EOThexIndex == -1)
				{
					// Each Test* helper returns true after handling one event and records where it
					// stopped, so this method returns and is called again next frame, resuming one
					// past the recorded index until the helper reports nothing left.
					if (TextHexesForLanterns(0, gt))
						return;
				}
				//Test all hexes after the one handled last time
				else
				{
					if (TextHexesForLanterns(EOThexIndex + 1, gt))
						return;
				}
				//Set for next generic phase
				EOThexIndex = -1;
				inputMode = InputMode.EOT_MAINTENENCE_MINE;
				SetCurrentActionMessage();
				//For mining phase that will come next and look for all mines that player owns.
			}
			if (inputMode == InputMode.EOT_MAINTENENCE_MINE)
			{
				//In EOT_MAITENENCE
				//Test all playable hexes for dwarves
				if (EOThexIndex == -1)
				{
					if (TestHexesForMining(0, gt))
						return;
				}
				//Test all hexes after the one handled last time
				else
				{
					if (TestHexesForMining(EOThexIndex + 1, gt))
						return;
				}
				//Set for next generic phase
				EOThexIndex = -1;
				inputMode = InputMode.EOT_MAINTENENCE_SCORE_CAMP;
				SetCurrentActionMessage();
				//For mining camp phase that will come next and look for all mines on which the dwarves are currently camping on.
			}
			if (inputMode == InputMode.EOT_MAINTENENCE_SCORE_CAMP)
			{
				//In EOT_MAINTENENCE
				//Test all dwarves for scoring
				if (EOTdwarfIndex == -1)
				{
					if (TestHexesForScoring(0, gt))
						return;
				}
				//Test all dwarves after the one handled last time
				else
				{
					if (TestHexesForScoring(EOTdwarfIndex + 1, gt))
						return;
				}
				//Set for next generic phase
				EOTdwarfIndex = -1;
				inputMode = InputMode.EOT_MAINTENENCE_SCORE_BANK;
				SetCurrentActionMessage();
				//For banks who score individual points to their player, as well as player score
			}
			//Check for banks scoring now
			if (inputMode == InputMode.EOT_MAINTENENCE_SCORE_BANK)
			{
				//In EOT_MAITENENCE
				//Test all dwarves for scoring
				if (EOTdwarfIndex == -1)
				{
					if (TestBanksForScoring(0, gt))
						return;
				}
				//Test all dwarves after the one handled last time
				else
				{
					if (TestBanksForScoring(EOTdwarfIndex + 1, gt))
						return;
				}
				EOTdwarfIndex = -1;

			}
			//Check for selling relics
			for (int j = 0; j < playerData.dwarves.Count; j++)
			{
				PlayerColor currentDwarfOwner = playerData.dwarves[j].Owner;
				Dwarf thisDwarf = playerData.dwarves[j];
				if (thisDwarf.Owner == currentPlayer && thisDwarf.RelicIndex != -1)
				{
					//Go through mining camps, test if the relic's owner holds the mining camp
					for (int i = 0; i < miningCamps.Count; i++)
					{
						// Each mining camp covers three map indices; the relic sells at a camp hex
						// only when the hex's mine owner matches the dwarf's owner.
						for (int c = 0; c < 3; c++)
						{
							if (miningCamps[i].MapIndices[c] == thisDwarf.MapIndex
								&& map.playableHexes[miningCamps[i].MapIndices[c]].mineOwner == currentDwarfOwner)
							{
								//That means it will be sold
								relicSell.AddRelicToSell(relics[thisDwarf.RelicIndex], j, false);
								break;
							}
						}
					}
					//Go through bazaars, sell if in bazaar
					for (int i = 0; i < bazaars.Count; i++)
					{
						if (bazaars[i].PlayHexIndex == thisDwarf.MapIndex)
						{
							relicSell.AddRelicToSell(relics[thisDwarf.RelicIndex], j, true);
							break;
						}
					}
				}
			}
			TransitionFromEOTMaintenence();
		}
		/// <summary>
		/// Searchs on hexes for lanterns to be put on hexes, also sets bool to move camera.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		private bool TextHexesForLanterns(int startIndex, GameTime gt)
		{
			//If it needs the camera to move then stay in this inputmode
			bool camIsMoving = false;
			//For all playable hexes in the system starting on hex corresponding to the starting index.
			for (int i = startIndex; i < map.playableHexes.Count; i++)
			{
				// The flag is checked at the top of the next iteration, so the rest of the hex
				// just handled still finishes before returning; this is the only path that returns
				// true.
				if (camIsMoving == true)
					return true;

				PlayHex textHex = map.playableHexes[i];

				if (!textHex.HasLantern)
				{
					for (int j = 0; j < textHex.Dwarves.Count; j++)
					{
						if (textHex.Dwarves[j] != -1)
						{
							if (playerData.dwarves[textHex.Dwarves[j]].Owner == currentPlayer && !textHex.HasLantern)
							{
								//Add Lantern
								Lantern newLantern = new Lantern(i, textHex.Center, map.playableHexes[i].Depth, false, textHex.HasBazaar);
								newLantern.Load(game.GraphicsDevice);
								lanterns.Add(newLantern);

								Sound.DwarfMove.DropLantern.Play();

								// Marking the hex as lit inside the dwarf loop keeps a second
								// dwarf of the same player on that hex from dropping another
								// lantern.
								map.playableHexes[i].HasLantern = true;//So that we don't place more lanterns on it!!
								map.SetLightingFlags(tiles, bazaars, banks, fountains);

								holdCamLength = 1000;

								holdCamLoc.X = textHex.Center.X;
								holdCamLoc.Y = camera.DEPTH_NORMAL;
								holdCamLoc.Z = textHex.Center.Z;

								previousGT = gt.TotalGameTime.TotalMilliseconds;
								camIsMoving = true;
								// Resumption starts at EOThexIndex + 1, so each hex is visited
								// once per phase.
								EOThexIndex = i;//Sets so we stay on the same hex for the next round of eot maintenence
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searchs on hexes for treasure to be mined by dwarves, also sets bool to move camera.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		private bool TestHexesForMining(int startIndex, GameTime gt)
		{
			//If it needs the camera to move then stay in this inputmode
			bool camIsMoving = false;
			//For all playable hexes in the system starting on hex corresponding to the starting index.
			for (int i = startIndex; i < map.playableHexes.Count; i++)
			{
				if (camIsMoving == true)
					return true;

				PlayHex textHex = map.playableHexes[i];

				if (textHex.AvailableTreasure != null)
				{
					for (int j = 0; j < textHex.Dwarves.Count; j++)
					{
						if (textHex.Dwarves[j] != -1)
						{
							if (playerData.dwarves[textHex.Dwarves[j]].Owner == currentPlayer
								&& textHex.AvailableTreasure != null
								&& playerData.dwarves[textHex.Dwarves[j]].AddTreasure(textHex.AvailableTreasure.TreasureType))
							{
								Vector3 treasurenumbersplacement = playerData.dwarves[textHex.Dwarves[j]].Origin;

								if (playerData.dwarves[textHex.Dwarves[j]].AutomoveDestination != Vector3.Zero)
									treasurenumbersplacement = playerData.dwarves[textHex.Dwarves[j]].AutomoveDestination;

								treasurenumbersplacement.Y = 1.1f;

								//Add Treasure Numbers
								TreasureNumbers newNumbers = new TreasureNumbers(textHex.AvailableTreasure.TreasureType, treasurenumbersplacement);
								newNumbers.Load(game.GraphicsDevice);
								treasureNumbers.Add(newNumbers);

								Vector2 treasureSparkleLoc0 = Vector2.Zero;
								Vector2 treasureCenter = new Vector2(game.Viewport.Width * .5f, game.Viewport.Height * .5f);
								// Dwarf indices run in blocks of five per player, so subtracting 5
								// times the current player gives the 0 to 4 slot that picks the
								// statbox entry; for example global dwarf 12 of player 2 is local
								// slot 2.
								int localDwarf = textHex.Dwarves[j] - 5 * playerData.CurrentPlayer;
								switch (localDwarf)
								{
									// The sparkle start is the statbox slot's offset from screen
									// centre, scaled by 0.04.
									case 0: treasureSparkleLoc0 = new Vector2(((statbox.bounds[0].X +90 - treasureCenter.X) * .04f), (((game.Viewport.Height + 30) - treasureCenter.Y)* .04f));
										break;
									case 1: treasureSparkleLoc0 = new Vector2(((statbox.bounds[1].X + 90 - treasureCenter.X) * .04f), ((game.Viewport.Height + 30 - treasureCenter.Y) * .04f));
										break;
									case 2: treasureSparkleLoc0 = new Vector2(((statbox.bounds[2].X + 90 - treasureCenter.X) * .04f), ((game.Viewport.Height + 30 - treasureCenter.Y) * .04f));
										break;
									case 3: treasureSparkleLoc0 = new Vector2(((statbox.bounds[3].X + 90 - treasureCenter.X) * .04f), ((game.Viewport.Height + 30 - treasureCenter.Y) * .04f));
										break;
									case 4: treasureSparkleLoc0 = new Vector2(((statbox.bounds[4].X + 90 - treasureCenter.X) * .04f), ((game.Viewport.Height + 30 - treasureCenter.Y) * .04f));
										break;
								}

								//Sparkle Score at Statbox
								switch (textHex.AvailableTreasure.TreasureType)
								{
									case TreasureType.GOLD:
										Sound.Event.ScoreGold.Play();
										GoldScoreSparkleGenerator goldScoreSparkleGenerator = new GoldScoreSparkleGenerator(treasureCenter, treasureSparkleLoc0, localDwarf == statbox.CursorLoc);
										goldScoreSparkleGenerators.Add(goldScoreSparkleGenerator);
										break;
									case TreasureType.GEM:
										GemScoreSparkleGenerator gemScoreSparkleGenerator = new GemScoreSparkleGenerator(treasureCenter, treasureSparkleLoc0, localDwarf == statbox.CursorLoc);
										gemScoreSparkleGenerators.Add(gemScoreSparkleGenerator);
										Sound.Event.ScoreGem.Play();
										break;
									case TreasureType.MITHRIL:
										MithrilScoreSparkleGenerator mithrilScoreSparkleGenerator = new MithrilScoreSparkleGenerator(treasureCenter, treasureSparkleLoc0, localDwarf == statbox.CursorLoc);
										mithrilScoreSparkleGenerators.Add(mithrilScoreSparkleGenerator);
										Sound.Event.ScoreMithril.Play();
										break;
								}

								treasureSparkles.LowerTreasureAmmount(textHex.index, textHex.AvailableTreasure.Ammount);

								holdCamLength = 1000;

								holdCamLoc.X = textHex.Center.X;
								holdCamLoc.Y = camera.DEPTH_NORMAL;
								holdCamLoc.Z = textHex.Center.Z;

								previousGT = gt.TotalGameTime.TotalMilliseconds;
								camIsMoving = true;
								EOThexIndex = i;//Sets so we stay on the same hex for the next round of eot maintenence

								// Post-decrement test: the mine yields one unit per visit, and the
								// treasure is retired only when the count reaches exactly zero, so
								// a hex holding 3 pays out on three separate end-of-turn passes.
								if (--textHex.AvailableTreasure.Ammount == 0)
								{
									// The treasure must leave the list and its sparkles be removed
									// by hex index before AvailableTreasure is nulled, because the
									// sparkle lookup is keyed on the hex index while list
									// positions shift once entries go.
									treasures.Remove(textHex.AvailableTreasure);
									//Proper order is crucial here, ID doesn't change if deeper treasures are settled, but the list position does
									treasureSparkles.RemoveFinishedTreasure(textHex.index);
									textHex.AvailableTreasure = null;
									//Wake up any automoving dwarves
									for (int l = 0; l < playerData.dwarves.Count; l++)
										if (playerData.dwarves[l].MapIndex == textHex.index)
										{
											playerData.dwarves[l].IsOnMine = false;
											playerData.dwarves[l].SetUpForEndedMove();
										}
								}
								else
									textHex.AvailableTreasure.UpdateTextureCoords();
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searchs on mining counters for dwarves to gain points for their players, using scoring method from player dwarf.
		/// </summary>
		/// <param name="dwarfIndex"></param>
		/// <returns></returns>
		public bool TestHexesForScoring(int dwarfIndex, GameTime gt)
		{
			//If it needs the camera to move then stay in this inputmode
			bool camIsMoving = false;
			//For all dwarves in the system starting at the given index.
			for (int i = dwarfIndex; i < playerData.dwarves.Count; i++)
			{
				if (camIsMoving == true)
					return true;

				PlayerColor currentDwarfOwner = playerData.dwarves[i].Owner;
				Dwarf thisDwarf = playerData.dwarves[i];

				if (thisDwarf.Owner == currentPlayer)
				{
					//Go through all mining camps to test if their map indices were in the mining camp
					for (int a = 0; a < miningCamps.Count; a++)
					{
						for (int b = 0; b < 3; b++)
						{
							//To qualify for scoring must have a mining hex that is of the same color as the dwarf
							if (miningCamps[a].MapIndices[b] == thisDwarf.MapIndex
								&& map.playableHexes[miningCamps[a].MapIndices[b]].mineOwner == currentDwarfOwner)
							{
								//Score points for the dwarf's owner using the tresure they are holding and adding it to the player's score.
								int playerIndex = 0;
								// If no player has the dwarf's colour, index 0 is used as the
								// fallback.
								for (int c = 0; c < playerData.players.Count; c++)
								{
									if (playerData.players[c].PlayerColor == currentDwarfOwner)
									{
										playerIndex = c;
										break;
									}
								}

								// ScoreLoot runs before the zero check, so the dwarf's loot is
								// handed in even when nothing is scored, and the break then skips
								// effects and the camera hold for this camp.
								int scoredPoints = thisDwarf.ScoreLoot(playerData.players[playerIndex]);
								//Test if there are points to be scored!!!
								if (scoredPoints <= 0)
									break;

								//SPARKLE EFFECTS
								//Sparkle starting loc, next to the scoreboard
								Vector2 treasureSparkleLoc0 = new Vector2(scoreboard.CurCenter.X + 335, scoreboard.CurCenter.Y + 35);

								Sound.Event.ScoreGold.Play();
								Sound.Event.ScoreGem.Play();
								Sound.Event.ScoreMithril.Play();

								ScoreboardScoreSparkleGenerator scoreboardScoreSparkleGenerator = new ScoreboardScoreSparkleGenerator(treasureSparkleLoc0);
								scoreboardScoreSparkleGenerators.Add(scoreboardScoreSparkleGenerator);

								SetKinglyScoringMessage(scoredPoints);

								holdCamLength = 1000;

								holdCamLoc.X = map.playableHexes[miningCamps[a].MapIndices[b]].Center.X;
								holdCamLoc.Y = camera.DEPTH_NORMAL;
								holdCamLoc.Z = map.playableHexes[miningCamps[a].MapIndices[b]].Center.Z;

								previousGT = gt.TotalGameTime.TotalMilliseconds;
								camIsMoving = true;
								// This stores a dwarf index rather than a hex index, so scoring
								// resumes with the next dwarf in the list.
								EOTdwarfIndex = i;//Sets so we stay on the same hex for the next round of eot maintenence

								//Add NormalNumbers
								NormalNumbers scorenumbers = new NormalNumbers(NormalNumbers.NumberType.SCORING, scoredPoints, new Vector3(holdCamLoc.X, 1.1f, holdCamLoc.Z));
								scorenumbers.Load(game.GraphicsDevice);
								normalNumbers.Add(scorenumbers);

								playerData.ScorePlayer(scoredPoints, currentDwarfOwner);
								break;

							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searchs on banks for dwarves to gain points for their players, using scoring method from player dwarf.
		/// </summary>
		/// <param name="dwarfIndex"></param>
		/// <returns></returns>
		public bool TestBanksForScoring(int dwarfIndex, GameTime gt)
		{
			//If it needs the camera to move then stay in this inputmode
			bool camIsMoving = false;
			//For all dwarves in the system starting at the given index.
			for (int i = dwarfIndex; i < playerData.dwarves.Count; i++)
			{
				if (camIsMoving == true)
					return true;

				PlayerColor currentDwarfOwner = playerData.dwarves[i].Owner;
				Dwarf thisDwarf = playerData.dwarves[i];

				if (thisDwarf.Owner == currentPlayer)
				{
					//Go through banks to test if their map indices were in one
					for (int a = 0; a < banks.Count; a++)
					{
						//Bank owner is the same as player dwarf's owner
						if (banks[a].PlayHexIndex == thisDwarf.MapIndex
							&& map.playableHexes[banks[a].PlayHexIndex].Owner == currentDwarfOwner)
						{
							//Score points for the dwarf's owner using the tresure they are holding and adding it to the player's score.
							int playerIndex = 0;
							for (int c = 0; c < playerData.players.Count; c++)
							{
								if (playerData.players[c].PlayerColor == currentDwarfOwner)
								{
									playerIndex = c;
									break;
								}
							}

							int scoredPoints = thisDwarf.ScoreLoot(playerData.players[playerIndex]);
							// Banks keep a fee of 2 points but never reduce a positive score below
							// 1: 5 scores 3, 2 scores 1, and 1 stays 1.
							if (scoredPoints > 2)
								scoredPoints -= 2;
							else if (scoredPoints == 2)
								scoredPoints = 1;

							//Test if there are points to be scored!!!
							if (scoredPoints <= 0)
								break;

							//SPARKLE EFFECTS
							//Sparkle starting loc, next to the scoreboard
							Vector2 treasureSparkleLoc0 = new Vector2(scoreboard.CurCenter.X + 335, scoreboard.CurCenter.Y + 35);

							Sound.Event.ScoreGold.Play();
							Sound.Event.ScoreGem.Play();
							Sound.Event.ScoreMithril.Play();

							ScoreboardScoreSparkleGenerator scoreboardScoreSparkleGenerator = new ScoreboardScoreSparkleGenerator(treasureSparkleLoc0);
							scoreboardScoreSparkleGenerators.Add(scoreboardScoreSparkleGenerator);

							SetKinglyScoringMessage(scoredPoints);

							holdCamLength = 1000;

							holdCamLoc.X = map.playableHexes[banks[a].PlayHexIndex].Center.X;
							holdCamLoc.Y = camera.DEPTH_NORMAL;
							holdCamLoc.Z = map.playableHexes[banks[a].PlayHexIndex].Center.Z;

							previousGT = gt.TotalGameTime.TotalMilliseconds;
							camIsMoving = true;
							EOTdwarfIndex = i;//Sets so we stay on the same hex for the next round of eot maintenence

							//Add NormalNumbers
							NormalNumbers scorenumbers = new NormalNumbers(NormalNumbers.NumberType.SCORING, scoredPoints, new Vector3(holdCamLoc.X, 1.1f, holdCamLoc.Z));
							scorenumbers.Load(game.GraphicsDevice);
							normalNumbers.Add(scorenumbers);

							playerData.ScorePlayer(scoredPoints, currentDwarfOwner);
							break;

						}

					}
				}
			}
			return false;
		}
		#endregion
		#region BOT Procedures
		/// <summary>
		/// Manages updating at the beginning of the turn for the user, checking for healing and awakenings.
		/// </summary>
		/// <param name="gt"></param>
		private void UpdateBOTMaintenence(GameTime gt)
		{
			//Keep the camera on locations where things are happening until the hold time is over
			if (holdCamLoc != Vector3.Zero)
			{
				if (holdCamLength + previousGT <= gt.TotalGameTime.TotalMilliseconds)
				{
					holdCamLength = 0;
					holdCamLoc = Vector3.Zero;
				}
				else
				{
					camera.Position = holdCamLoc;
					return;
				}
			}
			
			if (inputMode == InputMode.BOT_MAINTENENCE_HEALING)
			{
				//In BOT_MAINTENENCE
				//Test all dwarves for healing
				if (BOTDwarfIndex == -1)
				{
					if (TestDwarvesForHealing(0, gt))
						return;
				}
				//Test all dwarves after the one handled last time
				else
				{
					if (TestDwarvesForHealing(BOTDwarfIndex + 1, gt))
						return;
				}
				BOTDwarfIndex = -1;
				TransitionFromBOTMaintenence();
			}
		}
		private bool TestDwarvesForHealing(int startIndex, GameTime gt)
		{
			//If it needs the camera to move then stay in this inputmode
			bool camIsMoving = false;
			//Track how much healing/awakening happens in a pass
			int healed = 0;

			//For all dwarves in the system starting at the given index.
			for (int i = startIndex; i < playerData.dwarves.Count; i++)
			{
				if (camIsMoving == true)
					return true;
				//If it is this player's dwarf and he is able to be healed
				if (playerData.dwarves[i].Owner == currentPlayer)
				{
					//DWARF ON STARTING HEX
					if (playerData.dwarves[i].Hp < playerData.dwarves[i].MaxHp 
						&& playerData.dwarves[i].Sleep <= 0)
					{
						//Find what hex he is located on
						for (int j = 0; j < map.playableHexes.Count; j++)
							//if that hex is a starting hex and owned by the current player test for healing
							if (map.playableHexes[j].IsStarthex && map.playableHexes[j].Owner == currentPlayer
								&& playerData.dwarves[i].MapIndex == j)
							{
								camIsMoving = true;

								// The amount healed is shown as a floating number once the camera
								// hold for this dwarf starts.
								healed = playerData.dwarves[i].MaxHp - playerData.dwarves[i].Hp;
								playerData.dwarves[i].Hp = playerData.dwarves[i].MaxHp;

								Sound.Event.Heal.Play(); 

								//Move dwarf out
								PlayerColor hexColor = map.playableHexes[playerData.dwarves[i].MapIndex].Owner;
								int mapIndex = playerData.dwarves[i].MapIndex;

								// After healing, the dwarf is re-placed on its own hex, which can
								// start combat if a rival or monster now holds it.
								if (hexColor != playerData.dwarves[i].Owner  && hexColor != PlayerColor.NONE && hexColor != PlayerColor.MONSTER)
								{
									TestForCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
									// Slots in movedDwarves are local to a player, so the global
									// dwarf index is reduced modulo 5.
									movedDwarves[i % 5] = true;
								}
								else if (hexColor == PlayerColor.MONSTER)
								{
									TestForMonsterCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
									movedDwarves[i % 5] = true;
								}
								else
									PlaceDwarfInHex(i, mapIndex);

							}
					}
					//IF THERE IS FOUNTAIN CHECK
					//Test to see if dwarf can be healed at a fountain (if not already)
					if (!camIsMoving && playerData.dwarves[i].Hp < playerData.dwarves[i].MaxHp 
						&& playerData.dwarves[i].Sleep <= 0)
					{
						//Find what hex he is located on
						for (int j = 0; j < fountains.Count; j++)
							//if that hex is a fountain Healing routine
							if (fountains[j].PlayHexIndex == playerData.dwarves[i].MapIndex)
							{
								camIsMoving = true;
								healed = playerData.dwarves[i].MaxHp - playerData.dwarves[i].Hp;
								playerData.dwarves[i].Hp = playerData.dwarves[i].MaxHp;

								Sound.Event.Heal.Play();
								//Move dwarf out
								PlayerColor hexColor = map.playableHexes[playerData.dwarves[i].MapIndex].Owner;
								int mapIndex = playerData.dwarves[i].MapIndex;

								if (hexColor != playerData.dwarves[i].Owner && hexColor != PlayerColor.NONE && hexColor != PlayerColor.MONSTER)
								{
									TestForCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
									movedDwarves[i % 5] = true;
								}
								else if (hexColor == PlayerColor.MONSTER)
								{
									TestForMonsterCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
									movedDwarves[i % 5] = true;
								}
								else
									PlaceDwarfInHex(i, mapIndex);

							}
					}
					//IF SLEEPING ON MINE CHECK
					//Test to see if dwarf can be woken up
					if (!camIsMoving && playerData.dwarves[i].Sleep > 0)
					{
						// Sleep counts down by one each turn; a dwarf waking on reaching zero
						// regains just 1 Hp.
						if (--playerData.dwarves[i].Sleep == 0)
						{
							camIsMoving = true;
							playerData.dwarves[i].Hp += 1;
							healed = 1;

							Sound.Event.Heal.Play();

							//Move dwarf out
							PlayerColor hexColor = map.playableHexes[playerData.dwarves[i].MapIndex].Owner;
							int mapIndex = playerData.dwarves[i].MapIndex;
							if (hexColor != playerData.dwarves[i].Owner && hexColor != PlayerColor.NONE && hexColor != PlayerColor.MONSTER)
							{
								TestForCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
								movedDwarves[i % 5] = true;
							}
							else if(hexColor == PlayerColor.MONSTER)
							{
								TestForMonsterCombat(playerData.dwarves[i], mapIndex, i, Openings.NONE);
								movedDwarves[i % 5] = true;
							}
							else 
								PlaceDwarfInHex(i, mapIndex);

						}
					}
					//Action for things that happened
					if (playerData.dwarves[i].Hp > 0)
						playerData.dwarves[i].MovesRemaining = playerData.dwarves[i].Move;
					else
					{
						movedDwarves[i % 5] = true;
						playerData.dwarves[i].MovesRemaining = 0;
					}
						if (camIsMoving)
					{
						holdCamLength = 1000;

						holdCamLoc.X = playerData.dwarves[i].Origin.X;
						holdCamLoc.Y = camera.DEPTH_NORMAL;
						holdCamLoc.Z = playerData.dwarves[i].Origin.Z;

						previousGT = gt.TotalGameTime.TotalMilliseconds;
						BOTDwarfIndex = i;

						//Add NormalNumbers
						NormalNumbers healNumbers = new NormalNumbers(NormalNumbers.NumberType.HEALING, healed, new Vector3(holdCamLoc.X, 1.1f, holdCamLoc.Z));
						healNumbers.Load(game.GraphicsDevice);
						normalNumbers.Add(healNumbers);
					}
				}
			}

			return false;
		}
		#endregion
		/// <summary>
		/// Stores information to move the camera to the newly placed object for the EOT sequence
		/// </summary>
		/// <param name="moveDirection"></param>
		/// <param name="destination"></param>
		private void CameraAutoMove(Vector3 moveDirection, Vector3 destination)
		{
			Vector3 currentPosition = camera.Position;

			Vector3 newCameraPostion = Vector3.Zero;
			newCameraPostion.X = camera.Position.X;
			newCameraPostion.Z = camera.Position.Z;

			//Test if the camera has hit its destination or should move up or down
			if (moveDirection.Y > 0)
			{
				// The camera steps toward destination.Y and snaps to it once the next step would
				// overshoot; only the Y axis is animated, X and Z are kept.
				if (currentPosition.Y + moveDirection.Y > destination.Y)
				{
					newCameraPostion.Y = destination.Y;
					autoMoveDirection.Y = 0;
				}
				else
					newCameraPostion.Y = currentPosition.Y + moveDirection.Y;
			}
			else if (moveDirection.Y < 0)
			{
				if (currentPosition.Y + moveDirection.Y < destination.Y)
				{
					newCameraPostion.Y = destination.Y;
					autoMoveDirection.Y = 0;
				}
				else
					newCameraPostion.Y = currentPosition.Y + moveDirection.Y;
			}
			else if (moveDirection.Y == 0)
			{
				//Some how stopped moving or did not move?
				newCameraPostion.Y = currentPosition.Y;
			}
			//Update Camera Position
			camera.Position = newCameraPostion;
			//Ends the automatic camera movement
			if (autoMoveDirection == Vector3.Zero)
			{
				cameraAutoMove = false;
			}
		}
		private bool AllDwarvesMoved()
		{
			//Use a boolean array instead of a list. This will be much easier to manage, and it's all local data
			for (int i = 0; i < 5; i++)
			{
				if (movedDwarves[i] == false)
					return false;
			}
			return true;
		}
		private bool NumberCombatTest(PlayHex testHex)
		{
			// This returns true as soon as the hex holds any dwarf not owned by the current
			// player; -1 marks an empty entry.
			for (int i = 0; i < testHex.Dwarves.Count; i++)
			{
				if (testHex.Dwarves[i] != -1)
				{
					if (playerData.dwarves[testHex.Dwarves[i]].Owner != currentPlayer)
						return true;
				}
			}
			return false;
		}
		#endregion
	}
}
