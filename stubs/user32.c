/* Stand-in for the user32.dll calls that gcnotify makes (Windows window messages) and those of
 * AT's ATProcessManager (the foreground window), on a desktop with no windows.
 * RegisterWindowMessage gives every name the same id in every process (a hash into the
 * 0xC000-0xFFFF range that Windows uses for registered messages). SendMessageTimeout to
 * HWND_BROADCAST has no windows to reach: it writes "<message name> <wParam>" as a line to the
 * file named by USER32_BROADCAST_LOG, else to stderr, so a run can read what was broadcast.
 * The "windows" are processes: a window handle is its owner's process id. The foreground window
 * is the pid written in the file named by USER32_FOREGROUND; SetWinEventHook watches that file
 * and, when another pid is written, calls the hook with EVENT_SYSTEM_FOREGROUND and its handle. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>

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

#define EVENT_SYSTEM_FOREGROUND 0x0003

typedef void (*WINEVENTPROC)(intptr_t hook, uint32_t event, intptr_t hwnd, int32_t id_object,
                             int32_t id_child, uint32_t thread, uint32_t time);

struct hook {
    WINEVENTPROC proc;
    uint32_t event_min, event_max;
    volatile int running;
    long foreground;
    pthread_t thread;
};

static long foreground_pid(void)
{
    const char *path = getenv("USER32_FOREGROUND");
    FILE *f = path ? fopen(path, "r") : NULL;
    long pid = 0;
    if (!f)
        return 0;
    if (fscanf(f, "%ld", &pid) != 1)
        pid = 0;
    fclose(f);
    return pid;
}

static void *watch_foreground(void *arg)
{
    struct hook *h = arg;
    while (h->running) {
        long pid = foreground_pid();
        if (pid > 0 && pid != h->foreground) {
            h->foreground = pid;
            if (h->event_min <= EVENT_SYSTEM_FOREGROUND && EVENT_SYSTEM_FOREGROUND <= h->event_max) {
                struct timespec now;
                clock_gettime(CLOCK_MONOTONIC, &now);
                h->proc((intptr_t)h, EVENT_SYSTEM_FOREGROUND, (intptr_t)pid, 0, 0, 0,
                        (uint32_t)(now.tv_sec * 1000 + now.tv_nsec / 1000000));
            }
        }
        usleep(50000);
    }
    return NULL;
}

intptr_t SetWinEventHook(uint32_t event_min, uint32_t event_max, intptr_t module, WINEVENTPROC proc,
                         uint32_t process, uint32_t thread, uint32_t flags)
{
    struct hook *h = calloc(1, sizeof *h);
    if (!h || !proc) {
        free(h);
        return 0;
    }
    h->proc = proc;
    h->event_min = event_min;
    h->event_max = event_max;
    h->foreground = foreground_pid(); /* the window in front now is no change */
    h->running = 1;
    if (pthread_create(&h->thread, NULL, watch_foreground, h) != 0) {
        free(h);
        return 0;
    }
    return (intptr_t)h;
}

int32_t UnhookWinEvent(intptr_t hook)
{
    struct hook *h = (struct hook *)hook;
    if (!h)
        return 0;
    h->running = 0;
    if (pthread_equal(pthread_self(), h->thread))
        pthread_detach(h->thread); /* unhooked from its own callback: the thread ends by itself */
    else {
        pthread_join(h->thread, NULL);
        free(h);
    }
    return 1;
}

uint32_t GetWindowThreadProcessId(intptr_t hwnd, uint32_t *process)
{
    if (process)
        *process = (uint32_t)hwnd;
    return (uint32_t)hwnd;
}
