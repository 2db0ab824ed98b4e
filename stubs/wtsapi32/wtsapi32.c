/* Stand-in for the Windows Terminal Services API (wtsapi32.dll), not the real one.
 * Mono loads it as libwtsapi32.so. The logged-on sessions come from a text file,
 * one "<id> <user or -> <client IPv4 address or ->" per line (user "-": no user,
 * address "-": the console session),
 * named by WTSAPI32_SESSIONS (default /tmp/wtsapi32-sessions.txt).
 * WTSLogoffSession removes the session's line from that file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef struct { int SessionId; uint16_t *pWinStationName; int State; } WTS_SESSION_INFO;
typedef struct { int AddressFamily; unsigned char Address[20]; } WTS_CLIENT_ADDRESS;
typedef struct { int id; char user[128]; char addr[64]; } session;

static const char *sessions_file(void)
{
    const char *f = getenv("WTSAPI32_SESSIONS");
    return f ? f : "/tmp/wtsapi32-sessions.txt";
}

static int read_sessions(session *s, int max)
{
    FILE *fp = fopen(sessions_file(), "r");
    int n = 0;
    if (!fp) return 0;
    while (n < max && fscanf(fp, "%d %127s %63s", &s[n].id, s[n].user, s[n].addr) == 3) n++;
    fclose(fp);
    return n;
}

static uint16_t *wide(const char *text)
{
    size_t len = strlen(text);
    uint16_t *w = calloc(len + 1, sizeof(uint16_t));
    for (size_t i = 0; i < len; i++) w[i] = (unsigned char)text[i];
    return w;
}

int WTSEnumerateSessionsW(void *server, int reserved, int version, WTS_SESSION_INFO **info, int *count)
{
    session s[64];
    int n = read_sessions(s, 64);
    *info = calloc(n + 1, sizeof(WTS_SESSION_INFO));
    for (int i = 0; i < n; i++) {
        (*info)[i].SessionId = s[i].id;
        (*info)[i].pWinStationName = NULL;
        (*info)[i].State = 0; /* WTSActive */
    }
    *count = n;
    return 1;
}

int WTSQuerySessionInformationW(void *server, int id, int infoClass, void **buffer, int *bytes)
{
    session s[64];
    int n = read_sessions(s, 64);
    for (int i = 0; i < n; i++) {
        if (s[i].id != id) continue;
        if (infoClass == 5) { /* WTSUserName */
            const char *user = strcmp(s[i].user, "-") ? s[i].user : "";
            *buffer = wide(user);
            *bytes = (int)(strlen(user) + 1) * 2;
            return 1;
        }
        if (infoClass == 14) { /* WTSClientAddress */
            WTS_CLIENT_ADDRESS *a = calloc(1, sizeof(WTS_CLIENT_ADDRESS));
            unsigned int b[4];
            if (sscanf(s[i].addr, "%u.%u.%u.%u", &b[0], &b[1], &b[2], &b[3]) == 4) {
                a->AddressFamily = 2; /* AF_INET */
                for (int k = 0; k < 4; k++) a->Address[2 + k] = (unsigned char)b[k];
            }
            *buffer = a;
            *bytes = sizeof(WTS_CLIENT_ADDRESS);
            return 1;
        }
        return 0;
    }
    return 0;
}

int WTSLogoffSession(void *server, int id, int wait)
{
    session s[64];
    int n = read_sessions(s, 64), found = 0;
    FILE *fp;
    for (int i = 0; i < n; i++) if (s[i].id == id) found = 1;
    if (!found || !(fp = fopen(sessions_file(), "w"))) return 0;
    for (int i = 0; i < n; i++)
        if (s[i].id != id) fprintf(fp, "%d %s %s\n", s[i].id, s[i].user, s[i].addr);
    fclose(fp);
    return 1;
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}
