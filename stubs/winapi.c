/*
 * Windows API stand-in: NOT Windows. A small Linux library that Mono loads in place of
 * kernel32.dll and user32.dll (dllmap.config), with only the functions that ProcessFunctions and
 * Library.Forms import, doing their work on this machine:
 *   - a process handle remembers its pid and access rights; reads need VM read, writes VM write
 *     and VM operation, allocation and protection VM operation, as on Windows;
 *   - memory is read and written through /proc/PID/mem;
 *   - VirtualAllocEx hands out the reserved area a stand-in game (game.c) declares;
 *   - the window calls answer from the windows stand-in games declare;
 *   - GetAsyncKeyState reads the X server's keyboard;
 *   - SendMessage does nothing.
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <dirent.h>
#include <fcntl.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "standin.h"

#define VM_OPERATION 0x08
#define VM_READ 0x10
#define VM_WRITE 0x20

/* A handle is the pid shifted left by 8, with the access rights it was opened with below. */
#define RIGHT_OPERATION 1
#define RIGHT_READ 2
#define RIGHT_WRITE 4

typedef struct {
    int left, top, right, bottom;
} RECT;

typedef struct {
    int pid;
    uintptr_t reserve;
    int width, height;
    char window_class[256];
    char title[256];
} Game;

static int handle_pid(intptr_t handle, int right)
{
    return handle > 0 && (handle & right) ? (int)(handle >> 8) : 0;
}

intptr_t OpenProcess(uint32_t access, int inherit, int pid)
{
    if (pid <= 0 || kill(pid, 0) != 0)
        return 0;
    int rights = (access & VM_OPERATION ? RIGHT_OPERATION : 0) | (access & VM_READ ? RIGHT_READ : 0) |
                 (access & VM_WRITE ? RIGHT_WRITE : 0);
    return ((intptr_t)pid << 8) | rights;
}

int CloseHandle(intptr_t handle)
{
    return handle != 0;
}

static int transfer(int pid, uintptr_t address, void *buffer, int size, int *done, int write)
{
    char path[64];
    snprintf(path, sizeof path, "/proc/%d/mem", pid);
    int fd = open(path, write ? O_RDWR : O_RDONLY);
    ssize_t moved = -1;
    if (fd >= 0) {
        moved = write ? pwrite(fd, buffer, size, (off_t)address) : pread(fd, buffer, size, (off_t)address);
        close(fd);
    }
    if (done)
        *done = moved > 0 ? (int)moved : 0;
    return moved == size;
}

int ReadProcessMemory(intptr_t handle, uintptr_t address, void *buffer, int size, int *read)
{
    int pid = handle_pid(handle, RIGHT_READ);
    if (read)
        *read = 0;
    return pid && transfer(pid, address, buffer, size, read, 0);
}

int WriteProcessMemory(intptr_t handle, uintptr_t address, void *buffer, int size, int *written)
{
    int pid = handle_pid(handle, RIGHT_WRITE) && handle_pid(handle, RIGHT_OPERATION) ? (int)(handle >> 8) : 0;
    if (written)
        *written = 0;
    return pid && transfer(pid, address, buffer, size, written, 1);
}

/* The declaration of the stand-in game with that pid; 0 when there is none or it has ended. */
static int read_game(int pid, Game *game)
{
    char path[64], line[600];
    snprintf(path, sizeof path, "%s/%d.game", STANDIN_DIR, pid);
    FILE *file = kill(pid, 0) == 0 ? fopen(path, "r") : NULL;
    if (!file)
        return 0;
    memset(game, 0, sizeof *game);
    game->pid = pid;
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, "reserve ", 8) == 0)
            game->reserve = strtoul(line + 8, NULL, 0);
        if (strncmp(line, "window ", 7) == 0) {
            int skip = 0;
            sscanf(line + 7, "%d %d %n", &game->width, &game->height, &skip);
            char *bar = strchr(line + 7 + skip, '|');
            if (bar) {
                *bar = 0;
                snprintf(game->window_class, sizeof game->window_class, "%s", line + 7 + skip);
                snprintf(game->title, sizeof game->title, "%s", bar + 1);
            }
        }
    }
    fclose(file);
    return 1;
}

/* Calls found(game, data) for each running stand-in game with a window until it returns 0. */
static void each_window(int (*found)(Game *, void *), void *data)
{
    DIR *dir = opendir(STANDIN_DIR);
    struct dirent *entry;
    Game game;
    while (dir && (entry = readdir(dir))) {
        if (strstr(entry->d_name, ".game") && read_game(atoi(entry->d_name), &game) && game.title[0] | game.window_class[0] | game.width)
            if (!found(&game, data))
                break;
    }
    if (dir)
        closedir(dir);
}

intptr_t VirtualAllocEx(intptr_t handle, uintptr_t address, int size, int type, int protection)
{
    int pid = handle_pid(handle, RIGHT_OPERATION);
    Game game;
    uint32_t next;
    if (!pid || !read_game(pid, &game) || !transfer(pid, game.reserve, &next, 4, NULL, 0))
        return 0;
    uint32_t after = (next + size + 15) & ~15u;
    if (!transfer(pid, game.reserve, &after, 4, NULL, 1))
        return 0;
    return (intptr_t)(game.reserve + next);
}

/* Reports the protection the address has now, in Windows' terms; the change itself is not made,
   as /proc/PID/mem writes whatever the protection. */
int VirtualProtectEx(intptr_t handle, uintptr_t address, int size, int protection, int *old)
{
    int pid = handle_pid(handle, RIGHT_OPERATION);
    char path[64], line[512], perms[8];
    unsigned long start, end;
    int found = 0;
    snprintf(path, sizeof path, "/proc/%d/maps", pid);
    FILE *maps = pid ? fopen(path, "r") : NULL;
    while (maps && !found && fgets(line, sizeof line, maps))
        if (sscanf(line, "%lx-%lx %4s", &start, &end, perms) == 3 && address >= start && address < end) {
            int x = perms[2] == 'x', w = perms[1] == 'w', r = perms[0] == 'r';
            *old = x ? (w ? 0x40 : r ? 0x20 : 0x10) : (w ? 0x04 : r ? 0x02 : 0x01);
            found = 1;
        }
    if (maps)
        fclose(maps);
    return found;
}

/* UTF-16 (as Mono passes CharSet.Unicode strings) to UTF-8. */
static void utf8(const uint16_t *text, char *out, size_t room)
{
    size_t n = 0;
    for (; text && *text && n + 4 < room; text++) {
        unsigned c = *text;
        if (c < 0x80)
            out[n++] = (char)c;
        else if (c < 0x800)
            out[n++] = (char)(0xC0 | c >> 6), out[n++] = (char)(0x80 | (c & 0x3F));
        else
            out[n++] = (char)(0xE0 | c >> 12), out[n++] = (char)(0x80 | (c >> 6 & 0x3F)), out[n++] = (char)(0x80 | (c & 0x3F));
    }
    out[n] = 0;
}

typedef struct {
    const char *window_class, *title;
    intptr_t window;
} Search;

static int match(Game *game, void *data)
{
    Search *search = data;
    if ((search->window_class && strcmp(search->window_class, game->window_class) != 0) ||
        (search->title && strcmp(search->title, game->title) != 0))
        return 1;
    search->window = game->pid;
    return 0;
}

/* A window is known by its game's pid. */
intptr_t FindWindow(const uint16_t *window_class, const uint16_t *title)
{
    char class8[256], title8[256];
    utf8(window_class, class8, sizeof class8);
    utf8(title, title8, sizeof title8);
    Search search = { window_class ? class8 : NULL, title ? title8 : NULL, 0 };
    each_window(match, &search);
    return search.window;
}

int GetWindowThreadProcessId(intptr_t window, int *pid)
{
    Game game;
    *pid = read_game((int)window, &game) ? (int)window : 0;
    return *pid;
}

int GetClientRect(intptr_t window, RECT *rectangle)
{
    Game game;
    if (!read_game((int)window, &game))
        return 0;
    rectangle->left = rectangle->top = 0;
    rectangle->right = game.width;
    rectangle->bottom = game.height;
    return 1;
}

typedef int (*EnumWindowsProc)(intptr_t window, intptr_t parameter);

typedef struct {
    EnumWindowsProc callback;
    intptr_t parameter;
} Enumeration;

static int call_back(Game *game, void *data)
{
    Enumeration *enumeration = data;
    return enumeration->callback(game->pid, enumeration->parameter);
}

int EnumWindows(EnumWindowsProc callback, intptr_t parameter)
{
    Enumeration enumeration = { callback, parameter };
    each_window(call_back, &enumeration);
    return 1;
}

/* 0x8000 while the key is down on the X server. Letters and digits are their own virtual-key
   codes, as on Windows. */
short GetAsyncKeyState(int key)
{
    static Display *display;
    if (!display && !(display = XOpenDisplay(NULL)))
        return 0;
    KeySym symbol = key >= 'A' && key <= 'Z' ? XK_a + (key - 'A') : (KeySym)key;
    KeyCode code = XKeysymToKeycode(display, symbol);
    char keys[32];
    XQueryKeymap(display, keys);
    return code && (keys[code / 8] & (1 << (code % 8))) ? (short)0x8000 : 0;
}

int SendMessage(intptr_t window, unsigned message, int low, int high)
{
    return 0;
}
