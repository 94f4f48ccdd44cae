using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game tests open the game's window (under Xvfb here), one game at a time; no test runs
// beside another, as several share the saved settings and the user's data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>
/// Runs the game's own loop (Game.Run) with a script that steps once a frame, pressing keys by
/// putting them in MonoGame's keyboard state. The script yields the number of frames to wait.
/// </summary>
public class GameHarness : GameComponent
{
	readonly IEnumerator<int> script;
	int wait;
	int frames;
	const int MaxFrames = 60 * 60 * 3;

	GameHarness(DelveDeeper.DelveDeeper game, Func<DelveDeeper.DelveDeeper, IEnumerable<int>> script)
		: base(game)
	{
		this.script = script(game).GetEnumerator();
	}

	public static DelveDeeper.DelveDeeper Play(Func<DelveDeeper.DelveDeeper, IEnumerable<int>> script)
	{
		DelveDeeper.DelveDeeper game = new DelveDeeper.DelveDeeper();
		GameHarness h = new GameHarness(game, script);
		game.Components.Add(h);
		try
		{
			game.Run();
		}
		finally
		{
			Keys.Clear();
			Close(game);
		}
		Assert.True(h.frames < MaxFrames, "the script did not finish in time");
		return game;
	}

	/// <summary>
	/// Disposes a finished game so that the next one can open: a game left undisposed keeps its GL
	/// context and window, and the third or fourth such game fails to get a context. The context is
	/// deleted while its window still stands, and as Dispose shuts the sound system down for good,
	/// it is marked uninitialised again for the next game.
	/// </summary>
	static void Close(DelveDeeper.DelveDeeper game)
	{
		((IDisposable)game.Services.GetService(typeof(IGraphicsDeviceManager))).Dispose();
		typeof(GraphicsDevice).GetMethod("DisposeContexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		game.Dispose();
		FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
		state.SetValue(null, Enum.ToObject(state.FieldType, 0));
		// The game keeps some loaded content in static fields and loads it only while they are
		// null; they are emptied as a new process would find them.
		foreach (Type t in typeof(DelveDeeper.DelveDeeper).Assembly.GetTypes())
			if (!t.ContainsGenericParameters)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					if (!f.IsInitOnly && !f.IsLiteral && (typeof(Effect).IsAssignableFrom(f.FieldType) || typeof(Texture).IsAssignableFrom(f.FieldType)
						|| f.FieldType == typeof(SpriteFont)))
						f.SetValue(null, null);
	}

	public override void Update(GameTime gameTime)
	{
		if (++frames >= MaxFrames)
			Game.Exit();
		if (wait-- > 0)
			return;
		if (script.MoveNext())
			wait = script.Current;
		else
			Game.Exit();
	}

	static List<Keys> Keys
	{
		get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
	}

	/// <summary>
	/// Holds a key down for two frames, then lets it go for a third of a second, longer than the
	/// screens' input delays.
	/// </summary>
	public static IEnumerable<int> Press(Keys key)
	{
		Keys.Add(key);
		yield return 2;
		Keys.Remove(key);
		yield return 20;
	}

	/// <summary>
	/// Clicks the left button at a point of the window: the pointer is put there and the button
	/// pressed through the X server (xdotool), since the game reads the real mouse.
	/// </summary>
	public static IEnumerable<int> Click(int x, int y)
	{
		Mouse.SetPosition(x, y);
		yield return 2;
		Xdotool("mousedown 1");
		yield return 2;
		Xdotool("mouseup 1");
		yield return 20;
	}

	static void Xdotool(string args)
	{
		System.Diagnostics.Process.Start("xdotool", args).WaitForExit();
	}

	/// <summary>Waits until the condition holds, a frame at a time.</summary>
	public static IEnumerable<int> Until(Func<bool> condition)
	{
		for (int i = 0; i < 60 * 60 && !condition(); i++)
			yield return 0;
		Assert.True(condition(), "timed out waiting");
	}

	public static T Get<T>(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (f != null)
				return (T)f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, field);
	}
}
