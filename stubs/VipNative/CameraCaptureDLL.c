/* Stand-in for CameraCaptureDLL.DLL, the capture driver of the USB fibre inspection probe that
 * the VIP application calls through 011 CameraCaptureNative. There is no camera: the stand-in
 * answers the calls plainly and, when a still image is triggered, delivers one plain frame (a
 * mid-grey 640 x 480 picture, the probe's size, 24-bit BGR rows) through the registered frame
 * callback; starting reports that media type through the media type callback. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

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

int Init(void *hWnd) { (void)hWnd; return 1; }
void SetEventsWindow(void *hWnd) { (void)hWnd; }
int RegisterCallback(FrameProcessed callback) { frameCallback = callback; return 1; }
int RegisterMediaTypeCallback(MediaTypeSet callback) { mediaTypeCallback = callback; return 1; }

int Start(void)
{
    if (mediaTypeCallback)
        mediaTypeCallback(FRAME_HEIGHT, FRAME_WIDTH, FRAME_SIZE, FRAME_STRIDE);
    return 1;
}

int Stop(void) { return 1; }
int ShutDown(void) { return 1; }
void RefreshLiveImage(void) { }
int SetWindowPosition(int left, int top, int right, int bottom) { (void)left; (void)top; (void)right; (void)bottom; return 1; }

void TriggerStillImage(void)
{
    if (!frame) {
        frame = malloc(FRAME_SIZE);
        if (!frame)
            return;
        memset(frame, FRAME_GREY, FRAME_SIZE);
    }
    if (frameCallback)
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
