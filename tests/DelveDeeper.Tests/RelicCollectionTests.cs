/*
 * Checks that relic bundles written as fixed-size binary files load from a directory and yield
 * relics by scarcity, and that found-by data survives a save and reload. Each test builds its own
 * bundles in a private temporary directory. The first test loads a whole directory and draws
 * relics. The second test round-trips the user data of a single bundle through a separate file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using JalneNex.Relics;
using Xunit;
using ValueType = JalneNex.Relics.ValueType;

public class RelicCollectionTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so each test gets a fresh directory, which
	/// Dispose deletes recursively.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory().FullName;

	public void Dispose() { Directory.Delete(dir, true); }

	// A .rel bundle: 460-byte header (60-byte name, 400-byte description), then one 460-byte slot per relic.
	string WriteBundle(string file, string name, params RelicData[] relics)
	{
		string path = Path.Combine(dir, file);
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// Only the name is written, at offset 0; the rest of the header, including the
			// description, stays zero-filled.
			byte[] head = new byte[460];
			Encoding.ASCII.GetBytes(name).CopyTo(head, 0);
			w.Write(head);
			foreach (RelicData r in relics)
			{
				byte[] slot = new byte[460];
				// CopyTo throws if the serialized relic is longer than 460 bytes; shorter output
				// is zero-padded.
				r.Serialize().CopyTo(slot, 0);
				w.Write(slot);
			}
		}
		return path;
	}

	static RelicData Pick() { return new RelicData("Pick", "An old pick", 10, 1, 0, 0, ValueType.DUSTY, RelicType.WEAPON, Scarcity.COMMON); }
	static RelicData Ale() { return new RelicData("Ale", "Stale ale", 5, 0, 2, 0, ValueType.BOGUS, RelicType.BOOZE, Scarcity.COMMON); }

	[Fact]
	public void LoadSkipsJunkAndDrawsWithoutReplacementThenRefills()
	{
		WriteBundle("a.rel", "Alpha", Pick(), Ale());
		WriteBundle("b.rel", "Beta",
			new RelicData("Helm", "A dented helm", 50, 0, 5, 1, ValueType.NORMAL, RelicType.ARMOR, Scarcity.UNCOMMON),
			new RelicData("Crown", "A gold crown", 900, 2, 2, 2, ValueType.EPIC, RelicType.TREASURE, Scarcity.RARE));
		// This file is shorter than one header, and the count of two shows the loader leaves it
		// out.
		File.WriteAllBytes(Path.Combine(dir, "junk.rel"), new byte[10]);

		RelicCollection rc = RelicCollection.Load(dir);

		Assert.Equal(2, rc.Bundles.Count);
		RelicData first = rc.GetNextCommon(), second = rc.GetNextCommon();
		// Sorting the titles makes the check independent of the order of the draws.
		Assert.Equal("AlePick", string.Concat(new[] { first.Title, second.Title }.OrderBy(t => t)));
		// Both commons have already been drawn, yet a third draw still returns one of them.
		Assert.Contains(rc.GetNextCommon(), new[] { first, second });
		RelicData helm = rc.GetNextUncommon();
		Assert.Equal(("Helm", "A dented helm", 50, 0, 5, 1, ValueType.NORMAL, RelicType.ARMOR, "Beta"),
			(helm.Title, helm.Description, helm.Cost, helm.AtkMod, helm.HPMod, helm.CritMod, helm.Value, helm.Type, helm.bundle.Name));
		// Helm is the only uncommon relic, so the repeat draw returns the same instance.
		Assert.Same(helm, rc.GetNextUncommon());
		Assert.Equal("Crown", rc.GetNextRare().Title);

		// Without the Crown's bundle no relic is rare, and there is none to give.
		File.Delete(Path.Combine(dir, "b.rel"));
		Assert.Null(RelicCollection.Load(dir).GetNextRare());
	}

	[Fact]
	public void UserDataOfSeveralFoundRelicsReadsBack()
	{
		string rel = WriteBundle("a.rel", "Alpha", Pick(), Ale());
		RelicBundle saved = RelicBundle.Deserialize(rel);
		saved.DustyRelics[0].setFoundData("Urist", new DateTime(2010, 5, 6), 3, 2);
		saved.BogusRelics[0].setFoundData("Bomrek", new DateTime(2011, 7, 8), 1, 4);
		saved.SerilaizeUserData(Path.Combine(dir, "user.dat"));

		// A fresh deserialize means the found data can only come from user.dat.
		RelicBundle loaded = RelicBundle.Deserialize(rel);
		loaded.DeserializeUserData(Path.Combine(dir, "user.dat"));

		RelicData pick = loaded.DustyRelics[0], ale = loaded.BogusRelics[0];
		Assert.Equal(("Urist", new DateTime(2010, 5, 6), (byte)3, (byte)2), (pick.FoundBy, pick.FoundAt, pick.FoundDwarfColor, pick.FoundDwarfClass));
		Assert.Equal(("Bomrek", new DateTime(2011, 7, 8), (byte)1, (byte)4), (ale.FoundBy, ale.FoundAt, ale.FoundDwarfColor, ale.FoundDwarfClass));
	}
}
