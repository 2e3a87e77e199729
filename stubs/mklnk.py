#!/usr/bin/env python3
"""Stand-in for the Windows shell's "create shortcut": writes a .lnk file (Shell Link format,
[MS-SHLLINK]) whose LinkInfo holds the target's local path.  Usage: mklnk.py TARGET LINK.lnk"""
import struct
import sys


def shortcut(target):
    header = struct.pack('<I16sIIQQQIIIHHII', 0x4C,
                         bytes.fromhex('0114020000000000c000000000000046'),
                         0x2 | 0x80, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0)
    volume = struct.pack('<IIII', 0x11, 3, 0, 0x10) + b'\0'
    ansi = target.encode('utf-8') + b'\0'
    wide = target.encode('utf-16-le') + b'\0\0'
    base = 0x24 + len(volume)
    offsets = [0x24, base, 0, base + len(ansi), base + len(ansi) + 1, base + len(ansi) + 1 + len(wide)]
    body = volume + ansi + b'\0' + wide + b'\0\0'
    info = struct.pack('<IIIIIIIII', 0x24 + len(body), 0x24, 1, *offsets[:2], offsets[2], offsets[3], offsets[4], offsets[5])
    return header + info + body + b'\0\0\0\0'


if __name__ == '__main__':
    with open(sys.argv[2], 'wb') as f:
        f.write(shortcut(sys.argv[1]))
