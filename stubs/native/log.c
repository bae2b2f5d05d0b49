/*
 * Stand-in for the native Log.dll that src/Log.cs calls (not the real library).
 * Each function appends one line "time [Function] text" to client.log in the folder
 * given to SetPath; before SetPath is called, lines are dropped. Calls come from many
 * threads, so writes are serialised.
 */
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char file[4096];

static int put(const char *level, const char *text)
{
    pthread_mutex_lock(&lock);
    int ret = -1;
    FILE *f = file[0] ? fopen(file, "a") : NULL;
    if (f) {
        char when[32];
        time_t now = time(NULL);
        strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
        fprintf(f, "%s [%s] %s\n", when, level, text ? text : "");
        fclose(f);
        ret = 0;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

int SetPath(const char *path)
{
    if (!path) return -1;
    pthread_mutex_lock(&lock);
    size_t n = strlen(path);
    int slash = n && (path[n - 1] == '/' || path[n - 1] == '\\');
    snprintf(file, sizeof file, "%s%sclient.log", path, slash ? "" : "/");
    pthread_mutex_unlock(&lock);
    return 0;
}

void CleanLog(void)
{
    pthread_mutex_lock(&lock);
    FILE *f = file[0] ? fopen(file, "w") : NULL;
    if (f) fclose(f);
    pthread_mutex_unlock(&lock);
}

int UserInfo(const char *info) { return put("UserInfo", info); }
int SystemInfo(const char *info) { return put("SystemInfo", info); }
int UserDebug(const char *info) { return put("UserDebug", info); }
int SystemDebug(const char *info) { return put("SystemDebug", info); }
int UserErr(const char *info) { return put("UserErr", info); }
int SystemErr(const char *info) { return put("SystemErr", info); }
int UserWarning(const char *info) { return put("UserWarning", info); }
int SystemWarning(const char *info) { return put("SystemWarning", info); }
int UserNotice(const char *info) { return put("UserNotice", info); }
int SystemNotice(const char *info) { return put("SystemNotice", info); }
