/*
 * Builds a chest that holds one relic. A random draw turns it into either a mimic or a relic whose
 * number range depends on depth, and a large lookup switch then fills in that relic's display
 * name, rarity, score, six description lines and texture column. Construction, or
 * SetUpSerializedRelicsForPlay, fills in this data. Load then builds six vertices for a flat
 * square from the chosen texture column, and Draw paints that square in two blended passes, lit by
 * the tile whose Index equals mapIndex. While the chest is shut, a chest face replaces the relic's
 * column. Setting Opened re-reads the table and raises a flag, so the next Update rebuilds the
 * vertices and the relic's own tile appears. The ambient colour used in the first pass is one
 * static value, which UpdateAmbient pulses for every relic at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Each instance is one chest. It is constructed (random, named or empty), then Load runs with
    /// a graphics device, then Update and Draw run each frame, and assigning Opened in between
    /// swaps the shown tile on the following Update. Only ambient and isAmbientRising are static
    /// and shared by all relics; every other field, including the vertex array, belongs to the
    /// instance.
    /// </summary>
    public class Relic
    {
        /// <summary>
        /// World position of the square. Draw hands it to the effect rather than baking it into the
        /// vertices, and the two mouse corner properties add it to the local corners. The named
        /// constructor writes this field directly and builds its own box, while the Origin setter
        /// rebuilds a slightly smaller one.
        /// </summary>
        private Vector3 origin;
        /// <summary>
        /// Six corners in local space forming two triangles with no index buffer. LoadVerticies
        /// replaces the whole array each time. It is null until the first Load, and Draw and both
        /// mouse corner properties dereference it.
        /// </summary>
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;
        /// <summary>
        /// Shared by every relic and changed only by UpdateAmbient. Draw feeds it only to the
        /// first, alpha-texture pass; the second pass gets zero. W stays 1 throughout.
        /// </summary>
        private static Vector4 ambient = new Vector4(.75f, .75f, 1f, 1f);
        /// <summary>
        /// Flat box, one unit tall, around the origin in X and Z. The named constructor sizes it at
        /// plus or minus 25 and the Origin setter at plus or minus 24. The random and parameterless
        /// constructors leave it at the zero-sized default until Origin is assigned.
        /// </summary>
        private BoundingBox bbox;

        /// <summary>
        /// Side length of the drawn square along X. LoadVerticies halves it for every corner, so
        /// the square stays centred on the origin. The bounding box uses its own fixed half-widths
        /// and does not follow this constant.
        /// </summary>
        private const float WIDTH = 100;
        /// <summary>
        /// Side length along Z. Changing WIDTH or LENGTH moves the mouse corners, which read
        /// vertices 0 and 1, by half the change, while bbox stays as it is.
        /// </summary>
        private const float LENGTH = 100;
        /// <summary>
        /// Texture column, 1-based, in steps of one ninth of the texture width.
        /// SetValuesByRelicName can write it twice: first from the relic table and then, while
        /// shut, with the chest column. The last write decides what LoadVerticies uses.
        /// </summary>
        private float textureLocX;
        /// <summary>
        /// Texture row, 1-based. Every path in SetValuesByRelicName sets it to 1, which with a
        /// single row covers the full height.
        /// </summary>
        private float textureLocY;
        /// <summary>
        /// textureLocX is a 1-based column, and column c maps U from (c - 1) / 9 to c / 9. Column 2
        /// spans 0.111 to 0.222. Column 4 spans 0.333 to 0.444, and column 9 spans 0.889 to 1.0.
        /// </summary>
        private const float NUM_TEXTURES_X = 9;
        /// <summary>
        /// There is one row, so with textureLocY at 1, V runs from 0 to 1.
        /// </summary>
        private const float NUM_TEXTURES_Y = 1;
        /// <summary>
        /// Set to 1 by the random constructor and by the reroll, and left at 0 by the other two
        /// constructors. Nothing in this class reads it apart from the Scale property.
        /// </summary>
        private float scale;

        /// <summary>
        /// Chooses the mimic odds, the name range and the chest mix in GenerateRandomRelic. The
        /// named and parameterless constructors leave it at the enum's zero value, so it has to be
        /// set through Depth before SetUpSerializedRelicsForPlay is called.
        /// </summary>
        private Depth depth;
        /// <summary>
        /// Key into the SetValuesByRelicName switch. It is assigned by the random draw (cast from
        /// an integer), by the named constructor, or set to NONE for a mimic.
        /// </summary>
        private RelicName relicName;
        /// <summary>
        /// Rarity tier from the table, set per case and not derived from value. The tiers overlap,
        /// so a value of 5 can be DUSTY or NORMAL and a value of 7 can be NORMAL or EPIC.
        /// </summary>
        private RelicValue relicValue;
        /// <summary>
        /// Category from the table. It is private, and callers see it only as the number
        /// GetRelicType returns.
        /// </summary>
        private RelicType relicType;
        /// <summary>
        /// Face shown while shut, chosen by the random draw. The named constructor leaves DONTUSE,
        /// so no face replaces the relic's column there.
        /// </summary>
        private ChestType chestType;
        /// <summary>
        /// False after every constructor and after the reroll. While it is false,
        /// SetValuesByRelicName overlays the chest column. The Opened setter writes it and re-reads
        /// the table when it becomes true.
        /// </summary>
        private bool opened;
        /// <summary>
        /// Score from the table, ranging from -10 up to 12. Value can overwrite it, but the next
        /// table read puts the table number back.
        /// </summary>
        private int value;
        /// <summary>
        /// Dirty flag. The Opened setter raises it, the end of LoadVerticies clears it, and Update
        /// tests it. No constructor raises it, so the first vertices come from Load rather than
        /// from Update.
        /// </summary>
        private bool changed;
        /// <summary>
        /// Display name from the table. The check after the switch treats null or empty as never
        /// assigned.
        /// </summary>
        private string name;
        /// <summary>
        /// One of six fixed description lines, filled in order by the table. Lines a relic does not
        /// need are the empty string. Only the failure block builds a line from data, and that is
        /// the third one.
        /// </summary>
        private string description1;
        private string description2;
        private string description3;
        private string description4;
        private string description5;
        private string description6;
        /// <summary>
        /// Only stored and returned through IsCarried. Nothing else in this class reads it.
        /// </summary>
        private bool isCarried;
        /// <summary>
        /// Index of the tile the relic sits on. Each Draw scans the tile list for a tile whose
        /// Index equals it, to get the light type and tile centre.
        /// </summary>
        private int mapIndex;
        /// <summary>
        /// Raised by GenerateRandomRelic when the draw falls under the depth's mimic threshold, and
        /// read through IsMimic.
        /// </summary>
        private bool isMimic;
        private RelicAbility relicAbility;

        /// <summary>
        /// Direction of the ambient pulse. It starts false, so the first calls dim from the initial
        /// Z of 1.
        /// </summary>
        private static bool isAmbientRising;

        /// <summary>
        /// DONTUSE is 0 and therefore the field's default. It selects no chest face in
        /// SetValuesByRelicName.
        /// </summary>
        public enum ChestType { DONTUSE, CHEAP, NORMAL, EXOTIC };
        /// <summary>
        /// GetRelicType exposes this order as 0 to 7, so reordering changes what callers receive.
        /// </summary>
        private enum RelicType { ARMOR, BOOK, BOOZE, CLOTHING, FOSSIL, TREASURE, WEAPON, FOOD };

        /// <summary>
        /// Leaves every field at its default: no name, no vertices, and depth at its zero value.
        /// SetUpSerializedRelicsForPlay and Load must run before the relic is drawn or its mouse
        /// corners are read.
        /// </summary>
        public Relic()
        {
        }

        /// <summary>
        /// GenerateRandomRelic must run first, since SetValuesByRelicName reads the relicName and
        /// chestType it picks. origin, mapIndex and the box are not set here, so Origin and
        /// MapIndex have to be assigned before drawing.
        /// </summary>
        public Relic(Depth depth, Random randomClass, int monsterSaturation)
        {
            opened = false;
            scale = 1;
            // Has to be set before the draw, which switches on depth for the mimic odds, the name
            // range and the chest mix.
            this.depth = depth;
            GenerateRandomRelic(randomClass, monsterSaturation);
            // Reads opened as false, so the table values load first and then the chest column
            // chosen by the draw replaces the relic's own column.
            SetValuesByRelicName();
        }

        /// <summary>
        /// Builds a relic with a known name and place. chestType stays DONTUSE and isMimic stays
        /// false, so the relic's own tile shows from the start. depth keeps its default value.
        /// </summary>
        public Relic(RelicName incRelicName, int incMapIndex, Vector3 incOrigin)
        {
            // Stored before SetValuesByRelicName at the end of the constructor, which switches on
            // it.
            relicName = incRelicName;
            mapIndex = incMapIndex;
            // Worked example: an incOrigin of (100, 0, 200) becomes (100, 0, 202) after the shift
            // below, and the box then spans X 75 to 125 and Z 177 to 227.
            origin = incOrigin;
            // The Z shift is applied before the box below is built, so the box centres on the
            // shifted point. The Origin setter does not add this shift.
            origin.Z +=2;
            opened = false;
            // A 50 by 50 square around the origin in X and Z, half the 100 units of the drawn
            // quad. Y always spans 0 to 1, whatever origin.Y is.
            bbox = new BoundingBox(new Vector3(origin.X - 25, 0, origin.Z - 25), new Vector3(origin.X +25, 1, origin.Z + 25));
            // With opened false and chestType still DONTUSE, the chest switch matches nothing, so
            // textureLocX keeps the relic's own column. vertices are still null at this point, and
            // Load builds them.
            SetValuesByRelicName();
        }

        /// <summary>
        /// Must run before Draw or the mouse corner properties, since it creates the vertices.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            // Builds the vertices from the current textureLocX and textureLocY. Calling Load again
            // after a reroll picks up the newly chosen column.
            LoadVerticies(device);
        }

        /// <summary>
        /// Rebuilds the vertices only when Opened has been set since the last load. The tile change
        /// then shows on the next draw.
        /// </summary>
        public void Update(GraphicsDevice device)
        {
            // Only the Opened setter raises changed, so this does nothing each frame until Opened
            // is next assigned.
            if (changed)
            {
                // LoadVerticies clears changed as its last step, so the rebuild happens once per
                // change to Opened.
                LoadVerticies(device);
            }
        }

        /// <summary>
        /// Draws the quad twice. The first pass uses the alpha texture under the pulsing ambient
        /// light, and the second lays the relic texture on top. Lighting comes from the tile whose
        /// Index equals mapIndex.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D relicTexture, Texture2D relicAlphaTexture, TileEffectManager tileLightIncidentalEffect, List<Tile> tiles)
        {
            // When no tile has an Index equal to mapIndex (a relic on an unexplored hex, and
            // before the camps are settled no tile exists at all), the relic is drawn with no
            // light and a zero tile centre, as a treasure pile is.
            TileLightType tlt = TileLightType.NONE;
            Vector3 tileCenter = Vector3.Zero;
            // A linear scan over the whole list on every draw, so the cost grows with the tile
            // count. An empty list leaves the no-light defaults in place.
            for (int i = 0; i < tiles.Count; i++)
            {
                // The first tile with a matching Index wins.
                if (tiles[i].Index == mapIndex)
                {
                    // The light type and the centre come from the same tile, so the effect always
                    // receives a matching pair.
                    tlt = tiles[i].TileLightType;
                    tileCenter = tiles[i].Center;
                    break;
                }
            }
            
            // The first pass uses the alpha texture with the pulsing ambient. Parameters are set
            // before the pass loop, so the passes pick them up.
            tileLightIncidentalEffect.SetEffectParams(
                tlt,
                relicAlphaTexture,
                origin,
                tileCenter,
                true, 1, ambient);

            // Each SetEffectParams call gets its own pass loop, because the texture and
            // ambient differ between the two passes.

            foreach (EffectPass pass in tileLightIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                // Applies this pass's shader and state to the device. It has to come before the
                // draw call so the parameters set above are in effect for it.
                pass.Apply();
                // Set after pass.Apply, so a render state applied by the pass cannot turn blending
                // back off. The second loop does not set it again and relies on it still being on.
                device.BlendState = BlendState.NonPremultiplied;
                // Two triangles from the six vertices built in LoadVerticies. vertices are
                // null until Load has run.
                device.DrawUserPrimitives(PrimitiveType.TriangleList,
                    vertices, 0, 2);
            }

            // The second pass draws the same quad with the relic texture over the first. Ambient
            // is zero, and blending is still enabled.
            tileLightIncidentalEffect.SetEffectParams(
                tlt,
                relicTexture,
                origin,
                tileCenter,
                true, 1, Vector4.Zero);


            // Uses the same technique and pass list as the first loop. Only the parameters set
            // just above differ.
            foreach (EffectPass pass in tileLightIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                // BlendState is not written here, so the NonPremultiplied state from the first
                // loop stays in force. The transparent texels of the relic texture therefore let
                // the first pass show through.
                pass.Apply();
                // Same vertices and primitive count as the first pass, so both layers cover
                // exactly the same square.
                device.DrawUserPrimitives(PrimitiveType.TriangleList,
                    vertices, 0, 2);
            }
            // Blending is switched off only after both passes, so geometry drawn afterwards is not
            // blended.
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Rerolls the relic from depth, which must be set through Depth before this call. Any
        /// stored name is replaced by the new draw. origin, mapIndex and the box are left as they
        /// are. changed is not raised here, so Load has to run afterwards for the vertices to show
        /// the new chest face.
        /// </summary>
        public void SetUpSerializedRelicsForPlay(Random randomClass, int monsterSaturation)
        {
            //it's like we're rebirthing the relic up in here
            opened = false;
            // The parameterless constructor leaves scale at 0, so this gives rerolled relics the
            // same 1 that the random constructor sets.
            scale = 1;
            // Has to come before SetValuesByRelicName, which reads the relicName and chestType
            // chosen here.
            GenerateRandomRelic(randomClass, monsterSaturation);
            // opened is false here, so the closing chest switch swaps in the chest column. If the
            // draw made a mimic, relicName is NONE and the mimic entry is loaded.
            SetValuesByRelicName();
        }

        /// <summary>
        /// Builds a fresh six-element array on every call from textureLocX and textureLocY. It
        /// therefore has to follow SetValuesByRelicName whenever the column may have changed.
        /// </summary>
        private void LoadVerticies(GraphicsDevice device)
        {
            // Six vertices make two triangles with no index buffer: v0 v1 v2 and v3 v4 v5. v4
            // repeats v0 and v3 repeats v1. Together they cover a flat WIDTH by LENGTH square in
            // the XZ plane at Y 0, centred on the local origin. The world position is not baked in
            // here; Draw passes origin to the effect. Corners at -Z take V from textureLocY - 1,
            // and those at +Z take it from textureLocY. Corners at -X take the left edge of the
            // column, and those at +X the right edge.
            vertices = new VertexPositionTexture[6];
            // v0 is the -X, -Z corner, and MousePositionUL reads it.
            vertices[0].Position = new Vector3(-WIDTH / 2, 0, -LENGTH / 2);
            // For the EXOTIC face in column 3 this gives U = 2 / 9, about 0.222. v1 below then
            // gets 3 / 9, about 0.333.
            vertices[0].TextureCoordinate.X = (textureLocX - 1) / NUM_TEXTURES_X;
            // With textureLocY at 1 this is 0, the top edge of the texture in XNA's UV space.
            vertices[0].TextureCoordinate.Y = (textureLocY - 1) / NUM_TEXTURES_Y;

            // v1 is the +X, +Z corner, and MousePositionLR reads it. It has to stay the corner
            // opposite v0.
            vertices[1].Position = new Vector3(WIDTH / 2, 0, LENGTH / 2);
            // For column 3 this is 3 / 9, about 0.333, the right edge of that column. Both
            // operands are floats, so the division keeps the fraction.
            vertices[1].TextureCoordinate.X = textureLocX / NUM_TEXTURES_X;
            vertices[1].TextureCoordinate.Y = textureLocY / NUM_TEXTURES_Y;

            // v2 is the -X, +Z corner and the third point of the first triangle. Its U matches
            // v0's left edge, and its V matches v1's bottom edge.
            vertices[2].Position = new Vector3(-WIDTH / 2, 0, LENGTH / 2);
            vertices[2].TextureCoordinate.X = (textureLocX - 1) / NUM_TEXTURES_X;
            vertices[2].TextureCoordinate.Y = textureLocY / NUM_TEXTURES_Y;

            // v3 restates v1 so the second triangle can be drawn without an index buffer. The two
            // must keep identical data so both triangles share the same diagonal.
            vertices[3].Position = new Vector3(WIDTH / 2, 0, LENGTH / 2);
            vertices[3].TextureCoordinate.X = textureLocX / NUM_TEXTURES_X;
            vertices[3].TextureCoordinate.Y = textureLocY / NUM_TEXTURES_Y;

            // v4 restates v0, closing the second triangle on the diagonal from v0 to v1.
            vertices[4].Position = new Vector3(-WIDTH / 2, 0, -LENGTH / 2);
            vertices[4].TextureCoordinate.X = (textureLocX - 1) / NUM_TEXTURES_X;
            vertices[4].TextureCoordinate.Y = (textureLocY - 1) / NUM_TEXTURES_Y;

            // v5 is the +X, -Z corner, the only corner the first triangle does not use. It takes
            // the right-edge U and the top V.
            vertices[5].Position = new Vector3(WIDTH / 2, 0, -LENGTH / 2);
            vertices[5].TextureCoordinate.X = textureLocX / NUM_TEXTURES_X;
            vertices[5].TextureCoordinate.Y = (textureLocY - 1) / NUM_TEXTURES_Y;

            // Cleared so that Update rebuilds only after the next change to Opened.
            changed = false;
        }

        /// <summary>
        /// Loads the table row for relicName and then, while the chest is shut, overrides the
        /// texture column with the chest face. Both data-filling constructors and the reroll call
        /// it, and the Opened setter calls it again on true. It touches only the table fields and
        /// the two texture coordinates; the vertices are not rebuilt here.
        /// </summary>
        private void SetValuesByRelicName()
        {
            // Every case assigns all twelve fields: name, type, rarity, value, two texture
            // coordinates and six description lines. Nothing is cleared before the switch, so a
            // case that skipped one would keep the value from an earlier call. Unused description
            // lines are set to the empty string, not null.
            switch (relicName)
            {
                // The order of these cases has no effect on the draw. Which depth can yield a
                // relic depends on its number in RelicName. Type and rarity are also independent:
                // this one is a TREASURE with NORMAL rarity.
                case RelicName.FAT_LUTE:
                    name = "Fat Lute";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    // Columns 1 to 3 hold the chest faces, so relic tiles start at column 4. The
                    // first relics here use columns 4 to 8, and the rest share column 9.
                    textureLocX = 4;
                    textureLocY = 1;
                    description1 = "This lute is much";
                    description2 = "larger than normal!";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // Value 5 under NORMAL. ARGOS_SPIKED_GORGET further down also has 5 but is DUSTY,
                // so code that ranks relics gets different orders from Value and from
                // GetRelicValue.
                case RelicName.TRUSTY_BOOTS:
                    name = "Grod IronHammer's Trusty Boots";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 5;
                    textureLocY = 1;
                    description1 = "These boots have";
                    description2 = "seen better days,";
                    description3 = "but you can probably";
                    description4 = "get someone to pay";
                    description5 = "you to keep your";
                    description6 = "distance.";
                    break;
                // Value 2 is the lowest positive value in the table. The four DUSTY books from
                // here to PRACHETT share it.
                case RelicName.BOOK_OF_CURSES:
                    name = "Magic Book of Curses";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 2;
                    textureLocX = 6;
                    textureLocY = 1;
                    description1 = "Like a Singing";
                    description2 = "Sword, but much";
                    description3 = "less useful. All";
                    description4 = "this tome does";
                    description5 = "is curse like a";
                    description6 = "sailor.";
                    break;
                // Column 7. The entries before PRACHETT each take one column, stepping from 4 at
                // FAT_LUTE to 8 at GASTRONOMICON.
                case RelicName.GRIMOIRE:
                    name = "Grimoire of Jakob Wilhelm";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 2;
                    textureLocX = 7;
                    textureLocY = 1;
                    description1 = "Contains instructions";
                    description2 = "for invoking fairy";
                    description3 = "magics and information";
                    description4 = "on the many uses";
                    description5 = "of gingerbread.";
                    description6 = "";
                    break;
                case RelicName.GASTRONOMICON:
                    name = "Gastronomicon Ex Morta";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 2;
                    textureLocX = 8;
                    textureLocY = 1;
                    description1 = "Ancient, eldrich";
                    description2 = "cookbook of the dead.";
                    description3 = "'Mad Chef'";
                    description4 = "Althiof Axhazard ed.";
                    description5 = "";
                    description6 = "";
                    break;
                // The first case in column 9. Every later relic uses that column too, so once
                // opened they all show the same tile, and only Name and the descriptions tell them
                // apart.
                case RelicName.PRACHETT:
                    name = "Dwarven Songs of Yore";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 2;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A treasury of dwarven";
                    description2 = "song. Enties include:";
                    description3 = "'GOLD, GOLD, GOLD' and";
                    description4 = "the second age classic";
                    description5 = "'GOLD, GOLD, GOLD...";
                    description6 = "GOLD'.";
                    break;
                // EPIC rarity at value 7, which is below several NORMAL relics at 8, such as
                // COLORING_BOOK.
                case RelicName.PANGOLIN:
                    name = "The Pink Pangolin";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Lesser, more scaly";
                    description2 = "cousin of the more";
                    description3 = "renound Pink Panther.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // The displayed name comes from the string assigned here, not from the enum
                // member, so renaming a member does not change what Name returns.
                case RelicName.MOSTRADAMUS:
                    name = "'History of Non-Future'";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Mostradamus' cryptic";
                    description2 = "collection of dwarven";
                    description3 = "fatings. Incongruous";
                    description4 = "musings bringing tidings";
                    description5 = "only of things 'not to";
                    description6 = "come'.";
                    break;
                // WEAPON, so GetRelicType returns 6 for this relic.
                case RelicName.SOVERIGN:
                    name = "Soverign's Orb of Hantioch";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Hallowed, pineapple-";
                    description2 = "shaped relic. A volitile";
                    description3 = "creation originally";
                    description4 = "crafted to regulate";
                    description5 = "out-of-control tunnel-";
                    description6 = "lagomorph populations.";
                    break;
                // FOOD is the last RelicType member, so GetRelicType returns 7 here.
                case RelicName.MISRA:
                    name = "Misra's Maliace";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Cooking aromatic used";
                    description2 = "by underworld denziens.";
                    description3 = "'If variety is the";
                    description4 = "spice of life, then";
                    description5 = "Maliace is the spice";
                    description6 = "of death'.";
                    break;
                case RelicName.OLD_MAN:
                    name = "A Cranky Old Man";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    // Values can be negative. Bogus relics run from -10 up to 0, while the best
                    // relics reach 12.
                    value = -3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Wearing a red cloak,";
                    description2 = "this man demands";
                    description3 = "3 steins payment for";
                    description4 = "the repair of his";
                    description5 = "door.";
                    description6 = "";
                    break;
                // Only description1 is filled, so Description2 to Description6 return empty
                // strings for this relic.
                case RelicName.SLIME_SQUEEZINGS:
                    name = "A Jug of Slime Squeezings";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "With extra pulp!";
                    description2 = "";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.SPECKLED_CAVELEAF:
                    name = "A Tin of Spekled Caveleaf";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The lack of light";
                    description2 = "certainly dosen't help";
                    description3 = "its flavor.";
                    description4 = "";
                    description5 = "";
                    description6 = "";                    
                    break;
                // A BOOK under DUSTY at 3. BOOK entries appear in the DUSTY, NORMAL and EPIC
                // tiers, so the type says nothing about rarity.
                case RelicName.CODEX:
                    name = "Codex of Infinite Bland";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Cataloging the knowledge";
                    description2 = "of everything dull.";
                    description3 = "Vol 1: Stamp collecting";
                    description4 = "to grandparent stories.";
                    description5 = "";
                    description6 = "";
                    break;
                // CLOTHING, which GetRelicType reports as 3.
                case RelicName.BAG_OF_MOLDING:
                    name = "A Bag of Molding";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Dosen't seem to";
                    description2 = "hold any more than";
                    description3 = "less magical bags";
                    description4 = "of the same size.";
                    description5 = "";
                    description6 = "";
                    break;
                // Five lines are filled. description6 is still set to the empty string, so a sixth
                // line left from an earlier table read cannot remain after a reroll.
                case RelicName.BOX_OF_HATS:
                    name = "A Box of Hats";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Fedoras, chapeaus,";
                    description2 = "skimmers and";
                    description3 = "sombreros. Now where";
                    description4 = "did you put that";
                    description5 = "box of feathers?";
                    description6 = "";
                    break;
                // BOOZE, which GetRelicType reports as 2. Value 4 sits inside the DUSTY range of 2
                // to 6.
                case RelicName.BARREL_OF_ELDERBERRY_WINE:
                    name = "A Barrel of Elderberry Wine";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Served chilled,";
                    description2 = "be sure to plug";
                    description3 = "your nose.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BOX_OF_GOBLIN_ROTGUT:
                    name = "A Box of Goblin Rotgut";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The only worse";
                    description2 = "beverage than wine";
                    description3 = "in a bag in a box";
                    description4 = "is goblin wine in";
                    description5 = "a bag in a box.";
                    description6 = "";
                    break;
                // A BOGUS relic with value 0. Being bogus does not lower the score by itself; only
                // the value does. This entry and MOMENT_OF_ZEN both sit at 0.
                case RelicName.PICTURE_OF_TREASURE:
                    name = "A Picture of Treasure";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = 0;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "At least the frame";
                    description2 = "will make nice";
                    description3 = "kindling.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.MOMENT_OF_ZEN:
                    name = "A Moment of Zen";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = 0;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A-ha! So it DOES";
                    description2 = "make a sound!";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // Value -1, the mildest negative entry, which A_PORTAL_TO_THE_PRESENT shares.
                case RelicName.A_FOUL_ODOR:
                    name = "A Fowl Odor";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -1;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Kinda smells like";
                    description2 = "cave chicken poop.";
                    description3 = "Get it?";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.A_PORTAL_TO_THE_PRESENT:
                    name = "A Portal to the Present";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -1;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "As magical as it";
                    description2 = "looks, it is,";
                    description3 = "unfortunately,";
                    description4 = "completely useless.";
                    description5 = "";
                    description6 = "";
                    break;
                // Value 5, the lowest value any NORMAL relic has.
                case RelicName.PICKLED_GOLDBERRIES:
                    name = "A Bunch of Pickled Goldberries";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Packs a sour punch";
                    description2 = "and leaves a Midas";
                    description3 = "touch on your";
                    description4 = "tongue.";
                    description5 = "";
                    description6 = "";
                    break;
                // A BOOK with NORMAL rarity at 5.
                case RelicName.THE_KING_IN_GOLD:
                    name = "The King in Gold";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Ancient collection of";
                    description2 = "tales of dwarven horror.";
                    description3 = "Included: 'Mine of";
                    description4 = "Maddness' and 'The Masque";
                    description5 = "of Gold Death.'";
                    description6 = "";
                    break;
                // All six lines are filled, which is the most any relic can show.
                case RelicName.THE_BOOK_OF_EYEBON:
                    name = "The Book of Eyebon";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "An account of the";
                    description2 = "tales of famed";
                    description3 = "wizard Hyperbeard.";
                    description4 = "Contains methodology";
                    description5 = "for the slaying of";
                    description6 = "evil beasies.";
                    break;
                // NORMAL relics reach 6 from here. The NORMAL tier in this table runs from 5 to 8.
                case RelicName.THE_SWORD_IN_A_STONE:
                    name = "The Sword in a Stone";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "If only we didn't";
                    description2 = "already have a";
                    description3 = "'one true king'.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_GOLDEN_BOOK_OF_DWARFKOR:
                    name = "The Golden Book of Dwarfkor";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Holy book of fables";
                    description2 = "regarding the dwarven";
                    description3 = "diety. Includes 'The";
                    description4 = "Troglodyte and the";
                    description5 = "Hare' and 'The Dwarf";
                    description6 = "who Cired Warg.'";
                    break;
                // FOSSIL, which GetRelicType reports as 4.
                case RelicName.THE_HOLY_SYMBOL_OF_DWARFKOR:
                    name = "The Holy Symbol of Dwarfkor";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Imbued with sacred";
                    description2 = "power, this ancient";
                    description3 = "relic causes one's";
                    description4 = "beard to grow to";
                    description5 = "colossial proportions.";
                    description6 = "";
                    break;
                case RelicName.THE_KINGS_BEARDCOMB:
                    name = "The King's Mithril Beardcomb";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'Thanks! I'd been";
                    description2 = "looking for that.'";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_CROWN_OF_THE_OLD_KING:
                    name = "The Crown of the Old King";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Almost as glorious";
                    description2 = "as the current crown.";
                    description3 = "Unfortunately, this";
                    description4 = "one doesn't light up";
                    description5 = "or have a spot to";
                    description6 = "hold one's grog.";
                    break;
                // BOOZE with NORMAL rarity at 6. BOOZE entries run from -2 at GROG up to 9.
                case RelicName.CASK_OF_FIREBEARD_WHISKEY:
                    name = "A Cask of Firebeard Whiskey";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Puts hair on your";
                    description2 = "chest, and red in";
                    description3 = "your beard.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.KEG_OF_BLACK_PUDDING_STOUT:
                    name = "A Keg of Black Pudding Stout";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Possibly the thickest";
                    description2 = "drink ever conceived.";
                    description3 = "This delight is known to";
                    description4 = "occasionally escape";
                    description5 = "from the drinker's";
                    description6 = "cup.";
                    break;
                // A CLOTHING relic under BOGUS at -3, so a negative value is not tied to the
                // TREASURE type.
                case RelicName.BEARD_OF_BEES:
                    name = "A Beard of Deep Bees";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Though at one time";
                    description2 = "thought highly fasionable";
                    description3 = "in rural dwarf lands,";
                    description4 = "it's proof that haute";
                    description5 = "coture beards can be";
                    description6 = "quite painful.";
                    break;
                case RelicName.HANDFUL_OF_SPIDERS:
                    name = "A Fistful of Spiders";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Eek! Too many to";
                    description2 = "squash. Must be a";
                    description3 = "few spiders more.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // Value -3, the same as OLD_MAN, BEARD_OF_BEES and HANDFUL_OF_SPIDERS.
                case RelicName.FACEFUL_OF_SNAKES:
                    name = "A Faceful of Snakes";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -3;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'Snakes... I hate";
                    description2 = "snakes.'";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // FOOD with EPIC rarity at 7.
                case RelicName.DRAGON_MAYO:
                    name = "A Jar of Dragon Mayo";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Nothing makes a roast";
                    description2 = "goblin on toast complete";
                    description3 = "like a slab of processed";
                    description4 = "dragon egg product.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.ARTHORINS_EXCALIPER:
                    name = "Arthorin's Excaliper";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Entrusted to Arthorin";
                    description2 = "in a farcical aquatic";
                    description3 = "ceremony. The legendary";
                    description4 = "blade that united 3";
                    description5 = "mountain kingdoms.";
                    description6 = "";
                    break;
                case RelicName.GLIMRONS_ONE_RING:
                    name = "Glimron's One Ring";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Whom would a dwarf";
                    description2 = "want to rule or bind";
                    description3 = "anyways? Besides perhaps";
                    description4 = "the elves, there's";
                    description5 = "always the elves.";
                    description6 = "";
                    break;
                // Value 8. EPIC relics start at 7 and climb to 12.
                case RelicName.KLINKS_SWORD:
                    name = "Klink's Sword of Mastery";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Tempered by a pair";
                    description2 = "of famed gnome smithies,";
                    description3 = "this sword fires magic";
                    description4 = "bolts of force if the";
                    description5 = "weider is of exceptional";
                    description6 = "constitution.";
                    break;
                // ARMOR, which GetRelicType reports as 0, the first member.
                case RelicName.BORILLS_SANDALS:
                    name = "Talaria's Mithril Sandals";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Though the famed winged";
                    description2 = "sandals are too heavy";
                    description3 = "for mortal dwarves to fly";
                    description4 = "through the ether, they";
                    description5 = "are still quite";
                    description6 = "stylish.";
                    break;
                case RelicName.BORGRANS_HORN:
                    name = "Borgan's Horn of Heroes";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A horn carved from the";
                    description2 = "largest bull in history.";
                    description3 = "It was split in two";
                    description4 = "pieces upon famed hero";
                    description5 = "Borgan's demise.";
                    description6 = "";
                    break;
                case RelicName.JARGRATHS_BALLS:
                    name = "Jargrath's Crystal Balls";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A finer set of balls";
                    description2 = "you'll never see.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.ELLESOLETHS_BOW:
                    name = "Ellesoleth's Enchanted Bow";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Of course the elves";
                    description2 = "make the finest bows,";
                    description3 = "even if you can't trust";
                    description4 = "those wine-drinking,";
                    description5 = "fleet-footed pansies.";
                    description6 = "Fits small heads only.";
                    break;
                case RelicName.ORCANS_RAZOR:
                    name = "Orcan's Rusty Razor";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A large, rusty, orc-fired";
                    description2 = "razor with an edge sharper";
                    description3 = "than the one on death's";
                    description4 = "scythe. The orcs knew that";
                    description5 = "the simplest way to decapitate";
                    description6 = "someone was usually the best.";
                    break;
                // Value 9, which several EPIC entries after it share.
                case RelicName.HORGIS_SLEDGE:
                    name = "Horgis' Steel Sledge";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The mythical artificer's";
                    description2 = "forge hammer. Used in the";
                    description3 = "creation of countless";
                    description4 = "weapons and treasures.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BONANS_AXE:
                    name = "Bonan's Timber Axe";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A giant axe responsible";
                    description2 = "for the deforestation";
                    description3 = "of the middle dwarven";
                    description4 = "kingdoms.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.TOME_OF_TOMES:
                    name = "The Tome of Tomes";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A compendium of all the";
                    description2 = "great tomes of wizardry.";
                    description3 = "Necessary to unlock the";
                    description4 = "most complicated of cross-";
                    description5 = "school magics.";
                    description6 = "";
                    break;
                case RelicName.MALTESE_FALCHION:
                    name = "The Maltese Falchion";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Samwise Spade's greatest";
                    description2 = "find. The priceless sword's";
                    description3 = "history of intrigue is";
                    description4 = "as famed as the sword";
                    description5 = "itself.";
                    description6 = "";
                    break;
                case RelicName.THE_TREASURE_OF_SERAMADRE:
                    name = "The Treasure of Seramadre";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Almost more gold than";
                    description2 = "one dwarf can carry!";
                    description3 = "Almost...";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BOTTLE_OF_ELF_BUBBLEWINE:
                    name = "A Bottle of Elf Bubblewine";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Sure the elves dress";
                    description2 = "like fools, and their";
                    description3 = "speech sounds like a";
                    description4 = "flock of chirping birds,";
                    description5 = "but their wine is";
                    description6 = "undeniably delicious.";
                    break;
                // Value -5, carried by GOBLIN_AMBUSH, SPAMMISH_INQUSITION and BOX_OF_TRIBBLES.
                case RelicName.GOBLIN_AMBUSH:
                    name = "A Goblin Ambush";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "What a nasty trick,";
                    description2 = "who knew 12 goblins";
                    description3 = "could fit in that box?";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.SPAMMISH_INQUSITION:
                    name = "The Spammish Inqusition";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Oh no! Nobody expects";
                    description2 = "the spammish inqusition!";
                    description3 = "Their chief weapon is";
                    description4 = "suprise. Well, suprise";
                    description5 = "and a grody aftertaste.";
                    description6 = "";
                    break;
                case RelicName.BOX_OF_TRIBBLES:
                    name = "A Box of Tribbles";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Tribbles eat everything in";
                    description2 = "sight and multiply like cave";
                    description3 = "rabbits. I guess that's the";
                    description4 = "trouble with Tribbles.";
                    description5 = "";
                    description6 = "";
                    break;
                // Value -6, shared with BOOK_OF_VORGON_POETRY and DEAD_MANS_CHEST.
                case RelicName.HEART_OF_DARKNESS:
                    name = "The Heart of Darkness";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The actual heart of Konrad,";
                    description2 = "the Sleeping One. To gaze";
                    description3 = "upon his long-winded";
                    description4 = "soul is rumored to induce";
                    description5 = "blindness.";
                    description6 = "The horror!";
                    break;
                case RelicName.BOOK_OF_VORGON_POETRY:
                    name = "A Book of Vorogon Poetry";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "It can't be THAT bad";
                    description2 = "can it...? It can.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // DUSTY at 4. DUSTY values here run from 2 to 6, overlapping the NORMAL tier at 5
                // and 6.
                case RelicName.HAMMERPANTS:
                    name = "A Pair of Hammerpants";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Be the talk of your";
                    description2 = "clan today, with a pair";
                    description3 = "of ballooning, ostentatious";
                    description4 = "hammerpants. Deemed 'Too bona";
                    description5 = "fide to quit' by DQ magazine.";
                    description6 = "";
                    break;
                case RelicName.CROWS_BAR:
                    name = "Crow's Bar";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "At first glance: an arm's";
                    description2 = "length, hooked steel bar.";
                    description3 = "At second glance: the perfect";
                    description4 = "device for the bashing of";
                    description5 = "goblin or zombie heads.";
                    description6 = "";
                    break;
                case RelicName.WINGED_FLUGELHORN:
                    name = "A Winged Flugelhorn";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Favored brass instrument";
                    description2 = "of dwarven gods, especially";
                    description3 = "those of the smooth jazz";
                    description4 = "pantheon.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BOX_O_CHOCOLATES:
                    name = "A Box O' Chocolates";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "At least with dwarven";
                    description2 = "chocolates, you KNOW what";
                    description3 = "you're going to get:";
                    description4 = "deliciousness.";
                    description5 = "";
                    description6 = "";
                    break;
                // ARMOR under DUSTY at 5, the same value as TRUSTY_BOOTS under NORMAL.
                case RelicName.ARGOS_SPIKED_GORGET:
                    name = "Argos' Spiked Gorget";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A military gorget";
                    description2 = "for a military hound.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.ARGOS_BESTIAL_BARDING:
                    name = "Argos' Bestial Barding";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Keeping your pets";
                    description2 = "alive in style.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.EPIC_OF_MECHAGILGA:
                    name = "The Epic Of Mechagilga";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Re-conception of the";
                    description2 = "classic tale of dwarven";
                    description3 = "heroism, now with a hero";
                    description4 = "that is half-man, half-";
                    description5 = "automaton.";
                    description6 = "";
                    break;
                case RelicName.TEN_GALLON_STEIN:
                    name = "A Ten Gallon Stein";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "It follows:";
                    description2 = "As dwarven beer gets better:";
                    description3 = "dwarven hats, get bigger.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.A_PAIR_OF_HAIR_JORDAINS:
                    name = "A Pair of Hair Jordains";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Shoes made from real troll";
                    description2 = "hair. Stylin!";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.VERMINIOUS_VAMBRACE:
                    name = "Verminious Vambrace";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 5;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "As a deterant, these forearm";
                    description2 = "guards derive function from";
                    description3 = "stench as much as their";
                    description4 = "tanned ratty hides.";
                    description5 = "";
                    description6 = "";
                    break;
                // Value 6, the top of the DUSTY tier and also the value several NORMAL relics
                // carry.
                case RelicName.PETRIFIED_ORC:
                    name = "A Chunk of Petrified Orc";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Tough, but ugly, material.";
                    description2 = "An amalgamation of:";
                    description3 = "earth, orc guts, heat";
                    description4 = "and time.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.SHINY_BAUBLES:
                    name = "Shiny Baubles";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Oooooh! Sparkly!";
                    description2 = "";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.TREBUCHET_SCHEMATIC:
                    name = "A Trebuchet Schematic";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "If only we could";
                    description2 = "fit it in a cave...";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.MAMMA_DS_FLOPJACKS:
                    name = "Mamma D's Flopjacks";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.DUSTY_RELIC;
                    value = 6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Fire-breathed hotcakes";
                    description2 = "straight from the dragon's";
                    description3 = "maw, to your stomach.";
                    description4 = "Blue ribbon winner at";
                    description5 = "last year's clan fair.";
                    description6 = "";
                    break;
                // Value -2, shared with GROG.
                case RelicName.UNLUCKY_STRIKES:
                    name = "A Pack of Unlucky Strikes";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -2;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'Strike anywhere' matches";
                    description2 = "that always fail to light";
                    description3 = "when you most need em'.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.GROG:
                    name = "Pirate Grog";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -2;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Contains at least one of the";
                    description2 = "following: kerosene, artificial";
                    description3 = "sweetner, sulphuric acid, rum,";
                    description4 = "acetone, red die no. 2, axle";
                    description5 = "grease, battery acid, and/or";
                    description6 = "pepperoni.";
                    break;
                // BOOZE with NORMAL rarity at 7.
                case RelicName.PEG_LEG_OLEGS_LEG:
                    name = "Peg Leg Oleg's Leg";
                    relicType = RelicType.BOOZE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Now Peg Leg Oleg is known";
                    description2 = "as Peg Leg Noleg.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.PRINCE_EDWARDS_HARP:
                    name = "Prince Edward's Harp";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Magical harp owned";
                    description2 = "by the world's spooniest";
                    description3 = "bard. Any music played";
                    description4 = "upon it is said to tame";
                    description5 = "even the most savage";
                    description6 = "beast.";
                    break;
                case RelicName.SAMSONS_HAIRPIECE:
                    name = "Samson's Hairpiece";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The locks of the famed";
                    description2 = "strongman. Lusturious and";
                    description3 = "full-bodied.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // FOOD with EPIC rarity at 9. Only SOLID_GOLD_SHORTBREAD, at 10, is a FOOD entry
                // with a higher value.
                case RelicName.MAMMA_DS_FIRECAKES:
                    name = "Mamma D's Firecakes";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 9;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'From the fire in my";
                    description2 = "belly to yours'";
                    description3 = "-Mamma D";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // The name string starts with a lowercase letter, and Name returns it exactly as
                // written.
                case RelicName.CAN_O_WORMS:
                    name = "a Can O' Worms";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Possibly the most";
                    description2 = "disgusting gag gift";
                    description3 = "ever concieved. Maybe";
                    description4 = "these could be useful";
                    description5 = "if dwarves enjoied";
                    description6 = "fishing.";
                    break;
                case RelicName.DEAD_MANS_CHEST:
                    name = "The Dead Man's Chest";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -6;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Oh no! Fifteen undead";
                    description2 = "in a dead man's chest.";
                    description3 = "And they've been drinking!";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.DWARF_SIDE_OF_THE_MOON:
                    name = "Dwarf Side of the Moon";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Only the finest entry in";
                    description2 = "the dwarven psychedelica";
                    description3 = "catalog. Now if only dwarves";
                    description4 = "had record players...";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_KINGS_VELVET_PORTRAIT:
                    name = "Velvet Portrait of The King";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'Hey! That strapping'";
                    description2 = "youngblood looks just like";
                    description3 = "I used to!'";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BRASS_EYE:
                    name = "Brass Eye";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The eye for a guy";
                    description2 = "with an eye for fashion.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_SISTERS_SLEDGE:
                    name = "The Sister's Sledge";
                    relicType = RelicType.WEAPON;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 7;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Smaller entrant of the";
                    description2 = "famous hammer family.";
                    description3 = "Has a goldfish in the";
                    description4 = "handle.";
                    description5 = "";
                    description6 = "";
                    break;
                // Value 8, the top of the NORMAL tier.
                case RelicName.COLORING_BOOK:
                    name = "Coloring Book";
                    relicType = RelicType.BOOK;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Be careful, it gets";
                    description2 = "colors everywhere.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.RED_ROBE_OF_RINVAR:
                    name = "Red Robe of Rinvar";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Bearing the bold colors";
                    description2 = "of the red team, this robe";
                    description3 = "has stood proudly against";
                    description4 = "dragon's fire and dwarven";
                    description5 = "ale.";
                    description6 = "";
                    break;
                case RelicName.GREEN_GREAVES_OF_GRUNWALD:
                    name = "Green Greaves of Grunwald";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Grunwald was famed as the";
                    description2 = "most odius of green team's";
                    description3 = "dwarves, the color may not";
                    description4 = "be natural.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.BLUE_BELT_OF_BORWIN:
                    name = "Blue Belt of Borwin";
                    relicType = RelicType.ARMOR;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "As blue, and wide, as";
                    description2 = "the sea. It's legendary";
                    description3 = "strength held back the force";
                    description4 = "of Borwin's heroic girth.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.GOLDEN_GALOSHES_OF_GERRYL:
                    name = "Golden Galoshes of Gerryl";
                    relicType = RelicType.CLOTHING;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Revered by all members";
                    description2 = "of the yellow team for";
                    description3 = "how they kept their";
                    description4 = "founding member's footsies";
                    description5 = "eternally dry.";
                    description6 = "";
                    break;
                case RelicName.BOTTLED_MESSAGE:
                    name = "Bottled Message";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.NORMAL_RELIC;
                    value = 8;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "'Stranded in Dirt layer,";
                    description2 = "stop. Sand as far as eye";
                    description3 = "can see, stop. Please send";
                    description4 = "more rum, stop.'";
                    description5 = "";
                    description6 = "";
                    break;
                // Value -4, shared with CAN_O_WORMS and GOBLIN_ASSASSINS.
                case RelicName.AN_OBVIOUS_TRAP:
                    name = "An Obvious Trap";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "It had trap written";
                    description2 = "all over it! But you";
                    description3 = "were too clever for";
                    description4 = "them.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.GOBLIN_ASSASSINS:
                    name = "A Box of Goblin Assassins";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -4;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "White Moth Ninja";
                    description2 = "Clan's finest.";
                    description3 = "Known for being";
                    description4 = "able to lay still";
                    description5 = "for centuries when";
                    description6 = "needed.";
                    break;
                // Value 10. Several EPIC relics after this one also carry 10.
                case RelicName.LOADED_DICE:
                    name = "Pair of Loaded Dice";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Mithril cubes with diamond";
                    description2 = "inlays? These dice really are";
                    description3 = "loaded!";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.STUFFED_ANIMAL_COLLECTION:
                    name = "Stuffed Animal Collection";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The King's own animal";
                    description2 = "collection from childhood.";
                    description3 = "Designed by Ted E. Baer.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_RUNE_OF_AVARICE:
                    name = "Rune of Avarice";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The enigma behind this";
                    description2 = "rare stone is that it still";
                    description3 = "isn't quite satisfying once";
                    description4 = "you find it.";
                    description5 = "";
                    description6 = "";   
                    break;
                // A FOSSIL under EPIC at 10. FOSSIL entries range from -10 at THE_RUNE_OF_REGICIDE
                // up to 12 at LUCKY_DRAGONS_FOOT.
                case RelicName.THE_RUNE_OF_VICTORY:
                    name = "Rune of Victory";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The magic of this rune";
                    description2 = "delivers it's bearer from";
                    description3 = "all defeat! Better hang";
                    description4 = "onto it.";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_RUNE_OF_MASTERY:
                    name = "Rune of Mastery";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The upgraded version of";
                    description2 = "the rune of journeymen.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                // Value 12, the highest in the table, shared with LUCKY_DRAGONS_FOOT and
                // THE_MOST_VALUABLE_BAUBLE.
                case RelicName.A_KINGS_RANDSOM:
                    name = "King's Randsom";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 12;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "A very handy thing to have";
                    description2 = "around, if you are a king.";
                    description3 = "";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.LUCKY_DRAGONS_FOOT:
                    name = "Lucky Dragon's Foot";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 12;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "So lucky that the dragon";
                    description2 = "got to keep";
                    description3 = "the other three.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.THE_MOST_VALUABLE_BAUBLE:
                    name = "The Most Valuable Bauble";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 12;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "This novel bauble's better";
                    description2 = "than the rabble's trammeled";
                    description3 = "twaddle, befitting of the";
                    description4 = "grumble of a sneering,";
                    description5 = "gristled regal.";
                    description6 = "";
                    break;
                // The value drops back to 10 after three entries at 12, so the cases are not
                // ordered by value.
                case RelicName.SOLID_GOLD_SHORTBREAD:
                    name = "Solid Gold Shortbread";
                    relicType = RelicType.FOOD;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Mamma D's exceedingly";
                    description2 = "rich snack cakes, not";
                    description3 = "for the faint of wallet.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
                case RelicName.STEIN_OF_EVERFROST:
                    name = "Stein of Everfrost";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.EPIC_RELIC;
                    value = 10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "How much would a dwarf";
                    description2 = "pay to kepp his grog";
                    description3 = "ever-cold? Quite a bit";
                    description4 = "apparently.";
                    description5 = "";
                    description6 = "";
                    break;
                // Value -10, the lowest in the table.
                case RelicName.THE_RUNE_OF_REGICIDE:
                    name = "Rune of Regicide";
                    relicType = RelicType.FOSSIL;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = -10;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "The vile magics of this";
                    description2 = "rune sunder the rule of";
                    description3 = "kings. Not very popular";
                    description4 = "amongst the elite.";
                    description5 = "";
                    description6 = "";
                    break;
                // The name GenerateRandomRelic gives every mimic, with value 0 and BOGUS_RELIC.
                // Until it is opened, the chest shows the NORMAL face.
                case RelicName.NONE:
                    name = "None, probably a mimic.";
                    relicType = RelicType.TREASURE;
                    relicValue = Graphics.RelicValue.BOGUS_RELIC;
                    value = 0;
                    textureLocX = 9;
                    textureLocY = 1;
                    description1 = "Oh noez, this message";
                    description2 = "Should never be seen!";
                    description3 = "Consider this an error.";
                    description4 = "";
                    description5 = "";
                    description6 = "";
                    break;
            }
            // Catches a name that was never assigned, such as a cast integer with no case. Since
            // the switch clears nothing first, this fires only while name is still null or empty.
            if(name == null || name == "")
            {
                // The fallback puts the relic in column 9 under BOGUS with value 0, so an
                // unmatched index still gets a full set of fields and a column LoadVerticies can
                // use.
                name = "Failed Relic";
                relicType = RelicType.TREASURE;
                relicValue = Graphics.RelicValue.BOGUS_RELIC;
                value = 0;
                textureLocX = 9;
                textureLocY = 1;
                description1 = "This relic never got";
                description2 = "assigned properly.";
                // Shows the numeric RelicName so the unmatched value can be identified, for
                // instance 'RelicNameIndex: 101'.
                description3 = "RelicNameIndex: " + (int)relicName;
                description4 = "";
                description5 = "";
                description6 = "";
            }
            // This must come after the relic switch, which assigns textureLocX for every name.
            // While the chest is shut, its face replaces the relic's tile. DONTUSE, the default
            // when the RelicName constructor is used, matches no case. It therefore leaves the
            // relic's own tile showing even while closed.
            if (!opened)
            {
                // Runs after the fallback block too, so a failed relic in a random chest is also
                // shown with the chest face until it is opened.
                switch (chestType)
                {
                    case ChestType.CHEAP:
                        // Chest faces sit in columns 1 to 3 of the texture: CHEAP in 1, NORMAL in
                        // 2, EXOTIC in 3.
                        textureLocX = 1;
                        textureLocY = 1;
                        break;
                    case ChestType.NORMAL:
                        textureLocX = 2;
                        textureLocY = 1;
                        break;

                    // Only the draw's final branch, which covers DEEP and any depth other than
                    // DIRT and STONE, assigns EXOTIC.
                    case ChestType.EXOTIC:
                        textureLocX = 3;
                        textureLocY = 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Rolls once for a mimic. If there is none, it rolls a relic name from the depth's range
        /// and then a chest face. It writes relicName, chestType and possibly isMimic, and reads
        /// only depth. The texture and table values come later from SetValuesByRelicName.
        /// </summary>
        private void GenerateRandomRelic(Random randomClass, int monsterSaturation)
        {
            // Random.Next excludes its upper bound, so this yields 1 to 99. The mimic checks below
            // use a strict less-than, so a threshold of t gives t - 1 chances in 99.
            int random = randomClass.Next(1, 100);
            // Holds the result of this draw only. isMimic records it on the relic.
            bool mimicking = false;
            // Only DIRT, STONE and DEEP have a mimic chance. Any other depth never mimics here.
            switch (depth)
            {
                case Depth.DIRT:
                    // Worked example: a monsterSaturation of 2 gives a threshold of 9, so draws 1
                    // to 8 mimic, which is 8 in 99. Each point of saturation adds 2 to the
                    // threshold at every depth. At 48 or more on DIRT the threshold reaches 101,
                    // above any draw, so every chest is a mimic. A negative saturation can drop
                    // the threshold to 1 or below, where no chest is.
                    if (random < 5 + (2 * monsterSaturation))
                    {
                        mimicking = true;
                        isMimic = true;
                    }
                    break;
                case Depth.STONE:
                    // Base 10 here, so with no saturation 9 draws in 99 mimic, against 4 on DIRT.
                    if (random < 10 + (2 * monsterSaturation))
                    {
                        // With a saturation of 1 the threshold is 12, so draws 1 to 11 mimic,
                        // which is 11 in 99.
                        mimicking = true;
                        isMimic = true;
                    }
                    break;
                case Depth.DEEP:
                    // Base 15, so with no saturation 14 draws in 99 mimic.
                    if (random < 15 + (2 * monsterSaturation))
                    {
                        // From a saturation of 43 the threshold here is 101, so every DEEP chest
                        // mimics. STONE reaches that point at 45.
                        mimicking = true;
                        isMimic = true;
                    }
                    break;
            }
            // Reached only when no mimic was drawn. On the three named depths, the first draw's
            // number is then discarded and replaced by the name roll.
            if (!mimicking)
            {
                // A depth other than these three leaves random at the first draw of 1 to 99, and
                // that value becomes the name index.
                switch (depth)
                {
                    // Each branch replaces random with a fresh draw in that depth's band,
                    // independent of the first number.
                    case Depth.DIRT:
                        // Gives 1 to 32, since the upper bound is exclusive.
                        random = randomClass.Next(1, 33);
                        break;

                    case Depth.STONE:
                        // Gives 33 to 67. The three depth ranges meet without a gap or overlap.
                        random = randomClass.Next(33, 68);
                        break;

                    case Depth.DEEP:
                        // Gives 68 to 100 inclusive.
                        random = randomClass.Next(68, 101);
                        break;
                }
                // The cast has no range check. RelicName must be numbered so that 1 to 32 are the
                // dirt relics, 33 to 67 the stone ones and 68 to 100 the deep ones. Renumbering or
                // inserting a member changes which relics each depth can yield. An integer that
                // matches no member still casts, and it falls through to the 'Failed Relic' block
                // in SetValuesByRelicName.
                relicName = (RelicName)random;

                // Branches on the depth again rather than on the name range, so the chest mix does
                // not depend on which relic was drawn.
                if (depth == Depth.DIRT)
                {
                    // Draws 1 to 3, and only a 1 gives NORMAL. On DIRT, one chest in three is
                    // NORMAL and two are CHEAP.
                    random = randomClass.Next(1, 4);
                    // The variable now holds the chest roll. The name has already been cast from
                    // it above, so reusing it leaves relicName unchanged.
                    if (random == 1)
                    {
                        chestType = ChestType.NORMAL;
                    }
                    else
                    {
                        chestType = ChestType.CHEAP;
                    }
                }
                else if (depth == Depth.STONE)
                {
                    // STONE chests are always NORMAL, and no further draw is made.
                    chestType = ChestType.NORMAL;
                }
                else
                {
                    // Reached for DEEP and any other depth. One chest in three is NORMAL and two
                    // are EXOTIC.
                    random = randomClass.Next(1, 4);
                    if (random == 1)
                    {
                        chestType = ChestType.NORMAL;
                    }
                    else
                    {
                        chestType = ChestType.EXOTIC;
                    }
                }
            }
            else
            {
                // A mimic always gets the NORMAL face, so while shut it looks the same as any
                // NORMAL chest.
                relicName = RelicName.NONE;
                // chestType still has to be set here, because DONTUSE would leave the mimic
                // entry's column 9 showing while the chest is shut.
                chestType = ChestType.NORMAL;
            }
            
        }

        /// <summary>
        /// Steps the shared ambient colour by 0.01 per channel per call, bouncing Z between 0.5 and
        /// 1. X and Y move in step and stay 0.25 below Z. They swing between 0.25 and 0.75, so the
        /// light keeps a blue tint. A half cycle is about 50 calls and a full pulse about 100.
        /// ambient and isAmbientRising are static, so every relic shares one pulse. Calling this once per
        /// relic per frame advances it by that many steps each frame.
        /// </summary>
        public void UpdateAmbient()
        {
            // Trace from the start: ambient is (0.75, 0.75, 1) and falling, so the first call
            // gives (0.74, 0.74, 0.99). After about 50 falling calls, Z reaches 0.5 and the flag
            // turns to rising.
            if (isAmbientRising)
            {
                ambient.Z += .01f;
                ambient.X += .01f;
                ambient.Y += .01f;
                // The float steps drift, so the turn uses >= rather than equality. Z may overshoot
                // 1 by a rounding error before it turns.
                if (ambient.Z >= 1f)
                {
                    isAmbientRising = false;
                }
            }
            else
            {
                ambient.Z -= .01f;
                ambient.X -= .01f;
                ambient.Y -= .01f;
                // The lower bound works the same way: Z turns once it reaches about 0.5, when X
                // and Y are about 0.25.
                if (ambient.Z <= .5f)
                {
                    isAmbientRising = true;
                }
            }
        }


        public bool Opened
        {
            get { return opened; }
            // Setting true re-runs SetValuesByRelicName with opened now true. The chest-face
            // override is then skipped, and the relic's own tile, name and value take over. It
            // also resets value, discarding anything assigned through Value. Setting false does
            // not re-run it, so the tile stays as it last was. changed is raised either way, so
            // the next Update rebuilds the vertices.
            set { opened = value;
            if (opened)
            {
                //set item stats and stuffs here
                SetValuesByRelicName();
            }
            changed = true; }
        }

        public Vector3 Origin
        {
            get { return origin; }
            // Rebuilds the box as a 48 by 48 square (plus or minus 24), with Y fixed at 0 to 1.
            // The vertices are left alone, since the quad is placed through the effect.
            set { origin = value;
            // Example: an Origin of (100, 0, 200) gives a box from (76, 0, 176) to (124, 1, 224).
            bbox = new BoundingBox(new Vector3(origin.X - 24, 0, origin.Z -24), 
                new Vector3(origin.X + 24, 1, origin.Z + 24));
            }
        }

        /// <summary>
        /// Stored only. The drawn square and the box keep their size whatever this holds.
        /// </summary>
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public int MapIndex
        {
            get { return mapIndex; }
            // Draw matches this against Tile.Index to pick the lighting tile.
            set { mapIndex = value; }
        }

        public bool IsCarried
        {
            get { return isCarried; }
            set { isCarried = value; }
        }

        /// <summary>
        /// Each DescriptionN getter returns one table line. After any table read none of them is
        /// null, since unused lines are set to the empty string. Only the parameterless constructor
        /// leaves them null until a table read.
        /// </summary>
        public string Description1
        {
            get { return description1; }
        }

        public string Description2
        {
            get { return description2; }
        }

        public string Description3
        {
            get { return description3; }
        }

        public string Description4
        {
            get { return description4; }
        }

        public string Description5
        {
            get { return description5; }
        }

        public string Description6
        {
            get { return description6; }
        }

        /// <summary>
        /// Returns the chest column while the chest is shut and the relic's column once it is
        /// opened, which is the number LoadVerticies last used or will use next.
        /// </summary>
        public float TextureLocX
        {
            get { return textureLocX; }
        }

        public float TextureLocY
        {
            get { return textureLocY; }
        }

        /// <summary>
        /// BoundingBox is a struct, so callers receive a copy and cannot resize the relic's box
        /// through this property.
        /// </summary>
        public BoundingBox Bbox
        {
            get { return bbox; }
        }

        /// <summary>
        /// Set from the table at construction whether or not the chest is open. While the chest is
        /// still shut it already names the relic, or reads 'None, probably a mimic.' for a mimic.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Like Name, this holds the table value before opening, since only the texture column is
        /// swapped for the chest face.
        /// </summary>
        public int Value
        {
            get { return value; }
            // Overwritten by the table value the next time SetValuesByRelicName runs, which
            // includes setting Opened to true.
            set { this.value = value; }
        }

        /// <summary>
        /// Returns the RelicValue as a number, so callers depend on that enum's numbering.
        /// </summary>
        public int GetRelicValue()
        {
            return (int)relicValue;
        }

        /// <summary>
        /// RelicType is private, so callers get its position instead: ARMOR 0, BOOK 1, BOOZE 2,
        /// CLOTHING 3, FOSSIL 4, TREASURE 5, WEAPON 6, FOOD 7.
        /// </summary>
        public int GetRelicType()
        {
            return (int)relicType;
        }

        /// <summary>
        /// True once GenerateRandomRelic has drawn a mimic. Relics built by the named constructor
        /// keep it false.
        /// </summary>
        public bool IsMimic
        {
            get { return isMimic; }
        }

        public Depth Depth
        {
            get { return depth; }
            // Read only by GenerateRandomRelic, so a change takes effect at the next reroll.
            set { depth = value; }
        }

        /// <summary>
        /// The same rarity GetRelicValue returns as a number, given here as the enum itself.
        /// </summary>
        public RelicValue RelicValue
        {
            get { return relicValue; }
        }

        /// <summary>
        /// The quad corner at local (-50, 0, -50) plus origin, so Y is origin.Y. Scale is not
        /// applied. It reads vertices, which is null until Load runs.
        /// </summary>
        public Vector3 MousePositionUL
        {
            // Worked example: with origin at (100, 0, 202), this returns (50, 0, 152).
            get { return vertices[0].Position + origin; }
        }

        /// <summary>
        /// The opposite corner, local (50, 0, 50) plus origin. Together with MousePositionUL it
        /// spans 100 units in X and in Z.
        /// </summary>
        public Vector3 MousePositionLR
        {
            // With the same origin of (100, 0, 202), this returns (150, 0, 252).
            get { return vertices[1].Position + origin; }
        }
    }
}
