/*
 * Stand-in for screen_client32.dll, the screen client that src/ConnectAPI.cs calls to decode the
 * phone's stream into a window, record it and play its sound (not the real library; no stream,
 * nothing drawn). Every call appends one line with its arguments to screen_client.log in the
 * folder given to set_screen_log_path. A client reports the picture size of the EVLAZO_PHONE
 * phone (stub.h) through its callback when it starts, and its frame is blank (all zero); with no
 * phone there is no picture.
 */
#include <stdint.h>
#include "stub.h"

typedef void (*ScreenCallback)(int flag, uint32_t msg, int wparam, uint64_t lparam);

struct client { int width, height; };

/* Screen messages, as Connection.cs numbers them. */
enum { SCR_MSG_PICTURE_SIZE = 1 };

void *start_screen_client(const char *ip, int port, void *hWnd, ScreenCallback cb, int mode)
{
    struct phone p;
    struct client *c = calloc(1, sizeof *c);
    phone_get(&p);
    c->width = p.width;
    c->height = p.height;
    log_line("start_screen_client ip=%s port=%d mode=%d", STR(ip), port, mode);
    if (cb && c->width > 0 && c->height > 0)
        cb(0, SCR_MSG_PICTURE_SIZE, c->width, c->height);
    return c;
}

void stop_screen_client(void *h, int status) { log_line("stop_screen_client status=%d", status); free(h); }
int refresh_screen(void *h) { log_line("refresh_screen"); return 0; }

int screen_setting(void *h, int decoder, int renderer, int fps, int logo, int timestamp)
{
    log_line("screen_setting decoder=%d renderer=%d fps=%d logo=%d timestamp=%d", decoder, renderer, fps, logo, timestamp);
    return 0;
}

int screen_effect_setting(void *h, int flag, int brightness, int saturation, int contrast, int reserved)
{
    log_line("screen_effect_setting flag=%d brightness=%d saturation=%d contrast=%d reserved=%d", flag, brightness, saturation, contrast, reserved);
    return 0;
}

/* The caller sizes data as width * height * 4 (BGRA). */
int get_screen_data(void *h, uint8_t *data)
{
    struct client *c = h;
    if (c->width <= 0 || c->height <= 0)
        return -1;
    memset(data, 0, (size_t)c->width * c->height * 4);
    return 0;
}

int start_recording_client(void *h, const char *path, int src_w, int src_h, int angle, int open_watermark, int open_mic, int is4screen, int quality, int caller)
{
    log_line("start_recording_client path=%s src=%dx%d angle=%d watermark=%d mic=%d is4screen=%d quality=%d caller=%d",
             STR(path), src_w, src_h, angle, open_watermark, open_mic, is4screen, quality, caller);
    return 0;
}

int start_audio_client(void *h, const char *ip, int port) { log_line("start_audio_client ip=%s port=%d", STR(ip), port); return 0; }
void stop_audio_client(void *h) { log_line("stop_audio_client"); }
int stop_recording_client(void *h) { log_line("stop_recording_client"); return 0; }
int suspend_screen_client(void *h, int state) { log_line("suspend_screen_client state=%d", state); return 0; }

/* No graphics card to ask: no AVC or HEVC decoding. */
const char *check_d3d_info(int *avc, int *hevc)
{
    *avc = 0;
    *hevc = 0;
    return "Stand-in (no GPU)";
}

int set_screen_log_path(const char *path) { log_set(path, "screen_client.log"); log_line("set_screen_log_path path=%s", STR(path)); return 0; }
int play_audio_client(void *h, int play) { log_line("play_audio_client play=%d", play); return 0; }
