/*
 * Stand-in game: NOT a game. A small Linux program that stands in for a running 32-bit Windows
 * game so the plugins can be tried here. Built non-PIE, so its main module sits at 0x400000 as
 * the games' does, with 64 MB of module (space.S) for the offsets the plugins address. Started
 * under a game's process name (run-game makes a link of that name), it:
 *   - reserves an area below 2 GB for VirtualAllocEx,
 *   - fills its memory from a text image given as its argument, one line each:
 *       <address> int|float <value>          a 4-byte value
 *       <address> bytes <hex> <hex> ...      bytes
 *       module <name> <address> <size>       maps a file of that name (such as gamex86.dll)
 *       window <width> <height> <class>|<title>
 *     an address is absolute (0x...) or +offset from the module base; # starts a comment,
 *   - declares its reserve and window under STANDIN_DIR, prints "ready" and waits to be killed.
 * It runs no game code: values only the game would compute stay as the image set them.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/prctl.h>
#include <sys/stat.h>
#include <unistd.h>
#include "standin.h"

extern unsigned char __executable_start[];
extern unsigned char standin_space[];

static char declaration[256];

static void forget(int signal)
{
    unlink(declaration);
    _exit(0);
}

static uintptr_t address_of(const char *text)
{
    if (text[0] == '+')
        return (uintptr_t)__executable_start + strtoul(text + 1, NULL, 0);
    return strtoul(text, NULL, 0);
}

static void map_module(const char *name, uintptr_t address, size_t size)
{
    char path[512];
    snprintf(path, sizeof path, "%s/%d", STANDIN_DIR, getpid());
    mkdir(path, 0755);
    snprintf(path, sizeof path, "%s/%d/%s", STANDIN_DIR, getpid(), name);
    int fd = open(path, O_RDWR | O_CREAT | O_TRUNC, 0644);
    if (fd < 0 || ftruncate(fd, size) != 0 ||
        mmap((void *)address, size, PROT_READ | PROT_WRITE | PROT_EXEC, MAP_PRIVATE | MAP_FIXED_NOREPLACE, fd, 0) != (void *)address) {
        fprintf(stderr, "cannot map module %s at %#lx\n", name, (unsigned long)address);
        exit(1);
    }
    close(fd);
}

int main(int argc, char **argv)
{
    if (argc != 2) {
        fprintf(stderr, "usage: %s IMAGE\n", argv[0]);
        return 2;
    }
    prctl(PR_SET_PTRACER, PR_SET_PTRACER_ANY);
    /* The module is code, as a game's is; the image writes into it, as the plugins do. */
    mprotect(__executable_start, standin_space + 0x4000000 - __executable_start, PROT_READ | PROT_WRITE | PROT_EXEC);

    /* The reserve must have a 32-bit address, as the plugins keep addresses in ints. */
    uintptr_t reserve = 0x7F000000;
    size_t reserve_size = 0x100000;
    while (mmap((void *)reserve, reserve_size, PROT_READ | PROT_WRITE | PROT_EXEC,
                MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0) != (void *)reserve)
        reserve -= 0x1000000;
    *(uint32_t *)reserve = 16;

    char window[512] = "";
    FILE *image = fopen(argv[1], "r");
    if (!image) {
        perror(argv[1]);
        return 1;
    }
    char line[4096];
    while (fgets(line, sizeof line, image)) {
        line[strcspn(line, "#\r\n")] = 0;
        char *where = strtok(line, " \t");
        if (!where)
            continue;
        if (strcmp(where, "window") == 0) {
            snprintf(window, sizeof window, "%s", where + strlen(where) + 1);
            continue;
        }
        char *type = strtok(NULL, " \t");
        if (strcmp(where, "module") == 0) {
            char *address = strtok(NULL, " \t"), *size = strtok(NULL, " \t");
            map_module(type, address_of(address), strtoul(size, NULL, 0));
            continue;
        }
        unsigned char *target = (unsigned char *)address_of(where);
        char *value = strtok(NULL, " \t");
        if (strcmp(type, "int") == 0) {
            int32_t number = (int32_t)strtol(value, NULL, 0);
            memcpy(target, &number, 4);
        } else if (strcmp(type, "float") == 0) {
            float number = strtof(value, NULL);
            memcpy(target, &number, 4);
        } else if (strcmp(type, "bytes") == 0) {
            for (; value; value = strtok(NULL, " \t"))
                *target++ = (unsigned char)strtoul(value, NULL, 16);
        } else {
            fprintf(stderr, "unknown type %s\n", type);
            return 1;
        }
    }
    fclose(image);

    mkdir(STANDIN_DIR, 0755);
    snprintf(declaration, sizeof declaration, "%s/%d.game", STANDIN_DIR, getpid());
    signal(SIGTERM, forget);
    signal(SIGINT, forget);
    FILE *out = fopen(declaration, "w");
    fprintf(out, "reserve %#lx %#lx\n", (unsigned long)reserve, (unsigned long)reserve_size);
    if (window[0])
        fprintf(out, "window %s\n", window);
    fclose(out);

    printf("ready %d\n", getpid());
    fflush(stdout);
    for (;;)
        pause();
}
