/*
 * Stand-in for the INI file calls of Windows' kernel32.dll, for [DllImport("kernel32")] under Mono
 * (AT.Lib.ATINI, TordaRix.GFConfig): GetPrivateProfileString and WritePrivateProfileString in their
 * Unicode (W, UTF-16 strings) and ANSI (A, byte strings) forms, on real INI files.
 *
 * Files are kept as UTF-8 text: the W forms convert from and to UTF-16, the A forms pass bytes as
 * they are. A Windows path ("C:\dir\file.ini", "/home/u\dir\file.ini") is read with '/' for '\' and
 * without its drive letter, as MONO_IOMAP=all maps the paths of the managed side. Section and key
 * names are matched without case; blanks around names and values are ignored, and a value in
 * matching quotes is returned without them. Writing a NULL value deletes the key, a NULL key the
 * whole section.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **lines; int count; } ini_t;

static char *unix_path(const char *path)
{
    if (path[0] != 0 && path[1] == ':') path += 2;
    char *p = strdup(path);
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static void ini_load(const char *path, ini_t *ini)
{
    ini->lines = NULL;
    ini->count = 0;
    char *file = unix_path(path);
    FILE *f = fopen(file, "rb");
    free(file);
    if (!f) return;
    char *line = NULL;
    size_t cap = 0;
    ssize_t n;
    while ((n = getline(&line, &cap, f)) >= 0) {
        while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) line[--n] = 0;
        ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
        ini->lines[ini->count++] = strdup(line);
    }
    free(line);
    fclose(f);
}

static int ini_save(const char *path, ini_t *ini)
{
    char *file = unix_path(path);
    FILE *f = fopen(file, "wb");
    free(file);
    if (!f) return 0;
    for (int i = 0; i < ini->count; i++) fprintf(f, "%s\r\n", ini->lines[i]);
    return fclose(f) == 0;
}

static void ini_free(ini_t *ini)
{
    for (int i = 0; i < ini->count; i++) free(ini->lines[i]);
    free(ini->lines);
}

static void ini_remove(ini_t *ini, int at)
{
    free(ini->lines[at]);
    memmove(&ini->lines[at], &ini->lines[at + 1], sizeof(char *) * (ini->count - at - 1));
    ini->count--;
}

static void ini_insert(ini_t *ini, int at, char *line)
{
    ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
    memmove(&ini->lines[at + 1], &ini->lines[at], sizeof(char *) * (ini->count - at));
    ini->lines[at] = line;
    ini->count++;
}

/* Text between begin and end without blanks around it, as a new string. */
static char *trimmed(const char *begin, const char *end)
{
    while (begin < end && (*begin == ' ' || *begin == '\t')) begin++;
    while (end > begin && (end[-1] == ' ' || end[-1] == '\t')) end--;
    return strndup(begin, end - begin);
}

/* Section name if the line is "[name]", else NULL. */
static char *section_of(const char *line)
{
    const char *open = line + strspn(line, " \t");
    const char *close = strchr(line, ']');
    if (*open != '[' || !close) return NULL;
    return trimmed(open + 1, close);
}

/* Index of the section's header line, or -1. */
static int find_section(ini_t *ini, const char *section)
{
    for (int i = 0; i < ini->count; i++) {
        char *name = section_of(ini->lines[i]);
        int found = name && strcasecmp(name, section) == 0;
        free(name);
        if (found) return i;
    }
    return -1;
}

/* Index of the key's line within the section starting after line `from`, or -1. *end gets the
 * index after the section's last line. */
static int find_key(ini_t *ini, int from, const char *key, int *end)
{
    int found = -1, i;
    for (i = from + 1; i < ini->count; i++) {
        char *name = section_of(ini->lines[i]);
        if (name) { free(name); break; }
        char *eq = strchr(ini->lines[i], '=');
        if (!eq || found >= 0) continue;
        char *k = trimmed(ini->lines[i], eq);
        if (strcasecmp(k, key) == 0) found = i;
        free(k);
    }
    *end = i;
    return found;
}

/* The value of section/key (new string), or NULL. */
static char *ini_get(const char *section, const char *key, const char *file)
{
    ini_t ini;
    char *value = NULL;
    int end;
    ini_load(file, &ini);
    int s = find_section(&ini, section);
    int k = s >= 0 ? find_key(&ini, s, key, &end) : -1;
    if (k >= 0) {
        char *line = ini.lines[k];
        value = trimmed(strchr(line, '=') + 1, line + strlen(line));
        size_t n = strlen(value);
        if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0]) {
            memmove(value, value + 1, n - 2);
            value[n - 2] = 0;
        }
    }
    ini_free(&ini);
    return value;
}

static int ini_set(const char *section, const char *key, const char *value, const char *file)
{
    ini_t ini;
    int end, ok;
    if (!section || !file) return 0;
    ini_load(file, &ini);
    int s = find_section(&ini, section);
    if (!key) {
        /* delete the section */
        if (s >= 0) {
            find_key(&ini, s, "", &end);
            while (end-- > s) ini_remove(&ini, s);
        }
    } else {
        int k = s >= 0 ? find_key(&ini, s, key, &end) : -1;
        char *line = NULL;
        if (value) {
            line = malloc(strlen(key) + strlen(value) + 2);
            sprintf(line, "%s=%s", key, value);
        }
        if (k >= 0) {
            /* an existing key keeps its name as written */
            char *name = trimmed(ini.lines[k], strchr(ini.lines[k], '='));
            if (line) sprintf(line, "%s=%s", name, value);
            free(name);
            ini_remove(&ini, k);
            if (line) ini_insert(&ini, k, line);
        } else if (line) {
            if (s < 0) {
                char *header = malloc(strlen(section) + 3);
                sprintf(header, "[%s]", section);
                ini_insert(&ini, ini.count, header);
                s = ini.count - 1;
                end = ini.count;
            }
            /* after the section's last key, before its trailing blank lines */
            while (end - 1 > s && ini.lines[end - 1][strspn(ini.lines[end - 1], " \t")] == 0) end--;
            ini_insert(&ini, end, line);
        }
    }
    ok = ini_save(file, &ini);
    ini_free(&ini);
    return ok;
}

/* Copies a value or the default into ret (size units, always terminated); returns the units copied. */
static int copy_out(const char *value, char *ret, int size)
{
    if (!ret || size <= 0) return 0;
    int n = (int)strlen(value);
    if (n > size - 1) n = size - 1;
    memcpy(ret, value, n);
    ret[n] = 0;
    return n;
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    char *value = (section && key && file) ? ini_get(section, key, file) : NULL;
    int n = copy_out(value ? value : (def ? def : ""), ret, size);
    free(value);
    return n;
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
    return ini_set(section, key, value, file);
}

/* UTF-16 <-> UTF-8 for the W forms */
static char *to_utf8(const uint16_t *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) { *o++ = 0xC0 | (c >> 6); *o++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *o++ = 0xE0 | (c >> 12); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        else { *o++ = 0xF0 | (c >> 18); *o++ = 0x80 | ((c >> 12) & 0x3F); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
    }
    *o = 0;
    return out;
}

/* Decodes UTF-8 into ret (size units, always terminated); returns the units copied. */
static int copy_out_utf16(const char *value, uint16_t *ret, int size)
{
    const unsigned char *s = (const unsigned char *)value;
    int n = 0;
    if (!ret || size <= 0) return 0;
    while (*s) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && (*s & 0xC0) == 0x80) c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > size - 1) break;
            ret[n++] = 0xD800 + ((c - 0x10000) >> 10);
            ret[n++] = 0xDC00 + ((c - 0x10000) & 0x3FF);
        } else {
            if (n + 1 > size - 1) break;
            ret[n++] = c;
        }
    }
    ret[n] = 0;
    return n;
}

int GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *def, uint16_t *ret, int size, const uint16_t *file)
{
    char *s = to_utf8(section), *k = to_utf8(key), *d = to_utf8(def), *f = to_utf8(file);
    char *value = (s && k && f) ? ini_get(s, k, f) : NULL;
    int n = copy_out_utf16(value ? value : (d ? d : ""), ret, size);
    free(value); free(s); free(k); free(d); free(f);
    return n;
}

int WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    char *s = to_utf8(section), *k = to_utf8(key), *v = to_utf8(value), *f = to_utf8(file);
    int ok = ini_set(s, k, v, f);
    free(s); free(k); free(v); free(f);
    return ok;
}
