/*
 * Stand-in for the printer's native library (/system/usr/lib/libidlprinter.so), for running
 * and testing ObroMex off the device. It is not the device: it keeps the settings, a plain
 * raster print engine, the display objects, timers, keypad, LEDs, ports and radio in memory,
 * and computes each answer from what it was given. Its state is static and process-wide.
 * The idlStub* functions are test-side controls that only tests call.
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>
#include <zlib.h>

#define E_PARAMETER 101
#define E_FILE 102
#define E_FIELD 103
#define E_BARCODE_TYPE 104
#define E_BARCODE_DATA 105
#define E_IMAGE 106
#define E_PORT 107
#define E_DEVICE 108
#define E_PIN 109
#define E_DRAWING 110

static const char *errorTexts[] = { "No such parameter", "Cannot write file", "Field out of label",
    "Unknown barcode type", "Invalid barcode data", "Image not found", "No such port",
    "No such device", "Wrong PIN", "No such drawing" };

/* Copies src into dst of maxlength bytes, at most maxlength - 1 characters. */
static void copyOut(char *dst, const char *src, int maxlength)
{
    if (maxlength > 0) {
        snprintf(dst, (size_t)maxlength, "%s", src);
    }
}

int idlGetErrorString(int errorcode, char *errorstring, int maxlength)
{
    char text[32];
    if (errorcode >= E_PARAMETER && errorcode <= E_DRAWING) {
        copyOut(errorstring, errorTexts[errorcode - E_PARAMETER], maxlength);
    } else {
        snprintf(text, sizeof text, "Error %d", errorcode);
        copyOut(errorstring, text, maxlength);
    }
    return 0;
}

int idlLogWarning(const char *msg)
{
    fprintf(stderr, "%s\n", msg);
    return 0;
}

/* Symbolic links made by idlComConfigureTTY, removed at process exit. */
static char links[64][64];
static int linkCount;

int idlProcessExit(void)
{
    for (int i = 0; i < linkCount; i++) {
        unlink(links[i]);
    }
    linkCount = 0;
    return 0;
}

#define NOOP(name) int name(void) { return 0; }

/* ---- Configuration ---- */

typedef void (*ConfigurationCallback)(const char *parameterName);

static ConfigurationCallback configurationCallback;
static char settingNames[64][96];
static char settingValues[64][96];
static int settingCount;

static void seed(const char *name, const char *value)
{
    snprintf(settingNames[settingCount], sizeof settingNames[0], "%s", name);
    snprintf(settingValues[settingCount++], sizeof settingValues[0], "%s", value);
}

static int findSetting(const char *name)
{
    if (settingCount == 0) {
        static const char *serial[][2] = { { "Baud Rate", "9600" }, { "Data Bits", "8" },
            { "Parity", "None" }, { "Stop Bits", "1" }, { "Flow Control,Hardware", "Disable" },
            { "Flow Control,XON/XOFF To", "Disable" }, { "Flow Control,XON/XOFF From", "Disable" } };
        char key[96];
        seed("Printing,Media,Print Area,Media Width", "800");
        seed("Printing,Media,Print Area,Media Length", "1200");
        seed("Printing,Media,Print Area,Media Margin (X)", "24");
        seed("Communications,Bluetooth,Reserve", "Disable");
        seed("Communications,Bluetooth,Passkey", "0000");
        seed("Communications,Bluetooth,Discover", "Enable");
        seed("Communications,Bluetooth,Device Name", "Printer");
        seed("Communications,Bluetooth,Security", "Disable");
        for (int port = 1; port <= 5; port++) {
            for (int i = 0; i < 7; i++) {
                snprintf(key, sizeof key, "Communications,Serial,COM%d,%s", port, serial[i][0]);
                seed(key, serial[i][1]);
            }
        }
    }
    for (int i = 0; i < settingCount; i++) {
        if (name != NULL && strcmp(settingNames[i], name) == 0) {
            return i;
        }
    }
    return -1;
}

NOOP(idlInitConfiguration)
NOOP(idlCleanupConfiguration)

int idlCfgGet(const char *parameter, char *parameterValue, int maxlength)
{
    int i = findSetting(parameter);
    if (i < 0) {
        return E_PARAMETER;
    }
    copyOut(parameterValue, settingValues[i], maxlength);
    return 0;
}

int idlCfgSet(const char *parameter, const char *parameterValue)
{
    int i = findSetting(parameter);
    if (i < 0) {
        return E_PARAMETER;
    }
    snprintf(settingValues[i], sizeof settingValues[0], "%s", parameterValue);
    if (configurationCallback != NULL) {
        configurationCallback(parameter);
    }
    return 0;
}

int idlCfgExportAll(const char *filename)
{
    FILE *f = fopen(filename, "w");
    if (f == NULL) {
        return E_FILE;
    }
    findSetting(NULL); /* seeds the factory settings */
    for (int i = 0; i < settingCount; i++) {
        fprintf(f, "%s=%s\n", settingNames[i], settingValues[i]);
    }
    return fclose(f) == 0 ? 0 : E_FILE;
}

int idlCfgImport(const char *filename)
{
    char line[256];
    int result = 0;
    FILE *f = fopen(filename, "r");
    if (f == NULL) {
        return E_FILE;
    }
    while (result == 0 && fgets(line, sizeof line, f) != NULL) {
        char *equals = strchr(line, '=');
        line[strcspn(line, "\r\n")] = '\0';
        if (equals != NULL) {
            *equals = '\0';
            result = idlCfgSet(line, equals + 1);
        }
    }
    fclose(f);
    return result;
}

int idlRegisterCallbackConfiguration(ConfigurationCallback callbackP)
{
    configurationCallback = callbackP;
    return 0;
}

int idlUnregisterCallbackConfiguration(void)
{
    configurationCallback = NULL;
    return 0;
}

/* ---- Drawing: the print engine, a plain raster of dots that shows where each object lands ---- */

typedef struct { int width, height, margin; unsigned char *dots; } Page;

static Page **pages;
static int pageCount, selected;
static int posX, posY, alignment = 1, widthMag = 1, heightMag = 1, clipping;
static int renderedWidth, renderedHeight, textSize = 12, textRatio = 100;
static char barcodeType[16];
static int barHeight, barWide, barNarrow, barMag, barText, barTextHeight, barTextDistance;
static int barTextWidthMag, barTextHeightMag, barTextRatio;
static int barOptions[8], faultyLeft, faultyRight;
static Page *target;
static int boxLeft, boxTop, boxWidth, boxHeight;

static Page *page(int id)
{
    return id >= 1 && id <= pageCount ? pages[id - 1] : NULL;
}

int idlInitDrawing(int width, int height, int leftmargin)
{
    Page *p = calloc(1, sizeof *p);
    p->width = width > 0 ? width : 1;
    p->height = height > 0 ? height : 1;
    p->margin = leftmargin;
    p->dots = calloc((size_t)p->width * p->height, 1);
    pages = realloc(pages, sizeof *pages * (pageCount + 1));
    pages[pageCount++] = p;
    return pageCount;
}

int idlCleanupDrawing(int id)
{
    Page *p = page(id);
    if (p != NULL) {
        free(p->dots);
        free(p);
        pages[id - 1] = NULL;
    }
    return 0;
}

int idlClearDrawing(int id)
{
    Page *p = page(id);
    if (p == NULL) {
        return E_DRAWING;
    }
    memset(p->dots, 0, (size_t)p->width * p->height);
    return 0;
}

int idlSelectDrawing(int id)
{
    if (page(id) == NULL) {
        return E_DRAWING;
    }
    selected = id;
    return 0;
}

int idlSetPrintPosition(int x, int y) { posX = x; posY = y; return 0; }
int idlSetAlignment(int align) { alignment = align; return 0; }
int idlSetDirection(int dir) { (void)dir; return 0; }
int idlSetMagnification(int widthmag, int heightmag) { widthMag = widthmag; heightMag = heightmag; return 0; }
int idlSetClipping(int flag) { clipping = flag; return 0; }
int idlGetRenderedWidth(void) { return renderedWidth; }
int idlGetRenderedHeight(void) { return renderedHeight; }
NOOP(idlImageBufPngGen)

/* Puts a w x h box with its top left at (left, top) of the selected page, x shifted by the margin. */
static int placeAt(int left, int top, int w, int h)
{
    target = page(selected);
    if (target == NULL) {
        return E_DRAWING;
    }
    renderedWidth = boxWidth = w;
    renderedHeight = boxHeight = h;
    boxLeft = left + target->margin;
    boxTop = top;
    if (!clipping && (boxLeft < 0 || boxTop < 0 || boxLeft + w > target->width || boxTop + h > target->height)) {
        return E_FIELD;
    }
    return 0;
}

/* Places the box at the print position by the alignment: 1..9 as on a keypad, 1 left bottom. */
static int place(int w, int h)
{
    int row = (alignment - 1) / 3, column = (alignment - 1) % 3;
    return placeAt(posX - column * w / 2, posY - (2 - row) * h / 2, w, h);
}

/* Blackens a rectangle given in box coordinates, cut at the page's edge. */
static void fill(int x, int y, int w, int h)
{
    for (int j = y; j < y + h; j++) {
        for (int i = x; i < x + w; i++) {
            int px = boxLeft + i, py = boxTop + j;
            if (px >= 0 && py >= 0 && px < target->width && py < target->height) {
                target->dots[py * target->width + px] = 1;
            }
        }
    }
}

/* Like fill, also cut at the box's edge. */
static void fillInBox(int x, int y, int w, int h)
{
    if (x < 0) { w += x; x = 0; }
    if (y < 0) { h += y; y = 0; }
    fill(x, y, x + w > boxWidth ? boxWidth - x : w, y + h > boxHeight ? boxHeight - y : h);
}

static void outline(int w, int h, int lineWidth)
{
    if (lineWidth > 0) {
        fill(0, 0, w, lineWidth);
        fill(0, h - lineWidth, w, lineWidth);
        fill(0, 0, lineWidth, h);
        fill(w - lineWidth, 0, lineWidth, h);
    }
}

int idlRenderBox(int width, int height, int linewidth)
{
    int result = place(width, height);
    if (result == 0) {
        outline(width, height, linewidth);
    }
    return result;
}

int idlRenderEllipse(int width, int height, int linewidth)
{
    double rx = width / 2.0, ry = height / 2.0, ix = rx - linewidth, iy = ry - linewidth;
    int result = place(width, height);
    for (int y = 0; result == 0 && y < height; y++) {
        for (int x = 0; x < width; x++) {
            double dx = x + 0.5 - rx, dy = y + 0.5 - ry;
            if (dx * dx / (rx * rx) + dy * dy / (ry * ry) <= 1.0
                && (ix <= 0 || iy <= 0 || dx * dx / (ix * ix) + dy * dy / (iy * iy) > 1.0)) {
                fill(x, y, 1, 1);
            }
        }
    }
    return result;
}

int idlRenderLine(int x1, int y1, int x2, int y2, int linewidth)
{
    int left = x1 < x2 ? x1 : x2, top = y1 < y2 ? y1 : y2;
    int dx = x2 - x1, dy = y2 - y1, steps = abs(dx) > abs(dy) ? abs(dx) : abs(dy);
    int result = placeAt(left, top, abs(dx) + linewidth, abs(dy) + linewidth);
    for (int k = 0; result == 0 && k <= steps; k++) {
        int x = x1 + (steps ? dx * k / steps : 0), y = y1 + (steps ? dy * k / steps : 0);
        fill(x - left, y - top, linewidth, linewidth);
    }
    return result;
}

/* Copies the bytes that are drawn: all of them, less those from a start to the next stop character. */
static int visible(const unsigned char *data, int length, int startc, int stopc, unsigned char *out)
{
    int count = 0, hidden = 0;
    for (int i = 0; i < length; i++) {
        if (!hidden && data[i] == startc) {
            hidden = 1;
        } else if (hidden) {
            hidden = data[i] != stopc;
        } else {
            out[count++] = data[i];
        }
    }
    return count;
}

static int cellWidth(int size, int ratio, int mag)
{
    int width = size * ratio / 200;
    return (width < 1 ? 1 : width) * mag;
}

static int renderText(const unsigned char *data, int length, int startc, int stopc)
{
    unsigned char *shown = malloc((size_t)length + 1);
    int count = visible(data, length, startc, stopc, shown);
    int cell = cellWidth(textSize, textRatio, widthMag), result = place(count * cell, textSize * heightMag);
    if (result == 0) {
        fill(0, 0, count * cell, textSize * heightMag);
    }
    free(shown);
    return result;
}

int idlRenderText(const unsigned char *data, int length) { return renderText(data, length, -1, -1); }

int idlRenderInlineFormText(const unsigned char *data, int length, int startc, int stopc)
{
    return renderText(data, length, startc, stopc);
}

int idlRenderInlineFormTextBox(const unsigned char *data, int length, int boxW, int boxH,
    int lineWidth, int horizontalOffset, int verticalOffset, const unsigned char *lineDelimiter,
    const unsigned char *softDelimiter, int startc, int stopc)
{
    unsigned char *shown = malloc((size_t)length + 1);
    int count = visible(data, length, startc, stopc, shown), cell = cellWidth(textSize, textRatio, widthMag);
    int lineHeight = textSize * heightMag, x = horizontalOffset, y = verticalOffset;
    int result = place(boxW, boxH);
    (void)softDelimiter;
    if (result == 0) {
        outline(boxW, boxH, lineWidth);
        for (int i = 0; i < count && y < boxH; i++) {
            if (lineDelimiter != NULL && shown[i] == lineDelimiter[0]) {
                x = horizontalOffset;
                y += lineHeight;
            } else {
                fillInBox(x, y, cell, lineHeight);
                x += cell;
            }
        }
    }
    free(shown);
    return result;
}

int idlRenderTextBox(const unsigned char *data, int length, int boxW, int boxH, int lineWidth,
    int horizontalOffset, int verticalOffset, const unsigned char *lineDelimiter,
    const unsigned char *softDelimiter)
{
    return idlRenderInlineFormTextBox(data, length, boxW, boxH, lineWidth, horizontalOffset,
        verticalOffset, lineDelimiter, softDelimiter, -1, -1);
}

int idlSetTextCharEncoding(int encodingId) { (void)encodingId; return 0; }
int idlSetTextFont(const char *name) { (void)name; return 0; }
int idlSetTextSize(int points) { textSize = points; return 0; }
int idlSetTextSlant(int slant) { (void)slant; return 0; }
int idlSetTextSizeRatio(int widthEnlargement) { textRatio = widthEnlargement; return 0; }

static const char *barcodeTypes[] = { "CODE39", "CODE128", "EAN8", "EAN13", "UPCA", "INT2OF5",
    "QRCODE", "DATAMATRIX", "PDF417" };

int idlSetBarcodeDefault(void)
{
    barcodeType[0] = '\0';
    barHeight = 100;
    barWide = 3;
    barNarrow = barMag = 1;
    barText = 0;
    memset(barOptions, 0, sizeof barOptions);
    return 0;
}

int idlSelectBarcode(const char *type)
{
    barcodeType[0] = '\0';
    for (int i = 0; i < 9; i++) {
        if (type != NULL && strcmp(type, barcodeTypes[i]) == 0) {
            strcpy(barcodeType, type);
            return 0;
        }
    }
    return E_BARCODE_TYPE;
}

int idlSetBarcodeHeight(int height) { barHeight = height; return 0; }
int idlSetBarcodeRatio(int wide, int narrow) { barWide = wide; barNarrow = narrow; return 0; }
int idlSetBarcodeWidthMag(int widthmag) { barMag = widthmag; return 0; }
int idlSetBarcodeFaultyDotAdj(int left, int right) { faultyLeft = left; faultyRight = right; return 0; }
int idlSetBarcodeEnc(int encodingId) { (void)encodingId; return 0; }
int idlSetBarcodeDisableText(void) { barText = 0; return 0; }

int idlSetBarcodeOption(int optid, int optval)
{
    if (optid >= 1 && optid <= 7) {
        barOptions[optid] = optval;
    }
    return 0;
}

int idlSetBarcodeFont(const char *name, int height, int slant, int dist, int widthMag_,
    int heightMag_, int widthEnlarge, int align, int horOffs, int verOffs)
{
    (void)name; (void)slant; (void)align; (void)horOffs; (void)verOffs;
    barText = 1;
    barTextHeight = height;
    barTextDistance = dist;
    barTextWidthMag = widthMag_;
    barTextHeightMag = heightMag_;
    barTextRatio = widthEnlarge;
    return 0;
}

int idlRenderBarcode(const unsigned char *data, int length)
{
    int twoD = strcmp(barcodeType, "QRCODE") == 0 || strcmp(barcodeType, "DATAMATRIX") == 0
        || strcmp(barcodeType, "PDF417") == 0;
    int digits = strcmp(barcodeType, "EAN8") == 0 || strcmp(barcodeType, "EAN13") == 0
        || strcmp(barcodeType, "UPCA") == 0 || strcmp(barcodeType, "INT2OF5") == 0;
    int bits = length * 8, side = 0, module = barNarrow * barMag, width = 0, height, textWidth = 0;
    int textCell = cellWidth(barTextHeight, barTextRatio, barTextWidthMag), result;
    if (barcodeType[0] == '\0') {
        return E_BARCODE_TYPE;
    }
    for (int i = 0; i < length; i++) {
        if (digits && (data[i] < '0' || data[i] > '9')) {
            return E_BARCODE_DATA;
        }
    }
    if (twoD) {
        while (side * side < bits) {
            side++;
        }
        width = height = side * module;
    } else {
        for (int k = 0; k < bits; k++) {
            width += ((data[k / 8] >> (7 - k % 8)) & 1 ? barWide : barNarrow) * barMag + (k ? module : 0);
        }
        height = barHeight;
    }
    if (barText) {
        textWidth = length * textCell;
    }
    result = place(textWidth > width ? textWidth : width,
        height + (barText ? barTextDistance + barTextHeight * barTextHeightMag : 0));
    for (int k = 0, x = 0; result == 0 && k < bits; k++) {
        int bit = (data[k / 8] >> (7 - k % 8)) & 1;
        if (twoD) {
            if (bit) {
                fill(k % side * module, k / side * module, module, module);
            }
        } else {
            x += k ? module : 0;
            fill(x, 0, (bit ? barWide : barNarrow) * barMag, height);
            x += (bit ? barWide : barNarrow) * barMag;
        }
    }
    if (result == 0 && barText) {
        fill(0, height + barTextDistance, textWidth, barTextHeight * barTextHeightMag);
    }
    return result;
}

static int le32(const unsigned char *b) { return b[0] | b[1] << 8 | b[2] << 16 | (int)((unsigned)b[3] << 24); }
static int be32(const unsigned char *b) { return (int)((unsigned)b[0] << 24) | b[1] << 16 | b[2] << 8 | b[3]; }

/* Reads the size from a BMP or PNG file's header; -1 when the file is missing or neither. */
static int imageSize(const char *file, int *width, int *height)
{
    unsigned char b[26];
    FILE *f = file != NULL ? fopen(file, "rb") : NULL;
    size_t n = f != NULL ? fread(b, 1, sizeof b, f) : 0;
    if (f != NULL) {
        fclose(f);
    }
    if (n >= 26 && b[0] == 'B' && b[1] == 'M') {
        *width = le32(b + 18);
        *height = abs(le32(b + 22));
        return 0;
    }
    if (n >= 24 && memcmp(b, "\x89PNG\r\n\x1a\n", 8) == 0) {
        *width = be32(b + 16);
        *height = be32(b + 20);
        return 0;
    }
    return -1;
}

int idlRenderImage(const char *imagename)
{
    int width, height, result;
    if (imageSize(imagename, &width, &height) != 0) {
        return E_IMAGE;
    }
    result = place(width, height);
    if (result == 0) {
        outline(width, height, 1);
    }
    return result;
}

int idlMirrorImageBufferVertical(int id)
{
    Page *p = page(id);
    if (p == NULL) {
        return E_DRAWING;
    }
    for (int y = 0; y < p->height; y++) {
        unsigned char *row = p->dots + (size_t)y * p->width;
        for (int x = 0; x < p->width / 2; x++) {
            unsigned char dot = row[x];
            row[x] = row[p->width - 1 - x];
            row[p->width - 1 - x] = dot;
        }
    }
    return 0;
}

int idlMirrorImageBufferHorizontal(int id)
{
    Page *p = page(id);
    unsigned char *row;
    if (p == NULL) {
        return E_DRAWING;
    }
    row = malloc((size_t)p->width);
    for (int y = 0; y < p->height / 2; y++) {
        unsigned char *top = p->dots + (size_t)y * p->width, *bottom = p->dots + (size_t)(p->height - 1 - y) * p->width;
        memcpy(row, top, (size_t)p->width);
        memcpy(top, bottom, (size_t)p->width);
        memcpy(bottom, row, (size_t)p->width);
    }
    free(row);
    return 0;
}

static void put32(unsigned char *b, unsigned value, int bigEndian)
{
    for (int i = 0; i < 4; i++) {
        b[bigEndian ? 3 - i : i] = (unsigned char)(value >> (8 * i));
    }
}

static void pngChunk(FILE *f, const char *type, const unsigned char *data, unsigned length)
{
    unsigned char b[4];
    put32(b, length, 1);
    fwrite(b, 1, 4, f);
    fwrite(type, 1, 4, f);
    fwrite(data, 1, length, f);
    put32(b, (unsigned)crc32(crc32(0, (const Bytef *)type, 4), data, length), 1);
    fwrite(b, 1, 4, f);
}

/* An 8-bit greyscale PNG: black dots on white. */
static void writePng(FILE *f, const Page *p)
{
    uLong rawLength = (uLong)p->height * (p->width + 1);
    uLongf packedLength = compressBound(rawLength);
    unsigned char *raw = malloc(rawLength), *packed = malloc(packedLength);
    unsigned char header[13] = { 0, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0, 0 };
    for (int y = 0; y < p->height; y++) {
        raw[(size_t)y * (p->width + 1)] = 0;
        for (int x = 0; x < p->width; x++) {
            raw[(size_t)y * (p->width + 1) + 1 + x] = p->dots[(size_t)y * p->width + x] ? 0 : 255;
        }
    }
    compress(packed, &packedLength, raw, rawLength);
    put32(header, (unsigned)p->width, 1);
    put32(header + 4, (unsigned)p->height, 1);
    fwrite("\x89PNG\r\n\x1a\n", 1, 8, f);
    pngChunk(f, "IHDR", header, 13);
    pngChunk(f, "IDAT", packed, (unsigned)packedLength);
    pngChunk(f, "IEND", (const unsigned char *)"", 0);
    free(raw);
    free(packed);
}

/* A 1-bit BMP, bottom row first: palette entry 0 white, 1 black, so a set bit is a dot. */
static void writeBmp(FILE *f, const Page *p)
{
    unsigned rowLength = (unsigned)(p->width + 31) / 32 * 4, size = rowLength * p->height;
    unsigned char header[62] = { 'B', 'M' }, *row = malloc(rowLength);
    put32(header + 2, 62 + size, 0);
    put32(header + 10, 62, 0);
    put32(header + 14, 40, 0);
    put32(header + 18, (unsigned)p->width, 0);
    put32(header + 22, (unsigned)p->height, 0);
    header[26] = 1;
    header[28] = 1;
    put32(header + 34, size, 0);
    header[46] = 2;
    memset(header + 54, 0xFF, 3);
    fwrite(header, 1, sizeof header, f);
    for (int y = p->height - 1; y >= 0; y--) {
        memset(row, 0, rowLength);
        for (int x = 0; x < p->width; x++) {
            if (p->dots[(size_t)y * p->width + x]) {
                row[x / 8] |= (unsigned char)(0x80 >> (x % 8));
            }
        }
        fwrite(row, 1, rowLength, f);
    }
    free(row);
}

int idlExportImageBuffer(int id, const char *filename)
{
    Page *p = page(id);
    size_t n = filename != NULL ? strlen(filename) : 0;
    int png = n > 4 && strcmp(filename + n - 4, ".png") == 0, bmp = n > 4 && strcmp(filename + n - 4, ".bmp") == 0;
    FILE *f;
    if (p == NULL) {
        return E_DRAWING;
    }
    if (!png && !bmp) {
        return E_FILE;
    }
    f = fopen(filename, "wb");
    if (f == NULL) {
        return E_FILE;
    }
    if (png) {
        writePng(f, p);
    } else {
        writeBmp(f, p);
    }
    return fclose(f) == 0 ? 0 : E_FILE;
}

/* ---- Display, timers, keypad, LEDs ---- */

typedef void (*MouseCallback)(void *data, void *evas, void *evasObject, void *ev);
typedef int (*TimerCallback)(void *data);
typedef void (*ButtonCallback)(int keycode);

enum { REMOVED, TEXT_OBJECT, IMAGE_OBJECT, RECTANGLE_OBJECT, LINE_OBJECT };
enum { MOUSE_DOWN, MOUSE_UP, MOUSE_MOVE };

typedef struct {
    int kind, x, y, width, height, layer, shown, autoSize, fontSize;
    unsigned color;
    char text[256], font[64], file[256];
    MouseCallback mouse[3];
} DisplayObject;

typedef struct { int ms; long due; TimerCallback callback; } Timer;

static DisplayObject *objects;
static int objectCount;
static Timer *timers;
static int timerCount;
static volatile int stopRequested;
static ButtonCallback buttonCallback;
static int ledStates[14];

static DisplayObject *object(int id)
{
    return id >= 1 && id <= objectCount && objects[id - 1].kind != REMOVED ? &objects[id - 1] : NULL;
}

/* Text and images created with size -1 take the size of what they show. */
static void autoSize(DisplayObject *o)
{
    if (o->autoSize && o->kind == TEXT_OBJECT) {
        o->width = (int)strlen(o->text) * o->fontSize / 2;
        o->height = o->fontSize;
    } else if (o->autoSize && o->kind == IMAGE_OBJECT && imageSize(o->file, &o->width, &o->height) != 0) {
        o->width = o->height = 0;
    }
}

static int create(int kind, int x, int y, int xs, int ys, int layer)
{
    DisplayObject *o;
    objects = realloc(objects, sizeof *objects * (objectCount + 1));
    o = &objects[objectCount++];
    memset(o, 0, sizeof *o);
    o->kind = kind;
    o->x = x;
    o->y = y;
    o->width = xs;
    o->height = ys;
    o->layer = layer;
    o->autoSize = xs < 0 || ys < 0;
    return objectCount;
}

static void setText(DisplayObject *o, const char *text, const char *fontName, int fontSize, unsigned rgbaColor)
{
    snprintf(o->text, sizeof o->text, "%s", text != NULL ? text : "");
    snprintf(o->font, sizeof o->font, "%s", fontName != NULL ? fontName : "");
    o->fontSize = fontSize;
    o->color = rgbaColor;
    autoSize(o);
}

static void setLine(DisplayObject *o, int x, int y, int x2, int y2, unsigned rgbaColor)
{
    o->x = x < x2 ? x : x2;
    o->y = y < y2 ? y : y2;
    o->width = abs(x2 - x);
    o->height = abs(y2 - y);
    o->color = rgbaColor;
}

int idlInitUILED(int ledid) { return ledid >= 0 && ledid < 14 ? 0 : E_DEVICE; }
int idlCleanupUILED(int ledid) { (void)ledid; return 0; }
int idlCleanupUI(int restartNormalUI) { (void)restartNormalUI; return 0; }
NOOP(idlInitUI)
NOOP(idlInitUICanvas)
NOOP(idlCleanupUICanvas)
NOOP(idlInitUIKeypad)
NOOP(idlCleanupUIKeypad)
int idlUIGetWidth(void) { return 240; }
int idlUIGetHeight(void) { return 320; }
int idlUIGetTouch(void) { return 1; }
int idlUIGetDisplay(void) { return 1; }
int idlUISetDirtyArea(int x, int y, int w, int h) { (void)x; (void)y; (void)w; (void)h; return 0; }

int idlUICreateTextObject(int x, int y, int xs, int ys, int layer, const char *text,
    const char *fontName, int fontSize, unsigned rgbaColor)
{
    int id = create(TEXT_OBJECT, x, y, xs, ys, layer);
    setText(object(id), text, fontName, fontSize, rgbaColor);
    return id;
}

int idlUIUpdateTextProperties(int objectId, const char *text, const char *fontName, int fontSize,
    unsigned rgbaColor)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    setText(o, text, fontName, fontSize, rgbaColor);
    return 0;
}

int idlUIUpdateImageProperties(int objectId, const char *filepath)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    snprintf(o->file, sizeof o->file, "%s", filepath != NULL ? filepath : "");
    autoSize(o);
    return 0;
}

int idlUICreateImageObject(int x, int y, int xs, int ys, int layer, const char *filepath)
{
    int id = create(IMAGE_OBJECT, x, y, xs, ys, layer);
    idlUIUpdateImageProperties(id, filepath);
    return id;
}

int idlUICreateRectangleObject(int x, int y, int xs, int ys, unsigned rgbaColor)
{
    int id = create(RECTANGLE_OBJECT, x, y, xs, ys, 0);
    object(id)->color = rgbaColor;
    return id;
}

int idlUICreateLineObject(int x, int y, int x2, int y2, unsigned rgbaColor)
{
    int id = create(LINE_OBJECT, x, y, 0, 0, 0);
    setLine(object(id), x, y, x2, y2, rgbaColor);
    return id;
}

int idlUIUpdateLinePropertiesObject(int objectId, int x, int y, int x2, int y2, unsigned rgbaColor)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    setLine(o, x, y, x2, y2, rgbaColor);
    return 0;
}

int idlUIUpdateColor(int objectId, unsigned rgbaColor)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->color = rgbaColor;
    return 0;
}

/* A size below 0 keeps the object's size. */
int idlUIUpdateGeometry(int objectId, int x, int y, int xs, int ys)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->x = x;
    o->y = y;
    if (xs >= 0 && ys >= 0) {
        o->width = xs;
        o->height = ys;
    }
    return 0;
}

int idlUIUpdateLayer(int objectId, int layer)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->layer = layer;
    return 0;
}

static int show(int objectId, int shown)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->shown = shown;
    return 0;
}

int idlUIShowObject(int objectId) { return show(objectId, 1); }
int idlUIHideObject(int objectId) { return show(objectId, 0); }

int idlUIRemoveObject(int objectId)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->kind = REMOVED;
    return 0;
}

int idlUIGetObjectWidth(int objectId) { return object(objectId) != NULL ? object(objectId)->width : E_DEVICE; }
int idlUIGetObjectHeight(int objectId) { return object(objectId) != NULL ? object(objectId)->height : E_DEVICE; }

static int setMouse(int objectId, int kind, MouseCallback callback)
{
    DisplayObject *o = object(objectId);
    if (o == NULL) {
        return E_DEVICE;
    }
    o->mouse[kind] = callback;
    return 0;
}

int idlUIRegisterCallbackMouseDown(int objectId, MouseCallback cb) { return setMouse(objectId, MOUSE_DOWN, cb); }
int idlUIUnregisterCallbackMouseDown(int objectId, MouseCallback cb) { (void)cb; return setMouse(objectId, MOUSE_DOWN, NULL); }
int idlUIRegisterCallbackMouseUp(int objectId, MouseCallback cb) { return setMouse(objectId, MOUSE_UP, cb); }
int idlUIUnregisterCallbackMouseUp(int objectId, MouseCallback cb) { (void)cb; return setMouse(objectId, MOUSE_UP, NULL); }
int idlUIRegisterCallbackMouseMove(int objectId, MouseCallback cb) { return setMouse(objectId, MOUSE_MOVE, cb); }
int idlUIUnregisterCallbackMouseMove(int objectId, MouseCallback cb) { (void)cb; return setMouse(objectId, MOUSE_MOVE, NULL); }

/* The event that mouse callbacks get is the touched point, x then y. */
int idlUIEventGetXCoord(const int *ev) { return ev[0]; }
int idlUIEventGetYCoord(const int *ev) { return ev[1]; }

/* Test-side control: a touch at (x, y), kind 0 down, 1 up, 2 move. Returns the object touched. */
int idlStubTouch(int kind, int x, int y)
{
    int touched = 0, ev[2] = { x, y };
    for (int id = 1; id <= objectCount; id++) {
        DisplayObject *o = object(id);
        if (o != NULL && o->shown && x >= o->x && x < o->x + o->width && y >= o->y && y < o->y + o->height
            && (touched == 0 || o->layer >= objects[touched - 1].layer)) {
            touched = id;
        }
    }
    if (touched != 0 && kind >= 0 && kind < 3 && objects[touched - 1].mouse[kind] != NULL) {
        objects[touched - 1].mouse[kind](NULL, NULL, NULL, ev);
    }
    return touched;
}

static long now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000L;
}

int idlUIRegisterCallbackTimer(int msInterval, TimerCallback callbackFuncP)
{
    timers = realloc(timers, sizeof *timers * (timerCount + 1));
    timers[timerCount].ms = msInterval;
    timers[timerCount].due = now() + msInterval;
    timers[timerCount].callback = callbackFuncP;
    return ++timerCount;
}

int idlUIUnregisterCallbackTimer(int timerId)
{
    if (timerId < 1 || timerId > timerCount) {
        return E_DEVICE;
    }
    timers[timerId - 1].callback = NULL;
    return 0;
}

/* Calls each timer when it is due until idlUIStopMainLoop is called. */
int idlUIMainLoop(void)
{
    while (!stopRequested) {
        for (int i = 0; i < timerCount && !stopRequested; i++) {
            TimerCallback callback = timers[i].callback;
            if (callback != NULL && now() >= timers[i].due) {
                timers[i].due = now() + timers[i].ms;
                if (callback(NULL) == 0 && timers[i].callback == callback) {
                    timers[i].callback = NULL;
                }
            }
        }
        usleep(1000);
    }
    stopRequested = 0;
    return 0;
}

int idlUIStopMainLoop(void)
{
    stopRequested = 1;
    return 0;
}

int idlUIRegisterCallbackButton(ButtonCallback callbackP)
{
    buttonCallback = callbackP;
    return 0;
}

int idlUIUnregisterCallbackButton(void)
{
    buttonCallback = NULL;
    return 0;
}

/* Test-side control: a key event as the keypad sends it; 1 if a callback got it. */
int idlStubKey(int keycode)
{
    if (buttonCallback == NULL) {
        return 0;
    }
    buttonCallback(keycode);
    return 1;
}

int idlUIGetLED(int ledid)
{
    return idlInitUILED(ledid) == 0 ? ledStates[ledid] : E_DEVICE;
}

int idlUISetLED(int ledid, int ledstate)
{
    if (idlInitUILED(ledid) != 0) {
        return E_DEVICE;
    }
    ledStates[ledid] = ledstate;
    return 0;
}

/* ---- Ports and radio ---- */

typedef void (*CloseCallback)(void);
typedef struct { char name[64], address[32], pin[32]; } BluetoothDevice;

static int industrialPorts[5];
static BluetoothDevice inRange[16];
static int inRangeCount, pendingHidClients, pendingClients, nextDevice;
static CloseCallback closeCallbacks[64];

NOOP(idlInitCommunication)
NOOP(idlCleanupCommunication)
NOOP(idlInitComAutohunt)
NOOP(idlCleanupComAutohunt)
NOOP(idlInitComBtClient)
NOOP(idlCleanupComBtClient)
NOOP(idlInitComBtListener)
NOOP(idlCleanupComBtListener)
NOOP(idlInitComIndustrial)
NOOP(idlCleanupComIndustrial)
NOOP(idlInitComSerial)
NOOP(idlCleanupComSerial)
NOOP(idlInitComTcpClient)
NOOP(idlCleanupComTcpClient)
NOOP(idlInitComTcpListener)
NOOP(idlCleanupComTcpListener)
NOOP(idlInitComUsbHost)
NOOP(idlCleanupComUsbHost)

int idlComUpdateDataLED(void)
{
    ledStates[3] = 1;
    return 0;
}

int idlComIndustrialSetPort(int port, int sig)
{
    if (port < 1 || port > 4) {
        return E_PORT;
    }
    industrialPorts[port] = sig != 0;
    return 0;
}

int idlComIndustrialGetPort(int port)
{
    return port < 1 || port > 4 ? E_PORT : industrialPorts[port];
}

/* Every device path that exists is taken for an application device, whose HID name is empty. */
int idlComUsbGetHIDName(const char *portName, char *hidName, int maxlength)
{
    if (portName == NULL || access(portName, F_OK) != 0) {
        return E_DEVICE;
    }
    copyOut(hidName, "", maxlength);
    return 0;
}

int idlComBtClientDiscover(int duration, int maxDevices)
{
    (void)duration;
    return inRangeCount < maxDevices ? inRangeCount : maxDevices;
}

int idlComBtClientGetDiscovered(int no, char *name, int nameLen, char *addr, int addrLen)
{
    if (no < 0 || no >= inRangeCount) {
        return E_DEVICE;
    }
    copyOut(name, inRange[no].name, nameLen);
    copyOut(addr, inRange[no].address, addrLen);
    return 0;
}

int idlComBtClientConnect(const char *addr, const char *pin)
{
    for (int i = 0; i < inRangeCount; i++) {
        if (addr != NULL && strcmp(inRange[i].address, addr) == 0) {
            if (inRange[i].pin[0] != '\0' && (pin == NULL || strcmp(inRange[i].pin, pin) != 0)) {
                return E_PIN;
            }
            pendingHidClients++;
            return 0;
        }
    }
    return E_DEVICE;
}

int idlComBtHasPendingHidClients(void) { return pendingHidClients > 0; }
int idlComBtHasPendingClients(void) { return pendingClients > 0; }

static int acceptPending(int *pending)
{
    if (*pending == 0) {
        return -1;
    }
    (*pending)--;
    return nextDevice++;
}

int idlComBtAcceptHidClient(void) { return acceptPending(&pendingHidClients); }
int idlComBtAcceptClient(void) { return acceptPending(&pendingClients); }

int idlComBtRegisterCloseCallback(int devId, CloseCallback callbackP)
{
    if (devId < 0 || devId >= 64) {
        return E_DEVICE;
    }
    closeCallbacks[devId] = callbackP;
    return 0;
}

/* The remote device: echoes back every byte written to the terminal. */
static void *echo(void *master)
{
    char buffer[256];
    ssize_t n;
    while ((n = read((int)(long)master, buffer, sizeof buffer)) > 0) {
        if (write((int)(long)master, buffer, (size_t)n) != n) {
            break;
        }
    }
    return NULL;
}

/* Opens a raw pseudo-terminal and links deviceName to it; the terminal's far end is the remote device. */
int idlComConfigureTTY(const char *deviceName)
{
    struct termios raw;
    pthread_t thread;
    int master = posix_openpt(O_RDWR | O_NOCTTY), terminal;
    if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) {
        return E_DEVICE;
    }
    /* The terminal stays open, so that the far end lasts when the application closes its side. */
    terminal = open(ptsname(master), O_RDWR | O_NOCTTY);
    if (terminal < 0 || tcgetattr(terminal, &raw) != 0) {
        return E_DEVICE;
    }
    cfmakeraw(&raw);
    tcsetattr(terminal, TCSANOW, &raw);
    unlink(deviceName);
    if (symlink(ptsname(master), deviceName) != 0) {
        return E_DEVICE;
    }
    if (linkCount < 64) {
        snprintf(links[linkCount++], sizeof links[0], "%s", deviceName);
    }
    pthread_create(&thread, NULL, echo, (void *)(long)master);
    pthread_detach(thread);
    return 0;
}

/* Test-side control: a device comes in range; an empty pin is none. */
int idlStubBtAddDevice(const char *name, const char *addr, const char *pin)
{
    if (inRangeCount == 16) {
        return E_DEVICE;
    }
    snprintf(inRange[inRangeCount].name, sizeof inRange[0].name, "%s", name);
    snprintf(inRange[inRangeCount].address, sizeof inRange[0].address, "%s", addr);
    snprintf(inRange[inRangeCount++].pin, sizeof inRange[0].pin, "%s", pin != NULL ? pin : "");
    return 0;
}

/* Test-side control: a remote client asks to connect. */
int idlStubBtIncoming(void)
{
    pendingClients++;
    return 0;
}

/* Test-side control: the remote device drops the connection. */
int idlStubBtDisconnect(int dev)
{
    if (dev < 0 || dev >= 64 || closeCallbacks[dev] == NULL) {
        return E_DEVICE;
    }
    closeCallbacks[dev]();
    return 0;
}
