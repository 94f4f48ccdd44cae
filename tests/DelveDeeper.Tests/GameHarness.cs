using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game tests open the game's window (under Xvfb here), one game at a time.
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
	static readonly List<Game> Finished = new List<Game>();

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
			// Disposing a game shuts MonoGame's sound down for good, and its finalizer would free
			// the window and device from another thread; each game is kept for the run instead.
			Finished.Add(game);
		}
		Assert.True(h.frames < MaxFrames, "the script did not finish in time");
		return game;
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
