/*
 * Converts a game map between a MapData object and a flat big-endian byte array. MapData keeps the
 * map in public fields: a width-by-height grid of ints, parallel arrays for minerals, treasure
 * piles, relics and monsters, and four groups of monster parties, each section led by its count.
 * Serialize writes a fixed 460-byte header and then these sections in a fixed order. Deserialize
 * reads them back in the same order into a new MapData, and calls ReadCount and CheckPartyMonsters
 * to throw MapReadException before a read would pass the end of the array. Both paths set the
 * background text from the enum through GetBackgroundString.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace JalneNex.MapData
{
	public class MapData
	{
		/// <summary>
		/// Stored as ASCII in the first 40 bytes of the serialized form; Deserialize trims the
		/// trailing NUL padding.
		/// </summary>
		public string mapName;
		/// <summary>
		/// Stored as ASCII in the 400 bytes starting at offset 40, and trimmed of NUL padding on
		/// read.
		/// </summary>
		public string mapDescription;
		public int width;
		public int height;
		/// <summary>
		/// Each depth is stored as a 32-bit big-endian int, at header offsets 448 and 452.
		/// </summary>
		public int depth_deep, depth_stone;
		/// <summary>
		/// Display text derived from backgroundType; it is never written to the byte array itself,
		/// only recomputed.
		/// </summary>
		public string background;
		public BackgroundType backgroundType;
		/// <summary>
		/// Indexed [x, y], with x below width and y below height; Serialize walks it row by row.
		/// </summary>
		public int[,] playableHexMap;
		/// <summary>
		/// How many entries of the three mineral arrays are written; the arrays are parallel, so
		/// index i in each describes the same mineral.
		/// </summary>
		public int mineralCount;
		public int[] mineralPlayHexIds;
		public int[] mineralAmmounts;
		public TreasureType[] mineralTypes;
		/// <summary>
		/// Entry i of the four pile arrays together describes one pile: its hex id and its gold,
		/// gem and mithril amounts.
		/// </summary>
		public int pileCount;
		public int[] pilePlayHexIds;
		public int[] pileGoldAmmounts;
		public int[] pileGemAmmounts;
		public int[] pileMithrilAmmounts;
		/// <summary>
		/// Relic i is described by relicPlayHexIds[i] and relicDepths[i].
		/// </summary>
		public int relicCount;
		public int[] relicPlayHexIds;
		public int[] relicDepths;
		/// <summary>
		/// Monster i is described by monsterPlayHexIds[i] and monsterTypes[i].
		/// </summary>
		public int monsterCount;
		public int[] monsterPlayHexIds;
		public int[] monsterTypes;
		/// <summary>
		/// dirtPartyCounts[i] is the number of monsters in party i, and dirtPartyMonsters[i, j]
		/// holds its j-th monster. After Deserialize each row is as wide as the largest party, and
		/// unused columns are zero.
		/// </summary>
		public int dirtPartyCount;
		public int[] dirtPartyCounts;
		public int[,] dirtPartyMonsters;
		/// <summary>
		/// Same layout as the dirt parties.
		/// </summary>
		public int stonePartyCount;
		public int[] stonePartyCounts;
		public int[,] stonePartyMonsters;
		/// <summary>
		/// Same layout as the dirt parties.
		/// </summary>
		public int deepPartyCount;
		public int[] deepPartyCounts;
		public int[,] deepPartyMonsters;
		/// <summary>
		/// Same layout as the dirt parties.
		/// </summary>
		public int bonusPartyCount;
		public int[] bonusPartyCounts;
		public int[,] bonusPartyMonsters;
		
		/// <summary>
		/// Leaves arrays null, counts zero and background null; Deserialize starts from such an
		/// object and fills every field.
		/// </summary>
		public MapData()
		{		
		}
		/// <summary>
		/// Copies field values, so arrays go by reference: the new object and src share the same
		/// arrays, and a change made through one is seen through the other. background is
		/// recomputed from backgroundType.
		/// </summary>
		public MapData(MapData src)
			: this(src.mapName, src.mapDescription, src.width, src.height,
			       src.depth_deep, src.depth_stone, src.backgroundType,
		           src.playableHexMap, src.mineralCount, src.mineralPlayHexIds,
		           src.mineralAmmounts, src.mineralTypes, src.pileCount,
		           src.pilePlayHexIds, src.pileGoldAmmounts,
		           src.pileGemAmmounts, src.pileMithrilAmmounts,
		           src.relicCount, src.relicPlayHexIds, src.relicDepths,
		           src.monsterCount, src.monsterPlayHexIds, src.monsterTypes,
		           src.dirtPartyCount, src.dirtPartyCounts,
		           src.dirtPartyMonsters, src.stonePartyCount,
		           src.stonePartyCounts, src.stonePartyMonsters,
		           src.deepPartyCount, src.deepPartyCounts,
		           src.deepPartyMonsters, src.bonusPartyCount,
		           src.bonusPartyCounts, src.bonusPartyMonsters)
		{
		}
		
		public MapData(string mapName, string mapDescription, int width,
		               int height, int depth_deep, int depth_stone,
		               BackgroundType backgroundType,
		               int[,] playableHexMap, int mineralCount,
		               int[] mineralPlayHexIds, int[] mineralAmmounts,
		               TreasureType[] mineralTypes, int pileCount,
		               int[] pilePlayHexIds, int[] pileGoldAmmounts,
		               int[] pileGemAmmounts, int[] pileMithrilAmmounts,
		               int relicCount, int[] relicPlayHexIds,
		               int[] relicDepths, int monsterCount,
		               int[] monsterPlayHexIds, int[] monsterTypes,
		               int dirtPartyCount, int[] dirtPartyCounts,
		               int[,] dirtPartyMonsters, int stonePartyCount,
		               int[] stonePartyCounts, int[,] stonePartyMonsters,
		               int deepPartyCount, int[] deepPartyCounts,
		               int[,] deepPartyMonsters, int bonusPartyCount,
		               int[] bonusPartyCounts, int[,] bonusPartyMonsters)
		{
			this.mapName = mapName;
			this.mapDescription = mapDescription;
			this.width = width;
			this.height = height;
			this.depth_deep = depth_deep;
			this.depth_stone = depth_stone;
			this.backgroundType = backgroundType;
			this.playableHexMap = playableHexMap;
			this.mineralCount = mineralCount;
			this.mineralPlayHexIds = mineralPlayHexIds;
			this.mineralAmmounts = mineralAmmounts;
			this.mineralTypes = mineralTypes;
			this.pileCount = pileCount;
			this.pilePlayHexIds = pilePlayHexIds;
			this.pileGoldAmmounts = pileGoldAmmounts;
			this.pileGemAmmounts = pileGemAmmounts;
			this.pileMithrilAmmounts = pileMithrilAmmounts;
			this.relicCount = relicCount;
			this.relicPlayHexIds = relicPlayHexIds;
			this.relicDepths = relicDepths;
			this.monsterCount = monsterCount;
			this.monsterPlayHexIds = monsterPlayHexIds;
			this.monsterTypes = monsterTypes;
			this.dirtPartyCount = dirtPartyCount;
			this.dirtPartyCounts = dirtPartyCounts;
			this.dirtPartyMonsters = dirtPartyMonsters;
			this.stonePartyCount = stonePartyCount;
			this.stonePartyCounts = stonePartyCounts;
			this.stonePartyMonsters = stonePartyMonsters;
			this.deepPartyCount = deepPartyCount;
			this.deepPartyCounts = deepPartyCounts;
			this.deepPartyMonsters = deepPartyMonsters;
			this.bonusPartyCount = bonusPartyCount;
			this.bonusPartyCounts = bonusPartyCounts;
			this.bonusPartyMonsters = bonusPartyMonsters;
			// Set last, from the stored enum, so the text always matches backgroundType.
			background = GetBackgroundString(backgroundType);
		}
		
		// Write MapData to a byte array
		public byte[] Serialize()
		{
			// Size of a party section: 4 bytes for the party count, 4 for each party size, and 4
			// for each monster. Example: sizes {3, 1} give 4 + 2*4 + 4*4 = 28 bytes.
			int dirtPartySize = 4+dirtPartyCount*4;
			for (int i = 0; i < dirtPartyCounts.Length; i++)
				dirtPartySize += dirtPartyCounts[i]*4;
			int stonePartySize = 4+stonePartyCount*4;
			for (int i = 0; i < stonePartyCounts.Length; i++)
				stonePartySize += stonePartyCounts[i]*4;
			int deepPartySize = 4+deepPartyCount*4;
			for (int i = 0; i < deepPartyCounts.Length; i++)
				deepPartySize += deepPartyCounts[i]*4;
			int bonusPartySize = 4+bonusPartyCount*4;
			for (int i = 0; i < bonusPartyCounts.Length; i++)
				bonusPartySize += bonusPartyCounts[i]*4;
			// Header of 460 bytes plus the grid, then each section: minerals take 4 + 12 per
			// entry, piles 4 + 16, relics and monsters 4 + 8 each, plus the four party sections.
			byte[] temp = new byte[460+width*height*4+
			                       (4+4*mineralCount)+4*(mineralCount)*2+
			                       (4+4*pileCount)+4*(pileCount)*3+
			                       (4+4*relicCount)+4*(relicCount)+
			                       (4+4*monsterCount)+4*(monsterCount)+
			                       dirtPartySize+stonePartySize+deepPartySize+bonusPartySize];

			// Name
			ASCIIEncoding ascii = new ASCIIEncoding();
			// Each string is copied at its offset, and bytes it does not reach stay zero, which
			// Deserialize trims. Every int below goes through HostToNetworkOrder before
			// BitConverter, so it lands in big-endian byte order.
			ascii.GetBytes(this.mapName).CopyTo(temp, 0);
			// Description
			ascii.GetBytes(this.mapDescription).CopyTo(temp, 40);
			// Width
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.width)).CopyTo(temp, 440);
			// Height
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.height)).CopyTo(temp, 444);
			// Deep Depth
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.depth_deep)).CopyTo(temp, 448);
			// Stone Depth
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.depth_stone)).CopyTo(temp, 452);
			// Background Type
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int) this.backgroundType)).CopyTo(temp, 456);

			// Map
			for (int y = 0; y < this.height; y++)
			{
				for (int x = 0; x < this.width; x++)
				{
					// Row-major, y outer. Example: with width 3, cell (x=1, y=2) goes to 460 +
					// (2*3 + 1)*4 = 488.
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.playableHexMap[x,y])).CopyTo(temp, 460+(y*this.width+x)*4);
				}
			}

			// From here each section advances index by exactly the bytes it wrote, so the reader
			// must consume sections in the same order.
			int index = 460+(this.width*this.height*4);

			// Minerals
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.mineralCount)).CopyTo(temp, index);
			// After the count come three separate blocks of mineralCount ints (ids, then amounts,
			// then types), not one record per mineral.
			index += 4;
			// Mineral Ids
			for (int i = 0; i < this.mineralCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.mineralPlayHexIds[i])).CopyTo(temp, index+4*i);
			}
			index += (this.mineralCount * 4);
			// Mineral Amounts
			for (int i = 0; i < this.mineralCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.mineralAmmounts[i])).CopyTo(temp, index+4*i);
			}
			index += (this.mineralCount * 4);
			// Mineral Types
			for (int i = 0; i < this.mineralCount; i++)
			{
				// The enum is written as its underlying int, so GOLD is 0, GEM 1 and MITHRIL 2.
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int) this.mineralTypes[i])).CopyTo(temp, index+4*i);
			}
			index += (this.mineralCount * 4);

			// Piles
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.pileCount)).CopyTo(temp, index);
			// Pile count, then four blocks of pileCount ints: ids, gold, gem, mithril.
			index += 4;
			// Pile Ids
			for (int i = 0; i < this.pileCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.pilePlayHexIds[i])).CopyTo(temp, index+4*i);
			}
			index += (this.pileCount * 4);
			// Pile Gold
			for (int i = 0; i < this.pileCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.pileGoldAmmounts[i])).CopyTo(temp, index+4*i);
			}
			index += (this.pileCount * 4);
			// Pile Gem
			for (int i = 0; i < this.pileCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.pileGemAmmounts[i])).CopyTo(temp, index+4*i);
			}
			index += (this.pileCount * 4);
			// Pile Mithril
			for (int i = 0; i < this.pileCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.pileMithrilAmmounts[i])).CopyTo(temp, index+4*i);
			}
			index += (this.pileCount * 4);

			// Relics
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.relicCount)).CopyTo(temp, index);
			// Relic count, then a block of hex ids and a block of depths.
			index += 4;
			// Relic Ids
			for (int i = 0; i < this.relicCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.relicPlayHexIds[i])).CopyTo(temp, index+4*i);
			}
			index += (this.relicCount * 4);
			// Relic Depths
			for (int i = 0; i < this.relicCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.relicDepths[i])).CopyTo(temp, index+4*i);
			}
			index += (this.relicCount * 4);

			// Monsters
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.monsterCount)).CopyTo(temp, index);
			// Monster count, then a block of hex ids and a block of types.
			index += 4;
			// Monster Ids
			for (int i = 0; i < this.monsterCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.monsterPlayHexIds[i])).CopyTo(temp, index+4*i);
			}
			index += (this.monsterCount * 4);
			// Monster Types
			for (int i = 0; i < this.monsterCount; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.monsterTypes[i])).CopyTo(temp, index+4*i);
			}
			index += (this.monsterCount * 4);

			// Dirt Parties
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.dirtPartyCount)).CopyTo(temp, index);
			index += 4;
			// Dirt Party Counts
			for (int i = 0; i < this.dirtPartyCounts.Length; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.dirtPartyCounts[i])).CopyTo(temp, index+4*i);
			}
			// Skips the block of party sizes. The monsters then follow party after party, with
			// index advancing per int, so no padding columns of the 2D array are written.
			index += (this.dirtPartyCount * 4);
			// Dirt Party Monsters
			for (int i = 0; i < this.dirtPartyCounts.Length; i++)
			{
				for (int j = 0; j < this.dirtPartyCounts[i]; j++)
				{
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.dirtPartyMonsters[i,j])).CopyTo(temp, index);
					index += 4;
				}
			}

			// Stone Parties
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.stonePartyCount)).CopyTo(temp, index);
			index += 4;
			// Stone Party Counts
			for (int i = 0; i < this.stonePartyCounts.Length; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.stonePartyCounts[i])).CopyTo(temp, index+4*i);
			}
			// Same section layout as the dirt parties.
			index += (this.stonePartyCount * 4);
			// Stone Party Monsters
			for (int i = 0; i < this.stonePartyCounts.Length; i++)
			{
				for (int j = 0; j < this.stonePartyCounts[i]; j++)
				{
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.stonePartyMonsters[i,j])).CopyTo(temp, index);
					index += 4;
				}
			}

			// Deep Parties
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.deepPartyCount)).CopyTo(temp, index);
			index += 4;
			// Deep Party Counts
			for (int i = 0; i < this.deepPartyCounts.Length; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.deepPartyCounts[i])).CopyTo(temp, index+4*i);
			}
			// Same section layout as the dirt parties.
			index += (this.deepPartyCount * 4);
			// Deep Party Monsters
			for (int i = 0; i < this.deepPartyCounts.Length; i++)
			{
				for (int j = 0; j < this.deepPartyCounts[i]; j++)
				{
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.deepPartyMonsters[i,j])).CopyTo(temp, index);
					index += 4;
				}
			}

			// Bonus Parties
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.bonusPartyCount)).CopyTo(temp, index);
			index += 4;
			// Bonus Party Counts
			for (int i = 0; i < this.bonusPartyCounts.Length; i++)
			{
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.bonusPartyCounts[i])).CopyTo(temp, index+4*i);
			}
			// Same section layout as the dirt parties.
			index += (this.bonusPartyCount * 4);
			// Bonus Party Monsters
			for (int i = 0; i < this.bonusPartyCounts.Length; i++)
			{
				for (int j = 0; j < this.bonusPartyCounts[i]; j++)
				{
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(this.bonusPartyMonsters[i,j])).CopyTo(temp, index);
					index += 4;
				}
			}

			// The bonus party section is the last one in the array.
			return temp;
		}
		
		/// <summary>
		/// Reads the sections in the order Serialize writes them and returns a new object; the
		/// instance it is called on is left unchanged. It throws MapReadException when the header
		/// is short or when a count would need more bytes than remain.
		/// </summary>
		public MapData Deserialize(byte[] ary)
		{
			MapData dat = new MapData();
			ASCIIEncoding ascii = new ASCIIEncoding();
			int index = 0;
			char[] buffer;
			// The fixed header (name, description and five ints) needs 460 bytes before any field
			// is read.
			if (ary.Length < 460)
				throw new MapReadException("Map data is truncated or corrupt");
			// Name
			buffer = ascii.GetChars(ary, 0, 40);
			// Reads all 40 name bytes and drops NUL characters only from the ends.
			dat.mapName = new string(buffer).Trim('\0');
			// Description
			buffer = ascii.GetChars(ary, 40, 400);
			dat.mapDescription = new string(buffer).Trim('\0');
			// Width
			dat.width = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,440));
			// Height
			dat.height = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,444));
			// Depth Deep
			dat.depth_deep = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,448));
			// Depth Stone
			dat.depth_stone = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,452));
			// Background Type
			dat.backgroundType = (BackgroundType)IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,456));
			// Checks the grid fits in the bytes after the header before allocating it; the long
			// multiply keeps large dimensions from overflowing. Example: a 476-byte array leaves
			// 16 bytes, room for 4 cells, so 2x2 passes and 3x2 throws.
			if (dat.width < 0 || dat.height < 0 ||
			    (long)dat.width * dat.height > (ary.Length - 460) / 4)
				throw new MapReadException("Map data is truncated or corrupt");
			// Map
			dat.playableHexMap = new int[dat.width,dat.height];
			for (int y = 0; y < dat.height; y++)
			{
				for (int x = 0; x < dat.width; x++)
				{
					// Calling HostToNetworkOrder on the read value swaps the bytes back, since the
					// swap undoes itself; on a big-endian host both calls leave the bytes as they
					// are.
					dat.playableHexMap[x,y] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, 460+(y*dat.width+x)*4));
				}
			}

			// index now points just past the grid, where the mineral section starts.
			index += 460+4*dat.width*dat.height;
			// Mineral Count
			dat.mineralCount = ReadCount(ary, index, 12);
			index += 4;
			// Mineral playable hex id
			dat.mineralPlayHexIds = new int[dat.mineralCount];
			dat.mineralAmmounts = new int[dat.mineralCount];
			dat.mineralTypes = new TreasureType[dat.mineralCount];
			for (int i = 0; i < dat.mineralCount; i++)
			{
				dat.mineralPlayHexIds[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Mineral Amount
			for (int i = 0; i < dat.mineralCount; i++)
			{
				dat.mineralAmmounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Mineral Type
			for (int i = 0; i < dat.mineralCount; i++)
			{
				dat.mineralTypes[i] = (TreasureType)IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}

			// Pile Count
			dat.pileCount = ReadCount(ary, index, 16);
			index += 4;
			// Pile playable hex id
			dat.pilePlayHexIds = new int[dat.pileCount];
			dat.pileGoldAmmounts = new int[dat.pileCount];
			dat.pileGemAmmounts = new int[dat.pileCount];
			dat.pileMithrilAmmounts = new int[dat.pileCount];
			for (int i = 0; i < dat.pileCount; i++)
			{
				dat.pilePlayHexIds[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Pile Gold Amount
			for (int i = 0; i < dat.pileCount; i++)
			{
				dat.pileGoldAmmounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Pile Gem Amount
			for (int i = 0; i < dat.pileCount; i++)
			{
				dat.pileGemAmmounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Pile Mithril Amount
			for (int i = 0; i < dat.pileCount; i++)
			{
				dat.pileMithrilAmmounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}

			// Relic Count
			dat.relicCount = ReadCount(ary, index, 8);
			index += 4;
			// Relic playable hex id
			dat.relicPlayHexIds = new int[dat.relicCount];
			dat.relicDepths = new int[dat.relicCount];
			for (int i = 0; i < dat.relicCount; i++)
			{
				dat.relicPlayHexIds[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Relic Depth
			for (int i = 0; i < dat.relicCount; i++)
			{
				dat.relicDepths[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}

			// Monsters count
			dat.monsterCount = ReadCount(ary, index, 8);
			index += 4;
			// Monster playable hex id
			dat.monsterPlayHexIds = new int[dat.monsterCount];
			dat.monsterTypes = new int[dat.monsterCount];
			for (int i = 0; i < dat.monsterCount; i++)
			{
				dat.monsterPlayHexIds[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Monster index into monster list
			for (int i = 0; i < dat.monsterCount; i++)
			{
				dat.monsterTypes[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}

			// Dirt Parties
			dat.dirtPartyCount = ReadCount(ary, index, 4);
			index += 4;
			// Dirt Party Counts
			dat.dirtPartyCounts = new int[dat.dirtPartyCount];
			for (int i = 0; i < dat.dirtPartyCount; i++)
			{
				dat.dirtPartyCounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Dirt Party Monsters
			CheckPartyMonsters(ary, index, dat.dirtPartyCounts);
			// The 2D array is as wide as the largest party, with shorter rows padded with zeros.
			// Example: sizes {3, 1} give a [2, 3] array in which row 1 leaves columns 1 and 2
			// zero. A negative size makes its inner loop read nothing.
			int dirtPartyN = 0;
			foreach (int i in dat.dirtPartyCounts)
				if (i > dirtPartyN) dirtPartyN = i;
			dat.dirtPartyMonsters = new int[dat.dirtPartyCount, dirtPartyN];
			for (int i = 0; i < dat.dirtPartyCounts.Length; i++)
			{
				for (int j = 0; j < dat.dirtPartyCounts[i]; j++)
				{
					dat.dirtPartyMonsters[i,j] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
					index += 4;
				}
			}

			// Stone Parties
			dat.stonePartyCount = ReadCount(ary, index, 4);
			index += 4;
			// Stone Party Counts
			dat.stonePartyCounts = new int[dat.stonePartyCount];
			for (int i = 0; i < dat.stonePartyCount; i++)
			{
				dat.stonePartyCounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Stone Party Monsters
			CheckPartyMonsters(ary, index, dat.stonePartyCounts);
			int stonePartyN = 0;
			foreach (int i in dat.stonePartyCounts)
				if (i > stonePartyN) stonePartyN = i;
			dat.stonePartyMonsters = new int[dat.stonePartyCount, stonePartyN];
			for (int i = 0; i < dat.stonePartyCounts.Length; i++)
			{
				for (int j = 0; j < dat.stonePartyCounts[i]; j++)
				{
					dat.stonePartyMonsters[i,j] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
					index += 4;
				}
			}

			// Deep Parties
			dat.deepPartyCount = ReadCount(ary, index, 4);
			index += 4;
			// Deep Party Counts
			dat.deepPartyCounts = new int[dat.deepPartyCount];
			for (int i = 0; i < dat.deepPartyCount; i++)
			{
				dat.deepPartyCounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Deep Party Monsters
			CheckPartyMonsters(ary, index, dat.deepPartyCounts);
			int deepPartyN = 0;
			foreach (int i in dat.deepPartyCounts)
				if (i > deepPartyN) deepPartyN = i;
			dat.deepPartyMonsters = new int[dat.deepPartyCount, deepPartyN];
			for (int i = 0; i < dat.deepPartyCounts.Length; i++)
			{
				for (int j = 0; j < dat.deepPartyCounts[i]; j++)
				{
					dat.deepPartyMonsters[i,j] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
					index += 4;
				}
			}

			// Bonus Parties
			dat.bonusPartyCount = ReadCount(ary, index, 4);
			index += 4;
			// Bonus Party Counts
			dat.bonusPartyCounts = new int[dat.bonusPartyCount];
			for (int i = 0; i < dat.bonusPartyCount; i++)
			{
				dat.bonusPartyCounts[i] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
				index += 4;
			}
			// Bonus Party Monsters
			CheckPartyMonsters(ary, index, dat.bonusPartyCounts);
			int bonusPartyN = 0;
			foreach (int i in dat.bonusPartyCounts)
				if (i > bonusPartyN) bonusPartyN = i;
			dat.bonusPartyMonsters = new int[dat.bonusPartyCount, bonusPartyN];
			for (int i = 0; i < dat.bonusPartyCounts.Length; i++)
			{
				for (int j = 0; j < dat.bonusPartyCounts[i]; j++)
				{
					dat.bonusPartyMonsters[i,j] = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary,index));
					index += 4;
				}
			}

			// Derived after backgroundType is read, so the text matches the stored enum.
			dat.background = GetBackgroundString(dat.backgroundType);
			return dat;
		}

		/// <summary>
		/// Reads a big-endian count at index. It checks that the 4 count bytes are present and that
		/// count times elementSize fits in the bytes after them. Example: with 100 bytes left at
		/// index, 96 remain after the count, so 8 minerals (96 bytes) pass and 9 (108) throw.
		/// </summary>
		private static int ReadCount(byte[] ary, int index, int elementSize)
		{
			if (index < 0 || ary.Length - (long)index < 4)
				throw new MapReadException("Map data is truncated or corrupt");
			int count = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, index));
			if (count < 0 || (long)count * elementSize > ary.Length - (long)index - 4)
				throw new MapReadException("Map data is truncated or corrupt");
			return count;
		}

		/// <summary>
		/// Sums 4 bytes per monster across all parties and throws if the total passes the end of
		/// the array. Negative sizes add nothing, matching the read loops, which skip them. The 4L
		/// long keeps the sum from overflowing.
		/// </summary>
		private static void CheckPartyMonsters(byte[] ary, int index, int[] counts)
		{
			long size = 0;
			foreach (int c in counts)
				if (c > 0) size += 4L * c;
			if (size > ary.Length - (long)index)
				throw new MapReadException("Map data is truncated or corrupt");
		}

		/// <summary>
		/// Maps the enum to display text; any value outside the named cases, such as an unknown int
		/// read from a file, gives "Doom".
		/// </summary>
		private string GetBackgroundString(BackgroundType bt)
		{
			switch(bt)
			{
				case BackgroundType.ARCTIC:
					return "Arctic";
				case BackgroundType.DOOM:
					return "Doom";
				case BackgroundType.HAUNTED:
					return "Haunted";
				case BackgroundType.HILLS:
					return "Hills";
				case BackgroundType.LAKE:
					return "Lake";
				default:
					return "Doom";
			}
		}
	}

	/// <summary>
	/// Thrown by Deserialize and its helpers whenever the array is too short for the header or for
	/// a count it declares.
	/// </summary>
	public class MapReadException : Exception
	{
		public MapReadException() : base()
		{}
		public MapReadException(string s) : base(s)
		{}
	}

	/// <summary>
	/// Exception type with an optional message, in the same shape as MapReadException.
	/// </summary>
	public class MapWriteException : Exception
	{
		public MapWriteException() : base()
		{}
		public MapWriteException(string s) : base(s)
		{}
	}

	/// <summary>
	/// Holds a list of maps, which starts out empty.
	/// </summary>
	public class MapCollection
	{
		public List<MapData> maps;

		public MapCollection()
		{
			maps = new List<MapData>();
		}

		public void Deserialize()
		{

		}
	}

	public enum RelicDepth {DIRT, STONE, DEEP}
	/// <summary>
	/// Written as the underlying int in mineralTypes, so reordering the members changes how saved
	/// maps read back.
	/// </summary>
	public enum TreasureType {GOLD, GEM, MITHRIL};
	/// <summary>
	/// Stored as an int at header offset 456, numbered from 0 in declaration order, so reordering
	/// the members changes the background of saved maps.
	/// </summary>
	public enum BackgroundType {ARCTIC, DOOM, HAUNTED, HILLS, LAKE};
}
