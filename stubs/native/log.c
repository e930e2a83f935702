/* Stand-in for the log library (QyLog.QL_DLL_NAME): writes each line to the file named by QL_LOG_FILE, or else to stderr. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>

enum { LOG_NOLOG = 0 };

static int sLevel, sMode = 2;
static FILE* sOut;
static pthread_mutex_t sLock = PTHREAD_MUTEX_INITIALIZER;

static void openOut(void)
{
    const char* path = getenv("QL_LOG_FILE");
    if (sOut && sOut != stderr)
        fclose(sOut);
    sOut = path && *path ? fopen(path, "a") : NULL;
    if (!sOut)
        sOut = stderr;
}

void qlInit(int processType, int logLevel, int logMode, const char* filePath)
{
    pthread_mutex_lock(&sLock);
    sLevel = logLevel;
    sMode = logMode;
    openOut();
    pthread_mutex_unlock(&sLock);
}

void qlSetLogLevel(int logLevel) { sLevel = logLevel; }

void qlSetLogMode(int logMode) { sMode = logMode; }

void qlLog(const char* module, int level, const char* msg)
{
    if (sMode == LOG_NOLOG || level < sLevel)
        return;
    pthread_mutex_lock(&sLock);
    if (!sOut)
        openOut();
    fprintf(sOut, "%d/%s: %s\n", level, module ? module : "", msg ? msg : "");
    fflush(sOut);
    pthread_mutex_unlock(&sLock);
}
