/* Stand-in for the VIP application's native libraries (libVIPImage.dll, libPDF.dll): the image
 * model they share and its files. An image keeps its pixels (BGR, 3 bytes a pixel, rows packed),
 * the probe module, tip, pixel density and time stamp, the test profile (name, core and cladding
 * diameters, zones with their pass/fail rules) and the analysis results. A .vipi file and a .vipp
 * profile are plain text, one "key=value" a line; a .vipi ends with "pixels=<w> <h>" and the raw
 * pixels. Paths come from Windows code: backslashes are read as slashes. */
#ifndef VIPI_H
#define VIPI_H

#include <stdint.h>

#define VIP_TEXT 256
#define VIP_MAX_ZONES 16

typedef struct {
    char name[VIP_TEXT];
    double inner, outer;
    int failAreaEnabled;      double failArea;
    int ignoreAreaEnabled;    double ignoreArea;
    int failCountEnabled;     int failCount;
    int failScratchEnabled;   double failScratch;
    int ignoreScratchEnabled; double ignoreScratch;
    int failScratchCountEnabled; int failScratchCount;
    /* analysis results */
    uint32_t passFail, defects, scratches;
    double defectArea;
    int overlay;
} VipZone;

typedef struct {
    uint32_t width, height;
    uint8_t *pixels;
    double pixelDensity;
    uint32_t module, tip, unit;
    uint32_t time[6];
    char profileName[VIP_TEXT];
    double coreUM, cladUM;
    int zoneCount;
    VipZone zones[VIP_MAX_ZONES];
    int analyzed;
    uint32_t globalPassFail;
    int coreOverlay, cladOverlay, defectOverlay, scratchOverlay;
} VipImage;

/* A file path from the managed side (UTF-16 or UTF-8) as a local UTF-8 path. */
void vip_path_from_utf16(const uint16_t *ws, char *out, int size);
void vip_path_from_utf8(const char *s, char *out, int size);

/* 0 on success, 1 when the file cannot be opened or read. */
int vip_load(VipImage *img, const char *path, int withPixels);
int vip_save(const VipImage *img, const char *path);

#endif
