/* Stand-in for libPDF.dll, the PDF report generator of the VIP application (011 PDFWrapper; the
 * exports it reaches). generateWholeReport writes a real, minimal PDF file (hand-written PDF
 * syntax, Helvetica text, A4 pages): the report header (customer, location, operator, notes,
 * logo file, date), then for each inspected .vipi file its name and, when asked, its overall
 * result, profile and probe, and the result of each zone. */
#include "vipi.h"
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define PAGE_WIDTH 595
#define PAGE_HEIGHT 842
#define MARGIN 50
#define LINE_HEIGHT 14
#define LINES_PER_PAGE ((PAGE_HEIGHT - 2 * MARGIN) / LINE_HEIGHT)
#define MAX_PAGES 512

typedef struct { char *text; size_t length, capacity; } Buffer;

typedef struct {
    Buffer pages[MAX_PAGES];
    int pageCount, line;
} Report;

static void append(Buffer *b, const char *s, size_t n)
{
    if (b->length + n + 1 > b->capacity) {
        size_t capacity = (b->capacity + n + 1) * 2;
        char *text = realloc(b->text, capacity);
        if (!text) return;
        b->text = text;
        b->capacity = capacity;
    }
    memcpy(b->text + b->length, s, n);
    b->length += n;
    b->text[b->length] = 0;
}

static void appendf(Buffer *b, const char *format, ...) __attribute__((format(printf, 2, 3)));
static void appendf(Buffer *b, const char *format, ...)
{
    char text[2048];
    va_list args;
    va_start(args, format);
    int n = vsnprintf(text, sizeof text, format, args);
    va_end(args);
    if (n > 0)
        append(b, text, (size_t)(n < (int)sizeof text ? n : (int)sizeof text - 1));
}

/* A PDF string literal in WinAnsi: UTF-8 letters of Latin-1 kept, others as '?'. */
static void pdf_string(Buffer *b, const char *s)
{
    append(b, "(", 1);
    for (const unsigned char *p = (const unsigned char *)(s ? s : ""); *p; p++) {
        unsigned int c = *p;
        if (c >= 0x80) {
            if ((c & 0xE0) == 0xC0 && (p[1] & 0xC0) == 0x80) { c = ((c & 0x1F) << 6) | (p[1] & 0x3F); p++; }
            else { while ((p[1] & 0xC0) == 0x80) p++; c = '?'; }
            if (c > 0xFF) c = '?';
        }
        if (c == '(' || c == ')' || c == '\\') { char e[2] = { '\\', (char)c }; append(b, e, 2); }
        else if (c < 0x20) append(b, " ", 1);
        else if (c < 0x80) { char e = (char)c; append(b, &e, 1); }
        else appendf(b, "\\%03o", c);
    }
    append(b, ")", 1);
}

static void text_line(Report *r, const char *text, int bold, int size)
{
    if (r->pageCount == 0 || r->line >= LINES_PER_PAGE) {
        if (r->pageCount == MAX_PAGES) return;
        r->pageCount++;
        r->line = 0;
    }
    Buffer *page = &r->pages[r->pageCount - 1];
    int y = PAGE_HEIGHT - MARGIN - (r->line + 1) * LINE_HEIGHT;
    appendf(page, "BT /%s %d Tf %d %d Td ", bold ? "F2" : "F1", size, MARGIN, y);
    pdf_string(page, text);
    append(page, " Tj ET\n", 7);
    r->line++;
}

static void field_line(Report *r, const char *name, const char *value)
{
    char text[1024];
    snprintf(text, sizeof text, "%s: %s", name, value && *value ? value : "-");
    text_line(r, text, 0, 11);
}

static void file_section(Report *r, const char *fileSpec, const char *fileName, int results, int details)
{
    char text[1024], path[4096];
    snprintf(text, sizeof text, "File: %s", fileName ? fileName : "");
    text_line(r, text, 1, 11);
    if (!results && !details)
        return;
    VipImage img;
    memset(&img, 0, sizeof img);
    vip_path_from_utf8(fileSpec, path, sizeof path);
    if (vip_load(&img, path, 0) != 0) {
        text_line(r, "  The file could not be read.", 0, 11);
        return;
    }
    if (results) {
        if (!img.analyzed) {
            text_line(r, "  Result: not analyzed", 0, 11);
        } else {
            snprintf(text, sizeof text, "  Result: %s", img.globalPassFail == 0 ? "PASS" : "FAIL");
            text_line(r, text, 1, 11);
        }
        snprintf(text, sizeof text, "  Profile: %s   Probe module: %u   Tip: %u", img.profileName, img.module, img.tip);
        text_line(r, text, 0, 11);
        snprintf(text, sizeof text, "  Inspected: %04u-%02u-%02u %02u:%02u:%02u",
                 img.time[0], img.time[1], img.time[2], img.time[3], img.time[4], img.time[5]);
        text_line(r, text, 0, 11);
    }
    if (details && img.analyzed) {
        for (int i = 0; i < img.zoneCount; i++) {
            const VipZone *z = &img.zones[i];
            snprintf(text, sizeof text, "  Zone %s (%.0f-%.0f um): %s, defects %u, scratches %u, defect area %.1f sq um",
                     z->name, z->inner, z->outer, z->passFail == 0 ? "PASS" : "FAIL", z->defects, z->scratches, z->defectArea);
            text_line(r, text, 0, 10);
        }
    }
    text_line(r, "", 0, 11);
}

static int write_pdf(Report *r, const char *path, const char *title)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 1;
    long offsets[4 + 2 * MAX_PAGES + 1];
    int objects = 4 + 2 * r->pageCount;
    fputs("%PDF-1.4\n%\xE2\xE3\xCF\xD3\n", f);
    offsets[1] = ftell(f);
    fputs("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n", f);
    offsets[2] = ftell(f);
    fprintf(f, "2 0 obj\n<< /Type /Pages /Count %d /Kids [", r->pageCount);
    for (int i = 0; i < r->pageCount; i++)
        fprintf(f, " %d 0 R", 5 + 2 * i);
    fputs(" ] >>\nendobj\n", f);
    offsets[3] = ftell(f);
    fputs("3 0 obj\n<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>\nendobj\n", f);
    offsets[4] = ftell(f);
    fputs("4 0 obj\n<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>\nendobj\n", f);
    for (int i = 0; i < r->pageCount; i++) {
        int page = 5 + 2 * i;
        offsets[page] = ftell(f);
        fprintf(f, "%d 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 %d %d] "
                   "/Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents %d 0 R >>\nendobj\n",
                page, PAGE_WIDTH, PAGE_HEIGHT, page + 1);
        offsets[page + 1] = ftell(f);
        fprintf(f, "%d 0 obj\n<< /Length %lu >>\nstream\n", page + 1, (unsigned long)r->pages[i].length);
        if (r->pages[i].length)
            fwrite(r->pages[i].text, 1, r->pages[i].length, f);
        fputs("endstream\nendobj\n", f);
    }
    offsets[objects + 1] = ftell(f);
    Buffer info = { 0 };
    appendf(&info, "%d 0 obj\n<< /Title ", objects + 1);
    pdf_string(&info, title);
    appendf(&info, " >>\nendobj\n");
    fwrite(info.text, 1, info.length, f);
    free(info.text);
    long xref = ftell(f);
    fprintf(f, "xref\n0 %d\n0000000000 65535 f \n", objects + 2);
    for (int i = 1; i <= objects + 1; i++)
        fprintf(f, "%010ld 00000 n \n", offsets[i]);
    fprintf(f, "trailer\n<< /Size %d /Root 1 0 R /Info %d 0 R >>\nstartxref\n%ld\n%%%%EOF\n", objects + 2, objects + 1, xref);
    return fclose(f) == 0 ? 0 : 1;
}

/* The generator keeps no state: generateWholeReport writes the whole report in one call. */
void *CreateVIPReportGenerator(void) { return malloc(1); }
void DisposeVIPReportGenerator(void *generator) { free(generator); }

void generateWholeReport(void *generator, int includeResults, int includeDetails,
                         const char *customer, const char *location, const char *operatorName,
                         const char *notes, int includeLogo, const char *logoPath,
                         const char *pdfFileSpec, const char **fileSpecs, int fileSpecCount,
                         const char **fileNames, int fileNameCount)
{
    Report *r = calloc(1, sizeof(Report));
    char path[4096], date[64];
    if (!r) return;
    const char *title = "VIP Inspection Report";
    time_t now = time(NULL);
    strftime(date, sizeof date, "%Y-%m-%d %H:%M", localtime(&now));
    text_line(r, title, 1, 16);
    text_line(r, "", 0, 11);
    field_line(r, "Date", date);
    field_line(r, "Customer", customer);
    field_line(r, "Location", location);
    field_line(r, "Operator", operatorName);
    field_line(r, "Notes", notes);
    if (includeLogo)
        field_line(r, "Logo", logoPath);
    text_line(r, "", 0, 11);
    for (int i = 0; i < fileSpecCount; i++)
        file_section(r, fileSpecs[i], i < fileNameCount ? fileNames[i] : fileSpecs[i], includeResults, includeDetails);
    vip_path_from_utf8(pdfFileSpec, path, sizeof path);
    (void)generator;
    write_pdf(r, path, title);
    for (int i = 0; i < r->pageCount; i++)
        free(r->pages[i].text);
    free(r);
}
