/*
 * Each test hands a local iterator script to Play, which returns the game instance it ran, and the
 * script yields the values produced by the harness helpers (Until, Press, Click) back up to Play.
 * Every script first waits in ToMainMenu for the menu to be ready, then drives it only through
 * keys and clicks. Afterwards it checks the resulting state, often reading private fields by name
 * through Get.
 */
using System.Collections.Generic;
using DelveDeeper.Properties;
using DelveDeeper.GamePhases;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static GameHarness;

// The program starts the way a player starts it, and each main-menu job runs from it.
[Collection("Game")]
public class MainMenuTests
{
	static IEnumerable<int> ToMainMenu(DelveDeeper.DelveDeeper game)
	{
		// Waiting on the private doneWithInto flag as well as the phase type makes sure the intro
		// has finished before any key is pressed.
		return Until(() => game.DoneLoadingContent && game.gamePhaseManager.curPhase is MainMenuPhase
			&& Get<bool>(game.gamePhaseManager.curPhase, "doneWithInto"));
	}

	[Fact]
	public void TheGameStartsAndReachesTheMainMenuWithItsMusic()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMainMenu(game)) yield return w;
			MainMenuPhase menu = (MainMenuPhase)game.gamePhaseManager.curPhase;
			// The placeholder theme is a short silence, so it may already have ended: a played cue is
			// no longer "prepared".
			Assert.False(menu.menutheme.IsPrepared, "the menu theme was not played");
			Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
			Assert.Equal("Delve Deeper Demo", game.Window.Title);
		}
	}

	[Fact]
	public void NewGameStartsAMatchOnMapSixAndALockedMapCannotBeChosen()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMainMenu(game)) yield return w;
			MainMenuPhase menu = (MainMenuPhase)game.gamePhaseManager.curPhase;
			// Enter on the first item, New Game, opens map select with map 6 already chosen.
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.True(Get<bool>(menu, "isMapSelect"));
			Assert.Equal(6, Get<int>(menu, "selectedMap"));

			// Left moves to map 5, and Enter there leaves map select open, so map 5 cannot be
			// picked.
			foreach (int w in Press(Keys.Left)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.Equal(5, Get<int>(menu, "selectedMap"));
			Assert.True(Get<bool>(menu, "isMapSelect"));

			foreach (int w in Press(Keys.Right)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.True(menu.startingGame);

			// The mouse claims the first team; Escape gives it back and stays on team select; the
			// team is claimed again; the keyboard walks to Ready; a click begins.
			foreach (int w in Click(190, 300)) yield return w;
			// A value of 0 means the first seat holds team 0, and -1 means the seat is unclaimed.
			Assert.Equal(0, Get<int[]>(menu, "teamSelections")[0]);
			foreach (int w in Press(Keys.Escape)) yield return w;
			Assert.Equal(-1, Get<int[]>(menu, "teamSelections")[0]);
			Assert.True(menu.startingGame);
			foreach (int w in Click(190, 300)) yield return w;
			Assert.Equal(0, Get<int[]>(menu, "teamSelections")[0]);
			// Five Downs take the keyboard from the claimed team down to Ready.
			for (int i = 0; i < 5; i++)
				foreach (int w in Press(Keys.Down)) yield return w;
			foreach (int w in Press(Keys.Enter)) yield return w;
			Assert.True(menu.readyToStart);
			foreach (int w in Click(640, 360)) yield return w;
			foreach (int w in Until(() => game.gamePhaseManager.curPhase is LocalGamePhase)) yield return w;
			// Map 6 is the map named "Cave of Crittery".
			Assert.Equal("Cave of Crittery", menu.playerData.mapName);
		}
	}

	[Fact]
	public void ASoundOptionsChangeIsSavedAndSurvivesANewStart()
	{
		// The value 5 is saved before the game starts, so the Left in Change lowers Music from 5
		// to 4.
		Settings.Default.Music = 5;
		Settings.Default.Save();
		Play(Change);
		// Reload re-reads the stored settings, so the second run sees only what the first run
		// saved.
		Settings.Default.Reload();
		// Restart writes this local through the closure, and it is checked after Play returns.
		int music = 0;
		Play(Restart);
		Assert.Equal(4, music);

		IEnumerable<int> Change(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMainMenu(game)) yield return w;
			// Sound Options is the fourth item: Master, Music, Effects, Ok, Cancel.
			foreach (Keys k in new[] { Keys.Right, Keys.Right, Keys.Right, Keys.Enter, Keys.Down, Keys.Left, Keys.Down, Keys.Down, Keys.Enter })
				foreach (int w in Press(k)) yield return w;
			Assert.Equal(4, game.options.MusicVolume);
		}
		IEnumerable<int> Restart(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMainMenu(game)) yield return w;
			music = game.options.MusicVolume;
		}
	}

	[Fact]
	public void QuitEndsTheGameLoop()
	{
		DelveDeeper.DelveDeeper quit = Play(Script);
		Assert.True(quit.isFinished);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in ToMainMenu(game)) yield return w;
			// Four Rights pass the other items and land on Quit.
			foreach (Keys k in new[] { Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Enter })
				foreach (int w in Press(k)) yield return w;
			// The failure is reached only if the script is resumed after this wait, which means
			// the game did not stop on Quit.
			yield return 60;
			Assert.Fail("the game loop is still running");
		}
	}
}
