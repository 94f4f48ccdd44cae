#!/usr/bin/env python3
"""Writes blank placeholder content for the game: every texture, font and XACT
file the code loads, in the formats MonoGame 3.8.3 reads.

Usage: make_content.py OUTDIR   (the build runs it into DelveDeeper/Content)

Textures are one plain colour each, fonts draw each character as a plain white box and
every sound cue plays a short silent wave. If mgfx.py sits beside this file,
its build_effects(outdir) writes the effects.
"""
import os
import re
import struct
import sys
import zlib

def plain_colour(name):
    # One plain colour a texture, taken from its name, so that sheets drawn side by side
    # (a menu's stone and gold words, say) can be told apart.
    h = zlib.crc32(name.lower().encode())
    return bytes((64 + h % 160, 64 + (h >> 8) % 160, 64 + (h >> 16) % 160, 255))
WHITE = bytes((255, 255, 255, 255))

# (name as loaded, width, height). Sizes follow the source rectangles the code
# cuts from the texture, or the Width/Height it lays out by (sizes chosen so the
# layout fits the 1280x720 screen); where the code only stretches the texture or
# maps it by fractions in 3D, the texture is 4x4.
SMALL = 4
TEXTURES = [
    # Drawn at their own size (layout reads Width/Height), or at 35x35 (coins).
    ("Backgrounds/Big_Banner", 800, 300),
    ("Backgrounds/Controls", 960, 960),
    ("Backgrounds/KBControls", 960, 960),
    ("Backgrounds/MenuBG", 960, 960),
    ("Backgrounds/SmallBG", 960, 480),
    ("Backgrounds/DelveDeeperLogo", 800, 400),
    ("Backgrounds/selectionbg", 1280, 720),
    ("Sprites/mapWoodFrame", 434, 532),  # 410x344 minimap at (12, 176) inside
    ("Sprites/PickYourMap", 400, 100),
    ("Sprites/Credits_Gold", 160, 145),
    ("Sprites/Credits_Stone", 160, 145),
    ("Sprites/TeamWoodFrame", 216, 600),
    ("Sprites/PlayerCoin_01", 35, 35),
    ("Sprites/PlayerCoin_02", 35, 35),
    ("Sprites/PlayerCoin_03", 35, 35),
    ("Sprites/PlayerCoin_04", 35, 35),
    # Sheets: cell size from source rectangles times the frame grid.
    ("Backgrounds/Sidebar_Incidentals", 200, 160),
    ("Sprites/beholder", 204, 85),       # 3 x 68x85
    ("Sprites/blackDragon", 200, 150),
    ("Sprites/greenDragon", 200, 150),
    ("Sprites/redDragon", 200, 150),
    ("Sprites/pinkDragon", 200, 150),  # editor only
    ("Sprites/gnights", 100, 170),       # editor only: 2 rows of 100x85
    ("Sprites/coins", 10, 6),            # 3 rows of 10x2
    ("Sprites/cubes", 1200, 100),        # 8 x 150x100
    ("Sprites/gels", 1200, 100),
    ("Sprites/cursors", 560, 40),        # 14 x 40x40
    ("Sprites/darkdiviner", 1400, 320),  # 7x4 of 200x80
    ("Sprites/darkguard", 2000, 80),     # 20 x 100x80
    ("Sprites/dwarffaces", 384, 288),    # 4x3 of 96x96
    ("Sprites/dwarves", 2000, 960),      # 20x12 of 100x80
    ("Sprites/fairy", 200, 50),          # 4 x 50x50
    ("Sprites/gnomes", 162, 48),         # 6 x 27x48
    ("Sprites/goblins", 960, 180),       # 16x3 of 60x60
    ("Sprites/grayRatmancer", 1400, 375),   # 7x5 of 200x75
    ("Sprites/greenRatmancer", 1400, 375),
    ("Sprites/jareth", 700, 320),        # 7x4 of 100x80
    ("Sprites/Menu_Gold", 1145, 64),
    ("Sprites/Menu_Stone", 1145, 64),
    ("Sprites/mimic", 1200, 100),        # 12 x 100x100
    ("Sprites/minimaps", 1640, 1032),    # 4x3 of 410x344
    ("Sprites/monsterfaces", 1632, 96),  # 17 monster types x 96x96
    ("Sprites/normalnumbers", 300, 30),  # 10 x 30x30
    ("Sprites/ReadyTexts", 133, 156),    # 3 rows of 133x52
    ("Sprites/relics", 900, 100),        # 9 x 100x100
    ("Sprites/slimes", 600, 150),        # 12x3 of 50x50
    ("Sprites/treasurepiles", 100, 400),  # 4 rows of 100x100
    ("Sprites/treasures", 25, 75),       # 3 rows of 25x25
    ("statboxes/buttonglyphs", 320, 80),  # 4 x 80x80
    ("Statboxes/buttonSheet", 960, 140),  # 8x2 of 120x70
    ("Statboxes/dwarfmenuobjects", 75, 63),
    ("Statboxes/popUpBackground", 633, 225),
    ("Statboxes/popUpFaces", 1485, 135),  # 11 king faces of 135x135
    ("Statboxes/relicsellsheet", 640, 750),
    ("Statboxes/scoreboard", 350, 496),
    ("Statboxes/statboxSheet", 195, 445),
    ("Statboxes/testarrows4", 480, 120),  # 4 x 120x120
    ("Statboxes/tileselect", 612, 618),
    ("Tilesets/final/outerhexSheet", 1400, 804),  # hex cells are 350x402
    ("Tilesets/final/sheet_background", 1050, 402),
    ("Tilesets/Incidentals/bank", 700, 402),
    ("Tilesets/Incidentals/bazaar", 700, 402),
    ("Tilesets/Incidentals/fountain", 350, 402),
    ("Tilesets/incidentals/miningcamp", 700, 804),
]
for ground in ("Gold_Dirt", "Gold_Stone", "Gold_Deep", "Gem_Stone", "Gem_Deep", "Mithril_Deep"):
    TEXTURES.append(("Tilesets/incidentals/Minerals_" + ground, 1750, 402))  # 5 amounts
for sheet in ("fork_dirt", "fork_stone", "jog_stone", "jog_deep", "joint_left_dirt",
              "joint_left_stone", "joint_left_deep", "joint_right_dirt", "joint_right_stone",
              "joint_right_deep", "manifold_dirt", "manifold_stone", "crook_stone", "crook_deep"):
    TEXTURES.append(("Tilesets/final/sheet_" + sheet, 700, 1206))  # 2x3 rotations
for sheet in ("cross_dirt", "cross_stone", "straight_dirt", "straight_stone", "straight_deep"):
    TEXTURES.append(("Tilesets/final/sheet_" + sheet, 350, 1206))
for sheet in ("split_dirt", "split_stone"):
    TEXTURES.append(("Tilesets/final/sheet_" + sheet, 350, 804))
for sheet in ("null_dirt", "null_stone", "null_deep"):
    TEXTURES.append(("Tilesets/final/sheet_" + sheet, 350, 402))
# Only stretched, drawn as point sprites or mapped by fractions in 3D.
for bg in ("Doom", "Lake", "Arctic", "Hills", "Haunted"):
    TEXTURES += [("Backgrounds/%s_Left" % bg, SMALL, SMALL), ("Backgrounds/%s_Right" % bg, SMALL, SMALL)]
for name in ("Backgrounds/Sidebar_Alpha", "Backgrounds/Sidebar_Battle", "Backgrounds/stadium",
             "Backgrounds/LunarLogoCropped", "Sprites/Lock", "Sprites/PortaitBoxSmall",
             "Sprites/con_front_ortho", "Sprites/Fireball", "Sprites/poof", "Sprites/Sparkle",
             "Sprites/goldscoresparkle", "Sprites/relicsglow", "Sprites/treasureglow",
             "Sprites/treasurenumbers", "Sprites/warningcrossaxe", "Sprites/warningspikealpha",
             "Sprites/xboxControllerButtonA", "Sprites/xboxControllerButtonB",
             "Sprites/xboxControllerStart", "Statboxes/whiteHexHilight", "Tilesets/hexcursors",
             "Tilesets/incidentals/backgroundincidentals", "Tilesets/incidentals/banners",
             "Tilesets/incidentals/lanterns", "Tilesets/incidentals/Mine_Camp_Signpost_Blue",
             "Tilesets/incidentals/Stairs_Dirt", "Tilesets/incidentals/Stairs_Stone",
             "Tilesets/incidentals/Stairs_Deep", "Tilesets/incidentals/supports_bridges_dirt",
             "Tilesets/incidentals/supports_bridges_stone",
             "Tilesets/incidentals/supports_bridges_deep"):
    TEXTURES.append((name, SMALL, SMALL))
TEXTURES += [("Sprites/FairyDust_%03d" % i, SMALL, SMALL) for i in range(1, 5)]
TEXTURES += [("Sprites/SuperPoof_%03d" % i, SMALL, SMALL) for i in range(1, 12)]

# Point size of each font; line spacing is the point size in pixels.
FONTS = [("Fonts/cookies12pt", 12), ("Fonts/cookies14pt", 14), ("fonts/cookies14pt", 14),
         ("Fonts/cookies16pt", 16), ("Fonts/cookies18pt", 18), ("Fonts/cookies20pt", 20),
         ("Fonts/cookies22pt", 22), ("Fonts/ds23", 23), ("Fonts/ds36", 36),
         ("Fonts/ds48", 48), ("Fonts/ds72", 72), ("Fonts/testfont", 12)]

# Every cue the code asks of a bank: the names src/Utilities/Sound.cs gets from
# it, plus "Clank" that the menus play directly on both banks.
SOUND_CS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "Utilities", "Sound.cs")


def cue_names(bank_field):
    with open(SOUND_CS) as f:
        names = re.findall(r'\b%s\.GetCue\("([^"]+)"\)' % bank_field, f.read())
    return sorted(set(names)) + ["Clank"]


CATEGORIES = ["Music", "Effects"]
# Cue instance variables the code sets with Cue.SetVariable: (name, min, max).
CUE_VARIABLES = [("Depth", 0.0, 100.0), ("Distance To Dwarf", 0.0, 100000.0)]


def write(outdir, name, data):
    path = os.path.join(outdir, *name.split("/"))
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)


def lz4_length(n):
    """Extra LZ4 length bytes for a length whose token nibble is 15."""
    out = bytearray()
    n -= 15
    while n >= 255:
        out.append(255)
        n -= 255
    out.append(n)
    return bytes(out)


def xnb(readers, runs):
    """An LZ4-compressed XNB. Its content is a list of runs (bytes, repeat):
    the bytes, then their last 4 bytes (a pixel) repeat more times, as one LZ4
    match at offset 4; so even the big sheets stay small on disk."""
    table = bytes([len(readers)])
    for r in readers:
        table += bytes([len(r)]) + r.encode() + struct.pack("<i", 0)
    runs = [(table + bytes([0]) + runs[0][0], runs[0][1])] + runs[1:]  # 0 shared resources
    lz = bytearray()
    for literal, repeat in runs:
        match = 4 * repeat
        lz.append((min(len(literal), 15) << 4) | (min(match - 4, 15) if match else 0))
        if len(literal) >= 15:
            lz += lz4_length(len(literal))
        lz += literal
        if match:
            lz += struct.pack("<H", 4)
            if match - 4 >= 15:
                lz += lz4_length(match - 4)
    size = sum(len(literal) + 4 * repeat for literal, repeat in runs)
    return b"XNBd\x05\x40" + struct.pack("<ii", 14 + len(lz), size) + lz


TEXTURE_READER = "Microsoft.Xna.Framework.Content.Texture2DReader"


def texture_runs(w, h, pixel):
    # SurfaceFormat.Color, one mip level, its byte count, then the pixels.
    return (struct.pack("<iiiii", 0, w, h, 1, w * h * 4) + pixel, w * h - 1)


def texture(w, h, pixel):
    head, repeat = texture_runs(w, h, pixel)
    return xnb([TEXTURE_READER], [(bytes([1]) + head, repeat)])


def sprite_font(points):
    """Printable ASCII; each glyph a white box, the space an empty one; '?' for
    any other character."""
    w, h = max(2, points // 2), max(2, points * 2 // 3)
    chars = [chr(c) for c in range(32, 127)]
    rects = lambda rs: bytes([3]) + struct.pack("<i", len(rs)) + b"".join(struct.pack("<4i", *r) for r in rs)
    glyphs = [(0, 0, 0, 0) if c == " " else (0, 0, w, h) for c in chars]
    cropping = [(0, points - h - points // 6, w, h)] * len(chars)
    tail = rects(glyphs) + rects(cropping)
    tail += bytes([5]) + struct.pack("<i", len(chars)) + "".join(chars).encode()
    tail += struct.pack("<if", points, 0.0)
    tail += bytes([7]) + struct.pack("<i", len(chars)) + struct.pack("<3f", 1, w, 1) * len(chars)
    tail += b"\x01?"
    readers = ["Microsoft.Xna.Framework.Content.SpriteFontReader", TEXTURE_READER,
               "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Rectangle]]",
               "Microsoft.Xna.Framework.Content.RectangleReader",
               "Microsoft.Xna.Framework.Content.ListReader`1[[System.Char]]",
               "Microsoft.Xna.Framework.Content.CharReader",
               "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Vector3]]",
               "Microsoft.Xna.Framework.Content.Vector3Reader"]
    head, repeat = texture_runs(w, h, WHITE)
    return xnb(readers, [(bytes([1, 2]) + head, repeat), (tail, 0)])


def cstrings(names):
    return b"".join(n.encode() + b"\0" for n in names)


def xgs():
    """XACT global settings: the categories and the cue variables."""
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, 0xB4, 0x02) for _ in CATEGORIES)
    cue_vars = b"".join(struct.pack("<Bfff", 0x05, lo, lo, hi) for _, lo, hi in CUE_VARIABLES)
    cat_names, var_names = cstrings(CATEGORIES), cstrings(n for n, _, _ in CUE_VARIABLES)
    cats_at = 77
    vars_at = cats_at + len(cats)
    cat_names_at = vars_at + len(cue_vars)
    var_names_at = cat_names_at + len(cat_names)
    head = b"XGSF" + struct.pack("<HHHIIB", 0, 42, 0, 0, 0, 1)
    head += struct.pack("<7H", len(CATEGORIES), len(CUE_VARIABLES), 0, 0, 0, 0, 0)
    head += struct.pack("<11I", cats_at, vars_at, 0, 0, 0, 0, cat_names_at, var_names_at, 0, 0, 0)
    return head + cats + cue_vars + cat_names + var_names


def xsb(bank, cues, category):
    """A sound bank of simple cues that all play wave 0 of the named wave bank."""
    names = cstrings(cues)
    bank_names_at = 138
    sound_at = bank_names_at + 64
    cues_at = sound_at + 12
    names_at = cues_at + 5 * len(cues)
    head = b"SDBK" + struct.pack("<HHHIIB", 0, 43, 0, 0, 0, 1)
    head += struct.pack("<HHHHBHHH", len(cues), 0, 0, len(cues), 1, 1, len(names), 0)
    head += struct.pack("<10I", cues_at, 0, names_at, 0, 0, 0, bank_names_at, 0, 0, sound_at)
    head += bank.encode().ljust(64, b"\0")  # the sound bank's own name
    wave_banks = bank.encode().ljust(64, b"\0")  # wave bank 0 has the same name
    # flags, category, volume (0 dB), pitch, priority, filter, wave 0 of wave bank 0
    sound = struct.pack("<BHBhBHHB", 0, category, 0xB4, 0, 0, 0, 0, 0)
    return head + wave_banks + sound + struct.pack("<BI", 0, sound_at) * len(cues) + names


def xwb(bank):
    """An in-memory wave bank holding one wave: 0.1 s of 16-bit mono silence."""
    rate = 22050
    wave = bytes(rate // 10 * 2)
    fmt = 0 | (1 << 2) | (rate << 5) | (2 << 23) | (1 << 31)  # PCM, mono, block align 2, 16-bit
    data_at, meta_at = 52, 52 + 92
    wave_at = meta_at + 24
    head = b"WBND" + struct.pack("<ii", 46, 44)
    head += struct.pack("<10i", data_at, 92, meta_at, 24, 0, 0, 0, 0, wave_at, len(wave))
    data = struct.pack("<ii", 0, 1) + bank.encode().ljust(64, b"\0") + struct.pack("<iiiQ", 24, 64, 4, 0)
    meta = struct.pack("<iIiiii", 0, fmt, 0, len(wave), 0, 0)
    return head + data + meta + wave


def main(outdir):
    for name, w, h in TEXTURES:
        write(outdir, name + ".xnb", texture(w, h, plain_colour(name)))
    # The code draws Fonts/blank tinted and stretched (confetti: scaled by 5) as a white pixel.
    write(outdir, "Fonts/blank.xnb", texture(1, 1, WHITE))
    for name, points in FONTS:
        write(outdir, name + ".xnb", sprite_font(points))
    here = os.path.dirname(os.path.abspath(__file__))
    if os.path.exists(os.path.join(here, "mgfx.py")):
        import mgfx
        mgfx.build_effects(outdir)
    write(outdir, "Audio/Effects.xsb", xsb("Effects", cue_names("fx"), CATEGORIES.index("Effects")))
    write(outdir, "Audio/Effects.xwb", xwb("Effects"))
    write(outdir, "Audio/Music.xsb", xsb("Music", cue_names("music"), CATEGORIES.index("Music")))
    write(outdir, "Audio/Music.xwb", xwb("Music"))
    # Written last: the build takes this file as the mark that the folder is complete.
    write(outdir, "Audio/DelveDeeper.xgs", xgs())


if __name__ == "__main__":
    main(sys.argv[1])
