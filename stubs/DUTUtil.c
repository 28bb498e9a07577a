/*
 * Stand-in for the vendor's router library DUTUtil.dll (built as out/libDUTUtil.so) together
 * with the routers it talks to (devices that are not here). Only the functions that the seven
 * commands of DUTUtil.exe reach are here.
 *
 * The routers live in the text file named by the DUTUTIL_ROUTERS environment variable: one
 * "[ip]" section per router, then "key=value" lines (see stubs/routers.txt). Every call reads the
 * file and the setting calls write it back, so a change made by one run is seen by the next.
 * Discovery lists the routers whose LAN (address and NetMask) holds the address it is asked
 * about. Nothing is sent on the network.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <arpa/inet.h>

/* DUT_RESULT values (SelnoNia/DUTUtil.4.cs) */
enum
{
    DUT_RESULT_SUCCESS = 0,
    DUT_RESULT_INVALID_HANDLE = -2,
    DUT_RESULT_INVALID_VALUE = -3,
    DUT_RESULT_COULDNT_CONNECT = -9,
    DUT_RESULT_NOT_LOGGED = -25,
    DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL = -42,
    DUT_RESULT_BUFFER_TOO_SMALL = -51
};

static const struct { int code; const char *text; } errors[] =
{
    { DUT_RESULT_SUCCESS, "Success" },
    { DUT_RESULT_INVALID_HANDLE, "Invalid handle" },
    { DUT_RESULT_INVALID_VALUE, "Invalid value" },
    { DUT_RESULT_COULDNT_CONNECT, "Could not connect to the router" },
    { DUT_RESULT_NOT_LOGGED, "Not logged in" },
    { DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL, "Wrong account or password" },
    { DUT_RESULT_BUFFER_TOO_SMALL, "Buffer too small" },
};

/* The router file, held as lines */
#define MAX_LINES 1024
#define MAX_LINE 1024
static char lines[MAX_LINES][MAX_LINE];
static int nlines;

static void load(void)
{
    const char *path = getenv("DUTUTIL_ROUTERS");
    FILE *f = path ? fopen(path, "r") : NULL;
    nlines = 0;
    if (!f)
        return;
    while (nlines < MAX_LINES && fgets(lines[nlines], MAX_LINE, f))
    {
        lines[nlines][strcspn(lines[nlines], "\r\n")] = 0;
        nlines++;
    }
    fclose(f);
}

static void save(void)
{
    const char *path = getenv("DUTUTIL_ROUTERS");
    FILE *f = path ? fopen(path, "w") : NULL;
    if (!f)
        return;
    for (int i = 0; i < nlines; i++)
        fprintf(f, "%s\n", lines[i]);
    fclose(f);
}

/* Line of the "[ip]" header, or -1 */
static int section(const char *ip)
{
    char head[80];
    snprintf(head, sizeof head, "[%s]", ip);
    for (int i = 0; i < nlines; i++)
        if (strcmp(lines[i], head) == 0)
            return i;
    return -1;
}

static int find(int sec, const char *key)
{
    size_t n = strlen(key);
    for (int i = sec + 1; i < nlines && lines[i][0] != '['; i++)
        if (strncmp(lines[i], key, n) == 0 && lines[i][n] == '=')
            return i;
    return -1;
}

static const char *get(int sec, const char *key, const char *def)
{
    int i = find(sec, key);
    return i < 0 ? def : lines[i] + strlen(key) + 1;
}

static unsigned getu(int sec, const char *key)
{
    return (unsigned)strtoul(get(sec, key, "0"), NULL, 10);
}

static void set(int sec, const char *key, const char *value)
{
    int i = find(sec, key);
    if (i < 0)
    {
        if (nlines >= MAX_LINES)
            return;
        for (i = sec + 1; i < nlines && lines[i][0] != '['; i++)
            ;
        memmove(lines[i + 1], lines[i], (size_t)(nlines - i) * MAX_LINE);
        nlines++;
    }
    snprintf(lines[i], MAX_LINE, "%s=%s", key, value);
    /* one value is one line */
    lines[i][strcspn(lines[i], "\r\n")] = 0;
}

static void setu(int sec, const char *key, unsigned value)
{
    char text[16];
    snprintf(text, sizeof text, "%u", value);
    set(sec, key, text);
}

/* Appends to a JSON text */
static void add(char *out, size_t size, const char *fmt, ...)
{
    size_t n = strlen(out);
    va_list args;
    va_start(args, fmt);
    vsnprintf(out + n, size - n, fmt, args);
    va_end(args);
}

/* Appends a JSON string, escaped */
static void addstr(char *out, size_t size, const char *value)
{
    add(out, size, "\"");
    for (; *value; value++)
        add(out, size, *value == '"' || *value == '\\' ? "\\%c" : "%c", *value);
    add(out, size, "\"");
}

/* Copies a reply into the caller's buffer */
static int reply(const char *json, void *buf, unsigned size, unsigned *needed)
{
    unsigned len = (unsigned)strlen(json) + 1;
    if (needed)
        *needed = len;
    if (len > size)
        return DUT_RESULT_BUFFER_TOO_SMALL;
    memcpy(buf, json, len);
    return DUT_RESULT_SUCCESS;
}

/* A session handle */
typedef struct
{
    char host[64];
    unsigned port, protocol, timeout;
    int logged;
} DUT;

/* Section of the router the session is logged in to, or an error */
static int router(void *handle)
{
    DUT *dut = handle;
    int sec;
    if (!dut)
        return DUT_RESULT_INVALID_HANDLE;
    if (!dut->logged)
        return DUT_RESULT_NOT_LOGGED;
    load();
    sec = section(dut->host);
    return sec < 0 ? DUT_RESULT_COULDNT_CONNECT : sec;
}

int DUTUtil_HostAddress(void *handle, const char *host, unsigned port, unsigned protocol)
{
    DUT *dut = handle;
    if (!dut || !host)
        return dut ? DUT_RESULT_INVALID_VALUE : DUT_RESULT_INVALID_HANDLE;
    snprintf(dut->host, sizeof dut->host, "%s", host);
    dut->port = port, dut->protocol = protocol, dut->logged = 0;
    return DUT_RESULT_SUCCESS;
}

void *DUTUtil_Init(const char *host, unsigned port, unsigned protocol, void *usrdata)
{
    DUT *dut = calloc(1, sizeof(DUT));
    if (dut)
        DUTUtil_HostAddress(dut, host ? host : "", port, protocol);
    return dut;
}

void DUTUtil_FreeHandle(void *handle)
{
    free(handle);
}

int DUTUtil_ConnectTimeout(void *handle, unsigned seconds)
{
    if (!handle)
        return DUT_RESULT_INVALID_HANDLE;
    ((DUT *)handle)->timeout = seconds;
    return DUT_RESULT_SUCCESS;
}

int DUTUtil_Authorization(void *handle, const char *account, const char *password)
{
    DUT *dut = handle;
    int sec;
    if (!dut)
        return DUT_RESULT_INVALID_HANDLE;
    load();
    if ((sec = section(dut->host)) < 0)
        return DUT_RESULT_COULDNT_CONNECT;
    dut->logged = account && password && strcmp(account, get(sec, "account", "")) == 0 && strcmp(password, get(sec, "password", "")) == 0;
    return dut->logged ? DUT_RESULT_SUCCESS : DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL;
}

const char *DUTUtil_StrError(int code)
{
    for (size_t i = 0; i < sizeof errors / sizeof errors[0]; i++)
        if (errors[i].code == code)
            return errors[i].text;
    return code < 0 ? "Failed" : NULL;
}

/* Discovery: what the routers on the asked subnet answered */
static char discovered[65536];

int DUTUtil_BriveriaDiscoverBySubnet(unsigned wait_msec, unsigned transmits, const char *address)
{
    static const char *texts[] = { "SSID", "NetMask", "ProductID", "FirmwareVersion", "MacAddress", "HostName", "WANIPAddr" };
    static const char *numbers[] = { "OperationMode", "sw_mode", "HttpPort", "HttpsPort", "AiHomeApiLevel", "AppHttpPort", "AppApiLevel", "WANState" };
    struct in_addr asked, ip, mask;
    int first = 1;
    if (!address || inet_pton(AF_INET, address, &asked) != 1)
        return DUT_RESULT_INVALID_VALUE;
    load();
    snprintf(discovered, sizeof discovered, "{\"DUT_PKT_GET_INFO\":[");
    for (int sec = 0; sec < nlines; sec++)
    {
        char name[64] = "";
        if (sscanf(lines[sec], "[%63[^]]]", name) != 1 || inet_pton(AF_INET, name, &ip) != 1)
            continue;
        if (inet_pton(AF_INET, get(sec, "NetMask", "255.255.255.0"), &mask) != 1)
            continue;
        /* A router with its info server off does not answer */
        if (((ip.s_addr ^ asked.s_addr) & mask.s_addr) != 0 || strcmp(get(sec, "infosvr", "1"), "0") == 0)
            continue;
        add(discovered, sizeof discovered, first ? "{\"ip\":\"%s\"" : ",{\"ip\":\"%s\"", name);
        first = 0;
        for (size_t i = 0; i < sizeof texts / sizeof texts[0]; i++)
        {
            add(discovered, sizeof discovered, ",\"%s\":", texts[i]);
            addstr(discovered, sizeof discovered, get(sec, texts[i], ""));
        }
        for (size_t i = 0; i < sizeof numbers / sizeof numbers[0]; i++)
            add(discovered, sizeof discovered, ",\"%s\":%u", numbers[i], getu(sec, numbers[i]));
        add(discovered, sizeof discovered, "}");
    }
    add(discovered, sizeof discovered, "]}");
    return DUT_RESULT_SUCCESS;
}

int DUTUtil_BriveriaDiscoverResult(void *buf, unsigned size, unsigned *needed)
{
    unsigned len = (unsigned)strlen(discovered);
    if (!buf)
    {
        *needed = len;
        return DUT_RESULT_SUCCESS;
    }
    memcpy(buf, discovered, len < size ? len : size);
    *needed = len;
    return len <= size ? DUT_RESULT_SUCCESS : DUT_RESULT_BUFFER_TOO_SMALL;
}

/* APP_GET_INFO as SelnoNia/DUTUtil.4.cs lays it out (Pack = 1, 696 bytes) */
#pragma pack(push, 1)
typedef struct
{
    unsigned short PktInfoLevel;
    unsigned int ip;
    unsigned short extend_cap;
    char PrinterInfo[128], SSID[32], NetMask[32], ProductID[32], FirmwareVersion[16];
    unsigned char OperationMode, MacAddress[6], sw_mode;
    unsigned char storage_info[392], reserved[48];
} APP_GET_INFO;
#pragma pack(pop)
_Static_assert(sizeof(APP_GET_INFO) == 696, "APP_GET_INFO");

int DUTUtil_RT_GetInfo(const char *host, unsigned port, unsigned protocol, unsigned timeout, APP_GET_INFO *info)
{
    struct in_addr ip;
    int sec;
    unsigned mac[6] = { 0 };
    if (!host || !info || inet_pton(AF_INET, host, &ip) != 1)
        return DUT_RESULT_INVALID_VALUE;
    load();
    if ((sec = section(host)) < 0)
        return DUT_RESULT_COULDNT_CONNECT;
    memset(info, 0, sizeof *info);
    info->PktInfoLevel = 1;
    info->ip = ntohl(ip.s_addr);
    snprintf(info->SSID, sizeof info->SSID, "%s", get(sec, "SSID", ""));
    snprintf(info->NetMask, sizeof info->NetMask, "%s", get(sec, "NetMask", ""));
    snprintf(info->ProductID, sizeof info->ProductID, "%s", get(sec, "ProductID", ""));
    snprintf(info->FirmwareVersion, sizeof info->FirmwareVersion, "%s", get(sec, "FirmwareVersion", ""));
    info->OperationMode = (unsigned char)getu(sec, "OperationMode");
    info->sw_mode = (unsigned char)getu(sec, "sw_mode");
    sscanf(get(sec, "MacAddress", ""), "%x:%x:%x:%x:%x:%x", &mac[0], &mac[1], &mac[2], &mac[3], &mac[4], &mac[5]);
    for (int i = 0; i < 6; i++)
        info->MacAddress[i] = (unsigned char)mac[i];
    return DUT_RESULT_SUCCESS;
}

/* QoS */
int DUT_RT_GetQoS(void *handle, unsigned *enable, unsigned *type)
{
    int sec = router(handle);
    if (sec < 0)
        return sec;
    *enable = getu(sec, "qos_enable");
    *type = getu(sec, "qos_type");
    return DUT_RESULT_SUCCESS;
}

int DUT_RT_SetQoS(void *handle, unsigned enable, unsigned type)
{
    int sec = router(handle);
    if (sec < 0)
        return sec;
    /* enable 0/1; QOS_TYPE traditional, adaptive or bandwidth limiter */
    if (enable > 1 || type > 2)
        return DUT_RESULT_INVALID_VALUE;
    setu(sec, "qos_enable", enable);
    setu(sec, "qos_type", type);
    save();
    return DUT_RESULT_SUCCESS;
}

int DUT_RT_GetQoSAdaptive(void *handle, unsigned *type, unsigned *upload, unsigned *download, char *buf, unsigned size, unsigned *needed)
{
    int sec = router(handle), ret;
    if (sec < 0)
        return sec;
    *type = getu(sec, "adaptive_type");
    *upload = getu(sec, "adaptive_upload");
    *download = getu(sec, "adaptive_download");
    /* a buffer too small only reports the size needed */
    ret = reply(get(sec, "adaptive_customize", "{}"), buf, size, needed);
    return ret == DUT_RESULT_BUFFER_TOO_SMALL ? DUT_RESULT_SUCCESS : ret;
}

int DUT_RT_SetQoSAdaptive(void *handle, unsigned type, unsigned upload, unsigned download, const char *customize)
{
    int sec = router(handle);
    if (sec < 0)
        return sec;
    /* QOS_ADAPTIVE_TYPE game, media streaming, web surfing or customization */
    if (type > 3 || !customize)
        return DUT_RESULT_INVALID_VALUE;
    setu(sec, "adaptive_type", type);
    setu(sec, "adaptive_upload", upload);
    setu(sec, "adaptive_download", download);
    set(sec, "adaptive_customize", customize);
    save();
    return DUT_RESULT_SUCCESS;
}

int DUT_RT_GetQoSTraditional(void *handle, unsigned *upload, unsigned *download)
{
    int sec = router(handle);
    if (sec < 0)
        return sec;
    *upload = getu(sec, "traditional_upload");
    *download = getu(sec, "traditional_download");
    return DUT_RESULT_SUCCESS;
}

int DUT_RT_GetQoSBandwidthLimiter(void *handle, char *buf, unsigned size)
{
    int sec = router(handle);
    return sec < 0 ? sec : reply(get(sec, "bandwidth_limiter", ""), buf, size, NULL);
}

/* The settings are kept as they are written, so a restart has nothing left to apply */
int DUT_RT_RestartService(void *handle)
{
    int sec = router(handle);
    return sec < 0 ? sec : DUT_RESULT_SUCCESS;
}

int DUT_RT_StartSingleService(void *handle, unsigned service)
{
    int sec = router(handle);
    return sec < 0 ? sec : DUT_RESULT_SUCCESS;
}

/* Wireless: band 0 is 2.4 GHz, 1 is 5 GHz, 2 the second 5 GHz radio; a band is there when its
   wl<band>_bw is set. Its channel lists are wl<band>_list_<auto|20m|40m|80m> = chanspecs. */
static const char *bands[] = { "2g", "5g", "5g_2" };
static const char *widths[] = { "auto", "20m", "40m", "80m" };
static const char *names[] = { "auto", "chan_20m", "chan_40m", "chan_80m" };

static int hasband(int sec, unsigned band)
{
    char key[16];
    snprintf(key, sizeof key, "wl%u_bw", band);
    return band < 3 && find(sec, key) >= 0;
}

/* Appends "wl<band>_<name>":"value" for each band the router has */
static void addbands(char *out, size_t size, int sec, const char *name, const char *def)
{
    char key[32];
    for (unsigned band = 0; band < 3; band++)
    {
        if (!hasband(sec, band))
            continue;
        snprintf(key, sizeof key, "wl%u_%s", band, name);
        add(out, size, strlen(out) > 1 ? ",\"%s\":" : "\"%s\":", key);
        addstr(out, size, strcmp(name, "ssid") == 0 ? get(sec, "SSID", def) : get(sec, key, def));
    }
}

int DUT_RT_GetWirelessConfig(void *handle, char *buf, int size)
{
    char json[4096] = "{";
    int sec = router(handle);
    if (sec < 0)
        return sec;
    addbands(json, sizeof json, sec, "ssid", "");
    addbands(json, sizeof json, sec, "bw", "0");
    addbands(json, sizeof json, sec, "chanspec", "0");
    add(json, sizeof json, "}");
    return reply(json, buf, (unsigned)size, NULL);
}

int DUT_RT_GetWirelessTxPower(void *handle, char *buf, int size)
{
    char json[1024] = "{";
    int sec = router(handle);
    if (sec < 0)
        return sec;
    addbands(json, sizeof json, sec, "txpower", "100");
    add(json, sizeof json, "}");
    return reply(json, buf, (unsigned)size, NULL);
}

int DUT_RT_GetChannelSpec(void *handle, char *buf, unsigned size, unsigned *len)
{
    char json[1024] = "{";
    int sec = router(handle);
    if (sec < 0)
        return sec;
    addbands(json, sizeof json, sec, "chanspec", "0");
    add(json, sizeof json, "}");
    return reply(json, buf, size, len);
}

/* Appends the chanspecs of one list, or (control) the control channel of each: "36/80" and
   "36l" are on 36, "40u" on 40 */
static void addlist(char *out, size_t size, int sec, unsigned band, int w, int control)
{
    char key[32], list[MAX_LINE];
    snprintf(key, sizeof key, "wl%u_list_%s", band, widths[w]);
    snprintf(list, sizeof list, "%s", get(sec, key, ""));
    add(out, size, "[");
    for (char *spec = strtok(list, " ,"); spec; spec = strtok(NULL, " ,"))
    {
        if (control)
            spec[strspn(spec, "0123456789")] = 0;
        if (out[strlen(out) - 1] != '[')
            add(out, size, ",");
        addstr(out, size, spec);
    }
    add(out, size, "]");
}

int DUT_RT_GetChannelSpecListBCM(void *handle, unsigned band, char *buf, unsigned size, unsigned *len)
{
    char json[8192] = "{";
    int sec = router(handle);
    if (sec < 0)
        return sec;
    if (band > 2)
        return DUT_RESULT_INVALID_VALUE;
    /* a band the router lacks gives an empty object */
    if (hasband(sec, band))
    {
        add(json, sizeof json, "\"get_wl_channel_list_%s\":{", bands[band]);
        for (int w = 0; w < 4; w++)
        {
            add(json, sizeof json, w ? ",\"%s\":{\"chanlist\":" : "\"%s\":{\"chanlist\":", names[w]);
            addlist(json, sizeof json, sec, band, w, 1);
            add(json, sizeof json, ",\"chanspec\":");
            addlist(json, sizeof json, sec, band, w, 0);
            add(json, sizeof json, "}");
        }
        add(json, sizeof json, "}");
    }
    add(json, sizeof json, "}");
    return reply(json, buf, size, len);
}

int DUT_RT_SetChannelSpec(void *handle, unsigned band, const char *chanspec)
{
    char key[32], list[MAX_LINE];
    int sec = router(handle), found;
    if (sec < 0)
        return sec;
    if (!chanspec || !hasband(sec, band))
        return DUT_RESULT_INVALID_VALUE;
    /* "0" is automatic; any other chanspec must be in one of the band's lists */
    found = strcmp(chanspec, "0") == 0;
    for (int w = 0; w < 4 && !found; w++)
    {
        snprintf(key, sizeof key, "wl%u_list_%s", band, widths[w]);
        snprintf(list, sizeof list, "%s", get(sec, key, ""));
        for (char *spec = strtok(list, " ,"); spec && !found; spec = strtok(NULL, " ,"))
            found = strcmp(spec, chanspec) == 0;
    }
    if (!found)
        return DUT_RESULT_INVALID_VALUE;
    snprintf(key, sizeof key, "wl%u_chanspec", band);
    set(sec, key, chanspec);
    save();
    return DUT_RESULT_SUCCESS;
}
