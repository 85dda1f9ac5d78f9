/* Stand-in for the VIP application's native libraries: the .vipi/.vipp files (see vipi.h). */
#include "vipi.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void normalize(char *p)
{
    char *w = p;
    for (char *r = p; *r; r++) {
        char c = (*r == '\\') ? '/' : *r;
        if (c == '/' && w > p && w[-1] == '/')
            continue;
        *w++ = c;
    }
    *w = 0;
}

void vip_path_from_utf16(const uint16_t *ws, char *out, int size)
{
    int n = 0;
    for (; ws && *ws && n < size - 4; ws++) {
        uint32_t c = *ws;
        if (c >= 0xD800 && c < 0xDC00 && ws[1] >= 0xDC00 && ws[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (ws[1] - 0xDC00);
            ws++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
    normalize(out);
}

void vip_path_from_utf8(const char *s, char *out, int size)
{
    snprintf(out, size, "%s", s ? s : "");
    normalize(out);
}

static void put_zone(FILE *f, const VipZone *z)
{
    fprintf(f, "zone=%.17g;%.17g;%d;%.17g;%d;%.17g;%d;%d;%d;%.17g;%d;%.17g;%d;%d;%s\n",
            z->inner, z->outer, z->failAreaEnabled, z->failArea, z->ignoreAreaEnabled, z->ignoreArea,
            z->failCountEnabled, z->failCount, z->failScratchEnabled, z->failScratch,
            z->ignoreScratchEnabled, z->ignoreScratch, z->failScratchCountEnabled, z->failScratchCount,
            z->name);
    fprintf(f, "result=%u;%u;%u;%.17g\n", z->passFail, z->defects, z->scratches, z->defectArea);
}

int vip_save(const VipImage *img, const char *path)
{
    FILE *f = fopen(path, "wb");
    if (!f)
        return 1;
    fprintf(f, "vipi=1\nmodule=%u\ntip=%u\nunit=%u\ndensity=%.17g\n", img->module, img->tip, img->unit, img->pixelDensity);
    fprintf(f, "time=%u %u %u %u %u %u\n", img->time[0], img->time[1], img->time[2], img->time[3], img->time[4], img->time[5]);
    fprintf(f, "profile=%s\ncore=%.17g\nclad=%.17g\n", img->profileName, img->coreUM, img->cladUM);
    for (int i = 0; i < img->zoneCount; i++)
        put_zone(f, &img->zones[i]);
    fprintf(f, "analyzed=%d\npassfail=%u\n", img->analyzed, img->globalPassFail);
    fprintf(f, "pixels=%u %u\n", img->pixels ? img->width : 0, img->pixels ? img->height : 0);
    if (img->pixels)
        fwrite(img->pixels, 3, (size_t)img->width * img->height, f);
    return fclose(f) == 0 ? 0 : 1;
}

static void text_value(char *dst, const char *v)
{
    snprintf(dst, VIP_TEXT, "%s", v);
    dst[strcspn(dst, "\r\n")] = 0;
}

int vip_load(VipImage *img, const char *path, int withPixels)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return 1;
    char line[1024];
    VipZone *zone = NULL;
    int ok = 1;
    img->zoneCount = 0;
    while (fgets(line, sizeof line, f)) {
        char *v = strchr(line, '=');
        if (line[0] == '#' || !v)
            continue;
        *v++ = 0;
        if (!strcmp(line, "module")) img->module = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(line, "tip")) img->tip = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(line, "unit")) img->unit = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(line, "density")) img->pixelDensity = strtod(v, NULL);
        else if (!strcmp(line, "time"))
            sscanf(v, "%u %u %u %u %u %u", &img->time[0], &img->time[1], &img->time[2], &img->time[3], &img->time[4], &img->time[5]);
        else if (!strcmp(line, "profile")) text_value(img->profileName, v);
        else if (!strcmp(line, "core")) img->coreUM = strtod(v, NULL);
        else if (!strcmp(line, "clad")) img->cladUM = strtod(v, NULL);
        else if (!strcmp(line, "zone") && img->zoneCount < VIP_MAX_ZONES) {
            zone = &img->zones[img->zoneCount++];
            memset(zone, 0, sizeof *zone);
            int used = 0;
            sscanf(v, "%lf;%lf;%d;%lf;%d;%lf;%d;%d;%d;%lf;%d;%lf;%d;%d;%n",
                   &zone->inner, &zone->outer, &zone->failAreaEnabled, &zone->failArea,
                   &zone->ignoreAreaEnabled, &zone->ignoreArea, &zone->failCountEnabled, &zone->failCount,
                   &zone->failScratchEnabled, &zone->failScratch, &zone->ignoreScratchEnabled,
                   &zone->ignoreScratch, &zone->failScratchCountEnabled, &zone->failScratchCount, &used);
            text_value(zone->name, v + used);
        }
        else if (!strcmp(line, "result") && zone)
            sscanf(v, "%u;%u;%u;%lf", &zone->passFail, &zone->defects, &zone->scratches, &zone->defectArea);
        else if (!strcmp(line, "analyzed")) img->analyzed = atoi(v);
        else if (!strcmp(line, "passfail")) img->globalPassFail = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(line, "pixels")) {
            uint32_t w = 0, h = 0;
            sscanf(v, "%u %u", &w, &h);
            free(img->pixels);
            img->pixels = NULL;
            img->width = w;
            img->height = h;
            if (withPixels && w && h) {
                img->pixels = malloc((size_t)w * h * 3);
                ok = img->pixels && fread(img->pixels, 3, (size_t)w * h, f) == (size_t)w * h;
            }
            break;
        }
    }
    fclose(f);
    return ok ? 0 : 1;
}
