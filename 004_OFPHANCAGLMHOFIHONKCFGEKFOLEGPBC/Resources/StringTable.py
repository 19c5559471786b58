# Builds the string table resource (63e3e067-5f39-40c2-aa28-67f031001719.bin) from StringTable.txt.
# Each line of StringTable.txt is "offset<TAB>text"; at that offset the table holds a pointer to the entry
# [int32 byte length][UTF-16 text], and the whole table is encoded as DecodeStringTable reads it
# (the key is zero because the assembly is not strong-named).
import math, os, struct

M = 0xFFFFFFFF
HERE = os.path.dirname(os.path.abspath(__file__))


def constants():
    square, salt, divisor = 1701054753, 817071656, 1329794759
    high = salt ^ 915829646 ^ 18644825
    low = 1098132017 ^ ((salt + 761600102) & M)
    square = ((square * square) & M) % 1485649124
    low = (896426 * (low & 4095) - (low >> 12)) & M
    high = (140336 * (high & 4095) - (high >> 12)) & M
    high = (34592 * high + low) & M
    quotient = int(high / divisor + divisor) & M
    divisor = ((int(math.trunc(9971.0 - high)) & M) // quotient + 9971) & M
    return square, salt, divisor, high


SQUARE, SALT, DIVISOR, HIGH = constants()


def mix_word(seed):
    mixed = seed
    mixed ^= mixed >> 4
    mixed = (mixed + SQUARE) & M
    mixed ^= (mixed << 5) & M
    mixed = (mixed + SALT) & M
    mixed ^= mixed >> 15
    mixed = (mixed + DIVISOR) & M
    mixed = ((((HIGH << 9) + HIGH) & M ^ SQUARE) - mixed) & M
    return (seed + mixed) & M


entries = {}
with open(os.path.join(HERE, "StringTable.txt"), encoding="utf-8") as f:
    for line in f:
        offset, text = line.rstrip("\n").split("\t", 1)
        entries[int(offset)] = text.replace("\\n", "\n")

table = bytearray(max(entries) + 4)
for offset, text in sorted(entries.items()):
    data = text.encode("utf-16-le")
    table[offset:offset + 4] = struct.pack("<i", len(table))
    table += struct.pack("<i", len(data)) + data
table += bytes(-len(table) % 4)

state = 0
for i in range(0, len(table), 4):
    state = mix_word(state)
    word = struct.unpack_from("<I", table, i)[0] ^ state
    struct.pack_into("<I", table, i, word)

with open(os.path.join(HERE, "63e3e067-5f39-40c2-aa28-67f031001719.bin"), "wb") as f:
    f.write(table)
