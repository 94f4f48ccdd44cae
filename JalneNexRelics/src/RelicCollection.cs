/*
 * Loads relic bundles from ".rel" files in a directory and deals relics out at random by scarcity,
 * drawing each without replacement until its pool runs dry. RelicBundle.Deserialize reads a
 * fixed-size header and then fixed-size relic records, which RelicData.Deserialize decodes, and
 * sorts each relic into a list by its value. RelicCollection then regroups all bundles' relics
 * into common, uncommon and rare pools. Found-state is saved and restored separately as 80-byte
 * per-relic records, matched back to relics by title through the bundle's RelicMap, so a bundle
 * must be deserialized before its user data is read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Net;

namespace JalneNex.Relics {

	/// <summary>
	/// Holds every loaded bundle plus three draw pools that are rebuilt from those bundles whenever
	/// ResetCollections runs.
	/// </summary>
	public class RelicCollection {
		/// <summary>
		/// Filled by Load; bundles added later join the pools only after the next ResetCollections.
		/// </summary>
		public List<RelicBundle> Bundles = new List<RelicBundle>();
		
		/// <summary>
		/// Draw pools shrink as GetNext removes picks and are refilled from Bundles once one
		/// empties.
		/// </summary>
		private List<RelicData> CommonRelics = new List<RelicData>();
		private List<RelicData> UncommonRelics = new List<RelicData>();
		private List<RelicData> RareRelics = new List<RelicData>();
		
		private delegate void CollectionIterator(List<RelicData> list);
		
		private Random rnd = new Random();
			
		/// <summary>
		/// A missing directory yields an empty collection whose draws all return null; files
		/// failing with RelicReadException are skipped so one bad bundle does not stop the rest.
		/// </summary>
		public static RelicCollection Load(string path) {
			RelicCollection res = new RelicCollection();
			
			// Check out the contents of our directory.
			if(Directory.Exists(path)) {
				
				// Only the top level is searched, in the order Directory.GetFiles returns names.
				foreach(string file in Directory.GetFiles(path, "*.rel")) {
					
					try {
						RelicBundle newBundle = RelicBundle.Deserialize(file);
						res.Bundles.Add(newBundle);
					} catch(RelicReadException) {} // Eat exceptions and ignore the file.
					
				}
				
			}
			
			// Dynamic loadings.
			res.ResetCollections();
			
			return res;
			
		}
		
		
		
		/// <summary>
		/// Each pool is drawn separately, but emptying one refills all three.
		/// </summary>
		public RelicData GetNextCommon() { return GetNext(CommonRelics); }
		public RelicData GetNextUncommon() { return GetNext(UncommonRelics); }
		public RelicData GetNextRare() { return GetNext( RareRelics); }
		
		/// <summary>
		/// Draws without replacement: with three commons, three calls return each once in random
		/// order, and the fourth call empties and rebuilds every pool, so uncommons and rares
		/// already drawn come back too.
		/// </summary>
		private RelicData GetNext(List<RelicData> list) {
			RelicData choice = null;
			
			if(list.Count == 0)
				ResetCollections();

			// With the pool still empty after a refill (no loaded relic has this scarcity),
			// there is no relic to give.
			if(list.Count == 0)
				return null;

			// Random.Next excludes its upper bound, so a count of 3 gives index 0, 1 or 2.
			choice = list[rnd.Next(0, list.Count)];
			list.Remove(choice);
			
			return choice;
		}
		
		
		
		/// <summary>
		/// Clears and repopulates the pools, so any draw history is lost; a relic whose Occurance
		/// is not one of the three Scarcity values lands in no pool.
		/// </summary>
		public void ResetCollections() {
			CommonRelics.Clear();
			UncommonRelics.Clear();
			RareRelics.Clear();
			
			foreach(RelicBundle bundle in Bundles) {

				// Per bundle, relics are added in value order (bogus, dusty, normal, epic), and
				// each list's pool order follows that.
				foreach(RelicData relic in bundle.BogusRelics) {
					switch(relic.Occurance) {
						case Scarcity.COMMON: CommonRelics.Add(relic); break;
						case Scarcity.UNCOMMON: UncommonRelics.Add(relic); break;
						case Scarcity.RARE: RareRelics.Add(relic); break;
					}
				}
				

				foreach(RelicData relic in bundle.DustyRelics) {
					switch(relic.Occurance) {
						case Scarcity.COMMON: CommonRelics.Add(relic); break;
						case Scarcity.UNCOMMON: UncommonRelics.Add(relic); break;
						case Scarcity.RARE: RareRelics.Add(relic); break;
					}
				}
				

				foreach(RelicData relic in bundle.NormalRelics) {
					switch(relic.Occurance) {
						case Scarcity.COMMON: CommonRelics.Add(relic); break;
						case Scarcity.UNCOMMON: UncommonRelics.Add(relic); break;
						case Scarcity.RARE: RareRelics.Add(relic); break;
					}
				}
				

				foreach(RelicData relic in bundle.EpicRelics) {
					switch(relic.Occurance) {
						case Scarcity.COMMON: CommonRelics.Add(relic); break;
						case Scarcity.UNCOMMON: UncommonRelics.Add(relic); break;
						case Scarcity.RARE: RareRelics.Add(relic); break;
					}
				}
				
			}
			
		}
		
	}
	
	/// <summary>
	/// One relic's design fields plus the per-player found state; Serialize and Deserialize cover
	/// only the design fields, SerializeUserData only the found state.
	/// </summary>
	public class RelicData {
		public string Title;
		public string Description;
		
		public int Cost;
		public int AtkMod;
		public int HPMod;
		public int CritMod;
		
		public ValueType Value;
		public RelicType Type;
		public Scarcity Occurance;
		
		/// <summary>
		/// The back-reference to the owning bundle is skipped by XmlSerializer and set by
		/// RelicBundle.Deserialize.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public RelicBundle bundle;
		
		public bool Found = false;
		public DateTime FoundAt;
		public string FoundBy;
		public byte FoundDwarfColor;
		public byte FoundDwarfClass;
		
		public RelicData() {}
		
		/// <summary>
		/// Copies the design fields only; the found state and the bundle reference are left at
		/// their defaults.
		/// </summary>
		public RelicData(RelicData src) : this(src.Title, src.Description, src.Cost, src.AtkMod, src.HPMod, src.CritMod, 
			src.Value, src.Type, src.Occurance) {}
		
		public RelicData(string title, string description, int cost, int atk, int hp, int crit, ValueType value, RelicType type, Scarcity occurance) {
			Title = title;
			Description = description;
			Cost = cost;
			AtkMod = atk;
			HPMod = hp;
			CritMod = crit;
			Value = value;
			HPMod = hp;
			Occurance = occurance;
			Type = type;
		}
		
		/// <summary>
		/// The int-to-byte casts keep only the low byte, so a color of 300 is stored as 44.
		/// </summary>
		public void setFoundData(string name, DateTime time, int color, int dclass) {
			FoundBy = name;
			Found = true;
			FoundAt = time;
			FoundDwarfColor = (byte)color;
			FoundDwarfClass = (byte)dclass;
		}
		
		// Serialization into bytes...
		public byte[] Serialize() {
			// Fixed 458-byte record: 30-byte title, 400-byte description, then seven big-endian
			// ints. A title over 30 ASCII bytes spills into the description slot, and text past
			// 430 bytes makes CopyTo throw.
			byte[] output = new byte[30+400 + 4*7];
			const byte xor = 0xDE;
			
			// Encode the name and description.
			ASCIIEncoding enc = new ASCIIEncoding();
			// Shorter text leaves zero padding, which the XOR below turns into the key byte;
			// Deserialize's XOR turns it back into zeros before trimming.
			enc.GetBytes(Title).CopyTo(output, 0);
			enc.GetBytes(Description).CopyTo(output, 30);
			
			// Cipher the name and description.
			for(int i = 0; i < 430; i++)
				output[i] = (byte)(output[i] ^ xor); 
			
			// Encode the remaning fields.
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(Cost)).CopyTo(output, 430);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(AtkMod)).CopyTo(output, 434);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(HPMod)).CopyTo(output, 438);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(CritMod)).CopyTo(output, 442);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)Value)).CopyTo(output, 446);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)Type)).CopyTo(output, 450);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)Occurance)).CopyTo(output, 454);
			
			return output;
		}

		/// <summary>
		/// Returns null for a relic not yet found; otherwise an 80-byte record with 30-byte title,
		/// 30-byte finder name, then month, day and year as big-endian ints.
		/// </summary>
		public byte[] SerializeUserData() {
			byte[] output = null; 
			
			if(Found) {
				output = new byte[30+30 + 20];
				const byte xor = 0xDE;
			
				// Encode the name and description.
				ASCIIEncoding enc = new ASCIIEncoding();
				enc.GetBytes(Title).CopyTo(output, 0);
				enc.GetBytes(FoundBy).CopyTo(output, 30);
			
				// Cipher the name and description.
				for(int i = 0; i < 60; i++)
					output[i] = (byte)(output[i] ^ xor); 
			
				// Encode the remaning fields.
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(FoundAt.Month)).CopyTo(output, 60);
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(FoundAt.Day)).CopyTo(output, 64);
				BitConverter.GetBytes(IPAddress.HostToNetworkOrder(FoundAt.Year)).CopyTo(output, 68);
				// Class and color take one byte each at 72 and 73; bytes 74 through 79 stay zero.
				output[72] = FoundDwarfClass;
				output[73] = FoundDwarfColor;
			}
			
			return output;
		}
		
		/// <summary>
		/// Undoes the XOR in place, so the caller's buffer is altered and decoding the same bytes
		/// twice garbles the text.
		/// </summary>
		public static RelicData Deserialize(byte[] ary, int offset) {
			RelicData output = new RelicData();
			const byte xor = 0xDE;
			
			// De-cipher data.
			for(int i = 0; i < 430; i++)
				ary[offset + i] = (byte)(ary[offset + i] ^ xor);
			
			ASCIIEncoding enc = new ASCIIEncoding();
			// Trim removes the zero padding from both ends; text ending in real null characters
			// would lose them too.
			output.Title = new string(enc.GetChars(ary, offset, 30)).Trim('\0');
			output.Description = new string(enc.GetChars(ary, offset + 30, 400)).Trim('\0');
			
			// HostToNetworkOrder swaps the same bytes NetworkToHostOrder would, so it restores the
			// big-endian ints Serialize wrote.
			output.Cost = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 430));
			output.AtkMod = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 434));
			output.HPMod = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 438));
			output.CritMod = IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 442));
			output.Value = (ValueType)IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 446));
			output.Type = (RelicType)IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 450));
			output.Occurance = (Scarcity)IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ary, offset + 454));
			
			return output;
		}
		
	}
	
	/// <summary>
	/// A named set of relics read from one file, kept both in four lists by value and in RelicMap
	/// by title.
	/// </summary>
	public class RelicBundle {
		public string Name;                              // Bundle's Name
		public string Description;                       // Bundle's Description
		
		public List<RelicData> BogusRelics = new List<RelicData>();              // Bogus Relics
		public List<RelicData> DustyRelics = new List<RelicData>();              // Dusty Relics
		public List<RelicData> NormalRelics = new List<RelicData>();              // Ordinary Relics
		public List<RelicData> EpicRelics = new List<RelicData>();                // Epic Relics
		
		/// <summary>
		/// Keyed by relic title; filled only by Deserialize and used to save and restore found
		/// state.
		/// </summary>
		private Dictionary<string, RelicData> RelicMap = new Dictionary<string, RelicData>();
		
		public string Filename;
		
		/// <summary>
		/// Save does nothing while this is null.
		/// </summary>
		public string UserSaveFile;
		
		public void Save() {
			if(UserSaveFile != null)
				SerilaizeUserData(UserSaveFile);
		}
		
		/// <summary>
		/// FileMode.Create replaces any existing file; BinaryWriter.Write(byte[]) adds no length
		/// prefix, so the file is back-to-back 80-byte records that DeserializeUserData can read at
		/// a fixed size.
		/// </summary>
		public void SerilaizeUserData(string filename) {
			using(FileStream strm = new FileStream(filename, FileMode.Create)) {
				using(BinaryWriter wtr = new BinaryWriter(strm)) {
					
					foreach(RelicData data in RelicMap.Values) {
						if(data.Found) {
							wtr.Write(data.SerializeUserData());
						}
					}
					
				}
			}
		}
		
		
		/// <summary>
		/// Each bad record, such as a title not in RelicMap (KeyNotFoundException) or an impossible
		/// date, prints a message and reading moves on to the next record.
		/// </summary>
		public void DeserializeUserData(string filename) {
			
			using(FileStream strm = new FileStream(filename, FileMode.Open)) {
				using(BinaryReader rdr = new BinaryReader(strm)) {
					byte[] cur;
					
					while(true) {
						try {
							// Reads the 80-byte records SerializeUserData writes; only 74 bytes carry data.
							cur = rdr.ReadBytes(60+20);
							// A short read means end of file; a partial final record is dropped.
							if(cur.Length < (60+20))
								break;
								
							for(int i = 0; i < 60; i++)
								cur[i] = (byte)(cur[i] ^ 0xDE);
							
							ASCIIEncoding enc = new ASCIIEncoding();
							string name = new string(enc.GetChars(cur, 0, 30)).Trim('\0');
							string by = new string(enc.GetChars(cur, 30, 30)).Trim('\0');
							int month = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(cur, 60));
							int day = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(cur, 64));
							int year = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(cur, 68));
							
							byte dclass = cur[72];
							byte color = cur[73];
							
							RelicData data = RelicMap[name];
							if(data != null) {
								data.setFoundData(@by, new DateTime(year, month, day), color, dclass);
							}
							
						} catch(Exception) {
							System.Console.WriteLine("Error deserializing user data.");
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The 460-byte header is a 60-byte name and 400-byte description with no XOR applied,
		/// unlike relic records.
		/// </summary>
		public static RelicBundle Deserialize(string filename) {
			RelicBundle res = new RelicBundle();
			res.Filename = filename;
			
			FileStream strm = new FileStream(filename, FileMode.Open, FileAccess.Read);
			BinaryReader rdr = new BinaryReader(strm);

			// Relic records use 460-byte slots here: the 458 bytes RelicData.Deserialize reads
			// plus 2 unread trailing bytes.
			// Read in the bundle itself...
			byte[] tmp = rdr.ReadBytes(460);
			if(tmp.Length < 460)
				throw new RelicReadException("Not enough data");
			
			ASCIIEncoding enc = new ASCIIEncoding();
			res.Name = new string(enc.GetChars(tmp, 0, 60)).Trim('\0');
			res.Description = new string(enc.GetChars(tmp, 60, 400)).Trim('\0');
			
			// Read in the rest of the bundle...
			try {
				while(true) {
					
					// Reads until a short read, so trailing bytes under one slot are ignored.
					tmp = rdr.ReadBytes(460);
					if(tmp.Length < 460)
						break;
					
					RelicData relic = RelicData.Deserialize(tmp, 0);
					relic.bundle = res;
					
					// Titles must be unique within a bundle: Add throws on a duplicate.
					res.RelicMap.Add(relic.Title, relic);
					switch(relic.Value) {
					case ValueType.BOGUS:
						res.BogusRelics.Add(relic);
						break;
					case ValueType.DUSTY:
						res.DustyRelics.Add(relic);
						break;
					case ValueType.NORMAL:
						res.NormalRelics.Add(relic);
						break;
					case ValueType.EPIC:
						res.EpicRelics.Add(relic);
						break;
					default:
						throw new RelicReadException("Error reading relic.");
						
					
					}
				}
			} catch(Exception) {
				// Every failure in the loop, including the unknown-value throw above and a
				// duplicate title, reaches callers as this one exception, which Load catches to
				// skip the file.
				throw new RelicReadException("IO error.");
			}
			
			rdr.Close();
			return res;			
		}
		
	}
	
	/// <summary>
	/// The exception Load catches to skip unreadable bundle files.
	/// </summary>
	public class RelicReadException : Exception {
		
		public RelicReadException() {}
		public RelicReadException(string s) : base(s) {}
		
	}
	
	/// <summary>
	/// The numbers are stored as ints in relic records, so renumbering changes how existing files
	/// decode.
	/// </summary>
	public enum RelicType {
		ARMOR = 0,
		BOOK = 1,
		BOOZE = 2,
		CLOTHING = 3,
		FOSSIL = 4,
		TREASURE = 5,
		WEAPON = 6,
		FOOD = 7
	};
	
	/// <summary>
	/// Stored numerically in files; values outside these three decode but are never pooled by
	/// ResetCollections.
	/// </summary>
	public enum Scarcity {
		COMMON = 0,
		UNCOMMON = 1,
		RARE = 2
	};
	
	/// <summary>
	/// Stored numerically; a record with a value outside these four makes RelicBundle.Deserialize
	/// reject the whole file.
	/// </summary>
	public enum ValueType  {
		BOGUS = 0,
		DUSTY = 1,
		NORMAL = 2,
		EPIC = 3
	};
}
