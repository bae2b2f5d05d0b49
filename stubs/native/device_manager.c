/*
 * Stand-in for DeviceManager.dll, the native device manager behind
 * src/DeviceManagerLogic/DeviceManagerAPI.cs, DeviceAPI.cs and DeviceListAPI.cs (not the real
 * library; no ADB, no USB). After Start it reports, on its own thread, ADB ready and the one
 * phone of EVLAZO_PHONE (stub.h) as found and prepared, or no phone when that is unset.
 * Every call and every event appends one line to the file given to DeviceManagerSetLogFilePath.
 * Handles are small numbers, so they fit the 32-bit handles of the managed side.
 */
#include <stdint.h>
#include <unistd.h>
#include "stub.h"

typedef int (*DeviceManagerCallback)(void *handle, uint32_t msg, uint32_t wparam, uint32_t lparam);

/* Messages and work states, as DeviceManager.cs numbers them. */
enum { ADB_INIT_EVENT = 1283, ADB_WORK_NOTIFY = 1290, INIT_EVENT = 1293 };
enum { BEGIN_EVENT_WORK = 1, END_EVENT_WORK_COMPLETED = 2 };

#define PHONE 1u    /* the device handle */

static DeviceManagerCallback callback;
static struct phone phone;

static void event(uint32_t msg, uint32_t wparam, uint32_t lparam)
{
    int ret = callback ? callback(NULL, msg, wparam, lparam) : 0;
    log_line("event %u wParam=%u lParam=%u -> %d", msg, wparam, lparam, ret);
}

static void *work(void *arg)
{
    usleep(500 * 1000);     /* the caller finishes its set-up after Start returns */
    event(ADB_INIT_EVENT, END_EVENT_WORK_COMPLETED, 0);
    int found = phone_get(&phone);
    event(ADB_WORK_NOTIFY, END_EVENT_WORK_COMPLETED, found ? 1u | 1u << 16 : 0);
    if (found) {
        event(INIT_EVENT, BEGIN_EVENT_WORK, PHONE);
        event(INIT_EVENT, END_EVENT_WORK_COMPLETED, PHONE);
    }
    return NULL;
}

void DeviceManagerSetLogFilePath(const char *path) { log_set(path, NULL); log_line("DeviceManagerSetLogFilePath path=%s", STR(path)); }
void DeviceManagerSetDaemonStartCmdline(const char *cmdline) { log_line("DeviceManagerSetDaemonStartCmdline cmdline=%s", STR(cmdline)); }
void DeviceManagerSetADBPath(const char *path) { log_line("DeviceManagerSetADBPath path=%s", STR(path)); }
void DeviceManagerSetDaemonLocalDir(const char *dir) { log_line("DeviceManagerSetDaemonLocalDir dir=%s", STR(dir)); }
void DeviceManagerSetServiceLocalDir(const char *dir) { log_line("DeviceManagerSetServiceLocalDir dir=%s", STR(dir)); }

void DeviceManagerStart(DeviceManagerCallback cb, void *notifyWnd, void *ownerWnd)
{
    pthread_t thread;
    log_line("DeviceManagerStart");
    callback = cb;
    if (pthread_create(&thread, NULL, work, NULL) == 0)
        pthread_detach(thread);
}

void DeviceManagerStartActive(const char *vid) { log_line("DeviceManagerStartActive vid=%s", STR(vid)); }
void DeviceManagerScan(void) { log_line("DeviceManagerScan"); }

/* Texts of the phone; "" for any other handle. */
static const char *text(uint32_t device, const char *value)
{
    return device == PHONE && phone_get(&phone) ? value : "";
}

const char *DeviceGetADBSerial(uint32_t device) { return text(device, phone.serial); }
const char *DeviceGetUSBSerial(uint32_t device) { return text(device, phone.serial); }
const char *DeviceGetUSBVendor(uint32_t device) { return text(device, "Google Inc."); }
const char *DeviceGetUSBProduct(uint32_t device) { return text(device, phone.model); }
const char *DeviceGetProductModel(uint32_t device) { return text(device, phone.model); }
const char *DeviceGetProductManufacturer(uint32_t device) { return text(device, "Stand-in"); }
const char *DeviceGetProductBrand(uint32_t device) { return text(device, "Stand-in"); }
const char *DeviceGetSDKVersion(uint32_t device) { return text(device, "30"); }
const char *DeviceGetConnectionTypeString(uint32_t device) { return text(device, "USB"); }

/* Local forwards: control, native screen, push data, java control, screen, audio. */
const short *DeviceGetPorts(uint32_t device)
{
    static const short ports[6] = { 10001, 10002, 10005, 10003, 10004, 10006 };
    return ports;
}

uint32_t DeviceGetVid(uint32_t device) { return device == PHONE ? 0x18D1 : 0; }
uint32_t DeviceGetPid(uint32_t device) { return device == PHONE ? 0x4EE7 : 0; }
uint32_t DeviceGetFlags(uint32_t device) { return 0; }
int DeviceGetError(uint32_t device) { return 0; }
int DeviceIsInterfaceEnabled(uint32_t device) { return device == PHONE; }
int DeviceIsDriverInstalled(uint32_t device) { return device == PHONE; }
int DeviceIsDriverStarted(uint32_t device) { return device == PHONE; }

/* No device list is ever reported. */
int DeviceListLength(uint32_t list) { return 0; }
uint32_t DeviceListGetByIndex(uint32_t list, int index) { return 0; }
