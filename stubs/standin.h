/*
 * Stand-in for a running game, shared part: where a stand-in game (game.c) declares itself so
 * that the Windows API stand-in (winapi.c) can answer for it. One file a game, named after its
 * pid, under STANDIN_DIR:
 *   reserve <address> <size>                    memory VirtualAllocEx hands out
 *   window <width> <height> <class>|<title>     its window, if it has one
 * The first 4 bytes of the reserved area hold the offset of its next free byte.
 */
#define STANDIN_DIR "/tmp/fixer-standin"
