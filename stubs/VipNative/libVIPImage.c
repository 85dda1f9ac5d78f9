/* Stand-in for libVIPImage.dll, the fibre end-face image analysis library that the VIP
 * application calls through 011 VipImageWrapper (the exports it reaches). It keeps everything set
 * on an image (pixels, probe module and tip, pixel density, time stamp, profile, zones and their
 * pass/fail rules, overlay switches), loads and saves images as PNG through libgdiplus, and keeps
 * .vipi images and .vipp profiles in its own plain format (vipi.h). Its analysis is plain: an
 * image with zones finds no defects and no scratches, so every zone and the image pass. */
#include "vipi.h"
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

typedef struct { uint8_t red, green, blue; } VipColor;

#define IMG(p) ((VipImage *)(p))
#define ZONE_OK(img, z) ((img) && (z) >= 0 && (int)(z) < (img)->zoneCount)

/* ---- GDI+ flat API (libgdiplus) for PNG ---- */
typedef struct { uint32_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread; int SuppressExternalCodecs; } GdiplusStartupInput;
typedef struct { uint32_t Width, Height; int32_t Stride; int32_t PixelFormat; void *Scan0; uintptr_t Reserved; } GdipBitmapData;
typedef struct { int32_t X, Y, Width, Height; } GdipRect;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GdipGuid;
int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
int GdipCreateBitmapFromFile(const uint16_t *filename, void **bitmap);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, void **bitmap);
int GdipGetImageWidth(void *image, uint32_t *width);
int GdipGetImageHeight(void *image, uint32_t *height);
int GdipBitmapLockBits(void *bitmap, const GdipRect *rect, uint32_t flags, int32_t format, GdipBitmapData *data);
int GdipBitmapUnlockBits(void *bitmap, GdipBitmapData *data);
int GdipSaveImageToFile(void *image, const uint16_t *filename, const GdipGuid *encoder, const void *params);
int GdipDisposeImage(void *image);

#define PixelFormat24bppRGB 0x00021808
static const GdipGuid PngEncoder = { 0x557CF406, 0x1A04, 0x11D3, { 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E } };

static void gdiplus_start(void)
{
    static int started;
    if (!started) {
        uintptr_t token;
        GdiplusStartupInput input = { 1, NULL, 0, 0 };
        GdiplusStartup(&token, &input, NULL);
        started = 1;
    }
}

/* The path for GDI+, which reads UTF-16: backslashes as slashes, no doubled separators. */
static void utf16_path(const uint16_t *ws, uint16_t *wide, int size)
{
    int n = 0;
    for (; ws && *ws && n < size - 1; ws++) {
        uint16_t c = (*ws == '\\') ? '/' : *ws;
        if (c == '/' && n > 0 && wide[n - 1] == '/')
            continue;
        wide[n++] = c;
    }
    wide[n] = 0;
}

/* ---- colours (shared by all images) ---- */
static VipColor passColor, failColor, coreColor, cladColor, scratchColor, zoneColors[VIP_MAX_ZONES];
void SetPassOverlayColor(VipColor c) { passColor = c; }
void GetPassOverlayColor(VipColor *c) { *c = passColor; }
void SetFailOverlayColor(VipColor c) { failColor = c; }
void GetFailOverlayColor(VipColor *c) { *c = failColor; }
void SetCoreOverlayColor(VipColor c) { coreColor = c; }
void GetCoreOverlayColor(VipColor *c) { *c = coreColor; }
void SetCladOverlayColor(VipColor c) { cladColor = c; }
void GetCladOverlayColor(VipColor *c) { *c = cladColor; }
void GetScratchOverlayColor(VipColor *c) { *c = scratchColor; }
void SetZoneOverlayColor(int zone, VipColor c) { if (zone >= 0 && zone < VIP_MAX_ZONES) zoneColors[zone] = c; }
void GetZoneOverlayColor(int zone, VipColor *c) { if (zone >= 0 && zone < VIP_MAX_ZONES) *c = zoneColors[zone]; }

/* ---- image life and files ---- */
void *CreateVIPImage(void) { return calloc(1, sizeof(VipImage)); }

void DisposeVIPImage(void *p)
{
    if (p) {
        free(IMG(p)->pixels);
        free(p);
    }
}

int FileSave(void *p, const uint16_t *file)
{
    char path[4096];
    if (!p) return 1;
    vip_path_from_utf16(file, path, sizeof path);
    return vip_save(IMG(p), path);
}

int FileLoad(void *p, const uint16_t *file)
{
    char path[4096];
    VipImage loaded = { 0 };
    if (!p) return 1;
    vip_path_from_utf16(file, path, sizeof path);
    if (vip_load(&loaded, path, 1) != 0) {
        free(loaded.pixels);
        return 1;
    }
    free(IMG(p)->pixels);
    *IMG(p) = loaded;
    return 0;
}

/* A profile brings the profile name, diameters and zones; the image keeps its own pixels. */
int FileLoadProfile(void *p, const uint16_t *file)
{
    char path[4096];
    VipImage profile = { 0 };
    if (!p) return 1;
    vip_path_from_utf16(file, path, sizeof path);
    if (vip_load(&profile, path, 0) != 0)
        return 1;
    VipImage *img = IMG(p);
    memcpy(img->profileName, profile.profileName, VIP_TEXT);
    img->coreUM = profile.coreUM;
    img->cladUM = profile.cladUM;
    img->zoneCount = profile.zoneCount;
    memcpy(img->zones, profile.zones, sizeof img->zones);
    return 0;
}

int ImportFromPNG(void *p, const uint16_t *file)
{
    uint16_t wide[4096];
    void *bitmap = NULL;
    uint32_t w = 0, h = 0;
    if (!p) return 1;
    gdiplus_start();
    utf16_path(file, wide, 4096);
    if (GdipCreateBitmapFromFile(wide, &bitmap) != 0 || !bitmap)
        return 1;
    GdipGetImageWidth(bitmap, &w);
    GdipGetImageHeight(bitmap, &h);
    GdipRect rect = { 0, 0, (int32_t)w, (int32_t)h };
    GdipBitmapData data;
    uint8_t *pixels = (w && h) ? malloc((size_t)w * h * 3) : NULL;
    int status = 1;
    if (pixels && GdipBitmapLockBits(bitmap, &rect, 1, PixelFormat24bppRGB, &data) == 0) {
        for (uint32_t y = 0; y < h; y++)
            memcpy(pixels + (size_t)y * w * 3, (uint8_t *)data.Scan0 + (size_t)y * data.Stride, (size_t)w * 3);
        GdipBitmapUnlockBits(bitmap, &data);
        VipImage *img = IMG(p);
        free(img->pixels);
        img->pixels = pixels;
        img->width = w;
        img->height = h;
        pixels = NULL;
        status = 0;
    }
    free(pixels);
    GdipDisposeImage(bitmap);
    return status;
}

int ExportToPNG(void *p, const uint16_t *file)
{
    uint16_t wide[4096];
    void *bitmap = NULL;
    VipImage *img = IMG(p);
    if (!img || !img->pixels) return 1;
    gdiplus_start();
    utf16_path(file, wide, 4096);
    int stride = (int)((img->width * 3 + 3) & ~3u);
    uint8_t *rows = calloc((size_t)stride, img->height);
    if (!rows) return 1;
    for (uint32_t y = 0; y < img->height; y++)
        memcpy(rows + (size_t)y * stride, img->pixels + (size_t)y * img->width * 3, (size_t)img->width * 3);
    int status = GdipCreateBitmapFromScan0((int)img->width, (int)img->height, stride, PixelFormat24bppRGB, rows, &bitmap);
    if (status == 0)
        status = GdipSaveImageToFile(bitmap, wide, &PngEncoder, NULL);
    if (bitmap)
        GdipDisposeImage(bitmap);
    free(rows);
    return status == 0 ? 0 : 1;
}

/* ---- overlays and drawing ---- */
void ShowCoreOverlay(void *p, unsigned char show) { if (p) IMG(p)->coreOverlay = show; }
void ShowCladOverlay(void *p, unsigned char show) { if (p) IMG(p)->cladOverlay = show; }
void ShowDefectOverlay(void *p, unsigned char show) { if (p) IMG(p)->defectOverlay = show; }
void ShowScratchOverlay(void *p, unsigned char show) { if (p) IMG(p)->scratchOverlay = show; }
void ShowZoneOverlay(void *p, int zone, unsigned char show) { if (ZONE_OK(IMG(p), zone)) IMG(p)->zones[zone].overlay = show; }
void RefreshOverlay(void *p) { (void)p; }

uint32_t GetImageWidth(void *p) { return p ? IMG(p)->width : 0; }
uint32_t GetImageHeight(void *p) { return p ? IMG(p)->height : 0; }
void SetPixelDensity(void *p, const double *d) { if (p) IMG(p)->pixelDensity = *d; }
void GetPixelDensity(void *p, double *d) { if (p) *d = IMG(p)->pixelDensity; }

/* Draws the window (wx, wy, ww, wh) of the image onto an ow x oh surface of packed BGR pixels. */
void RenderToSurface(void *p, uint8_t *surface, int ow, int oh, int wx, int wy, int ww, int wh)
{
    VipImage *img = IMG(p);
    if (!img || !surface || ow <= 0 || oh <= 0)
        return;
    if (!img->pixels || ww <= 0 || wh <= 0) {
        memset(surface, 0, (size_t)ow * oh * 3);
        return;
    }
    for (int y = 0; y < oh; y++) {
        int sy = wy + (int)((long long)y * wh / oh);
        for (int x = 0; x < ow; x++) {
            int sx = wx + (int)((long long)x * ww / ow);
            uint8_t *d = surface + ((size_t)y * ow + x) * 3;
            if (sx < 0 || sy < 0 || sx >= (int)img->width || sy >= (int)img->height)
                d[0] = d[1] = d[2] = 0;
            else
                memcpy(d, img->pixels + ((size_t)sy * img->width + sx) * 3, 3);
        }
    }
}

/* ---- probe module, tip, time ---- */
void SetVipModuleID(void *p, uint32_t id) { if (p) IMG(p)->module = id; }
uint32_t GetVipModuleID(void *p) { return p ? IMG(p)->module : 0; }
void SetVipModuleTipID(void *p, uint32_t id) { if (p) IMG(p)->tip = id; }
uint32_t GetVipModuleTipID(void *p) { return p ? IMG(p)->tip : 0; }

void SetTimeYMDHMS2(void *p, uint32_t yy, uint32_t mm, uint32_t dd, uint32_t h, uint32_t m, uint32_t s)
{
    if (!p) return;
    uint32_t *t = IMG(p)->time;
    t[0] = yy; t[1] = mm; t[2] = dd; t[3] = h; t[4] = m; t[5] = s;
}

/* ---- analysis ---- */
int RunAnalysis(void *p)
{
    VipImage *img = IMG(p);
    if (!img || !img->pixels || img->zoneCount == 0)
        return 1;
    for (int i = 0; i < img->zoneCount; i++) {
        img->zones[i].passFail = 0;
        img->zones[i].defects = 0;
        img->zones[i].scratches = 0;
        img->zones[i].defectArea = 0;
    }
    img->globalPassFail = 0;
    img->analyzed = 1;
    return 0;
}

void ClearAnalysis(void *p)
{
    VipImage *img = IMG(p);
    if (!img) return;
    for (int i = 0; i < img->zoneCount; i++) {
        img->zones[i].passFail = img->zones[i].defects = img->zones[i].scratches = 0;
        img->zones[i].defectArea = 0;
    }
    img->globalPassFail = 0;
    img->analyzed = 0;
}

unsigned char IsAnalyzed(void *p) { return p && IMG(p)->analyzed; }
uint32_t GetGlobalPassFail(void *p) { return p ? IMG(p)->globalPassFail : 0; }
uint32_t GetZonePassFail(void *p, uint32_t z) { return ZONE_OK(IMG(p), z) ? IMG(p)->zones[z].passFail : 0; }
uint32_t GetZoneDefectCount(void *p, uint32_t z) { return ZONE_OK(IMG(p), z) ? IMG(p)->zones[z].defects : 0; }
uint32_t GetZoneScratchCount(void *p, uint32_t z) { return ZONE_OK(IMG(p), z) ? IMG(p)->zones[z].scratches : 0; }

uint32_t GetZoneDefectArea(void *p, uint32_t z, double *area)
{
    if (!ZONE_OK(IMG(p), z)) return 1;
    *area = IMG(p)->zones[z].defectArea;
    return 0;
}

/* ---- profile ---- */
/* Clears the profile (name, diameters); the probe module, tip and density stay with the image. */
void InitProfile(void *p)
{
    if (!p) return;
    IMG(p)->profileName[0] = 0;
    IMG(p)->coreUM = IMG(p)->cladUM = 0;
}

static void text_from_utf16(const uint16_t *ws, char *out)
{
    vip_path_from_utf16(ws, out, VIP_TEXT);   /* the conversion; names hold no backslashes */
}

static void text_out(const char *text, char *out, int capacity)
{
    if (out && capacity > 0)
        snprintf(out, capacity, "%s", text);
}

void SetProfileName(void *p, const uint16_t *name) { if (p) text_from_utf16(name, IMG(p)->profileName); }
void GetProfileName(void *p, char *name, int capacity) { if (p) text_out(IMG(p)->profileName, name, capacity); }
void SetCoreDiameterUM(void *p, const double *um) { if (p) IMG(p)->coreUM = *um; }
void GetCoreDiameterUM(void *p, double *um) { if (p) *um = IMG(p)->coreUM; }
void SetCladDiameterUM(void *p, const double *um) { if (p) IMG(p)->cladUM = *um; }
void GetCladDiameterUM(void *p, double *um) { if (p) *um = IMG(p)->cladUM; }

/* ---- zones ---- */
void ClearZones(void *p) { if (p) IMG(p)->zoneCount = 0; }

void AddZone(void *p)
{
    VipImage *img = IMG(p);
    if (img && img->zoneCount < VIP_MAX_ZONES)
        memset(&img->zones[img->zoneCount++], 0, sizeof(VipZone));
}

uint16_t GetZoneCount(void *p) { return p ? (uint16_t)IMG(p)->zoneCount : 0; }
void SetZoneName(void *p, uint16_t z, const uint16_t *name) { if (ZONE_OK(IMG(p), z)) text_from_utf16(name, IMG(p)->zones[z].name); }
void GetZoneName(void *p, uint16_t z, char *name, int capacity) { if (ZONE_OK(IMG(p), z)) text_out(IMG(p)->zones[z].name, name, capacity); }

#define ZONE_DOUBLE(Name, field) \
    void Set##Name(void *p, uint16_t z, const double *v) { if (ZONE_OK(IMG(p), z)) IMG(p)->zones[z].field = *v; } \
    void Get##Name(void *p, uint16_t z, double *v) { *v = ZONE_OK(IMG(p), z) ? IMG(p)->zones[z].field : 0; }
#define ZONE_INT(Name, field) \
    void Set##Name(void *p, uint16_t z, int v) { if (ZONE_OK(IMG(p), z)) IMG(p)->zones[z].field = v; } \
    int Get##Name(void *p, uint16_t z) { return ZONE_OK(IMG(p), z) ? IMG(p)->zones[z].field : 0; }

ZONE_DOUBLE(ZoneInnerDiameter, inner)
ZONE_DOUBLE(ZoneOuterDiameter, outer)
ZONE_INT(ZoneFailAnyParticleAreaGreaterThanEnabled, failAreaEnabled)
ZONE_DOUBLE(ZoneFailAnyParticleAreaGreaterThanValue, failArea)
ZONE_INT(ZoneIgnoreAnyParticleAreaLessThanEnabled, ignoreAreaEnabled)
ZONE_DOUBLE(ZoneIgnoreAnyParticleAreaLessThanValue, ignoreArea)
ZONE_INT(ZoneFailParticleCountGreaterThanEnabled, failCountEnabled)
ZONE_INT(ZoneFailParticleCountGreaterThanValue, failCount)
ZONE_INT(ZoneFailAnyScratchWidthGreaterThanEnabled, failScratchEnabled)
ZONE_DOUBLE(ZoneFailAnyScratchWidthGreaterThanValue, failScratch)
ZONE_INT(ZoneIgnoreAnyScratchWidthLessThanEnabled, ignoreScratchEnabled)
ZONE_DOUBLE(ZoneIgnoreAnyScratchWidthLessThanValue, ignoreScratch)
ZONE_INT(ZoneFailScratchCountGreaterThanEnabled, failScratchCountEnabled)
ZONE_INT(ZoneFailScratchCountGreaterThanValue, failScratchCount)
