/*
 * Shared by the phone stand-ins (native_client.c, screen_client32.c, device_manager.c), not a
 * library of its own: the log file each of them writes, and the one phone they pretend is there,
 * described by the environment setting EVLAZO_PHONE="serial,model,WIDTHxHEIGHT[,package[,label]]"
 * (for example "R58M12345,Pixel 7,1080x2400,com.example.game,Example Game"; the package is the app
 * in front, the launcher when left out, and label is its name); unset means no phone.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

struct phone { char serial[64]; char model[64]; int width, height; char package[256]; char label[128]; };

/* 1 and the phone when EVLAZO_PHONE describes one, else 0 and an empty phone. */
static int phone_get(struct phone *p)
{
    const char *s = getenv("EVLAZO_PHONE");
    memset(p, 0, sizeof *p);
    int n = s ? sscanf(s, "%63[^,],%63[^,],%dx%d,%255[^,],%127[^,]", p->serial, p->model, &p->width, &p->height, p->package, p->label) : 0;
    if (n >= 4) {
        if (n == 4)
            strcpy(p->package, "com.android.launcher3");
        return 1;
    }
    memset(p, 0, sizeof *p);
    return 0;
}

static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;
static char log_file[4096];

/* The log goes to the file name in the folder path; with name NULL, path is the file itself. */
static void log_set(const char *path, const char *name)
{
    if (!path) return;
    pthread_mutex_lock(&log_lock);
    size_t n = strlen(path);
    if (!name)
        snprintf(log_file, sizeof log_file, "%s", path);
    else
        snprintf(log_file, sizeof log_file, "%s%s%s", path,
                 n && (path[n - 1] == '/' || path[n - 1] == '\\') ? "" : "/", name);
    pthread_mutex_unlock(&log_lock);
}

/* One line "time text"; dropped before the log path is set. */
static void log_line(const char *fmt, ...)
{
    pthread_mutex_lock(&log_lock);
    FILE *f = log_file[0] ? fopen(log_file, "a") : NULL;
    if (f) {
        char when[32];
        time_t now = time(NULL);
        strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
        fprintf(f, "%s ", when);
        va_list ap;
        va_start(ap, fmt);
        vfprintf(f, fmt, ap);
        va_end(ap);
        fputc('\n', f);
        fclose(f);
    }
    pthread_mutex_unlock(&log_lock);
}

#define STR(s) ((s) ? (s) : "(null)")
