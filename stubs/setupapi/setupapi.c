/*
 * Stand-in for Windows' setupapi.dll, built with gcc as libsetupapi.so into the output folder
 * (used only when not building on Windows). It answers the four calls that
 * DeviceManagement.FindDeviceFromGuid makes, for the USB device interface class
 * {a5dcbf10-6530-11d2-901f-00c04fb951ed}: the present devices are the instance keys under
 * HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB, which Mono keeps as folders under
 * $MONO_REGISTRY_PATH/LocalMachine (default /etc/mono/registry). Strings are 8-bit, as Mono
 * marshals CharSet.Auto.
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_DEVICES 128
#define MAX_PATH_LEN 512

typedef struct {
    unsigned int Data1;
    unsigned short Data2;
    unsigned short Data3;
    unsigned char Data4[8];
} GUID;

/* SP_DEVICE_INTERFACE_DATA as the caller marshals it. */
typedef struct {
    int cbSize;
    GUID InterfaceClassGuid;
    int Flags;
    void *Reserved;
} SP_DEVICE_INTERFACE_DATA;

typedef struct {
    int count;
    char paths[MAX_DEVICES][MAX_PATH_LEN];
} DEVICE_SET;

static const GUID usbDeviceInterface =
    { 0xa5dcbf10, 0x6530, 0x11d2, { 0x90, 0x1f, 0x00, 0xc0, 0x4f, 0xb9, 0x51, 0xed } };

static int is_folder(const struct dirent *entry)
{
    return entry->d_type == DT_DIR && entry->d_name[0] != '.';
}

/* Adds \\?\usb#<id>#<instance>#{guid} for each instance folder under <usb>/<id>. */
static void add_instances(DEVICE_SET *set, const char *usbDir, const char *id)
{
    char idDir[MAX_PATH_LEN];
    snprintf(idDir, sizeof(idDir), "%s/%s", usbDir, id);
    DIR *dir = opendir(idDir);
    if (dir == NULL)
        return;
    struct dirent *entry;
    while ((entry = readdir(dir)) != NULL && set->count < MAX_DEVICES) {
        if (!is_folder(entry))
            continue;
        snprintf(set->paths[set->count], MAX_PATH_LEN,
                 "\\\\?\\usb#%s#%s#{a5dcbf10-6530-11d2-901f-00c04fb951ed}", id, entry->d_name);
        set->count++;
    }
    closedir(dir);
}

void *SetupDiGetClassDevs(const GUID *classGuid, void *enumerator, void *hwndParent, int flags)
{
    DEVICE_SET *set = calloc(1, sizeof(DEVICE_SET));
    if (set == NULL || memcmp(classGuid, &usbDeviceInterface, sizeof(GUID)) != 0)
        return set;

    const char *root = getenv("MONO_REGISTRY_PATH");
    char usbDir[MAX_PATH_LEN];
    snprintf(usbDir, sizeof(usbDir), "%s/LocalMachine/system/currentcontrolset/enum/usb",
             root != NULL ? root : "/etc/mono/registry");
    DIR *dir = opendir(usbDir);
    if (dir == NULL)
        return set;
    struct dirent *entry;
    while ((entry = readdir(dir)) != NULL) {
        if (is_folder(entry))
            add_instances(set, usbDir, entry->d_name);
    }
    closedir(dir);
    return set;
}

int SetupDiEnumDeviceInterfaces(void *deviceInfoSet, void *deviceInfoData, const GUID *classGuid,
                                int memberIndex, SP_DEVICE_INTERFACE_DATA *interfaceData)
{
    DEVICE_SET *set = deviceInfoSet;
    if (set == NULL || memberIndex < 0 || memberIndex >= set->count)
        return 0;
    interfaceData->InterfaceClassGuid = *classGuid;
    interfaceData->Flags = 1; /* SPINT_ACTIVE */
    interfaceData->Reserved = (void *)(long)(memberIndex + 1);
    return 1;
}

/* First call (no buffer) gives the size; the second writes the path at offset 4. */
int SetupDiGetDeviceInterfaceDetail(void *deviceInfoSet, SP_DEVICE_INTERFACE_DATA *interfaceData,
                                    void *detailData, int detailDataSize, int *requiredSize,
                                    void *deviceInfoData)
{
    DEVICE_SET *set = deviceInfoSet;
    long index = (long)interfaceData->Reserved - 1;
    if (set == NULL || index < 0 || index >= set->count)
        return 0;
    const char *path = set->paths[index];
    int needed = 4 + (int)strlen(path) + 1;
    if (requiredSize != NULL)
        *requiredSize = needed;
    if (detailData == NULL || detailDataSize < needed)
        return 0;
    int cbSize = *(int *)detailData;
    if (cbSize != 5 && cbSize != 8)
        return 0;
    memcpy((char *)detailData + 4, path, strlen(path) + 1);
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *deviceInfoSet)
{
    free(deviceInfoSet);
    return 1;
}
