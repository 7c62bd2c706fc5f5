#!/usr/bin/env python3
"""Writes blank (transparent) placeholder images into src/Images for the image names the desktop
client loads by literal name (the art itself is not in the repository). A name with an extension
gets that format (.png, .gif, .ico); a name loaded as an icon (LoadIcon) gets an .ico, any other a
.png. Names ending in 32 are 32x32, the rest 16x16.  Usage: python3 placeholders.py placeholders.txt"""
import struct, sys, zlib, os

def png(size):
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    raw = b"".join(b"\0" + b"\0\0\0\0" * size for _ in range(size))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", size, size, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))

def gif(size):
    # one transparent colour, an LZW stream of clear codes and the end code
    pixels = size * size
    lzw = lzw_blank(pixels)
    return (b"GIF89a" + struct.pack("<HHBBB", size, size, 0x80, 0, 0) + b"\0\0\0\xff\xff\xff"
            + b"\x21\xf9\x04\x01\0\0\0\0" + b"\x2c" + struct.pack("<HHHHB", 0, 0, size, size, 0)
            + b"\x02" + b"".join(bytes([len(lzw[i:i + 255])]) + lzw[i:i + 255] for i in range(0, len(lzw), 255))
            + b"\0\x3b")

def lzw_blank(pixels):
    # code size 3 bits, a clear code before every pixel keeps the code size fixed
    bits, out, acc, n = 3, bytearray(), 0, 0
    for code in [4] + [c for _ in range(pixels) for c in (0, 4)][:-1] + [5]:
        acc |= code << n
        n += bits
        while n >= 8:
            out.append(acc & 0xFF); acc >>= 8; n -= 8
    if n:
        out.append(acc & 0xFF)
    return bytes(out)

def ico(size):
    header = struct.pack("<IiiHHIIiiII", 40, size, size * 2, 1, 32, 0, 0, 0, 0, 0, 0)
    xor = b"\0\0\0\0" * size * size
    mask = b"\xff" * (((size + 31) // 32) * 4 * size)
    data = header + xor + mask
    return struct.pack("<HHH", 0, 1, 1) + struct.pack("<BBBBHHII", size, size, 0, 0, 1, 32, len(data), 22) + data

here = os.path.join(os.path.dirname(os.path.abspath(__file__)), "src", "Images")
os.makedirs(here, exist_ok=True)
files = {}  # one file per name: "calendar" and "calendar.png" are the same resource
for line in open(sys.argv[1]):
    method, name = line.split()
    base, ext = os.path.splitext(name)
    if ext not in (".png", ".gif", ".ico"):
        base, ext = name, ".ico" if method == "LoadIcon" else ".png"
    if files.get(base) != ".ico":
        files[base] = ".ico" if method == "LoadIcon" else files.get(base, ext)
for base, ext in files.items():
    with open(os.path.join(here, base + ext), "wb") as f:
        f.write({".png": png, ".gif": gif, ".ico": ico}[ext](32 if base.endswith("32") else 16))
