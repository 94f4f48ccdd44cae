/*
 * Hands out monster names one at a time from a per-instance stack filled from a static name array
 * chosen by MonsterType. The constructor stores the type and fills the stack; GetName pops a name
 * and refills the stack as soon as it runs empty, so names cycle through the same list for as long
 * as the instance is used.
 */
using System.Collections.Generic;

namespace DelveDeeper.Monsters
{
    public class NameList
    {
        /// <summary>
        /// Populate pushes each array front to back, so pops return names in reverse array order:
        /// for slimes the first GetName gives "Hank", then "Slurpy".
        /// </summary>
        private Stack<string> names;
        private MonsterType mt;

        public NameList(MonsterType mt)
        {
            names = new Stack<string>();
            this.mt = mt;

            Populate();
        }

        /// <summary>
        /// Several colour variants share one list, e.g. all three slime types use slimeNames. A
        /// MonsterType not listed here pushes nothing. Because it pushes on top of whatever
        /// remains, calling it while names are left puts a second copy of the list in the stack.
        /// </summary>
        public void Populate()
        {
            switch(mt)
            {
                case MonsterType.GREEN_SLIME:
                case MonsterType.BLUE_SLIME:
                case MonsterType.RED_SLIME:
                    for(int a = 0; a < slimeNames.Length; ++a)
                    {
                        names.Push(slimeNames[a]);
                    }
                    break;
                case MonsterType.GRAY_GOBLIN:
                case MonsterType.GREEN_GOBLIN:
                case MonsterType.DEEP_GOBLIN:
                    for(int a = 0; a < goblinNames.Length; ++a)
                    {
                        names.Push(goblinNames[a]);
                    }
                    break;
                case MonsterType.GRAY_RATMANCER:
                case MonsterType.GREEN_RATMANCER:
                    for(int a = 0; a < ratmancerNames.Length; ++a)
                    {
                        names.Push(ratmancerNames[a]);
                    }
                    break;
                case MonsterType.JARETH:
                    for (int a = 0; a < bowieNames.Length; ++a)
                    {
                        names.Push(bowieNames[a]);
                    }
                    break;
                case MonsterType.DARK_DIVINER:
                    for (int a = 0; a < darkDivinerNames.Length; ++a)
                    {
                        names.Push(darkDivinerNames[a]);
                    }
                    break;
                case MonsterType.DARK_GUARD:
                    for (int a = 0; a < darkGuardNames.Length; ++a)
                    {
                        names.Push(darkGuardNames[a]);
                    }
                    break;
                case MonsterType.MIMIC:
                    for (int a = 0; a < mimicNames.Length; ++a)
                    {
                        names.Push(mimicNames[a]);
                    }
                    break;
                case MonsterType.ROYAL_JELLY:
                    for (int a = 0; a < jellyNames.Length; ++a)
                    {
                        names.Push(jellyNames[a]);
                    }
                    break;
                case MonsterType.GELATINOUS_CUBE:
                    for (int a = 0; a < cubeNames.Length; ++a)
                    {
                        names.Push(cubeNames[a]);
                    }
                    break;
                case MonsterType.GREEN_DRAGON:
                case MonsterType.RED_DRAGON:
                case MonsterType.BLACK_DRAGON:
                    for (int a = 0; a < dragonNames.Length; ++a)
                    {
                        names.Push(dragonNames[a]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Refills right after the pop that empties the stack, so for a listed type the stack is
        /// never left empty between calls. Example: slimeNames has 23 entries; the 23rd call
        /// returns "Goob" and refills, and the 24th returns "Hank" again. For a type Populate
        /// ignores, the first Pop throws InvalidOperationException on the empty stack.
        /// </summary>
        public string GetName()
        {
            string t = names.Pop();
            if (names.Count == 0)
            {
                Populate();
            }
            return t;
        }

        /// <summary>
        /// The arrays are static and only read, so every NameList of one kind yields the same
        /// sequence on its own stack; a name may appear in more than one list, such as "Stinky" for
        /// slimes and goblins.
        /// </summary>
        private static string[] slimeNames = new string[]
        {
            "Goob",
            "Gorp",
            "Borp",
            "Blop",
            "Gop",
            "Spike",
            "Blurble",
            "Bloop",
            "Blub",
            "Dribble",
            "Sludgy",
            "Dribbler",
            "Goober",
            "Puke",
            "Slurp",
            "Bubbles",
            "Stinky",
            "Oozle",
            "Ooky",
            "Plop",
            "Squelch",
            "Slurpy",
            "Hank"
        };

        /// <summary>
        /// Used by all three goblin types; with 31 entries, a goblin NameList repeats after 31
        /// calls, starting from "Stabby".
        /// </summary>
        private static string[] goblinNames = new string[]
        {
            "Stinky",
            "Blade",
            "Gorb",
            "Kob",
            "Cuddles",
            "Foulthroat",
            "Dub",
            "Gez",
            "Nub",
            "Nubbles",
            "Sven",
            "Guz",
            "Mud",
            "Ironbelch",
            "Gassy",
            "Zugzug",
            "Nerg",
            "Fnord",
            "Stabs",
            "Naz",
            "Nasty",
            "Fuggles",
            "Zed",
            "Zod",
            "Xor",
            "Nand",
            "Kez",
            "Urk",
            "Ulb",
            "Gronto",
            "Stabby"
        };

        /// <summary>
        /// Five entries, so royal jelly names repeat every five calls, starting with "Marquis
        /// DeSlop".
        /// </summary>
        private static string[] jellyNames = new string[]
        {
            "Lord Wobble",
            "Lord Jiggles",
            "Earl Pudding",
            "Baron Von Blop",
            "Marquis DeSlop"
        };

        private static string[] cubeNames = new string[]
        {
            "Mister Wiggles",
            "Mac Goober",
            "Sister Sludge",
            "Sir Kibble",
            "Bloompy",
            "Norm",
            "Pablo",
            "Hexahedron",
            "Greeny",
            "Sir Pip"
        };

        /// <summary>
        /// Only JARETH draws from this list.
        /// </summary>
        private static string[] bowieNames = new string[]
        {
            "Jareth",
            "Ziggy",
            "Prince White",
            "Nikola",
            "Newton",
            "Major Tom"
        };

        /// <summary>
        /// Shared by both ratmancer types; 20 entries.
        /// </summary>
        private static string[] ratmancerNames = new string[]
        { 
            "Tim",
            "Weegle",
            "Smee",
            "Zenob",
            "Lykos",
            "Dumble",
            "Alejandro",
            "Pug",
            "Ratstone",
            "Nibbles",
            "Rattus",
            "Maurice",
            "Sula",
            "Nillu",
            "Xen",
            "Nob",
            "Bruno",
            "Gus",
            "Jaques",
            "Pinky"
        };

        private static string[] darkGuardNames = new string[]
        {
            "Bloodblow",
            "Foulstrike",
            "Rageslash",
            "Warbash",
            "Warstench",
            "Evilstrike",
            "Gorerage",
            "Belchspawn",
            "Pukebrood",
            "Smashkill",
            "Mossfet",
            "Bruno"
        };

        private static string[] darkDivinerNames = new string[]
        {
            "Abaddon",
            "Ahriman",
            "Alvah",
            "Chernobog",
            "Demogorgon",
            "Kerberos",
            "Ravana",
            "Samael",
            "Sethos",
            "Zherneboh"
        };

        private static string[] mimicNames = new string[]
        {
            "Samsonite",
            "Gucci",
            "Chomper",
            "Coffer",
            "Bosca",
            "Portmanteau",
            "Bity",
            "Nibbles",
            "Tote",
            "Valise"
        };

        /// <summary>
        /// Shared by all three dragon types; 26 entries, the first handed out being "Y Ddraig".
        /// </summary>
        private static string[] dragonNames = new string[]
        {
            "Puff",
            "Smog",
            "Trogdor",
            "Abraxas",
            "Draco",
            "Elliot",
            "Fafnir",
            "Futs-Lung",
            "Futs-Long",
            "Icefyre",
            "Tintglia",
            "Jormungandr",
            "Kiyohime",
            "Ladon",
            "Nidhogg",
            "Ryujin",
            "Sirrush",
            "Piasa",
            "Tiamat",
            "Tien-Lung",
            "Vermithrax",
            "Falkor",
            "Haku",
            "Knucker",
            "Smerg",
            "Y Ddraig"
        };
    }
}
