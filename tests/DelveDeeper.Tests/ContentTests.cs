using System;
using System.Collections.Generic;
using System.Reflection;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static GameHarness;

// The placeholder content is complete: the loading thread gets through every asset, and
// every cue the code names is in its bank and plays.
[Collection("Game")]
public class ContentTests
{
	[Fact]
	public void TheGameLoadsAllItsContentAndEveryCuePlays()
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in Until(() => game.DoneLoadingContent)) yield return w;
			Assert.NotNull(game.Content.Load<Effect>(@"Effects\tilelight").Techniques["SpotLight"]);

			int cues = 0;
			Stack<Type> groups = new Stack<Type>(typeof(Sound).GetNestedTypes());
			while (groups.Count > 0)
			{
				Type group = groups.Pop();
				foreach (Type inner in group.GetNestedTypes())
					groups.Push(inner);
				foreach (PropertyInfo cue in group.GetProperties(BindingFlags.Public | BindingFlags.Static))
				{
					((Cue)cue.GetValue(null)).Play();
					cues++;
				}
			}
			game.effects.PlayCue("Clank");
			game.music.PlayCue("Clank");
			game.effects.GetCue("AmbientGoldMining").Play();
			Assert.True(cues > 130, cues + " cues");
		}
	}
}
