/*
 * Holds the state of one hex on the play board: its grid position, world-space center and bounding
 * box, which of its six sides are open, and integer indices of the dwarves, monsters, treasure and
 * relics on it. SetOpenings turns a tile type and a rotation count into a set of open sides by
 * taking a fixed base shape and stepping it round one side per rotation. Ownership is worked out
 * from the occupant lists: TestForNewDwarfOwnership takes the owner from the first dwarf,
 * TestForNewMonsterOwnership gives an unclaimed hex to monsters, and ResetIfEmpty clears the owner
 * once no dwarf remains, except on a start hex. Dwarves are looked up by index in a list the
 * caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DelveDeeper.GamePhases;
using Microsoft.Xna.Framework;

namespace DelveDeeper.Graphics
{
    public class PlayHex
    {
        /// <summary>
        /// Index of this hex and of its six neighbours, named by direction; -1 means the index has
        /// not been assigned.
        /// </summary>
        public int index = -1;
        public int UR_index = -1;
        public int R_index = -1;
        public int LR_index = -1;
        public int LL_index = -1;
        public int L_index = -1;
        public int UL_index = -1;

        public PlayerColor mineOwner;
        
        int row;
        int column;
        /// <summary>
        /// Indices into the caller's dwarf list. AddDwarf keeps them unique and free of -1, and
        /// TestForNewDwarfOwnership treats the first entry as the hex's claimant.
        /// </summary>
        List<int> dwarves;
        List<int> monsters;
        int lavaState;
        int treasureIndex;
        public List<int> relicIndices;
        Vector3 center;
        BoundingBox bbox;

        /// <summary>
        /// Bit flags for the open sides, combined with | and tested with &amp;; set by SetOpenings
        /// or through the Openings property.
        /// </summary>
        Openings openings;

        Stairs stairs;

        bool isStartHex;
        bool isLit;
        bool hasTreasure;
        bool hasLantern;
        bool hasBank;        
        bool hasBazaar;
        bool hasFountain;


        /// <summary>
        /// Who holds the hex: a player color, MONSTER or NONE; recomputed by the TestForNew...
        /// methods and ResetIfEmpty.
        /// </summary>
        PlayerColor owner;
        Treasure treasure;

        Depth depth;


        public PlayHex(int incRow, int incColumn, Vector3 incCenter, BoundingBox incBbox, Depth incDepth)
        {
            row = incRow;
            column = incColumn;
            center = incCenter;
            bbox = incBbox;
            
            dwarves = new List<int>();
            monsters = new List<int>();
      
            lavaState = -1;
            treasureIndex = -1; // set the index to -1 for no treasure
            relicIndices = new List<int>();

            depth = incDepth;

            // A new hex starts closed on every side, with no stairs and no owner.
            openings = Graphics.Openings.NONE;
            stairs = Graphics.Stairs.NONE;
            owner = PlayerColor.NONE;            
        
        }

        /// <summary>
        /// Sets the openings from the base shape of the tile type, then turns that shape by
        /// rotation steps. Example: STRAIGHT is LEFT | RIGHT; with rotation 1 it becomes UPPERLEFT
        /// | LOWERRIGHT, and with rotation 3 it is LEFT | RIGHT again.
        /// </summary>
        public void SetOpenings(TilesetType tt, int rotation)
        {
            // A tile type not listed here keeps the current openings, which are still rotated
            // below.
            switch(tt)
            {
                case TilesetType.BACKGROUND:  
                    openings = Graphics.Openings.NONE;
                    break;
                case TilesetType.CROOK:
                    openings = Graphics.Openings.LEFT | Graphics.Openings.UPPERRIGHT;
                    break;
                case TilesetType.CROSS:
                    openings = Graphics.Openings.LEFT | Openings.LOWERLEFT | Openings.RIGHT | Openings.UPPERRIGHT;
                    break;
                case TilesetType.FORK:
                    openings = Graphics.Openings.LEFT | Graphics.Openings.LOWERRIGHT | Graphics.Openings.RIGHT | Graphics.Openings.UPPERRIGHT;
                    break;
                case TilesetType.JOG:
                    openings = Graphics.Openings.UPPERLEFT | Graphics.Openings.LEFT;
                    break;
                case TilesetType.JOINT_LEFT:
                    openings = Graphics.Openings.UPPERLEFT | Graphics.Openings.LEFT | Graphics.Openings.RIGHT;
                    break;
                case TilesetType.JOINT_RIGHT:
                    openings = Graphics.Openings.LEFT | Graphics.Openings.RIGHT | Graphics.Openings.UPPERRIGHT;
                    break;
                case TilesetType.MANIFOLD:
                    openings = Graphics.Openings.UPPERLEFT | Graphics.Openings.LEFT | Graphics.Openings.RIGHT | Graphics.Openings.UPPERRIGHT;
                    break;
                case TilesetType.SPLIT:
                    openings = Graphics.Openings.LEFT | Graphics.Openings.LOWERRIGHT | Graphics.Openings.UPPERRIGHT;
                    break;
                case TilesetType.STRAIGHT:
                    openings = Graphics.Openings.LEFT | Graphics.Openings.RIGHT;
                    break;
            }

            openings = ModifyForRotation(openings, rotation);

        }

        /// <summary>
        /// Clears ownership once no dwarf is on the hex; the start hex keeps its owner even when
        /// empty. Monsters on the hex are not considered here.
        /// </summary>
        public void ResetIfEmpty()
        {
            if (isStartHex)
                return;
            //TEST IF there are no dwarves on the hex, set owner = none;
            if (dwarves.Count == 0)
            {
                owner = PlayerColor.NONE;
            }
        }

        public bool HasDwarves()
        {
            //tests for dwarf - used for cloaking device
          if (dwarves.Count > 0)
          {
              return true;
          }

          return false;
        }

        /// <summary>
        /// Removes every occurrence of the given monster index, not just the first.
        /// </summary>
        public void RemoveMonsterIndexFromHex(int index)
        {
            //for removal of an index used when a dwarf leaves a hex with the smeary red
            for (int i = monsters.Count, j = 0; j < i; j++)
            {
                if (monsters[j] == index)
                {
                    // After RemoveAt the next element shifts into slot j, so j steps back to test
                    // that slot again and the bound i shrinks with the list. Example: [5, 3, 5]
                    // with index 5 removes slot 0 to give [3, 5], rechecks slot 0 (3), then
                    // removes slot 1, leaving [3].
                    monsters.RemoveAt(j);
                    j--;
                    i--;
                }
            }
        }

        /// <summary>
        /// Turns a set of open sides by one position per call and recurses with rotation one lower
        /// until it reaches 0. Each side present moves to the next in the order UPPERRIGHT, RIGHT,
        /// LOWERRIGHT, LOWERLEFT, LEFT, UPPERLEFT and back to UPPERRIGHT, so six steps return the
        /// original set.
        /// </summary>
        private Openings ModifyForRotation(Openings modOpenings, int rotation)
        {
            if (rotation == 0)
                return modOpenings;

            // The result is built in its own variable and every test reads modOpenings, so a side
            // moved in this step is not seen and moved a second time.
            Openings rotatedOpenings = Graphics.Openings.DONTUSE;

            if ((modOpenings & Openings.UPPERRIGHT) == Openings.UPPERRIGHT)
            {
                rotatedOpenings |= Graphics.Openings.RIGHT;
            }

            if ((modOpenings & Openings.RIGHT) == Openings.RIGHT)
            {
                rotatedOpenings |= Graphics.Openings.LOWERRIGHT;
            }

            if ((modOpenings & Openings.LOWERRIGHT) == Openings.LOWERRIGHT)
            {
                rotatedOpenings |= Graphics.Openings.LOWERLEFT;
            }

            if ((modOpenings & Openings.LOWERLEFT) == Openings.LOWERLEFT)
            {
                rotatedOpenings |= Graphics.Openings.LEFT;
            }
            
            if ((modOpenings & Openings.LEFT) == Openings.LEFT)
            {
                rotatedOpenings |= Graphics.Openings.UPPERLEFT;
            }
            
            if ((modOpenings & Openings.UPPERLEFT) == Openings.UPPERLEFT)
            {
                rotatedOpenings |= Graphics.Openings.UPPERRIGHT;
            }

            rotation--;

            return ModifyForRotation(rotatedOpenings, rotation);
        }




        /// <summary>
        /// Gives the hex to MONSTER when it holds monsters and no player owns it, and otherwise
        /// clears it to NONE; a player-owned hex keeps its owner whatever is on it. A MONSTER owner
        /// is itself recomputed, so it drops to NONE once the monster list is empty.
        /// </summary>
        public void TestForNewMonsterOwnership()
        {
            //test for monster ownership
            //Owner broken in a few places, so I was having lots of problems testing when monsters were on a hex

            if (owner == PlayerColor.RED ||
               owner == PlayerColor.BLUE ||
               owner == PlayerColor.GREEN ||
               owner == PlayerColor.YELLOW)
            { 
                //do nothing
            }
            else
            {
                if (monsters.Count > 0)
                {
                    owner = PlayerColor.MONSTER;
                }
                else
                {
                    owner = PlayerColor.NONE;
                }
            }
                      
        }


        /// <summary>
        /// Sets the owner from the first dwarf in the list, looked up by index in dwarflist, and to
        /// NONE when there is no dwarf. It overwrites the owner in every case, so a MONSTER owner
        /// is replaced; calling TestForNewMonsterOwnership afterwards hands a hex with no dwarves
        /// back to monsters if any remain.
        /// </summary>
        public void TestForNewDwarfOwnership(List<Dwarf> dwarflist)
        {
            //TEST FOR NEW DWARF OWNER
            if (dwarves.Count > 0)
            {
                if (dwarves[0] != -1)
                {
                    //we first test if there are any dwarves on teh hex to claim ownership
                    owner = dwarflist[dwarves[0]].Owner;
                }
                else
                {
                    owner = PlayerColor.NONE;
                }
            }
            else
            {
                owner = PlayerColor.NONE;
            }
      
        }

        /// <summary>
        /// Ignores -1 and indices already present, so each dwarf appears once and dwarves[0] is a
        /// real index when the list is filled only through here.
        /// </summary>
        public void AddDwarf(int index)
        {
            //add dwarf to the dwarves - this test for failsafes in place
            if (index == -1) //test: ignore if it's a negative one (no dwarf)
                return;

            if (dwarves.Contains(index)) //test for if the list already has the dwarf in it
                return;

            dwarves.Add(index);
        }



      



        /*** GETTERS AND SETTERS ***/

        public int Row
        {
            get{ return row; }
        }
        
        public int Column
        {
            get { return column; }
        }

        public Openings Openings
        {
            get { return openings; }
            set { openings = value; }
        }

        public BoundingBox Bbox
        {
            get { return bbox; }
        }

        public Vector3 Center
        {
            get { return center; }
        }

        public bool IsStarthex
        {
            set { isStartHex = value; }
            get { return isStartHex; }
        }

        public bool HasTreasure
        {
            get { return hasTreasure; }
            set { hasTreasure = value; }
        }

        public int LavaState
        {
            get { return lavaState; }
            set { lavaState = value; }
        }

        public int TreasureIndex
        {
            get { return treasureIndex; }
            set { treasureIndex = value; }
        }

        public Treasure AvailableTreasure
        {
            get { return treasure; }
            set { treasure = value; }
        }

        public PlayerColor Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Returns the live list, so adding or removing through it, or replacing it with the
        /// setter, goes around the checks in AddDwarf.
        /// </summary>
        public List<int> Dwarves
        {
            get { return dwarves; }
            set { dwarves = value; }
        }

        public List<int> Monsters
        {
            get { return monsters; }
            set { monsters = value; }
        }


        public bool HasLantern
        {
            set { hasLantern = value; }
            get { return hasLantern; }
        }
        public bool HasBazaar
        {
            set { hasBazaar = value; }
            get { return hasBazaar; }
        }
        public bool HasBank
        {
            set { hasBank = value; }
            get { return hasBank; }
        }
        public bool HasFountain
        {
            set { hasFountain = value; }
            get { return hasFountain; }
        }
        public bool IsLit
        {
            set { isLit = value; }
            get { return isLit; }
        }

        public Stairs Stairs
        {
            set { stairs = value; }
            get { return stairs; }
        }

        public Depth Depth
        {
            get { return depth; }
        }


    }
}
