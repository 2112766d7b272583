#!/usr/bin/env python3
"""Writes `leaderboard`, the game server's stand-in (not the server): a few players in the layout
WorldLeaderboardsMenu reads. Little-endian: ushort player count; from byte 2 a ushort per achievement
(200, how many players reached it); from byte 402 the 256 places as uint player id and
uint (platform << 28 | levels solved); int at 2458 the score of place 256; int at 2462 the users.
Run from this folder: python3 make_leaderboard.py
"""
import struct

players = [(0x9E3779B9, 4, 412), (0x7F4A7C15, 0, 305), (0x2545F491, 2, 127), (0x61C88647, 1, 64), (0x1B873593, 7, 9)]
data = bytearray(2466)
struct.pack_into("<H", data, 0, len(players))
for achievement, reached in enumerate([5, 4, 2, 1]):
    struct.pack_into("<H", data, 2 + 2 * achievement, reached)
for place, (player, platform, solved) in enumerate(players):
    struct.pack_into("<II", data, 402 + 8 * place, player, platform << 28 | solved)
struct.pack_into("<ii", data, 2458, 0, len(players))
open("leaderboard", "wb").write(data)
