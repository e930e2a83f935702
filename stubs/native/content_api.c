/* Stand-in for the content-API library (DordatorVideo.QV_DLL_NAME): answers queries from the records of a data file
   (QV_DATA_FILE, else qv_data.txt beside this library); sending and logging succeed.
   Callers:
   qvInit, qvUninit: TVApiService.Initialize, Uninitialize
   qvQueryVerticalChannels, qvGetVerticalChannel: TVApiService.InitChannel
   qvGetVerticalResInfoCount, qvGetVerticalResInfo: TVApiService.InitVerticleResInfo
   qvQueryDynamicConfig, qvGetDynamicConfig: TVApiService.GetDynamicConfig; qvGetDynamicConfig also FrameCallbackRenderer.GetRenderType
   qvGetSystemTime: TVApiService.AsyncQueryGetSystemTime (CurrentTimeProvider, PrimaryRecommendModel)
   qvLog: MarshalData of qv_column_info, qv_page_info, qv_card_info (VR_CInterface) */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { QV_OK = 0, QV_FAILED = 1 };

/* Layouts of the C# structs; a C# string field is a char* the marshaller may free, so it is left NULL. */
typedef struct {
    const char *path, *certPath, *mac, *dev_id, *version, *uuid;
    uint32_t client_type;
    const char *devid_passport, *dev_name, *agent_type, *ptid;
    double vrz;
} qv_init_param;
typedef struct { int32_t flag[13]; } qv_dynamic_config; /* C# bool fields marshal as 4-byte BOOL */
typedef struct { int32_t timestamp; } qv_system_time;
typedef struct { uint32_t count; } qv_count;
typedef struct {
    const char* namePtr;
    uint32_t chnId, chnIdVerticalGroup, chnType;
    const char* movieHallIdPtr;
    int32_t resType, isVertical;
    const char *name, *movieHallId;
} qv_channel_desc;
typedef struct { uint32_t resId; const char* name; uint32_t module, count; } qv_vertical_res_info;

static const char* sConfigNames[13] = {
    "blue_tooth_api", "iap_test_mode_disable", "video_download", "local_video", "ios_album_video",
    "welcome_picture", "high_quality_asset_bundle", "movie_hall", "yuv_gpu_conversion",
    "media_surface_based_gles2", "game_dist", "async_image_decoding", "eye_buffer" };

/* A record is one line "type|field1|field2|..."; f[0] is the type. Tables are never freed, so strings handed out stay valid. */
typedef struct { int n; char** f; } Rec;
static Rec* sRecs;
static int sRecCount, sLoaded, sTried;
static pthread_mutex_t sLock = PTHREAD_MUTEX_INITIALIZER;

static void load(void)
{
    char buf[4096];
    const char* path = getenv("QV_DATA_FILE");
    Dl_info info;
    if ((!path || !*path) && dladdr((void*)load, &info) && info.dli_fname) {
        const char* slash = strrchr(info.dli_fname, '/');
        int dirLen = slash ? (int)(slash - info.dli_fname) + 1 : 0;
        snprintf(buf, sizeof buf, "%.*sqv_data.txt", dirLen, info.dli_fname);
        path = buf;
    }
    FILE* file = path ? fopen(path, "r") : NULL;
    sTried = 1;
    sLoaded = file != NULL;
    sRecs = NULL;
    sRecCount = 0;
    if (!file) {
        fprintf(stderr, "content-API stand-in: cannot read data file %s\n", path ? path : "");
        return;
    }
    char* line = NULL;
    size_t cap = 0;
    while (getline(&line, &cap, file) >= 0) {
        line[strcspn(line, "\r\n")] = 0;
        if (!*line || *line == '#')
            continue;
        Rec r = { 1, NULL };
        for (char* c = line; *c; c++)
            r.n += *c == '|';
        char* s = strdup(line);
        r.f = malloc(r.n * sizeof *r.f);
        for (int i = 0; i < r.n; i++)
            r.f[i] = strsep(&s, "|");
        sRecs = realloc(sRecs, (sRecCount + 1) * sizeof *sRecs);
        sRecs[sRecCount++] = r;
    }
    free(line);
    fclose(file);
}

static void lock(void)
{
    pthread_mutex_lock(&sLock);
    if (!sTried)
        load();
}

static int unlockWith(int result)
{
    pthread_mutex_unlock(&sLock);
    return result;
}

static const char* fld(Rec* r, int i) { return i < r->n ? r->f[i] : ""; }
static uint32_t num(Rec* r, int i) { return (uint32_t)strtoul(fld(r, i), NULL, 10); }

/* The index-th record of a type whose field 1 is key (any record of the type when key is NULL). */
static Rec* find(const char* type, const char* key, uint32_t index)
{
    for (int i = 0; i < sRecCount; i++)
        if (!strcmp(sRecs[i].f[0], type) && (!key || !strcmp(fld(&sRecs[i], 1), key)) && index-- == 0)
            return &sRecs[i];
    return NULL;
}

static uint32_t count(const char* type, const char* key)
{
    uint32_t n = 0;
    while (find(type, key, n))
        n++;
    return n;
}

int qvInit(qv_init_param* param)
{
    pthread_mutex_lock(&sLock);
    load();
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvUninit(void) { return QV_OK; }

int qvQueryDynamicConfig(void)
{
    lock();
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

/* dynamic_config|<field of qv_dynamic_config>|<0 or 1> */
int qvGetDynamicConfig(qv_dynamic_config* config)
{
    lock();
    for (int i = 0; i < 13; i++) {
        Rec* r = find("dynamic_config", sConfigNames[i], 0);
        config->flag[i] = r && num(r, 2) != 0;
    }
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvGetSystemTime(qv_system_time* t)
{
    t->timestamp = (int32_t)time(NULL);
    return QV_OK;
}

int qvLog(const char* model, int level, const char* msg)
{
    fprintf(stderr, "qv %d/%s: %s\n", level, model ? model : "", msg ? msg : "");
    return QV_OK;
}

/* vertical_channel|<chnId>|<name>|<resType>|<isVertical>|<chnType>|<chnIdVerticalGroup>|<movieHallId> */
int qvQueryVerticalChannels(qv_count* c)
{
    lock();
    c->count = count("vertical_channel", NULL);
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvGetVerticalChannel(uint32_t index, qv_channel_desc* d)
{
    lock();
    Rec* r = find("vertical_channel", NULL, index);
    memset(d, 0, sizeof *d);
    if (!r)
        return unlockWith(QV_FAILED);
    d->chnId = num(r, 1);
    d->namePtr = fld(r, 2);
    d->resType = (int32_t)num(r, 3);
    d->isVertical = (int32_t)num(r, 4);
    d->chnType = num(r, 5);
    d->chnIdVerticalGroup = num(r, 6);
    d->movieHallIdPtr = fld(r, 7);
    return unlockWith(QV_OK);
}

/* vertical_res|<chnId>|<resId>|<name>|<module>|<count> */
int qvGetVerticalResInfoCount(uint32_t chnId, qv_count* c)
{
    char key[16];
    snprintf(key, sizeof key, "%u", chnId);
    lock();
    c->count = count("vertical_res", key);
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvGetVerticalResInfo(uint32_t chnId, uint32_t index, qv_vertical_res_info* info)
{
    char key[16];
    snprintf(key, sizeof key, "%u", chnId);
    lock();
    Rec* r = find("vertical_res", key, index);
    memset(info, 0, sizeof *info);
    if (!r)
        return unlockWith(QV_FAILED);
    info->resId = num(r, 2);
    info->name = fld(r, 3);
    info->module = num(r, 4);
    info->count = num(r, 5);
    return unlockWith(QV_OK);
}
