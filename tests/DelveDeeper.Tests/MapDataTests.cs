/*
 * Builds one MapData with every section filled, sends it through Serialize and a fresh instance's
 * Deserialize, and requires each field, count and array to come back equal. A second test cuts the
 * byte stream short and requires the read to fail with MapReadException rather than return a
 * partial map.
 */
using System;
using JalneNex.MapData;
using Xunit;

public class MapDataTests
{
	static MapData NewMap()
	{
		// The map is 3 wide and 2 high, so playableHexMap is [3, 2] and read as [x, y]. Each party
		// table is rectangular, sized by its largest party, so the second dirt party's single
		// monster leaves a 0 in its row that the round trip must keep.
		return new MapData {
			mapName = "Test Map", mapDescription = "A small map", width = 3, height = 2,
			depth_deep = 40, depth_stone = 20, backgroundType = BackgroundType.HILLS,
			playableHexMap = new int[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } },
			mineralCount = 2, mineralPlayHexIds = new[] { 7, 8 }, mineralAmmounts = new[] { 100, 200 },
			mineralTypes = new[] { TreasureType.GEM, TreasureType.MITHRIL },
			pileCount = 1, pilePlayHexIds = new[] { 9 }, pileGoldAmmounts = new[] { 10 },
			pileGemAmmounts = new[] { 11 }, pileMithrilAmmounts = new[] { 12 },
			relicCount = 1, relicPlayHexIds = new[] { 13 }, relicDepths = new[] { 2 },
			monsterCount = 2, monsterPlayHexIds = new[] { 14, 15 }, monsterTypes = new[] { 3, 4 },
			dirtPartyCount = 2, dirtPartyCounts = new[] { 2, 1 }, dirtPartyMonsters = new int[,] { { 1, 2 }, { 3, 0 } },
			stonePartyCount = 1, stonePartyCounts = new[] { 1 }, stonePartyMonsters = new int[,] { { 5 } },
			deepPartyCount = 1, deepPartyCounts = new[] { 3 }, deepPartyMonsters = new int[,] { { 6, 7, 8 } },
			bonusPartyCount = 1, bonusPartyCounts = new[] { 2 }, bonusPartyMonsters = new int[,] { { 9, 10 } },
		};
	}

	[Fact]
	public void SerializeThenDeserializeKeepsEveryField()
	{
		MapData src = NewMap();
		// Deserialize runs on a new, empty MapData and its result is what gets checked, so every
		// value compared below has passed through the bytes.
		MapData dat = new MapData().Deserialize(src.Serialize());

		Assert.Equal((src.mapName, src.mapDescription, src.width, src.height, src.depth_deep, src.depth_stone, src.backgroundType),
			(dat.mapName, dat.mapDescription, dat.width, dat.height, dat.depth_deep, dat.depth_stone, dat.backgroundType));
		// NewMap never sets background, so the name Hills has to be derived from backgroundType
		// during the round trip.
		Assert.Equal("Hills", dat.background);
		Assert.Equal(src.playableHexMap, dat.playableHexMap);
		Assert.Equal((src.mineralCount, src.pileCount, src.relicCount, src.monsterCount),
			(dat.mineralCount, dat.pileCount, dat.relicCount, dat.monsterCount));
		Assert.Equal(src.mineralPlayHexIds, dat.mineralPlayHexIds);
		Assert.Equal(src.mineralAmmounts, dat.mineralAmmounts);
		Assert.Equal(src.mineralTypes, dat.mineralTypes);
		Assert.Equal(src.pilePlayHexIds, dat.pilePlayHexIds);
		Assert.Equal(src.pileGoldAmmounts, dat.pileGoldAmmounts);
		Assert.Equal(src.pileGemAmmounts, dat.pileGemAmmounts);
		Assert.Equal(src.pileMithrilAmmounts, dat.pileMithrilAmmounts);
		Assert.Equal(src.relicPlayHexIds, dat.relicPlayHexIds);
		Assert.Equal(src.relicDepths, dat.relicDepths);
		Assert.Equal(src.monsterPlayHexIds, dat.monsterPlayHexIds);
		Assert.Equal(src.monsterTypes, dat.monsterTypes);
		Assert.Equal((src.dirtPartyCount, src.stonePartyCount, src.deepPartyCount, src.bonusPartyCount),
			(dat.dirtPartyCount, dat.stonePartyCount, dat.deepPartyCount, dat.bonusPartyCount));
		Assert.Equal(src.dirtPartyCounts, dat.dirtPartyCounts);
		Assert.Equal(src.dirtPartyMonsters, dat.dirtPartyMonsters);
		Assert.Equal(src.stonePartyCounts, dat.stonePartyCounts);
		Assert.Equal(src.stonePartyMonsters, dat.stonePartyMonsters);
		Assert.Equal(src.deepPartyCounts, dat.deepPartyCounts);
		Assert.Equal(src.deepPartyMonsters, dat.deepPartyMonsters);
		Assert.Equal(src.bonusPartyCounts, dat.bonusPartyCounts);
		Assert.Equal(src.bonusPartyMonsters, dat.bonusPartyMonsters);
	}

	[Fact]
	public void DeserializeOfTruncatedBytesThrowsMapReadException()
	{
		byte[] bytes = NewMap().Serialize();
		// Dropping just the final byte is enough: a read that runs out of bytes must surface as
		// MapReadException.
		Array.Resize(ref bytes, bytes.Length - 1);

		Assert.Throws<MapReadException>(() => new MapData().Deserialize(bytes));
	}
}
