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

/* A number as a record key; the text stays valid until the thread's next call. */
static const char* idKey(uint64_t id)
{
    static __thread char key[24];
    snprintf(key, sizeof key, "%llu", (unsigned long long)id);
    return key;
}

/* Takes the lock, clears the answer o and finds the record to fill it from; done unlocks. */
static Rec* lookup(void* o, size_t size, const char* type, const char* key, uint32_t index)
{
    lock();
    memset(o, 0, size);
    return find(type, key, index);
}
#define LOOKUP(o, type, key, index) lookup(o, sizeof *(o), type, key, index)

static int done(Rec* r) { return unlockWith(r ? QV_OK : QV_FAILED); }

static int counted(uint32_t* n, const char* type, const char* key)
{
    lock();
    *n = count(type, key);
    return unlockWith(QV_OK);
}

static int loaded(void)
{
    lock();
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvInit(qv_init_param* param)
{
    pthread_mutex_lock(&sLock);
    load();
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvUninit(void) { return QV_OK; }

int qvQueryDynamicConfig(void) { return loaded(); }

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
    Rec* r = LOOKUP(d, "vertical_channel", NULL, index);
    if (r) {
        d->chnId = num(r, 1);
        d->namePtr = fld(r, 2);
        d->resType = (int32_t)num(r, 3);
        d->isVertical = (int32_t)num(r, 4);
        d->chnType = num(r, 5);
        d->chnIdVerticalGroup = num(r, 6);
        d->movieHallIdPtr = fld(r, 7);
    }
    return done(r);
}

/* vertical_res|<chnId>|<resId>|<name>|<module>|<count> */
int qvGetVerticalResInfoCount(uint32_t chnId, qv_count* c)
{
    lock();
    c->count = count("vertical_res", idKey(chnId));
    return unlockWith(sLoaded ? QV_OK : QV_FAILED);
}

int qvGetVerticalResInfo(uint32_t chnId, uint32_t index, qv_vertical_res_info* info)
{
    Rec* r = LOOKUP(info, "vertical_res", idKey(chnId), index);
    if (r) {
        info->resId = num(r, 2);
        info->name = fld(r, 3);
        info->module = num(r, 4);
        info->count = num(r, 5);
    }
    return done(r);
}

/* ---- Content of cards, albums, episodes, records, play menus, movie halls, live-show gifts ----
   Callers: the TVApiService members of the same names (cards, movie halls, records, episodes,
   guess-like albums, gifts, comments) and VrApi (play menus, father collections, bullet screens).
   The albums of cards, records and guess-like lists are "album" records looked up by qpId. */

typedef struct { int32_t curQueriedCount, allQueriedCount; uint32_t serverCount; } qv_query_count;
typedef struct {
    uint32_t chnId; uint64_t qpId; const char *name, *shortName; int32_t type, source;
    const char *pic, *tvPic, *resPic, *verticalPic, *panoPic;
    uint32_t panoType, videoType, renderingType, tvCount;
    const char *topicMovieHallIdPtr, *topicDynamicHallIdPtr, *payMark;
    uint32_t is3D; int32_t typeof3D; uint32_t len; const char *score, *time;
    uint64_t ugcUploaderId; const char *icon, *nickname;
    uint32_t isLive; uint64_t liveStartPlayTime, liveStopPlayTime, liveMaxPlayBackPeriod, liveVodId, liveChnId;
    const char *liveFOV, *movieHallID, *liveModels;
    uint64_t roomId; int32_t shouldDisplay, isEnable; const char* chatRights; int32_t isSendFake, showPopups;
    const char *models, *promptDesc; uint32_t episodesNum, tvsets; const char* latesttime;
    int32_t isDown; uint32_t isInteract; uint64_t onlineTime; int32_t albumSourceType, isSubscribe;
    uint64_t freetime, offtime, trailers;
} qv_album_abstract;
typedef struct {
    uint64_t userId; const char* nickName; uint32_t roomId, isLive, isFullLive, totalNum; const char* flv;
    int32_t isVrAnchor; const char* userIcon; int32_t live_platform; uint32_t livePlatform;
    const char *liveImagePtr, *liveImage11, *recImage11, *liveImage34, *imageWideBig, *imageSquareBig,
        *imageSquareSmall, *recImage34, *categoryName;
} qv_lanlario_abstract;
typedef struct {
    int64_t userId; const char* liveTitlePtr; int64_t roomId; uint32_t isLive, isVrAnchor; int32_t live_platform;
    const char* flvPtr;
} qv_live_head; /* the fields both live abstracts begin with */
typedef struct { qv_live_head h; const char *liveImageBigPtr, *liveImageSmallPtr; char* strings[4]; } qv_lanlario_vrlive_abstract;
typedef struct {
    qv_live_head h; const char *userIconPtr, *liveImageBigPtr, *liveImageSmallPtr; char* strings[5];
} qv_lanlario_folanch_abstract;
typedef struct { const char *url, *id, *openMainColor, *closeMainColor; char* strings[4]; } qv_movie_hall_abstract;
typedef struct {
    uint32_t chnId; uint64_t qpId; uint32_t episodeId, year, month, day, hour, minute, second, cur_play_timestamp, stream;
    uint64_t tvId, reserved[3];
} qv_record;
typedef struct {
    uint64_t qpId; uint32_t epProbation; const char* vid; uint32_t type;
    const char *name, *subordinateTitle, *pic, *panoPic; uint32_t len; const char *time, *score;
    uint32_t is3D; int32_t typeOf3D; uint32_t videoType; float viewAngleX, viewAngleY, zoomRate; uint32_t renderingType;
    const char* payMark; uint32_t order; uint64_t bsRate; const char* properTitle; int64_t playCount;
    int32_t albumSourceType, upDownStatus, isSensitive; const char* sensitivePerson;
    char* strings[10];
} qv_episode_info;
typedef struct {
    uint32_t chnId; uint64_t qpId; const char* name; uint32_t superId; const char* superName; uint32_t type;
    const char *desc, *pic, *tvPic, *score; int32_t isSeries; const char* tag; uint64_t ugcUploaderId;
    const char* people[15]; /* movieHallId, dynamicHallId, composer ... director, shortName */
    int32_t exclusive; uint32_t sourceCode; int32_t is3D, typeOf3D; uint32_t tvsets; const char* time;
    uint32_t tvCount, isPurchase, len; uint64_t bsRate; uint32_t panoType, videoType;
    float viewAngleX, viewAngleY, zoomRate; uint32_t renderingType; const char* vipItems;
    int32_t isVod, isVip, isCoupon, isPkg; const char* payMark; int32_t sttlPrc, orgPrc; const char* validTime;
    int32_t isDown; const char* isDownItems; int32_t isMemberOnlyDown; const char* isMemberOnlyDownItems;
    uint32_t isInteract; const char* interactMinVer; uint32_t yearCount, fatherCollectionCount, episodesNum;
    const char *subordinateTitle, *tagType, *version, *place; uint32_t prevueNum; const char *latestTime, *promptDesc;
    int32_t albumSourceType, bulletscreenCount, isBulletscreenStart; const char *panoPic, *properTitle;
    uint64_t playCount; const char *opPic, *opDesc; int32_t isLive; const char* streamFormatType;
    uint64_t liveStartPlayTime, liveStopPlayTime, liveMaxPlayBackPeriod, liveVodId, liveChnId;
    const char *liveFOV, *liveMovieHallID, *liveDynamicHallID, *liveModels; uint64_t roomId;
    int32_t shouldDisplay, isEnable; const char* chatRights; int32_t isSendFake, showPopups, upDownStatus, isSensitive;
    const char* sensitivePerson;
    char* strings[45];
} qv_album_info;
typedef struct {
    uint64_t qpId; int32_t epProbation; const char* vid; int32_t type; const char* name; uint64_t len;
    int32_t is3D, videoType, order; const char *payMark, *pic; int32_t chnId, tvsets, episodesNum;
    const char *latesttime, *score; int32_t panoType, albumSourceType;
    char* strings[6];
} qv_play_menu_item;
typedef struct { const char* p; } qv_pchar_wrapper;
typedef struct { int32_t v; } qv_int_value;
typedef struct { int64_t v; } qv_int64_value;
typedef struct { const char* platform; int64_t time; const char *netstat, *ua, *dfp; } qv_p2_share_params;
typedef struct { const char* nickNamePtr; int32_t charmLevel, badgeLevel, guardLevel; char* nickName; } qv_user_role_info;
typedef struct {
    const char *name, *pic_png, *pic; float price, discount_price;
    int32_t product_id, product_type, is_weekstar, sub_type, is_virtual_dressing, effect_num; char* strings[3];
} qv_lanlario_gift_buy;
typedef struct { const char *entity_pic2, *entity_name; int32_t total_num, effect_num, price, product_id; char* strings[2]; } qv_lanlario_gift_package;
typedef struct { int64_t toUid; const char* productId; int32_t num, moneyType; int64_t roomId; } qv_buy_give_param;

/* retCode of a purchase nobody paid for, or of a gift from nobody signed in; a signed-in user's package gift the backpack holds is given. */
enum { QV_NOT_PAID = 2, QV_NOT_LOGGED_IN = 3, MONEY_TYPE_PACKAGE = 1 };

/* Nobody signs in here: no call hands out an auth cookie, so a caller holding none is not logged in. */
static int signedIn(const char* authcookie) { return authcookie && *authcookie; }

static uint64_t num64(Rec* r, int i) { return strtoull(fld(r, i), NULL, 10); }

/* album|<qpId>|<chnId>|<name>|<pic>|<videoType>|<panoType>|<tvCount>|<isSeries>|<bsRate mask>|<yearCount>
        |<is3D>|<typeof3D>|<len s>|<score>|<payMark>|<isLive>|<liveStart ms>|<liveStop ms>|<roomId>|<isDown>|<desc>
        [|<liveChnId>|<liveVodId>] */
static Rec* album(uint64_t qpId) { return find("album", idKey(qpId), 0); }

static int fillAlbum(Rec* a, qv_album_abstract* o)
{
    memset(o, 0, sizeof *o);
    if (!a)
        return QV_FAILED;
    o->qpId = num64(a, 1);
    o->chnId = num(a, 2);
    o->name = o->shortName = fld(a, 3);
    o->pic = o->tvPic = o->resPic = o->verticalPic = fld(a, 4);
    o->videoType = num(a, 5);
    o->panoType = num(a, 6);
    o->tvCount = o->episodesNum = o->tvsets = num(a, 7);
    o->is3D = num(a, 11);
    o->typeof3D = (int32_t)num(a, 12);
    o->len = num(a, 13);
    o->score = fld(a, 14);
    o->payMark = fld(a, 15);
    o->isLive = num(a, 16);
    o->liveStartPlayTime = num64(a, 17);
    o->liveStopPlayTime = num64(a, 18);
    o->roomId = num64(a, 19);
    o->shouldDisplay = o->isEnable = o->roomId != 0;
    o->isDown = (int32_t)num(a, 20);
    o->liveChnId = num64(a, 22);
    o->liveVodId = num64(a, 23);
    return QV_OK;
}

/* Fills o from the album whose qpId is field i of r (none when r is NULL), and unlocks. */
static int albumAt(Rec* r, int i, qv_album_abstract* o) { return unlockWith(fillAlbum(r ? album(num64(r, i)) : NULL, o)); }

/* card_album|<cardId>|<qpId>   card_lanlario|<cardId>|<userId>|<nickName>|<roomId>|<isLive>|<viewers>|<flv>|<image>|<category>
   A card's items are its records in file order. */
int qvSetVRLanlarioExtraParams(void* params) { return QV_OK; }

/* The cards whose contents have been answered: a later query of one has them cached. */
static char** sServed;
static int sServedCount;

static int servedBefore(const char* key)
{
    for (int i = 0; i < sServedCount; i++)
        if (!strcmp(sServed[i], key))
            return 1;
    sServed = realloc(sServed, (sServedCount + 1) * sizeof *sServed);
    sServed[sServedCount++] = strdup(key);
    return 0;
}

int qvQueryContents(int layout, int queryMode, const char* key, int isPageQuery, int startIndex, int requestCount,
                    int forceFresh, qv_query_count* qc, int* haveCache)
{
    lock();
    int total = (int)(count("card_album", key) + count("card_lanlario", key));
    int start = startIndex > 0 ? startIndex : 0;
    int end = requestCount > 0 && start + requestCount < total ? start + requestCount : total;
    qc->allQueriedCount = end > start ? end : start;
    qc->curQueriedCount = end > start ? end - start : 0;
    qc->serverCount = (uint32_t)total;
    int ok = sLoaded && total > 0;
    *haveCache = ok && key && servedBefore(key);
    return unlockWith(ok ? QV_OK : QV_FAILED);
}

int qvGetContentAlbum(const char* key, int index, qv_album_abstract* o)
{
    lock();
    return albumAt(find("card_album", key, (uint32_t)index), 2, o);
}

int qvGetContentLanlario(const char* key, int index, qv_lanlario_abstract* o)
{
    Rec* r = LOOKUP(o, "card_lanlario", key, (uint32_t)index);
    if (r) {
        o->userId = num64(r, 2);
        o->nickName = fld(r, 3);
        o->roomId = num(r, 4);
        o->isLive = o->isFullLive = num(r, 5);
        o->totalNum = num(r, 6);
        o->flv = fld(r, 7);
        o->liveImage11 = o->recImage11 = o->imageSquareBig = o->imageWideBig = fld(r, 8);
        o->categoryName = fld(r, 9);
        o->isVrAnchor = 1;
    }
    return done(r);
}

/* Clears a live abstract of the given size and fills its head from the card's index-th card_lanlario record. */
static Rec* liveHead(qv_live_head* h, size_t size, const char* key, int index)
{
    Rec* r = lookup(h, size, "card_lanlario", key, (uint32_t)index);
    if (r) {
        h->userId = (int64_t)num64(r, 2);
        h->liveTitlePtr = fld(r, 3);
        h->roomId = (int64_t)num64(r, 4);
        h->isLive = num(r, 5);
        h->flvPtr = fld(r, 7);
    }
    return r;
}

int qvGetContentLanlarioVrlive(const char* key, int index, qv_lanlario_vrlive_abstract* o)
{
    Rec* r = liveHead(&o->h, sizeof *o, key, index);
    if (r) {
        o->h.isVrAnchor = 1;
        o->liveImageBigPtr = o->liveImageSmallPtr = fld(r, 8);
    }
    return done(r);
}

int qvGetContentLanlarioFolanch(const char* key, int index, qv_lanlario_folanch_abstract* o)
{
    Rec* r = liveHead(&o->h, sizeof *o, key, index);
    if (r)
        o->userIconPtr = o->liveImageBigPtr = o->liveImageSmallPtr = fld(r, 8);
    return done(r);
}

/* The viewers of a room are its card_lanlario record's, else 0. */
int qvLiveFrequency(uint64_t roomId, uint64_t* freq)
{
    lock();
    *freq = 0;
    for (int i = 0; i < sRecCount; i++)
        if (!strcmp(sRecs[i].f[0], "card_lanlario") && num64(&sRecs[i], 4) == roomId)
            *freq = num64(&sRecs[i], 6);
    return unlockWith(QV_OK);
}

/* movie_hall|<id>|<url>|<openMainColor>|<closeMainColor>: the url's path is served by VALLETRA_MOVIE_HALL_URL when it is set;
   the text stays valid until the thread's next call. */
int qvQueryMovieHallAbstractList(void) { return loaded(); }

static const char* hallUrl(const char* url)
{
    static __thread char out[1024];
    const char* server = getenv("VALLETRA_MOVIE_HALL_URL");
    const char* path = strstr(url, "://");
    path = path ? strchr(path + 3, '/') : NULL;
    if (!server || !*server || !path)
        return url;
    snprintf(out, sizeof out, "%s%s", server, path);
    return out;
}

int qvGetMovieHallAbstractCount(qv_count* c) { return counted(&c->count, "movie_hall", NULL); }

int qvGetMovieHallAbstract(uint32_t index, qv_movie_hall_abstract* o)
{
    Rec* r = LOOKUP(o, "movie_hall", NULL, index);
    if (r) {
        o->id = fld(r, 1);
        o->url = hallUrl(fld(r, 2));
        o->openMainColor = fld(r, 3);
        o->closeMainColor = fld(r, 4);
    }
    return done(r);
}

/* record|<qpId>|<episodeId>|<play position s>|<tvId>|<YYYYMMDDhhmmss>: the latest play of an album, newest first */
static uint32_t sRecordQueried;

int qvGetTotalRecordAlbumAbstractCount(const char* authcookie, qv_count* c) { return counted(&c->count, "record", NULL); }

int qvQueryRecordAlbumAbstracts(const char* authcookie, uint32_t queryCount)
{
    lock();
    uint32_t n = count("record", NULL);
    sRecordQueried = queryCount < n ? queryCount : n;
    return unlockWith(QV_OK);
}

int qvGetRecordAlbumAbstractCount(qv_count* c)
{
    lock();
    c->count = sRecordQueried;
    return unlockWith(QV_OK);
}

int qvGetRecordAlbumAbstract(uint32_t index, qv_album_abstract* o)
{
    lock();
    int ret = albumAt(index < sRecordQueried ? find("record", NULL, index) : NULL, 1, o);
    o->albumSourceType = -1;
    return ret;
}

int qvGetLatestEpisodeRecord(uint64_t qpId, qv_record* o)
{
    Rec* r = LOOKUP(o, "record", idKey(qpId), 0);
    if (r) {
        Rec* a = album(qpId);
        o->chnId = a ? num(a, 2) : 0;
        o->qpId = qpId;
        o->episodeId = num(r, 2);
        o->cur_play_timestamp = num(r, 3);
        o->tvId = num64(r, 4);
        sscanf(fld(r, 5), "%4u%2u%2u%2u%2u%2u", &o->year, &o->month, &o->day, &o->hour, &o->minute, &o->second);
    }
    return done(r);
}

/* episode|<album qpId>|<order, from 1>|<episode qpId>|<vid>|<name>|<pic>|<len s>|<videoType>|<YYYYMMDD>|<bsRate mask>
   Episode i (from 0) of an album is the one of order i + 1; record and guess-like episodes are the same. */
static int fillEpisode(Rec* r, qv_episode_info* o)
{
    memset(o, 0, sizeof *o);
    if (!r)
        return QV_FAILED;
    o->qpId = num64(r, 3);
    o->order = num(r, 2);
    o->vid = fld(r, 4);
    o->name = o->properTitle = fld(r, 5);
    o->pic = fld(r, 6);
    o->len = num(r, 7);
    o->videoType = num(r, 8);
    o->time = fld(r, 9);
    o->bsRate = num64(r, 10);
    return QV_OK;
}

static int episodeOf(uint64_t qpId, uint32_t index, qv_episode_info* o)
{
    lock();
    const char* key = idKey(qpId);
    Rec* r;
    for (uint32_t i = 0; (r = find("episode", key, i)) && num(r, 2) != index + 1; i++)
        ;
    return unlockWith(o ? fillEpisode(r, o) : r ? QV_OK : QV_FAILED);
}

int qvQueryEpisode(uint64_t qpId, uint32_t index) { return episodeOf(qpId, index, NULL); }
int qvGetEpisodeInfo(uint64_t qpId, uint32_t index, qv_episode_info* o) { return episodeOf(qpId, index, o); }
int qvQueryRelatedEpisode(uint64_t qpId, uint32_t index) { return episodeOf(qpId, index, NULL); }
int qvGetRelatedEpisodeInfo(uint64_t qpId, uint32_t index, qv_episode_info* o) { return episodeOf(qpId, index, o); }
int qvGetRecordEpisodeInfo(uint64_t qpId, uint32_t index, qv_episode_info* o) { return episodeOf(qpId, index, o); }

int qvQueryRecordEpisode(uint64_t qpId, uint32_t index, qv_count* c)
{
    lock();
    c->count = count("episode", idKey(qpId));
    return unlockWith(index < c->count ? QV_OK : QV_FAILED);
}

/* The index-th episode of an album dated in year/month (month 0: any month of the year). */
static Rec* episodeByDate(uint64_t qpId, uint32_t year, uint32_t month, uint32_t index)
{
    const char* key = idKey(qpId);
    for (uint32_t i = 0; ; i++) {
        Rec* r = find("episode", key, i);
        if (!r)
            return NULL;
        uint32_t date = num(r, 9);
        if (date / 10000 == year && (!month || date / 100 % 100 == month) && index-- == 0)
            return r;
    }
}

int qvQueryEpisodeByDate(uint64_t qpId, uint32_t year, uint32_t month)
{
    lock();
    return unlockWith(episodeByDate(qpId, year, month, 0) ? QV_OK : QV_FAILED);
}

int qvGetEpisodeCountByDate(uint64_t qpId, uint32_t year, uint32_t month, uint32_t* n)
{
    lock();
    for (*n = 0; episodeByDate(qpId, year, month, *n); (*n)++)
        ;
    return unlockWith(QV_OK);
}

int qvGetEpisodeByDate(uint64_t qpId, uint32_t year, uint32_t month, uint32_t index, qv_episode_info* o)
{
    lock();
    return unlockWith(fillEpisode(episodeByDate(qpId, year, month, index), o));
}

/* The years of an album's episodes, newest first, and the months of each, latest first (records are newest first). */
static int yearAt(uint64_t qpId, uint32_t yearIndex, uint32_t* year)
{
    const char* key = idKey(qpId);
    uint32_t last = 0;
    Rec* r;
    for (uint32_t i = 0; (r = find("episode", key, i)); i++) {
        uint32_t y = num(r, 9) / 10000;
        if (y != last && yearIndex-- == 0) {
            *year = y;
            return QV_OK;
        }
        last = y;
    }
    return QV_FAILED;
}

static int monthAt(uint64_t qpId, uint32_t yearIndex, uint32_t monthIndex, uint32_t* month)
{
    uint32_t year, last = 0;
    Rec* r;
    if (yearAt(qpId, yearIndex, &year))
        return QV_FAILED;
    for (uint32_t i = 0; (r = episodeByDate(qpId, year, 0, i)); i++) {
        uint32_t m = num(r, 9) / 100 % 100;
        if (m != last && monthIndex-- == 0) {
            *month = m;
            return QV_OK;
        }
        last = m;
    }
    return QV_FAILED;
}

int qvGetYearOfAlbum(uint64_t qpId, uint32_t yearIndex, uint32_t* year)
{
    lock();
    return unlockWith(yearAt(qpId, yearIndex, year));
}

int qvGetMonthCountPerYearOfAlbum(uint64_t qpId, uint32_t yearIndex, uint32_t* n)
{
    uint32_t month;
    lock();
    for (*n = 0; !monthAt(qpId, yearIndex, *n, &month); (*n)++)
        ;
    return unlockWith(QV_OK);
}

int qvGetMonthOfAlbum(uint64_t qpId, uint32_t yearIndex, uint32_t monthIndex, uint32_t* month)
{
    lock();
    return unlockWith(monthAt(qpId, yearIndex, monthIndex, month));
}

/* An album whose payMark is VIP_MARK is VIP in every episode: its VIP items list them all (numbers from 1), and
   its member-only downloads mark them all (64-bit masks, bit i for episode index i). The text stays valid until
   the thread's next call. */
static void fillVip(qv_album_info* o)
{
    static __thread char items[1024], masks[512];
    uint32_t n = !strcmp(o->payMark, "VIP_MARK") ? o->tvCount : 0;
    size_t at = 0, maskAt = 0;
    items[0] = masks[0] = 0;
    for (uint32_t i = 0; i < n && at < sizeof items - 12; i++)
        at += snprintf(items + at, sizeof items - at, "%s%u", i ? "," : "", i + 1);
    for (uint32_t i = 0; i < n && maskAt < sizeof masks - 22; i += 64)
        maskAt += snprintf(masks + maskAt, sizeof masks - maskAt, "%s%llu", i ? "," : "", n - i >= 64 ? ~0ULL : (1ULL << (n - i)) - 1);
    o->isVip = o->isMemberOnlyDown = n > 0;
    o->vipItems = items;
    o->isMemberOnlyDownItems = masks;
}

int qvGetAlbumInfo(uint32_t chnId, uint64_t qpId, qv_album_info* o, int32_t* originChnId)
{
    qv_album_abstract a;
    lock();
    Rec* r = album(qpId);
    memset(o, 0, sizeof *o);
    *originChnId = 0;
    if (fillAlbum(r, &a))
        return unlockWith(QV_FAILED);
    *originChnId = (int32_t)a.chnId;
    o->chnId = a.chnId;
    o->qpId = qpId;
    o->name = o->people[14] = a.name;
    o->pic = o->tvPic = a.pic;
    o->score = a.score;
    o->payMark = a.payMark;
    o->desc = fld(r, 21);
    o->isSeries = (int32_t)num(r, 8);
    o->bsRate = num64(r, 9);
    o->yearCount = num(r, 10);
    o->is3D = (int32_t)a.is3D;
    o->typeOf3D = a.typeof3D;
    o->len = a.len;
    o->tvCount = o->tvsets = o->episodesNum = a.tvCount;
    o->videoType = a.videoType;
    o->panoType = a.panoType;
    o->isDown = a.isDown;
    o->isLive = (int32_t)a.isLive;
    o->liveStartPlayTime = a.liveStartPlayTime;
    o->liveStopPlayTime = a.liveStopPlayTime;
    o->roomId = a.roomId;
    o->fatherCollectionCount = count("father", idKey(qpId));
    fillVip(o);
    return unlockWith(QV_OK);
}

/* related|<album qpId>|<guess-like album qpId> */
static uint64_t sRelatedOf;

int qvQueryRelatedAlbumAbstracts(uint32_t chnId, uint64_t qpId, qv_count* c)
{
    lock();
    sRelatedOf = qpId;
    c->count = count("related", idKey(qpId));
    return unlockWith(QV_OK);
}

int qvGetRelatedAlbumAbstract(uint32_t index, qv_album_abstract* o)
{
    lock();
    return albumAt(find("related", idKey(sRelatedOf), index), 2, o);
}

/* play_menu|<topic qpId>|<item qpId>|<name>|<pic>: the items of a topic, all held locally
   father|<album qpId>|<collection (topic) qpId> */
int qvQueryTotalPlayMenuItemCount(uint64_t qpId, uint32_t* n) { return counted(n, "play_menu", idKey(qpId)); }

int qvQueryPlayMenuItems(uint64_t qpId, uint32_t queryCount, uint32_t startIndex) { return QV_OK; }
int qvGetPlayMenuItemCount(uint64_t qpId, uint32_t* n) { return qvQueryTotalPlayMenuItemCount(qpId, n); }

int qvGetPlayMenuItem(uint64_t qpId, uint32_t index, qv_play_menu_item* o)
{
    Rec* r = LOOKUP(o, "play_menu", idKey(qpId), index);
    if (r) {
        Rec* a = album(num64(r, 2));
        o->qpId = num64(r, 2);
        o->name = fld(r, 3);
        o->pic = fld(r, 4);
        o->order = (int32_t)index + 1;
        o->chnId = a ? (int32_t)num(a, 2) : 0;
        o->videoType = a ? (int32_t)num(a, 5) : 0;
    }
    return done(r);
}

int qvGetAlbumFatherCollectionCount(uint64_t qpId, uint32_t* n) { return counted(n, "father", idKey(qpId)); }

int qvGetAlbumFatherCollection(uint64_t qpId, uint32_t index, uint32_t* father)
{
    lock();
    Rec* r = find("father", idKey(qpId), index);
    *father = r ? num(r, 2) : 0;
    return done(r);
}

/* bullet|<text>: the quick barrage messages */
int qvQueryBulletScreens(uint32_t* n) { return counted(n, "bullet", NULL); }

int qvGetBulletScreen(uint32_t index, qv_pchar_wrapper* o)
{
    lock();
    Rec* r = find("bullet", NULL, index);
    o->p = r ? fld(r, 1) : NULL;
    return done(r);
}

/* gift|<giftType>|<productId>|<name>|<price>|<sub_type>|<pic>   package|<productId>|<name>|<total_num>|<price>|<pic>
   wallet|<balance>   role|<nickName>|<charmLevel>|<badgeLevel>|<guardLevel>   effect|<productId>|<url> */
int qvQueryBuyGiftList(qv_p2_share_params* common, int64_t roomId) { return loaded(); }

int qvGetBuyGiftInfo(int giftType, int index, qv_lanlario_gift_buy* o)
{
    char key[16];
    snprintf(key, sizeof key, "%d", giftType);
    Rec* r = LOOKUP(o, "gift", key, (uint32_t)index);
    if (r) {
        o->product_id = (int32_t)num(r, 2);
        o->product_type = giftType;
        o->name = fld(r, 3);
        o->price = o->discount_price = (float)atof(fld(r, 4));
        o->sub_type = (int32_t)num(r, 5);
        o->pic = o->pic_png = fld(r, 6);
        o->effect_num = 1;
    }
    return done(r);
}

int qvQueryPackageGiftList(qv_p2_share_params* common, const char* authcookie, qv_int_value* n)
{
    lock();
    n->v = (int32_t)count("package", NULL);
    return unlockWith(QV_OK);
}

int qvGetPackageGiftInfo(int index, qv_lanlario_gift_package* o)
{
    Rec* r = LOOKUP(o, "package", NULL, (uint32_t)index);
    if (r) {
        o->product_id = (int32_t)num(r, 1);
        o->entity_name = fld(r, 2);
        o->total_num = (int32_t)num(r, 3);
        o->price = (int32_t)num(r, 4);
        o->entity_pic2 = fld(r, 5);
        o->effect_num = 1;
    }
    return done(r);
}

int qvBuyGiveGift(qv_p2_share_params* common, const char* authcookie, qv_buy_give_param* p, qv_int_value* retCode)
{
    lock();
    Rec* r = p->moneyType == MONEY_TYPE_PACKAGE && p->productId ? find("package", p->productId, 0) : NULL;
    retCode->v = !signedIn(authcookie) ? QV_NOT_LOGGED_IN : r && num(r, 3) >= (uint32_t)p->num ? QV_OK : QV_NOT_PAID;
    return unlockWith(QV_OK);
}

int qvQueryQiDouRemainder(qv_p2_share_params* common, const char* authcookie, qv_int_value* o)
{
    lock();
    Rec* r = find("wallet", NULL, 0);
    o->v = r ? (int32_t)num(r, 1) : 0;
    return unlockWith(QV_OK);
}

int qvGetEffectUrl(qv_p2_share_params* common, const char* productId, int num_, qv_pchar_wrapper* url, qv_int64_value* updateTime, int bUpdate)
{
    lock();
    Rec* r = productId ? find("effect", productId, 0) : NULL;
    url->p = r ? fld(r, 2) : NULL;
    updateTime->v = 0;
    return done(r);
}

int qvQueryUserRoleInfo(qv_p2_share_params* common, const char* authcookie, int64_t roomId, qv_user_role_info* o)
{
    Rec* r = LOOKUP(o, "role", NULL, 0);
    if (r) {
        o->nickNamePtr = fld(r, 1);
        o->charmLevel = (int32_t)num(r, 2);
        o->badgeLevel = (int32_t)num(r, 3);
        o->guardLevel = (int32_t)num(r, 4);
    }
    return done(r);
}

int qvPublishComment(qv_p2_share_params* common, const char* authcookie, int64_t roomId, const char* comment, qv_pchar_wrapper* msg)
{
    if (!signedIn(authcookie)) {
        msg->p = "not logged in";
        return QV_FAILED;
    }
    fprintf(stderr, "content-API stand-in: comment to room %lld: %s\n", (long long)roomId, comment ? comment : "");
    msg->p = "";
    return QV_OK;
}

/* ---- Pages and their cards ----
   Callers: TVApiService.GetPageCards, for the 3D pages' BroadcastShowPage.
   page_card|<pageId>|<cardId>|<name>|<module>|<dataLayout>|<block>: the cards of a page, in order. */
typedef struct {
    const char* name; uint32_t pageId; const char* pic; int32_t type; const char *model, *bgColor, *bgColorSystem;
    int32_t cardCount; const char* rpage; char* strings[6];
} qv_page_info;
typedef struct {
    const char *name, *cardID, *block; int32_t type, module, dataLayout; const char* pic;
    struct { const char *bgPic, *bgColor, *url, *bgColorSystem; } background;
    int32_t lineNum; struct { int64_t pageId; const char* displayName; } jmp; char* strings[8];
} qv_card_info;

int qvGetQueryPageInfo(int mode, uint32_t pageId, int forceFresh, qv_page_info* o, int* haveCache)
{
    lock();
    memset(o, 0, sizeof *o);
    o->pageId = pageId;
    o->cardCount = (int32_t)count("page_card", idKey(pageId));
    *haveCache = 0;
    return unlockWith(o->cardCount > 0 ? QV_OK : QV_FAILED);
}

int qvGetPageCardInfo(uint32_t pageId, int index, const char* cardID, qv_card_info* o)
{
    Rec* r = LOOKUP(o, "page_card", idKey(pageId), (uint32_t)index);
    if (r) {
        o->cardID = fld(r, 2);
        o->name = fld(r, 3);
        o->module = (int32_t)num(r, 4);
        o->dataLayout = (int32_t)num(r, 5);
        o->block = fld(r, 6);
    }
    return done(r);
}

/* ---- Live-show tasks and exchange products ----
   Callers: TVApiService.QueryLanlarioTasks/QueryExchangeProducts, for the gift bag's task and exchange pages.
   task|<taskId>|<desc>|<credits>: a task, with no progress without sign-in.   product|<productId>|<name>|<credits>|<icon> */
typedef struct { const char *taskId, *desc, *icon; int32_t credits, isCompleted, rewardStatus; char* strings[3]; } qv_lanlario_task_info;
typedef struct { const char *productId, *name; int32_t credits; const char* icon; char* strings[3]; } qv_exchange_product_info;

int qvQueryLanlarioTasks(const char* platform, const char* authcookie, qv_int_value* n)
{
    lock();
    n->v = (int32_t)count("task", NULL);
    return unlockWith(QV_OK);
}

int qvGetLanlarioTaskInfo(int index, qv_lanlario_task_info* o)
{
    Rec* r = LOOKUP(o, "task", NULL, (uint32_t)index);
    if (r) {
        o->taskId = fld(r, 1);
        o->desc = fld(r, 2);
        o->credits = (int32_t)num(r, 3);
    }
    return done(r);
}

int qvQueryExchangeProducts(qv_int_value* n)
{
    lock();
    n->v = (int32_t)count("product", NULL);
    return unlockWith(QV_OK);
}

int qvGetExchangeProductInfo(int index, qv_exchange_product_info* o)
{
    Rec* r = LOOKUP(o, "product", NULL, (uint32_t)index);
    if (r) {
        o->productId = fld(r, 1);
        o->name = fld(r, 2);
        o->credits = (int32_t)num(r, 3);
        o->icon = fld(r, 4);
    }
    return done(r);
}

/* VrApi.GetDecrypKey (SystemInfoService start-up): the stand-in holds no key. */
const char* qvGetDecrypKey(void) { return ""; }

/* ---- Sign-in: nobody is logged in ----
   Callers: VrApi.GetAuthCookie (UFOVideoDataController), VrApi.GetUserInfo (LiteLoginService.UpdateUserInfoByVRApi). */
typedef struct { const char* authcookiePtr; char* authcookie; } qv_authcookie;
typedef struct {
    const char* namePtr; int32_t level, vipType; const char *statusPtr, *typePtr; int32_t surplus;
    const char *deadline_tPtr, *deadline_datePtr, *phonePtr, *self_introPtr, *iconPtr, *uidPtr, *user_namePtr, *nick_namePtr;
    int32_t account_type; char* strings[11];
} qv_user_info;
typedef struct { const char* msg; } qv_status_description;

int qvGetAuthCookie(qv_authcookie* o)
{
    memset(o, 0, sizeof *o);
    return QV_FAILED;
}

int qvUserInfo(const char* authcookie, qv_user_info* o, qv_status_description* reason)
{
    memset(o, 0, sizeof *o);
    reason->msg = "not logged in";
    return QV_FAILED;
}
