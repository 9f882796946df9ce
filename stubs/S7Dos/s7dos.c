/* Stand-in for the two native Windows libraries behind DCPTools (009_S7DosBridgeNet): the
 * logical-device API (LogNameGetLogDevice, LogDeviceGetEnum, LogDeviceGetValue) and the DCP
 * driver (s7db_open, s7db_close, s7ie_*). Only the entry points DCPTools calls, with the argument
 * and structure layouts it uses. There is no network: this machine has one PNIO interface, ETH0,
 * which every access point names, and the devices on it are the table in the file that the
 * environment variable S7DOS_DEVICES names (format: devices.txt beside this file). Identify
 * answers from that table; setting a device's IP configuration or station name writes the table
 * back to that file, so the next call and the next process see it. Strings from and to .NET are
 * UTF-16. The build of 009 compiles this with cc and puts it beside the assemblies under the
 * names DllImport probes on Linux (s7epaapi64x.dll.so, s7otbxdx64.dll.so). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;
typedef struct { uint16_t db_obj_typ; const wchar16 *device_str; } TARGET_OBJ;
typedef struct { char name[256], type[256]; uint8_t mac[6]; uint32_t ip, mask, gw; } device;

/* Return codes, as DCPTools names them */
enum { OK = 0, INVARG = 5, NO_APP = 8010, BAD_HANDLE = 8048, SYS_TIMEOUT = 8100, ERR = 8001 };
enum { MAX_DEV = 100, REC = 297, MAX_HANDLES = 16 };

static device devs[MAX_DEV];
static int ndev;
static char head[4096];  /* the file's comment lines, written back as they were */
static int open_h[MAX_HANDLES];

static uint32_t parse_ip(const char *s)
{
    unsigned a = 0, b = 0, c = 0, d = 0;
    sscanf(s, "%u.%u.%u.%u", &a, &b, &c, &d);
    return (a & 255) << 24 | (b & 255) << 16 | (c & 255) << 8 | (d & 255);
}

/* Reads the table from the file S7DOS_DEVICES names: "name;type;IP;MAC;mask;gateway" a line. */
static int load(void)
{
    const char *path = getenv("S7DOS_DEVICES");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[1024];
    size_t hl = 0;
    if (!f) return -1;
    ndev = 0;
    head[0] = 0;
    while (fgets(line, sizeof line, f)) {
        char *fld[6], *p = line;
        int n = 0;
        unsigned m[6] = { 0 };
        device *d = &devs[ndev];
        if (line[0] == '#' || line[strspn(line, " \t\r\n")] == 0) {
            if (hl + strlen(line) < sizeof head) hl += strlen(strcpy(head + hl, line));
            continue;
        }
        line[strcspn(line, "\r\n")] = 0;
        fld[n++] = p;
        while (n < 6 && (p = strchr(p, ';'))) { *p++ = 0; fld[n++] = p; }
        if (n < 6 || ndev == MAX_DEV) continue;
        snprintf(d->name, sizeof d->name, "%s", fld[0]);
        snprintf(d->type, sizeof d->type, "%s", fld[1]);
        d->ip = parse_ip(fld[2]);
        sscanf(fld[3], "%x%*c%x%*c%x%*c%x%*c%x%*c%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]);
        for (n = 0; n < 6; n++) d->mac[n] = (uint8_t)m[n];
        d->mask = parse_ip(fld[4]);
        d->gw = parse_ip(fld[5]);
        ndev++;
    }
    fclose(f);
    return 0;
}

static int save(void)
{
    FILE *f = fopen(getenv("S7DOS_DEVICES"), "w");
    int i;
    if (!f) return ERR;
    fputs(head, f);
    for (i = 0; i < ndev; i++) {
        const device *d = &devs[i];
        fprintf(f, "%s;%s;%u.%u.%u.%u;%02X-%02X-%02X-%02X-%02X-%02X;%u.%u.%u.%u;%u.%u.%u.%u\n",
                d->name, d->type, d->ip >> 24, d->ip >> 16 & 255, d->ip >> 8 & 255, d->ip & 255,
                d->mac[0], d->mac[1], d->mac[2], d->mac[3], d->mac[4], d->mac[5],
                d->mask >> 24, d->mask >> 16 & 255, d->mask >> 8 & 255, d->mask & 255,
                d->gw >> 24, d->gw >> 16 & 255, d->gw >> 8 & 255, d->gw & 255);
    }
    return fclose(f) ? ERR : OK;
}

static device *find(const uint8_t *mac)
{
    int i;
    for (i = 0; i < ndev; i++)
        if (!memcmp(devs[i].mac, mac, 6)) return &devs[i];
    return NULL;
}

static int valid(intptr_t h) { return h > 0 && h <= MAX_HANDLES && open_h[h - 1]; }

static uint32_t get32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

static void put32(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* UTF-16 string helpers for the CharSet.Unicode calls */
static int weq(const wchar16 *w, const char *s)
{
    if (!w) return 0;
    while (*s && *w == (unsigned char)*s) w++, s++;
    return *w == 0 && *s == 0;
}

static int wcopy(wchar16 *buf, uint32_t *size, const char *s)
{
    uint32_t i, n = strlen(s);
    if (n + 1 > *size) return INVARG;
    for (i = 0; i <= n; i++) buf[i] = (unsigned char)s[i];
    *size = n;
    return OK;
}

/* ---- logical devices: one PNIO interface, ETH0, under MSTCP; every access point names it ---- */

int LogNameGetLogDevice(const wchar16 *logName, wchar16 *buffer, uint32_t *size)
{
    return logName ? wcopy(buffer, size, "ETH0") : INVARG;
}

int64_t LogDeviceGetEnum(const wchar16 *source, uint32_t index, wchar16 *buffer, uint32_t *size)
{
    return weq(source, "MSTCP") && index == 0 ? wcopy(buffer, size, "ETH0") : INVARG;
}

int64_t LogDeviceGetValue(const wchar16 *logDevice, const wchar16 *valueName, wchar16 *buffer, uint32_t *size)
{
    return weq(logDevice, "ETH0") && weq(valueName, "DeviceID") ? wcopy(buffer, size, "PNIO") : INVARG;
}

/* ---- the DCP driver ---- */

int s7db_open(intptr_t hOs, intptr_t hWnd, uint32_t mode, TARGET_OBJ *target, intptr_t *hOp, void *info, uint32_t infoSize)
{
    int i;
    *hOp = 0;
    if (!weq(target->device_str, "ETH0")) return INVARG;
    if (load()) {
        fprintf(stderr, "s7dos stand-in: set S7DOS_DEVICES to a readable device table\n");
        return NO_APP;
    }
    for (i = 0; i < MAX_HANDLES; i++)
        if (!open_h[i]) { open_h[i] = 1; *hOp = i + 1; return OK; }
    return ERR;
}

void s7db_close(intptr_t hOp, intptr_t hTarget, intptr_t reserved)
{
    if (valid(hOp)) open_h[hOp - 1] = 0;
}

/* The control header (3 bytes) is taken; it changes nothing here. */
int s7ie_SetNetworkParam(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *data, uint32_t length)
{
    return !valid(hOp) ? BAD_HANDLE : length < 3 ? INVARG : OK;
}

/* Request: [0]=6, [2..7] broadcast MAC, [8] filter count, filters from 10 as [len][type][value]
 * (type 1: type of station, 2: name of station; a device answers when each filter equals its
 * field). Reply: u16 count, then a 297-byte record a device. */
static int identify(intptr_t hOp, const uint8_t *snd, uint32_t slen, uint8_t *rcv, uint32_t rlen, uint32_t *got)
{
    int i, k, n = 0;
    if (!valid(hOp)) return BAD_HANDLE;
    if (slen < 10 || rlen < 2) return INVARG;
    if (load()) return NO_APP;
    for (i = 0; i < ndev; i++) {
        const device *d = &devs[i];
        uint8_t *r;
        uint32_t off = 10;
        size_t tl = strlen(d->type) < 20 ? strlen(d->type) : 20, nl = strlen(d->name);
        int match = 1;
        for (k = 0; k < snd[8] && match; k++) {
            const char *field = off + 2 > slen ? NULL : snd[off + 1] == 1 ? d->type : snd[off + 1] == 2 ? d->name : NULL;
            match = field && off + 2 + snd[off] <= slen && strlen(field) == snd[off] && !memcmp(field, snd + off + 2, snd[off]);
            off += field ? 2 + snd[off] : 0;
        }
        if (!match) continue;
        if (2 + (uint32_t)(n + 1) * REC > rlen) break;
        r = rcv + 2 + n * REC;
        memset(r, 0, REC);
        memcpy(r, d->mac, 6);
        r[6] = (uint8_t)tl;
        memcpy(r + 8, d->type, tl);
        r[28] = (uint8_t)nl;
        memcpy(r + 30, d->name, nl);
        r[291] = d->ip >> 24; r[292] = d->ip >> 16; r[293] = d->ip >> 8; r[294] = d->ip;
        r[295] = 1;  /* role: IO device */
        n++;
    }
    rcv[0] = n & 255;
    rcv[1] = n >> 8;
    *got = 2 + n * REC;
    return OK;
}

int s7ie_Identify(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *sendData, uint32_t sendLength, uint8_t *recvData, uint32_t recvLength, uint32_t *receivedLength)
{
    return identify(hOp, sendData, sendLength, recvData, recvLength, receivedLength);
}

int s7ie_IdentifyName(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *sendData, uint32_t sendLength, uint8_t *recvData, uint32_t recvLength, uint32_t *receivedLength)
{
    return identify(hOp, sendData, sendLength, recvData, recvLength, receivedLength);
}

/* Request: [0]=6, [2..7] MAC. Reply: [u16 16][i32 configured, u32 IP, u32 mask, u32 gateway]
 * (the addresses as numbers, first octet highest), then no DHCP and no name block (length 0). */
int s7ie_GetIeParam(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *sendData, uint32_t sendLength, uint8_t *recvData, uint32_t recvLength, uint32_t *receivedLength)
{
    const device *d;
    if (!valid(hOp)) return BAD_HANDLE;
    if (sendLength < 8 || recvLength < 22) return INVARG;
    if (load()) return NO_APP;
    if (!(d = find(sendData + 2))) return SYS_TIMEOUT;
    memset(recvData, 0, 22);
    recvData[0] = 16;
    put32(recvData + 2, d->ip != 0);
    put32(recvData + 6, d->ip);
    put32(recvData + 10, d->mask);
    put32(recvData + 14, d->gw);
    *receivedLength = 22;
    return OK;
}

/* Request: [2..7] MAC; no answer from an unknown MAC. */
int s7ie_ShowLocation(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *sendData, uint32_t sendLength)
{
    if (!valid(hOp)) return BAD_HANDLE;
    if (sendLength < 8) return INVARG;
    if (load()) return NO_APP;
    return find(sendData + 2) ? OK : SYS_TIMEOUT;
}

/* Request: [2..7] MAC, [10] u16 block length, [12] i32 configured, [16] u32 IP, [20] mask, [24] gateway. */
int s7ie_SetIeParam(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *data, uint32_t length)
{
    device *d;
    if (!valid(hOp)) return BAD_HANDLE;
    if (length < 28) return INVARG;
    if (load()) return NO_APP;
    if (!(d = find(data + 2))) return SYS_TIMEOUT;
    d->ip = get32(data + 16);
    d->mask = get32(data + 20);
    d->gw = get32(data + 24);
    return save();
}

/* Request: [2..7] MAC, [10] name length, [12] name. */
int s7ie_SetNameOfStation(intptr_t hOp, intptr_t hTarget, intptr_t reserved, uint32_t flags, const uint8_t *data, uint32_t length)
{
    device *d;
    if (!valid(hOp)) return BAD_HANDLE;
    if (length < 12 || 12u + data[10] > length) return INVARG;
    if (load()) return NO_APP;
    if (!(d = find(data + 2))) return SYS_TIMEOUT;
    memcpy(d->name, data + 12, data[10]);
    d->name[data[10]] = 0;
    return save();
}
