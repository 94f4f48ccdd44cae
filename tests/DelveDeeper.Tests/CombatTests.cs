using System;
using System.Collections.Generic;
using System.Linq;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using Microsoft.Xna.Framework;
using Xunit;
using static GameHarness;
using Fight = DelveDeeper.Combat.Combat;

// Fights, the monster turn and the combat rules. Inside a loaded game, fights are
// built the way LocalGamePhase and the monsters build them and stepped the way its frame steps them.
[Collection("Game")]
public class CombatTests
{
	// Each team is scout, miner, fighter, fighter, miner; red holds dwarves 0-4, blue 5-9.
	const int Scout = 0, Miner = 1, Fighter = 2, Blue = 5;
	const int Hex = 100;

	class Board
	{
		public readonly DelveDeeper.DelveDeeper Game;
		public readonly Map Map = new Map(-350, 525, 350, 402, "Cave of Crittery");
		public readonly PlayersData Players = new PlayersData();
		public readonly MonsterManager Monsters = new MonsterManager();
		public readonly List<Fight> Combats = new List<Fight>();
		readonly List<NormalNumbers> numbers = new List<NormalNumbers>();
		readonly List<PopUpWindow> popUps = new List<PopUpWindow>();
		readonly BattleOverlay overlay = new BattleOverlay(Rectangle.Empty, null);
		TimeSpan time;

		public Board(DelveDeeper.DelveDeeper game)
		{
			Game = game;
			Map.Init();
			DwarfType[] team = { DwarfType.SCOUT, DwarfType.MINER, DwarfType.FIGHTER, DwarfType.FIGHTER, DwarfType.MINER };
			Players.AddPlayer(PlayerColor.RED, true, PlayerIndex.One, game.randomClass, team, false);
			Players.AddPlayer(PlayerColor.BLUE, true, PlayerIndex.Two, game.randomClass, team, false);
			foreach (Dwarf d in Players.dwarves)
				d.Init(game.GraphicsDevice, game.Content, game);
			Monsters.Load(game, game.Content);
		}

		public List<PlayHex> Hexes => Map.playableHexes;

		// A dwarf standing on a hex, which its team then holds.
		public Dwarf Put(int dwarf, int hex)
		{
			Dwarf d = Players.dwarves[dwarf];
			d.MapIndex = hex;
			d.Origin = Hexes[hex].Center + new Vector3(0, 0.5f, 12);
			Hexes[hex].AddDwarf(dwarf);
			Hexes[hex].TestForNewDwarfOwnership(Players.dwarves);
			return d;
		}

		public Monster Spawn(MonsterType type, int hex)
		{
			Monsters.AddSpecificMonsterToHex(type, Game.GraphicsDevice, Game.Content, Hexes[hex], hex, Game.randomClass, 0);
			return Monsters.monsters[Monsters.monsters.Count - 1];
		}

		// LocalGamePhase.TestForMonsterCombat: the first dwarf opens the fight, the others join it.
		public Fight DwarvesAttackMonsters(int hex, params int[] dwarves)
		{
			Fight fight = new Fight(PlayerColor.RED, Hexes[hex], Players.GetHowFarBehind(PlayerColor.RED));
			fight.Init(Game.Content);
			fight.AddAttacker(Put(dwarves[0], hex), dwarves[0], Openings.NONE);
			fight.AddDefenceMonsters(Monsters.monsters);
			foreach (int d in dwarves.Skip(1))
				fight.AddAttacker(Put(d, hex), d, Openings.NONE);
			Combats.Add(fight);
			return fight;
		}

		// One frame of LocalGamePhase, 100 ms long: the dwarves, the fights, then the monsters.
		public void Frame()
		{
			time += TimeSpan.FromMilliseconds(100);
			GameTime gameTime = new GameTime(time, TimeSpan.FromMilliseconds(100));
			foreach (Dwarf d in Players.dwarves.Where(d => d.MapIndex != -1))
				d.Update(gameTime, Game.GraphicsDevice, Hexes[d.MapIndex], Vector3.Zero, Game);
			foreach (Fight f in Combats)
				if (f.IsResolving)
					f.Update(Matrix.Identity, Matrix.Identity, gameTime, Game.GraphicsDevice, numbers, overlay, popUps, Game.randomClass);
				else
					f.Update();
			Monsters.Update(Game.GraphicsDevice, time.TotalMilliseconds, Hexes, Combats, Players.dwarves, Map, Game, Matrix.Identity, Matrix.Identity, Players, false);
		}

		// NextPlayerOrCombat starts the first fight, UpdateRunningCombat settles it once it is finished.
		public Fight Resolve(Action<Fight> afterEachFrame = null)
		{
			Fight fight = Combats[0];
			fight.ArrangeForBattle();
			fight.IsResolving = true;
			for (int i = 0; i < 20000 && !fight.IsFinished; i++)
			{
				Frame();
				afterEachFrame?.Invoke(fight);
			}
			Assert.True(fight.IsFinished, "the fight never ends");
			Hexes[fight.PlayHexIndex].Owner = fight.GetWinnerColor();
			fight.RepositionWinners(Monsters.monsters, Game.randomClass, Players);
			fight.RepositionLosers(Players);
			return fight;
		}

		public List<TreasureType> Loot(Fight fight)
		{
			List<TreasureType> loot = new List<TreasureType>();
			for (TreasureType t = fight.GetFallenTreasures(); t != TreasureType.NONE; t = fight.GetFallenTreasures())
				loot.Add(t);
			return loot;
		}
	}

	static void InGame(Action<Board> test)
	{
		Play(Script);
		IEnumerable<int> Script(DelveDeeper.DelveDeeper game)
		{
			foreach (int w in Until(() => game.DoneLoadingContent)) yield return w;
			test(new Board(game));
		}
	}

	[Fact]
	public void TheMonsterTurnWalksAGoblinAlongItsPathIntoAFightWithTheDwarfItFound()
	{
		InGame(board =>
		{
			// A road along the bottom row; the miner stands on hex 0, the board's first hex.
			for (int hex = 0; hex <= 2; hex++)
				board.Map.UpdateHexOpenings(TilesetType.STRAIGHT, 0, hex);
			Dwarf miner = board.Put(Miner, 0);
			Monster goblin = board.Spawn(MonsterType.GRAY_GOBLIN, 2);

			List<int> walked = new List<int> { goblin.mapIndex };
			board.Monsters.StartMonsterTurn();
			for (int i = 0; i < 1000 && board.Monsters.isMonsterTurn; i++)
			{
				board.Frame();
				if (goblin.mapIndex != walked.Last())
					walked.Add(goblin.mapIndex);
			}

			Assert.False(board.Monsters.isMonsterTurn);
			Assert.Equal(new[] { 2, 1, 0 }, walked);
			Assert.Equal(board.Hexes[0].Center.X, goblin.origin.X);
			Fight fight = Assert.Single(board.Combats);
			Assert.Equal(CombatType.MOB_V_DWARF, fight.CombatType);
			Assert.Equal(new[] { goblin }, fight.attackerMonsters);
			Assert.Equal(new[] { miner }, fight.defenceDwarves);
		});
	}

	// Map 6's dragon party: a green dragon between two gray goblins.
	static Monster[] SpawnDragonParty(Board board)
	{
		return new[] { MonsterType.GRAY_GOBLIN, MonsterType.GREEN_DRAGON, MonsterType.GRAY_GOBLIN }.Select(t => board.Spawn(t, Hex)).ToArray();
	}

	[Fact]
	public void ADragonPartyAttackingWornOutDwarvesFightsToTheEndAndTheirLootDrops()
	{
		InGame(board =>
		{
			// The party's lair, where two red dwarves stand with loot, worn down to more than a
			// goblin's hardest hit, so that the dragon gets to breathe.
			Monster[] party = SpawnDragonParty(board);
			Dwarf scout = board.Put(Scout, Hex), miner = board.Put(Miner, Hex);
			scout.Hp = miner.Hp = 16;
			scout.AddTreasure(TreasureType.GEM);
			miner.AddTreasure(TreasureType.GOLD);
			scout.RelicIndex = 3;
			// MoveMonster's join: the first opens the fight on the dwarves' hex, the others join it.
			foreach (Monster m in party)
				m.TestForCombat(board.Hexes, Hex, m.index, board.Combats, board.Players.dwarves, board.Game, board.Players);
			Assert.Single(board.Combats);

			Fight fight = board.Resolve();

			Assert.Equal(PlayerColor.MONSTER, board.Hexes[Hex].Owner);
			Assert.Equal(new[] { TreasureType.GOLD, TreasureType.GEM }, board.Loot(fight).OrderBy(t => t));
			Assert.Equal(new[] { -1, 3 }, fight.fallenRelics.OrderBy(r => r));
			Assert.Equal(party.Select(m => m.index), board.Hexes[Hex].Monsters.OrderBy(m => m));
		});
	}

	[Fact]
	public void DwarvesAttackingAMonsterPartyKnockItOutTakeItsLootAndHoldTheHex()
	{
		InGame(board =>
		{
			Monster ratmancer = board.Spawn(MonsterType.GRAY_RATMANCER, Hex), goblin = board.Spawn(MonsterType.GRAY_GOBLIN, Hex);
			List<TreasureType> carried = ratmancer.treasures.Concat(goblin.treasures).OrderBy(t => t).ToList();

			board.DwarvesAttackMonsters(Hex, Miner, Fighter);
			Fight fight = board.Resolve();

			Assert.Equal(PlayerColor.RED, board.Hexes[Hex].Owner);
			Assert.True(ratmancer.hp <= 0 && goblin.hp <= 0);
			Assert.NotEmpty(carried);
			Assert.Equal(carried, board.Loot(fight).OrderBy(t => t));
			Assert.Equal(new[] { Miner, Fighter }, board.Hexes[Hex].Dwarves);
			Assert.Equal(2, board.Players.players[0].monstersKilled);
		});
	}

	[Fact]
	public void ADwarfAttackingAnotherTeamsHexKnocksItsDwarfOutAndTakesItsLoot()
	{
		InGame(board =>
		{
			Dwarf scout = board.Put(Blue + Scout, Hex);
			scout.Hp = 1;
			scout.AddTreasure(TreasureType.GEM);
			scout.RelicIndex = 4;
			// LocalGamePhase.TestForCombat for a red fighter stepping onto the blue hex.
			Fight fight = new Fight(PlayerColor.BLUE, PlayerColor.RED, board.Hexes[Hex], Hex, board.Players.GetFudgeFactor(PlayerColor.RED, PlayerColor.BLUE));
			fight.Init(board.Game.Content);
			fight.AddAttacker(board.Put(Fighter, Hex), Fighter, Openings.LEFT);
			fight.AddDefenceDwarves(board.Players.dwarves);
			board.Combats.Add(fight);

			board.Resolve();

			Assert.Equal(PlayerColor.RED, board.Hexes[Hex].Owner);
			Assert.Equal(new[] { TreasureType.GEM }, board.Loot(fight));
			Assert.Equal(new[] { 4 }, fight.fallenRelics);
			Assert.Equal(new[] { Fighter }, board.Hexes[Hex].Dwarves);
			Assert.Equal(-1, scout.HexPostition);
			Assert.Equal(1, board.Players.players[1].battlesLost);
		});
	}

	// Combat order: SetNextStriker's ranks - scouts, then gray goblins, miners, green
	// dragons, fighters.
	[Fact]
	public void DwarvesAndMonstersStrikeInTheirRanksOrder()
	{
		InGame(board =>
		{
			Monster[] party = SpawnDragonParty(board);
			board.DwarvesAttackMonsters(Hex, Fighter, Scout, Miner);
			Dwarf scout = board.Players.dwarves[Scout], miner = board.Players.dwarves[Miner], fighter = board.Players.dwarves[Fighter];
			object[] units = { scout, miner, fighter, party[0], party[1], party[2] };
			List<object> strikers = new List<object>();
			HashSet<object> swinging = new HashSet<object>();

			board.Resolve(f =>
			{
				foreach (object u in units)
					if (u is Dwarf d ? d.IsAttacking : ((Monster)u).isAttacking)
					{
						if (swinging.Add(u))
							strikers.Add(u);
					}
					else
						swinging.Remove(u);
			});

			// The first round, in which nobody is knocked out.
			Assert.Equal(new object[] { scout, party[0], party[2], miner, party[1], fighter }, strikers.Take(6));
		});
	}

	// Damage: a hit is a roll within the striker's bounds, or a crit of 1.5 times its
	// maximum; fudge is nil between players level on score.
	[Fact]
	public void EveryHitIsWithinItsStrikersDamageBoundsOrACrit()
	{
		InGame(board =>
		{
			Monster ratmancer = board.Spawn(MonsterType.GREEN_RATMANCER, Hex), guard = board.Spawn(MonsterType.DARK_GUARD, Hex);
			board.Put(Scout, Hex);
			board.Put(Miner, Hex);
			board.Put(Fighter, Hex);
			ratmancer.TestForCombat(board.Hexes, Hex, ratmancer.index, board.Combats, board.Players.dwarves, board.Game, board.Players);
			guard.TestForCombat(board.Hexes, Hex, guard.index, board.Combats, board.Players.dwarves, board.Game, board.Players);

			Func<Fight, int[]> hp = f => f.attackerMonsters.Select(m => m.hp).Concat(f.defenceDwarves.Select(d => d.Hp)).ToArray();
			int[] before = hp(board.Combats[0]);
			int hits = 0;
			board.Resolve(f =>
			{
				int[] now = hp(f);
				for (int i = 0; i < now.Length; i++)
					if (now[i] < before[i] && now[i] > 0)
					{
						int min, max;
						if (Get<bool>(f, "attackerAttack"))
						{
							Monster m = f.attackerMonsters[Get<int>(f, "currentAttackerAnimating")];
							(min, max) = (m.minDmg, m.maxDmg);
						}
						else
						{
							Dwarf d = f.defenceDwarves[Get<int>(f, "currentDefenderAnimating")];
							(min, max) = (d.MinDmg, d.MaxDmg);
						}
						int damage = before[i] - now[i];
						Assert.True(damage >= min && damage <= max || damage == (int)(max * 1.5f), $"{damage} from a striker of {min}-{max}");
						hits++;
					}
				before = now;
			});
			Assert.True(hits > 3);
		});
	}
}
