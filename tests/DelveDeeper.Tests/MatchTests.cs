using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DelveDeeper;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;
using DelveDeeper.Monsters;
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static GameHarness;

// A match on map 6 played through LocalGamePhase as the program runs it, the mouse
// player in the first seat and the computers in the other two.
[Collection("Game")]
public class MatchTests
{
	static object Call(object o, string method, params object[] args)
	{
		return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
	}

	static string InputMode(LocalGamePhase p) { return Get<object>(p, "inputMode").ToString(); }

	// Enter skips the intro once the game has loaded; New Game on map 6, the first team claimed
	// with the mouse, Ready, Begin. The tutorial (a saved option, not saved here) is on or off.
	static IEnumerable<int> ToMatch(DelveDeeper.DelveDeeper game, bool tutorial = false)
	{
		foreach (int w in Until(() => game.DoneLoadingContent && game.gamePhaseManager.curPhase is MainMenuPhase)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Until(() => Get<bool>(game.gamePhaseManager.curPhase, "doneWithInto"))) yield return w;
		game.options.TutorialMode = tutorial;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Click(190, 300)) yield return w;
		for (int i = 0; i < 5; i++)
			foreach (int w in Press(Keys.Down)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Click(640, 360)) yield return w;
		foreach (int w in Until(() => game.gamePhaseManager.curPhase is LocalGamePhase)) yield return w;
	}

	// A click anywhere moves the front pop-up on; the top-right corner holds nothing else.
	static IEnumerable<int> ClosePopUps(LocalGamePhase p)
	{
		for (int i = 0; i < 40 && Get<IList>(p, "popUpWindows").Count > 0; i++)
			foreach (int w in Click(1270, 10)) yield return w;
	}

	// The mouse player claims the camp under the camera, then the computers claim theirs, and the
	// first seat gets the tile menu.
	static IEnumerable<int> ThroughCampSelect(LocalGamePhase p)
	{
		PlayersData pd = Get<PlayersData>(p, "playerData");
		while (pd.CurrentPlayer == 0 && InputMode(p) == "CAMPSELECT")
		{
			foreach (int w in ClosePopUps(p)) yield return w;
			object camp = Get<IList>(p, "miningCamps")[0];
			Rectangle r = (Rectangle)Call(p, "GetProjectedCampBounds", camp);
			foreach (int w in Click(Math.Max(r.Left, 0) + 10, Math.Max(r.Top, 0) + 10)) yield return w;
		}
		foreach (int w in Until(() => pd.CurrentPlayer == 0 && InputMode(p) == "TILESELECT")) yield return w;
		foreach (int w in ClosePopUps(p)) yield return w;
	}

	[Fact]
	public void ATurnPlacesATileAndMovesADwarfOntoIt()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game, tutorial: true)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			Map map = Get<Map>(p, "map");
			foreach (int w in ThroughCampSelect(p)) yield return w;

			// The keyboard picks Dirt, then the piece the menu offers.
			TileSelectionMenu menu = Get<TileSelectionMenu>(p, "tileSelectionMenu");
			foreach (int w in Until(() => !menu.IsAnimatingOn)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			foreach (int w in Until(() => !menu.IsDepthMode && !menu.IsAnimatingOn)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			foreach (int w in ClosePopUps(p)) yield return w;
			Assert.Equal("TILEDROP", InputMode(p));

			// A hex beside the camp that takes the piece, and the turn of it that fits there.
			Tile tile = Get<Tile>(p, "curTile");
			int home = pd.dwarves[0].MapIndex;
			PlayHex homeHex = map.playableHexes[home];
			int hex = -1, rotation = -1;
			foreach (int h in new[] { homeHex.L_index, homeHex.R_index, homeHex.LL_index, homeHex.LR_index })
				for (int r = 0; r < 6 && hex == -1; r++)
					if (h != -1 && map.TestCurrentHexOpenings(tile.Depth, tile.TilesetType, r, h))
					{
						hex = h;
						rotation = r;
					}
			Assert.NotEqual(-1, hex);

			// The camera is brought over the hex; the tile is turned with the keyboard until it fits.
			p.camera.Position = new Vector3(map.playableHexes[hex].Center.X, p.camera.Position.Y, map.playableHexes[hex].Center.Z);
			foreach (int w in Until(() => Get<bool>(p, "isCentered") && map.LastCentered == hex)) yield return w;
			while (tile.Rotation != rotation)
				foreach (int w in Press(Keys.A)) yield return w;

			// Placing it with the rotate key still down: the tile is laid, and nothing turns.
			foreach (int w in PressTogether(Keys.Enter, Keys.A)) yield return w;
			Assert.Contains(Get<List<Tile>>(p, "tiles"), t => t.Index == hex);
			Assert.Equal(rotation, tile.Rotation);
			Assert.Equal("DWARF_TEAMMOVE", InputMode(p));
			foreach (int w in ClosePopUps(p)) yield return w;

			// The first dwarf's portrait, then the new tile: the dwarf walks its path onto it.
			Statbox statbox = Get<Statbox>(p, "statbox");
			foreach (int w in Until(() => !statbox.IsAnimating)) yield return w;
			Rectangle portrait = statbox.GetBounds(0);
			foreach (int w in Click(portrait.Center.X, portrait.Center.Y)) yield return w;
			foreach (int w in ClosePopUps(p)) yield return w;
			Assert.Equal("DWARF_INDIVIDUALMOVE", InputMode(p));
			int tileIndex = Get<List<Tile>>(p, "tiles").FindIndex(t => t.Index == hex);
			Rectangle target = (Rectangle)Call(p, "GetProjectedTileBounds", tileIndex);
			foreach (int w in Click(target.Center.X, target.Center.Y)) yield return w;
			foreach (int w in Until(() => Get<IList>(p, "mouseMovingDwarves").Count == 0)) yield return w;
			Assert.Equal(hex, pd.dwarves[0].MapIndex);
			Assert.Contains(0, map.playableHexes[hex].Dwarves);
		}
	}

	[Fact]
	public void OnTheFirstTurnTheMouseTakesADirtPieceButNotALockedLayer()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			foreach (int w in ThroughCampSelect(p)) yield return w;
			TileSelectionMenu menu = Get<TileSelectionMenu>(p, "tileSelectionMenu");
			foreach (int w in Until(() => !menu.IsAnimatingOn)) yield return w;

			// Stone and Deep are locked until a tunnel reaches them: clicking them does nothing.
			for (int box = 1; box <= 2; box++)
				for (int i = 0; i < 2; i++)
					foreach (int w in Click(menu.GetDepthBounds(box).Center.X, menu.GetDepthBounds(box).Center.Y)) yield return w;
			Assert.True(menu.IsDepthMode);
			Assert.Equal(0, menu.CursorLoc);

			// A click on Dirt takes it; then the middle piece, clicked once to point at it and once
			// to take it.
			foreach (int w in Click(menu.GetDepthBounds(0).Center.X, menu.GetDepthBounds(0).Center.Y)) yield return w;
			foreach (int w in Until(() => !menu.IsDepthMode && !menu.IsAnimatingOn)) yield return w;
			Assert.Equal(Depth.DIRT, menu.SelectedDepth);
			for (int i = 0; i < 2 && InputMode(p) == "TILESELECT"; i++)
				foreach (int w in Click(menu.GetTileBounds(1).Center.X, menu.GetTileBounds(1).Center.Y)) yield return w;
			Assert.Equal("TILEDROP", InputMode(p));
			Assert.Equal(Depth.DIRT, Get<Tile>(p, "curTile").Depth);
		}
	}

	// The first seat takes a piece and throws it away with End Turn, which leaves its team move.
	static IEnumerable<int> ToTeamMove(LocalGamePhase p)
	{
		TileSelectionMenu menu = Get<TileSelectionMenu>(p, "tileSelectionMenu");
		foreach (int w in Until(() => !menu.IsAnimatingOn)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Until(() => !menu.IsDepthMode && !menu.IsAnimatingOn)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in ClosePopUps(p)) yield return w;
		foreach (int w in Press(Keys.Q)) yield return w;
		foreach (int w in ClosePopUps(p)) yield return w;
		// Input comes back half a second after a discard, once the stat box is up.
		Statbox statbox = Get<Statbox>(p, "statbox");
		foreach (int w in Until(() => !statbox.IsAnimating && Get<bool>(p, "acceptMoveInput"))) yield return w;
		Assert.Equal("DWARF_TEAMMOVE", InputMode(p));
	}

	// The dwarf carries a relic of the name, one more in the phase's list.
	static void GiveRelic(LocalGamePhase p, Dwarf dwarf, RelicName name)
	{
		List<Relic> relics = Get<List<Relic>>(p, "relics");
		Relic relic = new Relic(name, dwarf.MapIndex, Get<Map>(p, "map").playableHexes[dwarf.MapIndex].Center);
		relic.Load(p.game.GraphicsDevice);
		relic.IsCarried = true;
		relics.Add(relic);
		dwarf.RelicIndex = relics.Count - 1;
	}

	[Fact]
	public void TheEndOfATurnMinesScoresTheCampAndSellsACarriedRelic()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			Map map = Get<Map>(p, "map");
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;

			// The team stands on its mine hex; a vein of gold is found there, and the second dwarf
			// has brought home a relic.
			int home = pd.dwarves[0].MapIndex;
			Treasure gold = new Treasure(TreasureType.GOLD, 3, Depth.DIRT);
			gold.Origin = map.playableHexes[home].Center;
			gold.MapIndex = home;
			gold.Load(game.GraphicsDevice);
			map.playableHexes[home].AvailableTreasure = gold;
			GiveRelic(p, pd.dwarves[1], RelicName.TRUSTY_BOOTS);

			// End Turn: the vein's three pieces go to three of the dwarves, who hand them in at the
			// camp.
			foreach (int w in Press(Keys.Q)) yield return w;
			foreach (int w in Until(() => InputMode(p) == "RELICSELL")) yield return w;
			Assert.Null(map.playableHexes[home].AvailableTreasure);
			Assert.Equal(3, pd.players[0].Score);
			Assert.Equal(3, pd.players[0].goldCollected);
			Assert.All(pd.dwarves.Take(5), d => Assert.Empty(d.Treasures));

			// The relic goes to the king for its value when the player confirms the sale.
			RelicSell sell = Get<RelicSell>(p, "relicSell");
			foreach (int w in Until(() => !sell.isAnimatingOn)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.Equal(3 + 5, pd.players[0].Score);
			Assert.Equal(1, pd.players[0].relicsCollected);
			Assert.Equal(-1, pd.dwarves[1].RelicIndex);
			foreach (int w in Until(() => pd.CurrentPlayer == 1)) yield return w;
		}
	}

	// End Turn with nothing to mine or sell hands over to the next seat at once, and turns the
	// keyboard's input off; the Q that ended the turn then no longer reads as End Turn.
	[Fact]
	public void EndTurnHandsOverAndItsKeyIsNotReadWhileInputIsOff()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;
			foreach (int w in Press(Keys.Q)) yield return w;
			Assert.Equal(1, Get<PlayersData>(p, "playerData").CurrentPlayer);
			Assert.False(game.handlers[4].AllowInput);
			Assert.False(game.handlers[4].IsCommandActive(Command.ENDTURN));
		}
	}

	// A pile on a hex, with the treasures given, at the end of the board's pile list.
	static TreasurePile AddPile(LocalGamePhase p, int hex, params TreasureType[] treasures)
	{
		Map map = Get<Map>(p, "map");
		List<TreasurePile> piles = Get<List<TreasurePile>>(p, "treasurePiles");
		TreasurePile pile = new TreasurePile(treasures[0], map.playableHexes[hex].Center, hex);
		pile.Load(p.game.GraphicsDevice);
		foreach (TreasureType t in treasures)
			pile.AddTreasure(t);
		piles.Add(pile);
		map.playableHexes[hex].TreasureIndex = piles.Count - 1;
		return pile;
	}

	// The first dwarf, picked from the team menu, loots a pile that holds just what it has room
	// for; the emptied pile leaves the board and its hex, and the pile after it keeps its hex.
	[Fact]
	public void ADwarfLootsAPileItHasRoomForAndTheEmptiedPileLeavesItsHex()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			Map map = Get<Map>(p, "map");
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;

			Dwarf dwarf = pd.dwarves[0];
			int here = dwarf.MapIndex, there = map.playableHexes[here].L_index;
			TreasurePile full = AddPile(p, here, Enumerable.Repeat(TreasureType.GOLD, dwarf.Capacity - dwarf.Treasures.Count).ToArray());
			TreasurePile next = AddPile(p, there, TreasureType.GEM);
			List<TreasurePile> piles = Get<List<TreasurePile>>(p, "treasurePiles");
			Call(p, "dwarfMenu_callback", 0);
			Call(p, "LootTreasurePile", piles.IndexOf(full), here);
			yield return 2;

			Assert.Equal(dwarf.Capacity, dwarf.Treasures.Count);
			Assert.DoesNotContain(full, piles);
			Assert.Equal(-1, map.playableHexes[here].TreasureIndex);
			Assert.Same(next, piles[map.playableHexes[there].TreasureIndex]);
		}
	}

	// The map's first dirt party comes out two hexes left of the first seat's camp, along a
	// road that leads to it, as TransitionToEnemyMove puts a party on a dug hex.
	static List<Monster> PartyBesideTheCamp(LocalGamePhase p)
	{
		Map map = Get<Map>(p, "map");
		PlayersData pd = Get<PlayersData>(p, "playerData");
		MonsterManager monsters = Get<MonsterManager>(p, "monsterManager");
		int left = map.playableHexes[pd.dwarves[0].MapIndex].L_index;
		int farLeft = map.playableHexes[left].L_index;
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, left);
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, farLeft);
		MonsterParty party = Get<List<MonsterParty>>(p, "dirtParties")[0];
		for (int i = 0; i < party.Count; i++)
			monsters.AddSpecificMonsterToHex(party.GetMonsterByIndex(i), p.game.GraphicsDevice, p.game.Content,
				map.playableHexes[farLeft], farLeft, p.game.randomClass, p.game.options.MonsterSaturation);
		return monsters.monsters.Skip(monsters.monsters.Count - party.Count).ToList();
	}

	[Fact]
	public void TheMonsterTurnWalksAPartyIntoAFightAndThenTheNextTurnBegins()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;
			int home = pd.dwarves[0].MapIndex;
			List<Monster> party = PartyBesideTheCamp(p);
			int[] scores = pd.players.Select(pl => pl.Score).ToArray();
			TurnCounter turns = Get<TurnCounter>(p, "turnCounter");
			IList combats = Get<IList>(p, "combats");

			// The turn's end hands over to the monsters (what the last seat's upkeep leads to).
			Call(p, "TransitionToEnemyMove", false);
			Assert.Equal(2, turns.CurrentTurn);
			bool fought = false, upkeepWithoutPlayer = false;
			while (pd.CurrentPlayer == -1)
			{
				fought |= combats.Count > 0 && party.Any(m => m.mapIndex == home);
				upkeepWithoutPlayer |= InputMode(p).StartsWith("EOT");
				if (Get<IList>(p, "popUpWindows").Count > 0)
					foreach (int w in ClosePopUps(p)) yield return w;
				else
					yield return 0;
			}

			// The party walked up the road into the camp and fought the team there; once that
			// was settled the next turn began with the first seat, and no one's upkeep ran again.
			Assert.True(fought);
			Assert.False(upkeepWithoutPlayer);
			Assert.Empty(combats);
			Assert.Equal(scores, pd.players.Select(pl => pl.Score).ToArray());
			foreach (int w in Until(() => InputMode(p) == "TILESELECT")) yield return w;
			Assert.Equal(0, pd.CurrentPlayer);
		}
	}

	// A tutorial pop-up pauses a fight with its units.
	[Fact]
	public void AFightHeldByATutorialPopUpAfterAMonstersStrikeIsChosenGoesOnOnceItIsClickedAway()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;
			// No strike is a critical hit, so no crit pop-up comes before the tutorial's: the end of
			// a pop-up in front of it would lift the pause.
			foreach (Monster m in PartyBesideTheCamp(p))
				m.critChance = -1;
			foreach (Dwarf d in Get<PlayersData>(p, "playerData").dwarves)
				typeof(Dwarf).GetField("critChance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, -1);
			IList combats = Get<IList>(p, "combats");
			Call(p, "TransitionToEnemyMove", false);

			// The party attacks the camp; as soon as a monster is picked to strike, and before its
			// strike begins, a tutorial pop-up comes up and is held for longer than a swing takes.
			foreach (int w in Until(() => InputMode(p) == "COMBATRESOULITON" && combats.Count > 0
				&& Get<List<CombatState>>(combats[0], "attackerStates").Contains(CombatState.MOVING))) yield return w;
			Get<IList>(p, "popUpWindows").Add(Get<Tutorial>(p, "tutorial").GetMessage(Tutorial.PopUpTriggers.PICK_UP_RELIC, game));
			yield return 600;
			Assert.True(Get<bool>(p, "pauseInputForPopUps"));

			for (int i = 0; i < 3600 && InputMode(p) == "COMBATRESOULITON"; i++)
			{
				foreach (int w in ClosePopUps(p)) yield return w;
				yield return 0;
			}
			Assert.NotEqual("COMBATRESOULITON", InputMode(p));
		}
	}

	[Fact]
	public void TheShippedMapsRoomsSellARelicScoreLootAndHealAtTheTurnsEnd()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			Map map = Get<Map>(p, "map");
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;

			// Map 6 has a bazaar, a bank and a fairy fountain, each on a tunnel already dug.
			int bazaar = Get<List<Bazaar>>(p, "bazaars").Single().PlayHexIndex;
			int bank = Get<List<Bank>>(p, "banks").Single().PlayHexIndex;
			int fountain = Get<List<Fairy>>(p, "fountains").Single().PlayHexIndex;
			Assert.True(map.playableHexes[bazaar].HasBazaar && map.playableHexes[bank].HasBank && map.playableHexes[fountain].HasFountain);
			Assert.All(new[] { bazaar, bank, fountain }, room => Assert.Contains(Get<List<Tile>>(p, "tiles"), t => t.Index == room));

			// The first dwarf carries a relic onto the bazaar, the second two gems onto the bank, and
			// a hurt dwarf of the next seat steps onto the fountain.
			pd.dwarves[1].AddTreasure(TreasureType.GEM);
			pd.dwarves[1].AddTreasure(TreasureType.GEM);
			pd.dwarves[5].Hp = 1;
			foreach ((int dwarf, int room) in new[] { (0, bazaar), (1, bank), (5, fountain) })
			{
				Call(p, "UnanchorDwarfFromHex", dwarf);
				Call(p, "MoveDwarf", pd.dwarves[dwarf], room, dwarf / 5 * 5, dwarf % 5, Openings.NONE);
			}
			GiveRelic(p, pd.dwarves[0], RelicName.HAMMERPANTS);

			// End Turn: the bank takes its fee of two from the gems' four points; the bazaar buys the
			// relic for its value less two.
			int score = pd.players[0].Score;
			foreach (int w in Press(Keys.Q)) yield return w;
			foreach (int w in Until(() => InputMode(p) == "RELICSELL")) yield return w;
			Assert.Equal(score + 2, pd.players[0].Score);
			Assert.Empty(pd.dwarves[1].Treasures);
			RelicSell sell = Get<RelicSell>(p, "relicSell");
			foreach (int w in Until(() => !sell.isAnimatingOn)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.Equal(score + 2 + 4 - 2, pd.players[0].Score);
			Assert.Equal(-1, pd.dwarves[0].RelicIndex);

			// The next seat's turn begins with its upkeep, which heals the dwarf at the fountain.
			foreach (int w in Until(() => pd.CurrentPlayer == 1 && InputMode(p) != "BOT_MAINTENENCE_HEALING")) yield return w;
			Assert.Equal(pd.dwarves[5].MaxHp, pd.dwarves[5].Hp);
		}
	}

	// Scores may fall below nothing (a bogus relic sells at a loss); the end screen still ends.
	[Theory]
	[InlineData(4, 0, new[] { 0 })]
	[InlineData(-3, -3, new[] { 0, 1, 2 })]
	public void TheLastTurnEndsInTheAwardsAndThenTheMainMenu(int firstSeatScore, int otherScores, int[] winners)
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			foreach (int w in ThroughCampSelect(p)) yield return w;
			foreach (int w in ToTeamMove(p)) yield return w;

			// The final turn, with the scores given; its end hands over to the monsters.
			TurnCounter turns = Get<TurnCounter>(p, "turnCounter");
			turns.CurrentTurn = turns.totalTurns;
			foreach (Player player in pd.players)
				player.Score = otherScores;
			pd.players[0].Score = firstSeatScore;
			Call(p, "TransitionToEnemyMove", false);

			// The game is over: the end screen stacks each team's coins and names the winner, and
			// every team has its award.
			foreach (int w in Until(() => Get<EndGame>(p, "endGame") != null && Get<EndGame>(p, "endGame").isFinished)) yield return w;
			EndGame end = Get<EndGame>(p, "endGame");
			Assert.Equal(winners, Get<List<int>>(end, "winningPlayers"));
			Assert.All(Get<string[]>(end, "awardStrings").Take(3), Assert.NotNull);

			// Enter leaves it for the main menu, past the intro, and the menu theme starts (the
			// stand-in theme is a tenth of a second long, so it is heard on the frame it starts).
			KeyboardKeys().Add(Keys.Enter);
			foreach (int w in Until(() => game.gamePhaseManager.curPhase is MainMenuPhase)) yield return w;
			KeyboardKeys().Remove(Keys.Enter);
			MainMenuPhase menu = (MainMenuPhase)game.gamePhaseManager.curPhase;
			Assert.True(menu.menutheme.IsPlaying);
			Assert.True(Get<bool>(menu, "doneWithInto"));
		}
	}

	// F1 opens the pause menu; the keyboard walks to an item and picks it; F1 resumes. The pointer
	// is moved off the menu, which follows the item under it.
	static IEnumerable<int> PauseMenuItem(LocalGamePhase p, int item)
	{
		Mouse.SetPosition(5, 5);
		foreach (int w in Press(Keys.F1)) yield return w;
		while (Get<Menu>(p, "PauseMenu").CurrentElement != item)
			foreach (int w in Press(Keys.Down)) yield return w;
		foreach (int w in Press(Keys.Enter)) yield return w;
		foreach (int w in Press(Keys.F1)) yield return w;
		Assert.Equal("NONE", Get<object>(p, "pauseMode").ToString());
	}

	[Fact]
	public void AComputerInTheFirstSeatPlaysItsOwnTurn()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMatch(game)) yield return w;
			LocalGamePhase p = (LocalGamePhase)game.gamePhaseManager.curPhase;
			PlayersData pd = Get<PlayersData>(p, "playerData");
			List<Tile> tiles = Get<List<Tile>>(p, "tiles");

			// Pause, Abandon Control: the first seat goes to the computer from its next choice on,
			// so the mouse still claims its camp.
			foreach (int w in ClosePopUps(p)) yield return w;
			foreach (int w in PauseMenuItem(p, 1)) yield return w;
			Assert.False(pd.players[0].isHuman);
			while (pd.CurrentPlayer == 0 && InputMode(p) == "CAMPSELECT")
			{
				foreach (int w in ClosePopUps(p)) yield return w;
				Rectangle r = (Rectangle)Call(p, "GetProjectedCampBounds", Get<IList>(p, "miningCamps")[0]);
				foreach (int w in Click(Math.Max(r.Left, 0) + 10, Math.Max(r.Top, 0) + 10)) yield return w;
			}

			// Once the others have their camps, the first seat's computer lays its tile, moves its
			// team and hands over to the second seat.
			foreach (int w in Until(() => pd.CurrentPlayer == 0 && Get<object>(p, "dwarfAIMode").ToString() == "TILESELECT")) yield return w;
			int laid = tiles.Count;
			// The second seat found no place for a tile on its last search.
			pd.players[1].noValidMovesLeft = true;
			foreach (int w in Until(() => pd.CurrentPlayer == 1)) yield return w;
			Assert.Equal(laid + 1, tiles.Count);

			// It sits out this tile select and moves its team, and searches again next turn.
			foreach (int w in Until(() => Get<object>(p, "dwarfAIMode").ToString() == "DWARF_TEAMMOVE")) yield return w;
			Assert.Equal(laid + 1, tiles.Count);
			Assert.False(pd.players[1].noValidMovesLeft);
		}
	}

	[Fact]
	public void ARelicSellsForItsValueLessTwoAtABazaarAndABogusOneCountsAsBogus()
	{
		PlayersData pd = new PlayersData();
		DwarfType[] team = { DwarfType.SCOUT, DwarfType.MINER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER };
		pd.AddPlayer(PlayerColor.RED, true, PlayerIndex.One, new Random(1), team, false);
		RelicSell sell = new RelicSell(Vector2.Zero, Vector2.Zero, Vector2.Zero);

		// A cranky old man (a bogus fossil, -3) brought home to the camp.
		sell.AddRelicToSell(new Relic(RelicName.OLD_MAN, 0, Vector3.Zero), 0, false);
		Assert.Equal(-3, sell.SellRelic(pd, pd.dwarves));
		Assert.Equal(-3, pd.players[0].Score);
		Assert.Equal(1, pd.players[0].bogusRelicsCollected);
		Assert.Equal(0, pd.players[0].relicsCollected);

		// Hammerpants (dusty clothing, 4) sold at a bazaar.
		sell.AddRelicToSell(new Relic(RelicName.HAMMERPANTS, 0, Vector3.Zero), 0, true);
		Assert.Equal(2, sell.SellRelic(pd, pd.dwarves));
		Assert.Equal(-1, pd.players[0].Score);
		Assert.Equal(1, pd.players[0].relicsCollected);
		Assert.Equal(1, pd.players[0].bogusRelicsCollected);
	}

	[Fact]
	public void AComputerWhoseTileFitsNowhereSaysSoAndSearchesAgainTheNextTurn()
	{
		// Red and blue have claimed their camps; every hex not yet dug is closed.
		Map map = new Map(-350, 525, 350, 402, "Cave of Crittery");
		map.Init();
		List<MiningCamp> camps = new List<MiningCamp> { new MiningCamp(map.GetMiningCampCenter(0)), new MiningCamp(map.GetMiningCampCenter(1)) };
		map.InitMiningCamps(camps);
		PlayerColor[] colors = { PlayerColor.RED, PlayerColor.BLUE };
		for (int i = 0; i < 2; i++)
		{
			camps[i].playerColor = colors[i];
			map.CleanUpUsedCamps(camps[i].MapIndices);
			foreach (int hex in camps[i].MapIndices)
				map.playableHexes[hex].Owner = map.playableHexes[hex].mineOwner = colors[i];
		}
		foreach (PlayHex hex in map.playableHexes.Where(h => h.Openings == Openings.NONE))
			hex.Openings = Openings.BLOCKED;
		PlayersData pd = new PlayersData();
		pd.AddPlayer(PlayerColor.RED, false, PlayerIndex.One, new Random(1), null, false);
		foreach (Dwarf d in pd.dwarves)
			d.MapIndex = camps[0].MapIndices[2];
		LocalGamePhase lgp = (LocalGamePhase)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(LocalGamePhase));
		lgp.camera = new CameraComponent(null);
		DwarfAI ai = pd.players[0].dwarfAI;
		Random random = new Random(1);

		// The search from its dwarves finds nothing: no tile, and the flag on which the phase
		// discards the turn (and clears the flag).
		Assert.Null(ai.UpdateTileDrop(lgp, map.playableHexes, map, camps, pd.dwarves, PlayerColor.RED, 1, random));
		Assert.True(ai.failedToFindTileDrop);
		ai.failedToFindTileDrop = false;

		// The next turn searches again and fails again, rather than laying a tile on hex 0.
		Tile tile = null;
		for (int i = 0; i < 1000 && tile == null && !ai.failedToFindTileDrop; i++)
			tile = ai.UpdateTileDrop(lgp, map.playableHexes, map, camps, pd.dwarves, PlayerColor.RED, 2, random);
		Assert.Null(tile);
		Assert.True(ai.failedToFindTileDrop);
		ai.failedToFindTileDrop = false;

		// From turn 6 a roll of 5 makes it dig toward the blue camp instead; that search finds
		// nothing either, which it signals with a blocked tile on no hex.
		ai.aiPriorities.aiType = AIType.BASTARD;
		Random bastard = new Random(Enumerable.Range(0, 100).First(seed => new Random(seed).Next(1, 6) == 5));
		Assert.Null(ai.UpdateTileDrop(lgp, map.playableHexes, map, camps, pd.dwarves, PlayerColor.RED, 6, bastard));
		tile = ai.UpdateTileDrop(lgp, map.playableHexes, map, camps, pd.dwarves, PlayerColor.RED, 6, bastard);
		Assert.Equal(Depth.SPECIAL, tile.Depth);
		Assert.Equal(-1, tile.Index);

		// The turn after, it searches afresh.
		ai.aiPriorities.aiType = AIType.NORMAL;
		Assert.Null(ai.UpdateTileDrop(lgp, map.playableHexes, map, camps, pd.dwarves, PlayerColor.RED, 7, random));
		Assert.True(ai.failedToFindTileDrop);
	}

	// The keys MonoGame reports as down.
	static List<Keys> KeyboardKeys()
	{
		return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	// Holds two keys down in the same frames.
	static IEnumerable<int> PressTogether(Keys a, Keys b)
	{
		List<Keys> keys = KeyboardKeys();
		keys.Add(a);
		keys.Add(b);
		yield return 2;
		keys.Remove(a);
		keys.Remove(b);
		yield return 20;
	}
}
