/*
 * Stand-in for the printer's native library (/system/usr/lib/libidlprinter.so), for running
 * and testing ObroMex off the device. It is not the device: it keeps the settings, a plain
 * raster print engine, the display objects, timers, keypad, LEDs, ports and radio in memory,
 * and computes each answer from what it was given. Its state is static and process-wide.
 * The idlStub* functions are test-side controls that only tests call.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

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
    findSetting(NULL);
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
