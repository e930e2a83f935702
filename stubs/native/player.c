/* Stand-in for the player library (MessageService's DllImport name): the native message queue, and players whose
   play position runs on the clock and whose events are posted to the queue. No decoding.
   Event keys are "<serviceType>_<playerId>_<name>" (CppVideoPlayer.CreateMessageKeyPrefix gives "<serviceType>_<playerId>_"). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef struct Msg { char* key; char* value; struct Msg* next; } Msg;
typedef struct { char* key; char* message; } NativeMessage;
typedef struct { const char* videoCodec; const char* audioCodec; } Codec;

enum { IDLE, PREPARED, STARTED, PAUSED, STOPPED, COMPLETED };
typedef struct { int service, state, textureReady; long long base, startedAt, duration; } Player;

enum { FRAME_WIDTH = 1920, FRAME_HEIGHT = 1080, DEFAULT_DURATION_MS = 60000 };

static pthread_mutex_t sLock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t sCond;
static Msg *sHead, *sTail;
static int sStopRequests;
static Player* sPlayers;
static int sPlayerCount;

__attribute__((constructor)) static void initCond(void)
{
    pthread_condattr_t attr;
    pthread_condattr_init(&attr);
    pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
    pthread_cond_init(&sCond, &attr);
}

static long long nowMs(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

/* The post* and player helpers run with sLock held. */
static void post(const char* key, const char* value)
{
    Msg* m = malloc(sizeof *m);
    m->key = strdup(key);
    m->value = strdup(value ? value : "");
    m->next = NULL;
    if (sTail)
        sTail->next = m;
    else
        sHead = m;
    sTail = m;
    pthread_cond_broadcast(&sCond);
}

static void postEvent(int playerId, const char* name, const char* fmt, ...)
{
    char key[128], value[128];
    va_list args;
    snprintf(key, sizeof key, "%d_%d_%s", sPlayers[playerId].service, playerId, name);
    va_start(args, fmt);
    vsnprintf(value, sizeof value, fmt, args);
    va_end(args);
    post(key, value);
}

static Player* find(int service, int id)
{
    return id >= 0 && id < sPlayerCount && sPlayers[id].service == service ? &sPlayers[id] : NULL;
}

static long long position(Player* p)
{
    long long pos = p->base + (p->state == STARTED ? nowMs() - p->startedAt : 0);
    return pos < p->duration ? pos : p->duration;
}

static void checkCompletion(void)
{
    for (int i = 0; i < sPlayerCount; i++) {
        Player* p = &sPlayers[i];
        if (p->state == STARTED && position(p) >= p->duration) {
            p->state = COMPLETED;
            p->base = p->duration;
            postEvent(i, "MessageKeyOnCompleted", "");
        }
    }
}

static long long nextCompletion(void)
{
    long long next = -1;
    for (int i = 0; i < sPlayerCount; i++) {
        Player* p = &sPlayers[i];
        long long at = p->startedAt + p->duration - p->base;
        if (p->state == STARTED && (next < 0 || at < next))
            next = at;
    }
    return next;
}

static Player* lockPlayer(int service, int id)
{
    pthread_mutex_lock(&sLock);
    checkCompletion();
    return find(service, id);
}

static int unlockWith(int result)
{
    pthread_mutex_unlock(&sLock);
    return result;
}

void HandleNativeMessage(NativeMessage* out)
{
    pthread_mutex_lock(&sLock);
    out->key = out->message = NULL;
    for (;;) {
        checkCompletion();
        if (sStopRequests > 0) {
            sStopRequests--;
            break;
        }
        if (sHead) {
            Msg* m = sHead;
            sHead = m->next;
            if (!sHead)
                sTail = NULL;
            out->key = m->key;
            out->message = m->value;
            free(m);
            break;
        }
        long long next = nextCompletion();
        if (next < 0) {
            pthread_cond_wait(&sCond, &sLock);
        } else {
            struct timespec at = { next / 1000, next % 1000 * 1000000 };
            pthread_cond_timedwait(&sCond, &sLock, &at);
        }
    }
    pthread_mutex_unlock(&sLock);
}

void StopHandlingNativeMessage(void)
{
    pthread_mutex_lock(&sLock);
    sStopRequests++;
    pthread_cond_broadcast(&sCond);
    pthread_mutex_unlock(&sLock);
}

void ReleaseStr(char* str) { free(str); }

void PostNativeMessage(const char* key, const char* value)
{
    pthread_mutex_lock(&sLock);
    post(key ? key : "", value);
    pthread_mutex_unlock(&sLock);
}

int CreateVideoPlayer(int serviceType)
{
    pthread_mutex_lock(&sLock);
    Player* grown = realloc(sPlayers, (sPlayerCount + 1) * sizeof *grown);
    if (!grown)
        return unlockWith(-1);
    sPlayers = grown;
    memset(&sPlayers[sPlayerCount], 0, sizeof *grown);
    sPlayers[sPlayerCount].service = serviceType;
    return unlockWith(sPlayerCount++);
}

static int prepare(Player* p, int id, long long startPosition)
{
    const char* duration = getenv("PLAYER_DURATION_MS");
    p->duration = duration && atoll(duration) > 0 ? atoll(duration) : DEFAULT_DURATION_MS;
    p->base = startPosition < 0 ? 0 : startPosition < p->duration ? startPosition : p->duration;
    p->state = PREPARED;
    p->textureReady = 0;
    postEvent(id, "MessageKeyOnPrepared", "%lld", p->duration);
    postEvent(id, "MessageKeyOnVideoSizeChanged", "%d,%d", FRAME_WIDTH, FRAME_HEIGHT);
    postEvent(id, "MessageKeyOnFrameChanged", "%d,%d,709", FRAME_WIDTH, FRAME_HEIGHT);
    return unlockWith(1);
}

int LitchPlayerPrepare(int service, int id, const char* filePath, int enableHWDecode, long long startPosition)
{
    Player* p = lockPlayer(service, id);
    if (!p || !filePath || access(filePath, R_OK) != 0)
        return unlockWith(0);
    return prepare(p, id, startPosition);
}

/* What the content-API stand-in's data file (QV_DATA_FILE, else qv_data.txt beside this library) holds for a prepare:
   on demand, "album|<albumId>|" and, unless tvId is the album's own id, "episode|<albumId>|<order>|<tvId>|"; live (a
   channel and program), the album whose live channel and program (fields 22, 23) they are. -1 when it holds none,
   else whether the album's pay mark (field 15) is VIP_MARK, the content-API stand-in's rule. */
static int payMark(unsigned long long albumId, unsigned long long tvId)
{
    char path[4096], line[4096];
    const char* file = getenv("QV_DATA_FILE");
    Dl_info self;
    if ((!file || !*file) && dladdr((void*)payMark, &self) && self.dli_fname) {
        const char* slash = strrchr(self.dli_fname, '/');
        snprintf(path, sizeof path, "%.*sqv_data.txt", slash ? (int)(slash - self.dli_fname) + 1 : 0, self.dli_fname);
        file = path;
    }
    FILE* data = file ? fopen(file, "r") : NULL;
    int vod = -1, live = -1, episode = tvId == albumId;
    while (data && fgets(line, sizeof line, data)) {
        char *f[24] = { NULL }, *rest = line;
        line[strcspn(line, "\r\n")] = 0;
        for (int i = 0; i < 24 && rest; i++)
            f[i] = strsep(&rest, "|");
        unsigned long long key = f[1] ? strtoull(f[1], NULL, 10) : 0;
        if (!strcmp(f[0], "episode") && key == albumId && f[3] && strtoull(f[3], NULL, 10) == tvId)
            episode = 1;
        if (strcmp(f[0], "album") || !f[15])
            continue;
        if (key == albumId)
            vod = !strcmp(f[15], "VIP_MARK");
        if (f[23] && strtoull(f[22], NULL, 10) == albumId && strtoull(f[23], NULL, 10) == tvId)
            live = !strcmp(f[15], "VIP_MARK");
    }
    if (data)
        fclose(data);
    return vod >= 0 && episode ? vod : live;
}

/* Online video, an album's episode or a live channel's program: no file is read; the ids only name the source. What the
   data does not hold answers an error event, and so does a VIP album ("not paid") unless the program says the user is a VIP. */
int PlayerPrepareVod(int service, int id, unsigned long long albumId, unsigned long long tvId, int isVipUser, long long startPosition)
{
    Player* p = lockPlayer(service, id);
    if (!p || albumId == 0)
        return unlockWith(0);
    int vip = payMark(albumId, tvId);
    if (vip < 0 || (vip && !isVipUser)) {
        postEvent(id, "MessageKeyOnError", vip < 0 ? "not found" : "not paid");
        return unlockWith(1);
    }
    return prepare(p, id, startPosition);
}

/* Live show: the room's stream url names the source. */
int PlayerPrepareShow(int service, int id, unsigned int roomId, unsigned long long userId, const char* url)
{
    Player* p = lockPlayer(service, id);
    if (!p || roomId == 0 || !url || !*url)
        return unlockWith(0);
    return prepare(p, id, 0);
}

int PlayerSetMute(int service, int id, int isMute)
{
    Player* p = lockPlayer(service, id);
    return unlockWith(p != NULL);
}

int LitchPlayerReset(int service, int id)
{
    Player* p = lockPlayer(service, id);
    if (!p)
        return unlockWith(0);
    p->state = IDLE;
    p->base = p->duration = 0;
    p->textureReady = 0;
    return unlockWith(1);
}

int LitchPlayerGetCodec(int service, int id, Codec* codec)
{
    Player* p = lockPlayer(service, id);
    int known = p && p->state != IDLE;
    codec->videoCodec = known ? "h264" : NULL;
    codec->audioCodec = known ? "aac" : NULL;
    return unlockWith(known);
}

int PlayerStart(int service, int id)
{
    Player* p = lockPlayer(service, id);
    if (!p || p->state == IDLE || p->state == STOPPED)
        return unlockWith(0);
    if (p->state == COMPLETED)
        p->base = 0;
    if (p->state != STARTED) {
        p->state = STARTED;
        p->startedAt = nowMs();
        pthread_cond_broadcast(&sCond);
    }
    postEvent(id, "MessageKeyOnStarted", "%lld", position(p));
    return unlockWith(1);
}

int PlayerPause(int service, int id)
{
    Player* p = lockPlayer(service, id);
    if (!p || p->state != STARTED)
        return unlockWith(0);
    p->base = position(p);
    p->state = PAUSED;
    postEvent(id, "MessageKeyOnPaused", "%lld", p->base);
    return unlockWith(1);
}

int PlayerStop(int service, int id)
{
    Player* p = lockPlayer(service, id);
    if (!p || p->state == IDLE || p->state == STOPPED)
        return unlockWith(0);
    p->state = STOPPED;
    p->base = 0;
    postEvent(id, "MessageKeyOnStopped", "");
    return unlockWith(1);
}

int PlayerSeekTo(int service, int id, long long pos)
{
    Player* p = lockPlayer(service, id);
    if (!p || p->state == IDLE || p->state == STOPPED)
        return unlockWith(0);
    p->base = pos < 0 ? 0 : pos < p->duration ? pos : p->duration;
    p->startedAt = nowMs();
    if (p->state == COMPLETED)
        p->state = PAUSED;
    pthread_cond_broadcast(&sCond);
    postEvent(id, "MessageKeyOnSeekComplete", "%lld", p->base);
    return unlockWith(1);
}

int PlayerGetDuration(int service, int id)
{
    Player* p = lockPlayer(service, id);
    return unlockWith(p ? (int)p->duration : 0);
}

long long PlayerGetCurrentPosition(int service, int id)
{
    Player* p = lockPlayer(service, id);
    long long pos = p ? position(p) : 0;
    pthread_mutex_unlock(&sLock);
    return pos;
}

void PlayerNotifyTextureReady(int service, int id, void* texId)
{
    Player* p = lockPlayer(service, id);
    if (p)
        p->textureReady = 1;
    pthread_mutex_unlock(&sLock);
}

void PlayerNotifyYUVTextureReady(int service, int id, void* texY, void* texU, void* texV)
{
    PlayerNotifyTextureReady(service, id, texY);
}

void PlayerRender(int service, int id)
{
    Player* p = lockPlayer(service, id);
    if (p && p->textureReady && p->state != IDLE && p->state != STOPPED) {
        p->textureReady = 0;
        postEvent(id, "MessageKeyOnFrameRendered", "");
    }
    pthread_mutex_unlock(&sLock);
}
