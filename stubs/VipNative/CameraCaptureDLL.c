/* Stand-in for CameraCaptureDLL.DLL, the capture driver of the USB fibre inspection probe that
 * the VIP application calls through 011 CameraCaptureNative. There is no camera: the stand-in
 * answers the calls plainly and, when a still image is triggered, delivers one plain frame (a
 * mid-grey 640 x 480 picture, the probe's size, 24-bit BGR rows) through the registered frame
 * callback; starting reports that media type through the media type callback.
 * Live view: as the driver draws its video into the window Init names, in the rectangle
 * SetWindowPosition sets, the stand-in draws the frame there (scaled) about ten times a second
 * while started. Mono's Windows Forms handles are X window ids, so it draws through its own
 * connection to the display with libX11, loaded when first needed (no display, no live view). */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define FRAME_WIDTH 640
#define FRAME_HEIGHT 480
#define FRAME_STRIDE (FRAME_WIDTH * 3)
#define FRAME_SIZE (FRAME_STRIDE * FRAME_HEIGHT)
#define FRAME_GREY 128

typedef void (*FrameProcessed)(void *buffer, int len, int height, int width, int stride);
typedef void (*MediaTypeSet)(int height, int width, int size, int stride);

static FrameProcessed frameCallback;
static MediaTypeSet mediaTypeCallback;
static uint8_t *frame;

static unsigned long window;
static int winLeft, winTop, winWidth = FRAME_WIDTH, winHeight = FRAME_HEIGHT;
static pthread_t liveThread;
static volatile int live;

/* The few libX11 calls the live view makes. */
typedef int (*XErrorHandler)(void *display, void *event);
static struct {
    void *(*OpenDisplay)(const char *);
    int (*DefaultScreen)(void *);
    int (*DefaultDepth)(void *, int);
    void *(*DefaultVisual)(void *, int);
    void *(*CreateGC)(void *, unsigned long, unsigned long, void *);
    void *(*CreateImage)(void *, void *, unsigned, int, int, char *, unsigned, unsigned, int, int);
    int (*PutImage)(void *, unsigned long, void *, void *, int, int, int, int, unsigned, unsigned);
    int (*Flush)(void *);
    int (*Free)(void *);
    int (*FreeGC)(void *, void *);
    int (*CloseDisplay)(void *);
    XErrorHandler (*SetErrorHandler)(XErrorHandler);
} x;
static void *liveDisplay;
static XErrorHandler otherErrorHandler;

/* A window closed under the live view is no fault of the program's own connection. */
static int OnXError(void *display, void *event)
{
    return display == liveDisplay || !otherErrorHandler ? 0 : otherErrorHandler(display, event);
}

static int LoadX11(void)
{
    static void *lib;
    if (lib)
        return 1;
    void *l = dlopen("libX11.so.6", RTLD_NOW);
    if (!l)
        return 0;
    const char *names[] = { "XOpenDisplay", "XDefaultScreen", "XDefaultDepth", "XDefaultVisual", "XCreateGC",
        "XCreateImage", "XPutImage", "XFlush", "XFree", "XFreeGC", "XCloseDisplay", "XSetErrorHandler" };
    void **slots = (void **)&x;
    for (size_t i = 0; i < sizeof names / sizeof *names; i++)
        if (!(slots[i] = dlsym(l, names[i])))
            return 0;
    lib = l;
    otherErrorHandler = x.SetErrorHandler(OnXError);
    return 1;
}

static void *LiveView(void *unused)
{
    (void)unused;
    void *display = x.OpenDisplay(NULL);
    if (!display)
        return NULL;
    int screen = x.DefaultScreen(display);
    void *gc = x.CreateGC(display, window, 0, NULL);
    liveDisplay = display;
    while (live) {
        int left = winLeft, top = winTop, width = winWidth, height = winHeight;
        /* a 24-bit display holds 32 bits a pixel: blue, green, red, unused */
        uint8_t *pixels = width > 0 && height > 0 ? malloc((size_t)width * height * 4) : NULL;
        if (pixels && x.DefaultDepth(display, screen) == 24) {
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++) {
                    const uint8_t *src = frame + (size_t)(row * FRAME_HEIGHT / height) * FRAME_STRIDE + (col * FRAME_WIDTH / width) * 3;
                    uint8_t *dst = pixels + ((size_t)row * width + col) * 4;
                    dst[0] = src[0]; dst[1] = src[1]; dst[2] = src[2]; dst[3] = 0;
                }
            void *image = x.CreateImage(display, x.DefaultVisual(display, screen), 24, 2 /* ZPixmap */, 0,
                                        (char *)pixels, (unsigned)width, (unsigned)height, 32, width * 4);
            if (image) {
                x.PutImage(display, window, gc, image, 0, 0, left, top, (unsigned)width, (unsigned)height);
                x.Flush(display);
                x.Free(image);
            }
        }
        free(pixels);
        struct timespec pause = { 0, 100 * 1000 * 1000 };
        nanosleep(&pause, NULL);
    }
    x.FreeGC(display, gc);
    x.CloseDisplay(display);
    return NULL;
}

static int MakeFrame(void)
{
    if (!frame) {
        frame = malloc(FRAME_SIZE);
        if (!frame)
            return 0;
        memset(frame, FRAME_GREY, FRAME_SIZE);
    }
    return 1;
}

int Init(void *hWnd) { window = (unsigned long)(uintptr_t)hWnd; return 1; }
void SetEventsWindow(void *hWnd) { (void)hWnd; }
int RegisterCallback(FrameProcessed callback) { frameCallback = callback; return 1; }
int RegisterMediaTypeCallback(MediaTypeSet callback) { mediaTypeCallback = callback; return 1; }

int Start(void)
{
    if (mediaTypeCallback)
        mediaTypeCallback(FRAME_HEIGHT, FRAME_WIDTH, FRAME_SIZE, FRAME_STRIDE);
    if (!live && window && MakeFrame() && LoadX11()) {
        live = 1;
        if (pthread_create(&liveThread, NULL, LiveView, NULL) != 0)
            live = 0;
    }
    return 1;
}

int Stop(void)
{
    if (live) {
        live = 0;
        pthread_join(liveThread, NULL);
    }
    return 1;
}

int ShutDown(void) { return Stop(); }
void RefreshLiveImage(void) { }

int SetWindowPosition(int left, int top, int right, int bottom)
{
    winLeft = left;
    winTop = top;
    winWidth = right - left;
    winHeight = bottom - top;
    return 1;
}

void TriggerStillImage(void)
{
    if (MakeFrame() && frameCallback)
        frameCallback(frame, FRAME_SIZE, FRAME_HEIGHT, FRAME_WIDTH, FRAME_STRIDE);
}

/* Copies rows from a top-down frame into a bottom-up bitmap: source row i goes to the row i
 * rows above dst. */
void CopyBitmap(uint8_t *dst, const uint8_t *src, int dstStride, int srcStride, int rows)
{
    int width = dstStride < srcStride ? dstStride : srcStride;
    for (int i = 0; i < rows; i++)
        memcpy(dst - (intptr_t)i * dstStride, src + (intptr_t)i * srcStride, (size_t)width);
}

void CopyBitmapDirect(uint8_t *dst, const uint8_t *src, int size) { memcpy(dst, src, (size_t)size); }
