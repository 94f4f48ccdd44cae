using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using System.Reflection;
using System.Runtime.CompilerServices;
using DelveDeeper.GamePhases;
using DelveDeeper.Monsters;
using JalneNex.MapData;
using Microsoft.Xna.Framework;
using Xunit;

// The editor's constructor measures its buttons with the game's fonts and menu texture, which need
// a GraphicsDevice and loaded content. Saving, loading and the forms need none of that, so the
// phase and the game are made without their constructors and the editor's private map fields are
// set as the constructor or the New form would leave them.
public class LevelEditorTests : IDisposable
{
	readonly LevelEditPhase editor = NewEditor();
	readonly string mapName = "EditorTest" + Guid.NewGuid().ToString("N").Substring(0, 8);

	string MapPath { get { return Path.Combine(DelveDeeper.DelveDeeper.GetCustomMapDirectory(), mapName + ".map"); } }

	public void Dispose() { File.Delete(MapPath); }

	static LevelEditPhase NewEditor()
	{
		DelveDeeper.DelveDeeper game = (DelveDeeper.DelveDeeper)RuntimeHelpers.GetUninitializedObject(typeof(DelveDeeper.DelveDeeper));
		GC.SuppressFinalize(game);
		LevelEditPhase e = (LevelEditPhase)RuntimeHelpers.GetUninitializedObject(typeof(LevelEditPhase));
		Set(e, "dd", game);
		return e;
	}

	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	static object Get(object o, string field)
	{
		return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static void Call(object o, string method, params object[] args)
	{
		o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
	}

	// A 7 x 6 map, deep below row 2, stone below row 4, with an empty hex, a tunnel holding a
	// slime and a bazaar, and an outer hex; one dirt party.
	List<LevelEditHex> EditMap()
	{
		Set(editor, "width", 7);
		Set(editor, "height", 6);
		Set(editor, "depthDeep", 2);
		Set(editor, "depthStone", 4);
		Set(editor, "mapName", mapName);
		Set(editor, "mapDescription", "A map from the editor test");
		MonsterParty party = new MonsterParty(DelveDeeper.Depth.DIRT);
		party.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
		Set(editor, "dirtParties", new List<MonsterParty> { party });
		Set(editor, "stoneParties", new List<MonsterParty>());
		Set(editor, "deepParties", new List<MonsterParty>());
		Set(editor, "bonusParties", new List<MonsterParty>());
		Call(editor, "SetUpForNewMap");

		List<LevelEditHex> hexes = (List<LevelEditHex>)Get(editor, "levelEditHexes");
		hexes[0].SetToTTId1();
		hexes[8].tileTypeId = 181;
		hexes[8].SetToTunnelId();
		hexes[8].ToggleBazaar();
		hexes[8].monsters.Add(MonsterType.GREEN_SLIME);
		hexes[40].tileTypeId = 201;
		hexes[40].isNothing = false;
		Call(editor, "SetUpPlayHexIds");
		return hexes;
	}

	[Fact]
	public void SaveWritesAMapThatDeserializeReadsBack()
	{
		List<LevelEditHex> hexes = EditMap();

		Call(editor, "SaveButtonCallback");

		MapData md = new MapData().Deserialize(File.ReadAllBytes(MapPath));
		Assert.Equal((7, 6, 2, 4), (md.width, md.height, md.depth_deep, md.depth_stone));
		for (int y = 0; y < 6; y++)
			for (int x = 0; x < 7; x++)
				Assert.Equal(hexes[y * 7 + x].tileTypeId, md.playableHexMap[x, y]);
	}

	[Fact]
	public void LoadPutsBackTheSavedMap()
	{
		EditMap();
		Call(editor, "SaveButtonCallback");

		LevelEditPhase loader = NewEditor();
		Set(loader, "loadFormMapFullPathList", new List<string> { MapPath });
		Call(loader, "LoadSelectionCallback", 0);

		List<LevelEditHex> hexes = (List<LevelEditHex>)Get(loader, "levelEditHexes");
		Assert.Equal(42, hexes.Count);
		Assert.Equal((1, 381, 201), (hexes[0].tileTypeId, hexes[8].tileTypeId, hexes[40].tileTypeId));
		Assert.True(hexes[8].hasBazaar);
		Assert.Equal(new List<MonsterType> { MonsterType.GREEN_SLIME }, hexes[8].monsters);
		Assert.Equal(MonsterType.GRAY_GOBLIN, ((List<MonsterParty>)Get(loader, "dirtParties"))[0].GetMonsterByIndex(0));
	}

	// The description form's Accept cleared the name's editing flag, so typing kept going into
	// the description after the form was closed.
	[Fact]
	public void AcceptOnTheDescriptionFormStopsDescriptionTyping()
	{
		Set(editor, "editDescriptionAcceptBounds", new Rectangle(0, 0, 10, 10));
		Set(editor, "isEditingMapDescription", true);

		Call(editor, "TestForMapDescriptionEntryInput", 5, 5);

		Assert.False((bool)Get(editor, "isEditingMapDescription"));
	}
}
