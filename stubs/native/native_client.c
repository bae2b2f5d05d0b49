/*
 * Stand-in for native_client.dll, the control channel to the phone that src/ConnectAPI.cs calls
 * (not the real library; no phone, no protocol). Every call appends one line with its arguments
 * to native_client.log in the folder given to set_log_path and returns 0. A "get" answers at once
 * through the device's callback with the message that ConnectionLogic/Connection.cs reads; the
 * phone is the one of EVLAZO_PHONE (stub.h); device_connect refuses when there is none. A
 * snapshot is a blank BMP of the phone's size; one into a buffer is answered from a thread of its
 * own after the call returns, as a device answers. vip_check always refuses.
 */
#include <stdint.h>
#include <unistd.h>
#include "stub.h"

typedef void (*ControlCallback)(void *obj, uint32_t msg, uint32_t wparam, uint64_t lparam);

struct device { ControlCallback cb; void *obj; };
struct mtouch { int reserved; int id[10]; int x[10]; int y[10]; int st[10]; };

/* Control messages, as Connection.cs numbers them. */
enum {
    MSG_DISCONNECTED = 1, MSG_DEV_INFO, MSG_ALIAS, MSG_IMEI, MSG_RESOLUTION_LIST, MSG_ROTATION,
    MSG_TOP_APK, MSG_SNAPSHOT, MSG_SCREEN_LOCKED, MSG_SCREEN_UNLOCKED, MSG_IME, MSG_VIP_REPLY
};

static void answer(void *dev, uint32_t msg, uint32_t wparam, uint64_t lparam)
{
    struct device *d = dev;
    if (d && d->cb)
        d->cb(d->obj, msg, wparam, lparam);
}

static void put32(uint8_t *p, uint32_t v)
{
    p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}

/* Length of a blank (black) 24-bit BMP of the phone's size, 1x1 without a phone; the image is
   written to buf when size holds it. */
static uint32_t blank_bmp(uint8_t *buf, uint32_t size)
{
    struct phone p;
    phone_get(&p);
    uint32_t w = p.width > 0 ? p.width : 1, h = p.height > 0 ? p.height : 1;
    uint32_t row = (w * 3 + 3) & ~3u, len = 54 + row * h;
    if (buf && size >= len) {
        memset(buf, 0, len);
        buf[0] = 'B'; buf[1] = 'M';
        put32(buf + 2, len); put32(buf + 10, 54); put32(buf + 14, 40);
        put32(buf + 18, w); put32(buf + 22, h);
        buf[26] = 1; buf[28] = 24;
        put32(buf + 34, row * h);
    }
    return len;
}

static int write_bmp(const char *file)
{
    uint32_t len = blank_bmp(NULL, 0);
    uint8_t *buf = malloc(len);
    FILE *f = file ? fopen(file, "wb") : NULL;
    int ret = -1;
    if (buf && f) {
        blank_bmp(buf, len);
        ret = fwrite(buf, 1, len, f) == len ? (int)len : -1;
    }
    if (f) fclose(f);
    free(buf);
    return ret;
}

void *device_create(const char *ip, int *port, ControlCallback cb, void *obj)
{
    struct device *d = calloc(1, sizeof *d);
    d->cb = cb;
    d->obj = obj;
    log_line("device_create ip=%s ports=%d,%d,%d", STR(ip), port[0], port[1], port[2]);
    return d;
}

int device_destroy(void *dev) { log_line("device_destroy"); free(dev); return 0; }
int device_connect(void *dev, uint32_t id)
{
    struct phone p;
    log_line("device_connect id=%u", id);
    return phone_get(&p) ? 0 : -1;
}
int device_disconnect(void *dev) { log_line("device_disconnect"); return 0; }

int get_resolution_list(void *dev)
{
    static int list[] = { 1080, 720, 640, 480 };
    log_line("get_resolution_list");
    answer(dev, MSG_RESOLUTION_LIST, 4, (uint64_t)(uintptr_t)list);
    return 0;
}

int set_resolution(void *dev, int res) { log_line("set_resolution res=%d", res); return 0; }
int set_gop(void *dev, int gop) { log_line("set_gop gop=%d", gop); return 0; }
int get_keyframe(void *dev) { log_line("get_keyframe"); return 0; }
int set_pause(void *dev, int state) { log_line("set_pause state=%d", state); return 0; }
int set_encoder(void *dev, int encoder, int quality) { log_line("set_encoder encoder=%d quality=%d", encoder, quality); return 0; }

int get_top_apk(void *dev)
{
    struct phone p;
    phone_get(&p);
    log_line("get_top_apk");
    answer(dev, MSG_TOP_APK, 0, (uint64_t)(uintptr_t)p.package);
    return 0;
}

int mulit_touch_event(void *dev, struct mtouch *mt)
{
    char text[1024] = "";
    for (int i = 0, n = 0; i < 10; i++)
        n += snprintf(text + n, sizeof text - n, " %d:%d,%d,%d", mt->id[i], mt->x[i], mt->y[i], mt->st[i]);
    log_line("mulit_touch_event reserved=%d id:x,y,st=%s", mt->reserved, text);
    return 0;
}

int mouse_events(void *dev, uint32_t socket, int x, int y, int state) { log_line("mouse_events socket=%u x=%d y=%d state=%d", socket, x, y, state); return 0; }
int key_event(void *dev, uint32_t socket, int key, int state) { log_line("key_event socket=%u key=%d state=%d", socket, key, state); return 0; }

/* Refuses: no valid reply (the user's data is not written down). */
int vip_check(void *dev, int flag, int state, const char *server, const char *usr_info)
{
    log_line("vip_check flag=%d state=%d server=%s refused", flag, state, STR(server));
    answer(dev, MSG_VIP_REPLY, 0, 0);
    return -1;
}

int auto_sleep(void *dev, int isbright) { log_line("auto_sleep isbright=%d", isbright); return 0; }
int set_bright_lowest(void *dev, int yes) { log_line("set_bright_lowest yes=%d", yes); return 0; }
int input_text(void *dev, int type, const char *tx) { log_line("input_text type=%d text=%s", type, STR(tx)); return 0; }
int set_alias(void *dev, const char *alias) { log_line("set_alias alias=%s", STR(alias)); return 0; }

int get_alias(void *dev)
{
    struct phone p;
    phone_get(&p);
    log_line("get_alias");
    answer(dev, MSG_ALIAS, 0, (uint64_t)(uintptr_t)p.model);
    return 0;
}

int get_dev_info(void *dev)
{
    struct phone p;
    char json[512];
    phone_get(&p);
    snprintf(json, sizeof json, "{\"serial\":\"%s\",\"model\":\"%s\",\"width\":%d,\"height\":%d,"
             "\"angle\":0,\"encode_mode\":6,\"multi_touch\":true}", p.serial, p.model, p.width, p.height);
    log_line("get_dev_info");
    answer(dev, MSG_DEV_INFO, 0, (uint64_t)(uintptr_t)json);
    return 0;
}

int project_start(void *dev, int res, int enc, int qua, int gop, int qua_r) { log_line("project_start res=%d enc=%d qua=%d gop=%d qua_r=%d", res, enc, qua, gop, qua_r); return 0; }
int project_set_encoder(void *dev, int res, int enc, int qua, int gop, int qua_r) { log_line("project_set_encoder res=%d enc=%d qua=%d gop=%d qua_r=%d", res, enc, qua, gop, qua_r); return 0; }
int project_disconnect(void *dev) { log_line("project_disconnect"); return 0; }

int set_mouse_calibration_model(void *dev, int model) { log_line("set_mouse_calibration_model model=%d", model); return 0; }
int get_mouse_suspension(void *dev) { log_line("get_mouse_suspension"); return 0; }
int set_mouse_show(void *dev, int isshow) { log_line("set_mouse_show isshow=%d", isshow); return 0; }
int set_mouse_location(void *dev, int isout, int drag, int x, int y) { log_line("set_mouse_location isout=%d drag=%d x=%d y=%d", isout, drag, x, y); return 0; }

int snapshot2file(void *dev, int id, const char *file, uint32_t flag, int quality, int l, int t, int r, int b)
{
    log_line("snapshot2file id=%d file=%s flag=%u quality=%d rect=%d,%d,%d,%d", id, STR(file), flag, quality, l, t, r, b);
    answer(dev, MSG_SNAPSHOT, id, (uint64_t)(int64_t)write_bmp(file));
    return 0;
}

struct snapshot_done { struct device dev; int id; int64_t val; };

static void *snapshot_answer(void *arg)
{
    struct snapshot_done *done = arg;
    usleep(100 * 1000);     /* the caller stores its buffer after the call returns */
    answer(&done->dev, MSG_SNAPSHOT, done->id, (uint64_t)done->val);
    free(done);
    return NULL;
}

/* The image is written while the buffer is the caller's to write; "done" comes afterwards. */
int snapshot2buffer(void *dev, int id, uint8_t *buffer, uint32_t size, int quality, int l, int t, int r, int b)
{
    uint32_t len = blank_bmp(buffer, size);
    struct snapshot_done *done = malloc(sizeof *done);
    pthread_t thread;
    log_line("snapshot2buffer id=%d size=%u quality=%d rect=%d,%d,%d,%d", id, size, quality, l, t, r, b);
    done->dev = *(struct device *)dev;
    done->id = id;
    done->val = size >= len ? (int)len : -1;
    if (pthread_create(&thread, NULL, snapshot_answer, done) == 0)
        pthread_detach(thread);
    else
        free(done);
    return 0;
}

int url_upload(void *dev, const char *apkname, const char *packagename, const char *apkurl, const char *iconurl, const char *tgversion)
{
    log_line("url_upload apkname=%s packagename=%s apkurl=%s iconurl=%s tgversion=%s",
             STR(apkname), STR(packagename), STR(apkurl), STR(iconurl), STR(tgversion));
    return 0;
}

int wakeup(void *dev, uint32_t st) { log_line("wakeup st=%u", st); return 0; }
int set_log_path(const char *path) { log_set(path, "native_client.log"); log_line("set_log_path path=%s", STR(path)); return 0; }

int get_imei(void *dev)
{
    struct phone p;
    phone_get(&p);
    log_line("get_imei");
    /* The stand-in phone has no IMEI of its own: its serial stands for it. */
    answer(dev, MSG_IMEI, 0, (uint64_t)(uintptr_t)p.serial);
    return 0;
}

/* The phone's app list: <path>/apps.properties, "package=label" for the app in front when
   EVLAZO_PHONE names both. */
int download_app_folder(void *dev, const char *path)
{
    struct phone p;
    char file[4096];
    log_line("download_app_folder path=%s", STR(path));
    if (!path || !phone_get(&p))
        return -1;
    snprintf(file, sizeof file, "%s/apps.properties", path);
    FILE *f = fopen(file, "w");
    if (!f)
        return -1;
    if (p.label[0])
        fprintf(f, "%s=%s\n", p.package, p.label);
    fclose(f);
    return 0;
}
