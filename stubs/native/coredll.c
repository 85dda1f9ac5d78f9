/* Stand-in for coredll, the Windows CE system library, for the entry points the program calls on
 * the GUI's start path and in the system services (031 HidController, Volume, SystemClock.Time;
 * 036's clock and date/time dialog; 039 CaptureScreen; the entry boxes' caret, the window calls,
 * 064's disk space). Mono finds it through the dllmap in ZENDARO.dll.config. There is no cursor,
 * touch panel, HID device, display driver or sound device behind it: their calls succeed and do
 * nothing, "HID1:" is never found, the wave-out volume is kept here, and the system time is the
 * host's clock moved by the difference to the last time set (kept here; the host's clock itself
 * is not set). */
#define _DEFAULT_SOURCE /* timegm */
#include <stdint.h>
#include <time.h>
#include <sys/statvfs.h>

typedef struct {
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static uint32_t wave_out_volume = 0xFFFFFFFFu; /* both channels at full volume */

/* Any non-zero value is a device context; no drawing goes through it. */
void *GetDC(void *hwnd) { (void)hwnd; return (void *)1; }

int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }

int BitBlt(void *hdc_dest, int x, int y, int width, int height, void *hdc_src, int x_src, int y_src, uint32_t rop)
{
    (void)hdc_dest; (void)x; (void)y; (void)width; (void)height; (void)hdc_src; (void)x_src; (void)y_src; (void)rop;
    return 1;
}

/* Display driver escapes (cursor and touch panel on/off). */
int ExtEscape(void *hdc, int escape, int input_size, const char *input, int output_size, char *output)
{
    (void)hdc; (void)escape; (void)input_size; (void)input; (void)output_size; (void)output;
    return 1;
}

int SetCursorPos(int x, int y) { (void)x; (void)y; return 1; }

void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, uint32_t data, uintptr_t extra_info)
{
    (void)flags; (void)dx; (void)dy; (void)data; (void)extra_info;
}

/* No device is registered, so every search ends at once with INVALID_HANDLE_VALUE. */
void *FindFirstDevice(int search_type, const void *search_param, void *device_info)
{
    (void)search_type; (void)search_param; (void)device_info;
    return (void *)(intptr_t)-1;
}

int FindClose(void *find_handle) { (void)find_handle; return 1; }

int PlaySound(const uint16_t *sound, void *module, uint32_t flags)
{
    (void)sound; (void)module; (void)flags;
    return 1;
}

uint32_t waveOutSetVolume(void *wave_out, uint32_t volume)
{
    (void)wave_out;
    wave_out_volume = volume;
    return 0; /* MMSYSERR_NOERROR */
}

uint32_t waveOutGetVolume(void *wave_out, uint32_t *volume)
{
    (void)wave_out;
    *volume = wave_out_volume;
    return 0;
}

static int64_t time_set_offset_ms; /* the time set less the host clock's time then */

static int64_t host_ms(void)
{
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    return (int64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000;
}

/* The host clock moved by the time set, in UTC or in the host's time zone. */
static void host_time(SYSTEMTIME *st, int local)
{
    int64_t ms = host_ms() + time_set_offset_ms;
    time_t seconds = (time_t)(ms / 1000);
    struct tm t;
    if (local)
        localtime_r(&seconds, &t);
    else
        gmtime_r(&seconds, &t);
    st->wYear = (uint16_t)(t.tm_year + 1900);
    st->wMonth = (uint16_t)(t.tm_mon + 1);
    st->wDayOfWeek = (uint16_t)t.tm_wday;
    st->wDay = (uint16_t)t.tm_mday;
    st->wHour = (uint16_t)t.tm_hour;
    st->wMinute = (uint16_t)t.tm_min;
    st->wSecond = (uint16_t)t.tm_sec;
    st->wMilliseconds = (uint16_t)(ms % 1000);
}

/* Keeps the time set (UTC or local) as its difference to the host clock. */
static int set_time(const SYSTEMTIME *st, int local)
{
    struct tm t = {0};
    time_t seconds;
    t.tm_year = st->wYear - 1900;
    t.tm_mon = st->wMonth - 1;
    t.tm_mday = st->wDay;
    t.tm_hour = st->wHour;
    t.tm_min = st->wMinute;
    t.tm_sec = st->wSecond;
    t.tm_isdst = -1;
    seconds = local ? mktime(&t) : timegm(&t);
    if (seconds == (time_t)-1)
        return 0;
    time_set_offset_ms = (int64_t)seconds * 1000 + st->wMilliseconds - host_ms();
    return 1;
}

void GetSystemTime(SYSTEMTIME *st) { host_time(st, 0); }

void GetLocalTime(SYSTEMTIME *st) { host_time(st, 1); }

int SetSystemTime(const SYSTEMTIME *st) { return set_time(st, 0); }

int SetLocalTime(const SYSTEMTIME *st) { return set_time(st, 1); }

/* The control panel's sweep window (064) reads the window of a button from the mouse capture and
 * sets its multiline style. Mono keeps the capture and the controls' styles itself: no native
 * window holds the capture, a window's long values read 0 and setting one changes nothing. */
void *GetCapture(void) { return 0; }

int GetWindowLong(void *hwnd, int index) { (void)hwnd; (void)index; return 0; }

int SetWindowLong(void *hwnd, int index, int new_long) { (void)hwnd; (void)index; (void)new_long; return 0; }

/* The GUI hides the caret of its entry boxes while they have the focus and shows it again after;
 * Mono's text boxes draw their own caret, so there is none here to hide. */
int HideCaret(void *hwnd) { (void)hwnd; return 1; }

int ShowCaret(void *hwnd) { (void)hwnd; return 1; }

/* Mono's windows are not the window manager's native windows: none is the foreground window, and
 * showing or minimizing one through its handle changes nothing. */
void *GetForegroundWindow(void) { return 0; }

int ShowWindow(void *hwnd, int command) { (void)hwnd; (void)command; return 1; }

/* Free and total bytes of the file system that holds the folder (064's image copy checks room). */
int GetDiskFreeSpaceEx(const char *directory, uint64_t *free_available, uint64_t *total, uint64_t *total_free)
{
    struct statvfs fs;
    if (statvfs(directory, &fs) != 0)
        return 0;
    *free_available = (uint64_t)fs.f_bavail * fs.f_frsize;
    *total = (uint64_t)fs.f_blocks * fs.f_frsize;
    *total_free = (uint64_t)fs.f_bfree * fs.f_frsize;
    return 1;
}
