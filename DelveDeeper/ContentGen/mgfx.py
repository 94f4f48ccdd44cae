"""Writes the game's four custom effects as MonoGame MGFX effects (OpenGL, GLSL) wrapped in .xnb files.

MonoGame's effect compiler needs Windows, so the shaders are written here by hand in the form its
MojoShader-translated GLSL takes (uniform arrays vs_uniforms_vec4 / ps_uniforms_vec4, sampler ps_s0,
attributes vs_v0.., posFixup). Every parameter the game sets is declared with the type it sets, and
every technique it selects draws its vertices textured and tinted: texture colour times the ambient
colour and/or alpha where the technique has one. The lighting parameters are accepted but unused.
Points take their size and sprite coordinate from GL only while GL_VERTEX_PROGRAM_POINT_SIZE and
GL_POINT_SPRITE are enabled, which MonoGame does not do; without them they draw as single pixels.
Layout follows MonoGame 3.8.3: Effect.ReadEffect / EffectReader (MGFX version 10, profile 0 = OpenGL).
"""
import os
import struct

# EffectParameterClass, EffectParameterType and VertexElementUsage values used here.
SCALAR, VECTOR, MATRIX, OBJECT = 0, 1, 2, 3
BOOL, SINGLE, TEXTURE2D = 1, 3, 7
POSITION, TEXCOORD, POINTSIZE = 0, 2, 10

# parameter kind -> (class, type, rows, columns)
KINDS = {
    'matrix': (MATRIX, SINGLE, 4, 4),
    'float': (SCALAR, SINGLE, 1, 1),
    'bool': (SCALAR, BOOL, 1, 1),
    'vec3': (VECTOR, SINGLE, 1, 3),
    'vec4': (VECTOR, SINGLE, 1, 4),
    'texture': (OBJECT, TEXTURE2D, 0, 0),
}


def u8(v): return struct.pack('<B', v)
def i32(v): return struct.pack('<i', v)


def s(text):
    """A .NET BinaryWriter string: 7-bit encoded length, then UTF-8."""
    data = text.encode('utf-8')
    n, out = len(data), b''
    while n >= 0x80:
        out += u8(n & 0x7F | 0x80)
        n >>= 7
    return out + u8(n) + data


def mg_hash(data):
    """MonoGame.Framework.Utilities.Hash.ComputeHash (modified FNV) on 32-bit signed ints."""
    def s32(x):
        x &= 0xFFFFFFFF
        return x - (1 << 32) if x & 0x80000000 else x
    h = 2166136261
    for b in data:
        h = ((h ^ b) * 16777619) & 0xFFFFFFFF
    h = s32(h)
    h = s32(h + (h << 13)); h ^= h >> 7
    h = s32(h + (h << 3)); h ^= h >> 17
    return s32(h + (h << 5))


PRECISION = '#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n'
FIXUP = ('\tgl_Position.y = gl_Position.y * posFixup.y;\n'
         '\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n'
         '\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n')
TRANSFORM = ('uniform vec4 vs_uniforms_vec4[12];\nuniform vec4 posFixup;\n'
             'attribute vec4 vs_v0;\nattribute vec4 vs_v1;\n'
             '#define M(i) mat4(vs_uniforms_vec4[i], vs_uniforms_vec4[i + 1], vs_uniforms_vec4[i + 2], vs_uniforms_vec4[i + 3])\n')
WVP = '\tgl_Position = vs_v0 * M(0) * M(4) * M(8);\n'

# A shader: (is vertex shader, GLSL, parameters packed in order into its uniform vec4 array,
# vertex attributes as (name, usage, index)). Matrices arrive transposed (one column per vec4),
# so a row vector times mat4(columns) is XNA's v * World * View * Projection.
VS_MESH = (True, PRECISION + TRANSFORM + 'varying vec4 vTexCoord0;\nvoid main()\n{\n' + WVP +
           '\tvTexCoord0 = vs_v1;\n' + FIXUP + '}\n',
           ['xWorld', 'xView', 'xProjection'], [('vs_v0', POSITION, 0), ('vs_v1', TEXCOORD, 0)])
VS_POINT = (True, '#version 120\n' + TRANSFORM + 'void main()\n{\n' + WVP +
            '\tgl_PointSize = vs_v1.x;\n' + FIXUP + '}\n',
            ['xWorld', 'xView', 'xProjection'], [('vs_v0', POSITION, 0), ('vs_v1', POINTSIZE, 0)])


def ps(uniforms, tint, point=False):
    """Pixel shader: texture colour times tint. Points read the sprite coordinate, turned upside
    down (posFixup.y = -1) when MonoGame flips the picture for a render target."""
    head = '#version 120\nuniform vec4 posFixup;\n' if point else PRECISION + 'varying vec4 vTexCoord0;\n'
    if uniforms:
        head += 'uniform vec4 ps_uniforms_vec4[%d];\n' % len(uniforms)
    coord = 'vec2(gl_PointCoord.x, 0.5 + (gl_PointCoord.y - 0.5) * posFixup.y)' if point else 'vTexCoord0.xy'
    return (False, head + 'uniform sampler2D ps_s0;\nvoid main()\n{\n\tgl_FragColor = texture2D(ps_s0, %s)%s;\n}\n'
            % (coord, tint), uniforms, [])


PS_PLAIN = ps([], '')
PS_AMBIENT = ps(['xAmbient'], ' * ps_uniforms_vec4[0]')
PS_ALPHA = ps(['xAlpha'], ' * vec4(1.0, 1.0, 1.0, ps_uniforms_vec4[0].x)')


def effect(params, techniques):
    """MGFX bytes for params [(name, kind)] and techniques [(name, vertex shader, pixel shader)]."""
    index = {name: i for i, (name, kind) in enumerate(params)}
    shaders, cbuffers = [], []
    for _, vs, pxs in techniques:
        for sh in (vs, pxs):
            if sh not in shaders:
                shaders.append(sh)
    body = b''
    shader_data = b''
    for is_vs, code, uniforms, attributes in shaders:
        cbs = []
        if uniforms:
            # One constant buffer per uniform array; a matrix takes four vec4 registers.
            offsets, reg = [], 0
            for name in uniforms:
                offsets.append((index[name], reg * 16))
                reg += KINDS[params[index[name]][1]][2]
            cb = ('vs_uniforms_vec4' if is_vs else 'ps_uniforms_vec4', reg * 16, tuple(offsets))
            if cb not in cbuffers:
                cbuffers.append(cb)
            cbs.append(cbuffers.index(cb))
        code = code.encode('ascii')
        shader_data += u8(is_vs) + i32(len(code)) + code
        if is_vs:
            shader_data += u8(0)
        else:  # sampler ps_s0: Sampler2D, texture slot 0, sampler slot 0, no state, bound to xTexture
            shader_data += u8(1) + u8(0) + u8(0) + u8(0) + u8(0) + s('ps_s0') + u8(index['xTexture'])
        shader_data += u8(len(cbs)) + b''.join(u8(c) for c in cbs) + u8(len(attributes))
        for name, usage, usage_index in attributes:
            shader_data += s(name) + u8(usage) + u8(usage_index) + struct.pack('<h', 0)
    body += i32(len(cbuffers))
    for name, size, offsets in cbuffers:
        body += s(name) + struct.pack('<h', size) + i32(len(offsets))
        body += b''.join(i32(p) + struct.pack('<H', o) for p, o in offsets)
    body += i32(len(shaders)) + shader_data + i32(len(params))
    for name, kind in params:
        class_, type_, rows, columns = KINDS[kind]
        # class, type, name, semantic, no annotations, rows, columns, no elements, no members,
        # then the initial value (zeros) for numeric parameters.
        body += u8(class_) + u8(type_) + s(name) + s('') + i32(0) + u8(rows) + u8(columns) + i32(0) + i32(0)
        body += b'\0' * (4 * rows * columns)
    body += i32(len(techniques))
    for name, vs, pxs in techniques:
        # one pass, no annotations, no blend/depth/rasterizer state (the game sets those)
        body += s(name) + i32(0) + i32(1) + s('P0') + i32(0)
        body += i32(shaders.index(vs)) + i32(shaders.index(pxs)) + u8(0) * 3
    return b'MGFX' + u8(10) + u8(0) + i32(mg_hash(body)) + body + b'MGFX'


def xnb(mgfx):
    """An uncompressed DesktopGL .xnb holding one Effect (EffectReader: int32 size, MGFX bytes)."""
    content = (u8(1) + s('Microsoft.Xna.Framework.Content.EffectReader') + i32(0) + u8(0)
               + u8(1) + i32(len(mgfx)) + mgfx)
    return b'XNBd' + u8(5) + u8(0) + struct.pack('<I', 10 + len(content)) + content


MESH = [('xView', 'matrix'), ('xProjection', 'matrix'), ('xWorld', 'matrix'), ('xTexture', 'texture')]

POINT_SPRITE = effect(
    MESH + [('xAmbient', 'vec4'), ('xAlpha', 'float')],
    [(name, VS_POINT, ps(['xAmbient'], ' * ps_uniforms_vec4[0]', True))
     for name in ('PointSprites', 'PointSpritesDust', 'PointSpritesDustDark', 'DeathPoof', 'Fireball')] +
    [(name, VS_POINT, ps(['xAmbient', 'xAlpha'], ' * ps_uniforms_vec4[0] * vec4(1.0, 1.0, 1.0, ps_uniforms_vec4[1].x)', True))
     for name in ('FairyDust', 'PointSpritesEvilCloud')])

TEXTURED_COLORED = effect(
    MESH + [('xAmbient', 'vec3')],
    [('TexturedColored', VS_MESH, ps(['xAmbient'], ' * vec4(ps_uniforms_vec4[0].xyz, 1.0)'))])

TILE_LIGHT = effect(
    MESH + [('xAmbient', 'vec4'), ('xLightPosition', 'vec3'), ('xConeDecay', 'float'),
            ('xLightStrength', 'float'), ('xLightShade', 'vec3')] +
    [p for i in range(6) for p in (('xLEDir%d' % i, 'bool'), ('xLightPosition%d' % i, 'vec3'))] +
    [('xCenter', 'vec3'), ('xAlpha', 'float'), ('xTileCenter', 'vec3'), ('xVariation', 'float')],
    [(name, VS_MESH, PS_AMBIENT if name.endswith('Ambient') else PS_ALPHA if name.endswith('Alpha') else PS_PLAIN)
     for name in ('SpotLight', 'FullLitAmbient', 'FullLit', 'FullLitAlpha', 'LightEdge', 'FGLightEdge',
                  'LightEdgeAmbient', 'LightEdgeAlpha', 'LightEdgeShadow', 'Unlit', 'UnlitFG', 'UnlitAmbient',
                  'UnlitAlpha', 'UnlitShadow', 'DwarfMoveUnlit', 'DwarfMoveUnlitFG', 'DwarfMoveLightEdge',
                  'DwarfMoveFGLightEdge', 'DwarfMoveSpotlight')])


def build_effects(outdir):
    """Writes Effects/PointSprite, texturedcolored, tilelight and tilelightincidentals .xnb under outdir."""
    os.makedirs(os.path.join(outdir, 'Effects'), exist_ok=True)
    for name, data in (('PointSprite', POINT_SPRITE), ('texturedcolored', TEXTURED_COLORED),
                       ('tilelight', TILE_LIGHT), ('tilelightincidentals', TILE_LIGHT)):
        with open(os.path.join(outdir, 'Effects', name + '.xnb'), 'wb') as f:
            f.write(xnb(data))


if __name__ == '__main__':
    import sys
    build_effects(sys.argv[1] if len(sys.argv) > 1 else 'Content')
