/* Stand-in for the two user32.dll calls that gcnotify makes (Windows window messages).
 * RegisterWindowMessage gives every name the same id in every process (a hash into the
 * 0xC000-0xFFFF range that Windows uses for registered messages). SendMessageTimeout to
 * HWND_BROADCAST has no windows to reach: it writes "<message name> <wParam>" as a line to the
 * file named by USER32_BROADCAST_LOG, else to stderr, so a run can read what was broadcast. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define MAX_NAMES 64
static char names[MAX_NAMES][256];
static uint32_t ids[MAX_NAMES];
static int count;

uint32_t RegisterWindowMessage(const char *name)
{
    uint32_t h = 2166136261u;
    for (const char *p = name; *p; p++)
        h = (h ^ (unsigned char)*p) * 16777619u;
    uint32_t id = 0xC000 + h % 0x4000;
    if (count < MAX_NAMES) {
        strncpy(names[count], name, sizeof names[count] - 1);
        ids[count++] = id;
    }
    return id;
}

intptr_t SendMessageTimeout(intptr_t hwnd, uint32_t msg, uint32_t wparam, uint32_t lparam,
                            uint32_t flags, uint32_t timeout, uint32_t result)
{
    if (hwnd != 0xffff)
        return 0;
    const char *name = "?";
    for (int i = 0; i < count; i++)
        if (ids[i] == msg)
            name = names[i];
    const char *log = getenv("USER32_BROADCAST_LOG");
    FILE *f = log ? fopen(log, "a") : stderr;
    if (!f)
        return 0;
    fprintf(f, "%s %u\n", name, wparam);
    if (f != stderr)
        fclose(f);
    return 1;
}
