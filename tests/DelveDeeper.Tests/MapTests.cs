/*
 * Exercises the Map of a built-in map without any graphics. Each test builds the map from its name
 * and runs Init, and most claim the first mining camp as a game would before digging hexes with
 * UpdateHexOpenings. The checks cover how a laid tile's roads are kept or closed against its dug
 * neighbours, which tiles may be laid where, finding the hex under a world point, how far a dwarf
 * may walk, and room cells taken from the map's data. A last test loads a map's treasures, piles,
 * relics, monsters and parties through MapLoader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DelveDeeper;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework;
using Xunit;

public class MapTests
{
	static Map NewMap(string mapName)
	{
		Map map = new Map(-350, 525, 350, 402, mapName);
		// Init runs before anything else, since every test reads playableHexes straight after.
		map.Init();
		return map;
	}

	// Claims the map's first camp as LocalGamePhase does; returns its left, right and mine hexes.
	static int[] ClaimFirstCamp(Map map)
	{
		MiningCamp camp = new MiningCamp(map.GetMiningCampCenter(0));
		map.InitMiningCamps(new List<MiningCamp> { camp });
		// The camp is both registered and cleaned up with its own MapIndices, whose third entry is
		// the mine hex the tests dig out from.
		map.CleanUpUsedCamps(camp.MapIndices);
		return camp.MapIndices;
	}

	[Fact]
	public void ARoadIntoADugHexWithNoMatchingOpeningIsClosed()
	{
		Map map = NewMap("Cave of Crittery");
		int[] camp = ClaimFirstCamp(map);
		PlayHex mine = map.playableHexes[camp[2]];

		// The camp's left hex leads down into the hex left of the mine; a straight there has no road up.
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, mine.L_index);
		Assert.Equal(Openings.LEFT | Openings.RIGHT, map.playableHexes[mine.L_index].Openings);
		Assert.Equal(Openings.LOWERRIGHT, map.playableHexes[camp[0]].Openings);

		// Below both, a manifold's road up-left meets the straight, which has no road down-right.
		map.UpdateHexOpenings(TilesetType.MANIFOLD, 0, mine.LL_index);
		// A manifold in its first turn has UPPERLEFT, LEFT, RIGHT and UPPERRIGHT, as the room test
		// below shows. Here UPPERLEFT is dropped against the straight, and the other three stay.
		Assert.Equal(Openings.LEFT | Openings.RIGHT | Openings.UPPERRIGHT, map.playableHexes[mine.LL_index].Openings);
	}

	[Fact]
	public void ATileFitsOnlyAnUnexploredHexOfItsDepthWhereOneOfItsRoadsMeetsAnOpening()
	{
		Map map = NewMap("Cave of Crittery");
		int[] camp = ClaimFirstCamp(map);
		int left = map.playableHexes[camp[2]].L_index;

		Assert.True(map.TestCurrentHexOpenings(Depth.DIRT, TilesetType.STRAIGHT, 0, left));
		// Same hex and piece but stone: the hex beside the camp is not of that depth.
		Assert.False(map.TestCurrentHexOpenings(Depth.STONE, TilesetType.STRAIGHT, 0, left));
		// Two hexes out, no dug neighbour opens toward it, so nothing may be laid there yet.
		Assert.False(map.TestCurrentHexOpenings(Depth.DIRT, TilesetType.STRAIGHT, 0, map.playableHexes[left].L_index));
		// The mine hex is already dug and so is not unexplored.
		Assert.False(map.TestCurrentHexOpenings(Depth.DIRT, TilesetType.STRAIGHT, 0, camp[2]));
	}

	[Fact]
	public void TheHexUnderAPointIsFoundAndBecomesLastCentered()
	{
		Map map = NewMap("Cave of Crittery");
		PlayHex hex = map.playableHexes[100];
		// The point lies 900 above the hex and 120 and -90 off its center across the ground, and
		// it still belongs to that hex.
		Vector3 point = hex.Center + new Vector3(120, 900, -90);

		Assert.Equal(new Vector2(hex.Column, hex.Row), map.GetCurrentHex(point));
		Assert.Equal(hex.Center, map.GetNearestCenter(new BoundingSphere(point, 0)));
		Assert.Equal(100, map.LastCentered);
		// With true, the lookup answers with a hex index, and with -1 for a point that is on no
		// hex.
		Assert.Equal(-1, map.GetCurrentHex(new Vector3(-5000, 0, 5000), true));
	}

	[Fact]
	public void ADwarfMovesAlongConnectedRoadsAsFarAsItsMovesReach()
	{
		Map map = NewMap("Cave of Crittery");
		int mine = ClaimFirstCamp(map)[2];
		int left = map.playableHexes[mine].L_index;
		int farLeft = map.playableHexes[left].L_index;
		// Two straights in their first turn join the mine, the hex left of it and the one beyond
		// by their LEFT and RIGHT roads.
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, left);
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, farLeft);

		List<int> oneMove = map.GetValidHexMoveListForIndividualDwarf(mine, 1);
		// The list begins with the hex the dwarf starts on, and each step along a connected road
		// costs one move.
		Assert.Equal(mine, oneMove[0]);
		Assert.Contains(left, oneMove);
		Assert.DoesNotContain(farLeft, oneMove);
		Assert.Contains(farLeft, map.GetValidHexMoveListForIndividualDwarf(mine, 2));
	}

	[Fact]
	public void ARoomCellIsATileAlreadyLaidWithTheShapeAndTurnOfItsId()
	{
		Map map = NewMap("Cave of Crittery");
		List<Tile> rooms = new List<Tile>();
		// Every cell of the grid is asked, and InitRooms returns a Tile only for a room cell.
		for (int y = 0; y < map.Length; y++)
			for (int x = 0; x < map.Width; x++)
				if (map.InitRooms(x, y, 2) is Tile room)
					rooms.Add(room);

		// Map 6 has a bazaar, a bank and a fountain (361, 461, 561): manifolds in their first turn, on dirt.
		Assert.Equal(3, rooms.Count);
		Tile bazaar = rooms.Single(t => t.HasBazaar);
		Assert.Single(rooms, t => t.HasBank);
		Assert.Single(rooms, t => t.HasFountain);
		Assert.All(rooms, t => Assert.Equal((TilesetType.MANIFOLD, 0, Depth.DIRT), (t.TilesetType, t.Rotation, t.Depth)));

		// The hex is dug with the manifold's roads: a straight laid on its left leads a dwarf in.
		PlayHex hex = map.playableHexes[bazaar.Index];
		Assert.Equal(Openings.UPPERLEFT | Openings.LEFT | Openings.RIGHT | Openings.UPPERRIGHT, hex.Openings);
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, hex.L_index);
		// One move from that straight reaches the bazaar through the manifold's LEFT road.
		Assert.Contains(bazaar.Index, map.GetValidHexMoveListForIndividualDwarf(hex.L_index, 1));
	}

	[Fact]
	public void AWalkGoesNoFurtherThanAHexHoldingMonsters()
	{
		Map map = NewMap("Cave of Crittery");
		int mine = ClaimFirstCamp(map)[2];
		int left = map.playableHexes[mine].L_index;
		int farLeft = map.playableHexes[left].L_index;
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, left);
		map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, farLeft);
		// Monster index 0 now stands on the near hex, so even with two moves the walk stops there.
		map.playableHexes[left].Monsters.Add(0);

		List<int> moves = map.GetValidHexMoveListForIndividualDwarf(mine, 2);
		Assert.Contains(left, moves);
		Assert.DoesNotContain(farLeft, moves);
	}

	[Fact]
	public void ABuiltInMapLoadsItsTreasuresPilesRelicsMonstersAndParties()
	{
		// MapLoader keeps its files under LocalApplicationData, which follows XDG_DATA_HOME on Linux.
		string dataHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DelveDeeperMapTests");
		System.IO.Directory.CreateDirectory(dataHome);
		string savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
		try
		{
			// Only randomClass and options are read from the game while loading.
			DelveDeeper.DelveDeeper dd = (DelveDeeper.DelveDeeper)RuntimeHelpers.GetUninitializedObject(typeof(DelveDeeper.DelveDeeper));
			dd.randomClass = new Random(1);
			dd.options = new GameOptions();

			string mapName = "Escape From Slime Mountain";
			Map map = NewMap(mapName);
			MapLoader loader = new MapLoader(mapName, dd);
			// All the Seralize calls run on the loader before the Load calls below receive it, and
			// the parties are run once for each of the four depths.
			loader.SeralizeRelics(dd);
			loader.SeralizeTreasurePiles(dd, map.playableHexes);
			loader.SeralizeMonsters(dd);
			loader.SeralizeTreasures(dd);
			foreach (Depth depth in new[] { Depth.DIRT, Depth.STONE, Depth.DEEP, Depth.SPECIAL })
				loader.SeralizeMonsterParties(dd, depth);

			// Each Load call places what it loads on the map's hexes, and the asserts below check
			// these one by one.
			List<TreasurePile> piles = map.LoadMapTreasurePiles(null, dd, loader);
			List<Relic> relics = map.LoadMapRelics(null, dd, loader);
			MonsterManager monsterManager = new MonsterManager();
			map.LoadMapMonsters(null, null, monsterManager, loader, dd);
			List<Treasure> treasures = map.LoadMapTreasures(null, loader, dd);

			Assert.Equal(24, treasures.Count);
			// The treasure is put on its hex as the same object, not a copy.
			Assert.Same(treasures[0], map.playableHexes[treasures[0].MapIndex].AvailableTreasure);
			Assert.Equal(6, piles.Count);
			Assert.Equal(0, map.playableHexes[piles[0].MapIndex].TreasureIndex);
			Assert.Equal(14, relics.Count);
			Assert.Contains(0, map.playableHexes[relics[0].MapIndex].relicIndices);
			Assert.Equal(11, monsterManager.monsters.Count);
			Assert.Contains(0, map.playableHexes[monsterManager.monsters[0].mapIndex].Monsters);
			foreach (Depth depth in new[] { Depth.DIRT, Depth.STONE, Depth.DEEP, Depth.SPECIAL })
				Assert.NotEmpty(map.LoadMonsterParty(depth, loader, dd));
		}
		finally
		{
			// The old value is put back even when an assert fails, so later tests see the
			// environment unchanged.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome);
		}
	}
}
