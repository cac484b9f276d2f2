/*
 * Stand-in for the Konica Minolta CA-SDK COM server (CA200Srvr.dll, reached through ole32's
 * CoCreateInstance), used because neither COM nor the SDK and a CA-210/CA-310 can be had here.
 *
 * Mono creates a [ComImport] class by calling CoCreateInstance in a native "ole32"; this
 * libole32.so answers it for Ca200Class's CLSID with small objects whose vtables follow the C#
 * interfaces of CA200SRVRLib (IUnknown, IDispatch, then the members in declaration order; a
 * getter is get_X(this, out*), a setter put_X(this, value)). Only the members the library calls
 * are served: ICa200.Cas/SingleCa/SetConfiguration/AutoConnect, ICa.RemoteMode/SingleProbe/
 * CalZero/Measure and IProbe.X/Y/Z.
 *
 * The simulated probe reads what it sees from a data file: $CA200_DATA, or ca200.dat beside this
 * library. A line "X Y Z" is the light it sees; a line starting with "ER" (or a missing file)
 * makes AutoConnect, CalZero and Measure fail, as a real meter's error would.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
#define S_OK 0
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define CLASS_E_NOTREG ((HRESULT)0x80040154)

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IDispatch = { 0x00020400, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_Ca200 = { 0x006B0650, 0xAF9A, 0x4EE1, { 0xB1, 0x8F, 0xB5, 0x74, 0x00, 0x04, 0xD7, 0xCE } };
static const GUID IID_ICa200 = { 0xDB87A8F6, 0xFAF3, 0x433A, { 0xB7, 0xF3, 0x31, 0xBB, 0x4D, 0x75, 0x93, 0x61 } };
static const GUID IID_ICa = { 0xA930F0DB, 0xF79A, 0x467A, { 0x84, 0x79, 0xF8, 0x36, 0x9B, 0x06, 0x3B, 0x8D } };
static const GUID IID_IProbe = { 0xB2FDD51E, 0xCBA7, 0x45CE, { 0xAF, 0x0A, 0xDD, 0x96, 0x2E, 0x46, 0xB7, 0x4F } };

/* One object per interface; each starts with its vtable and knows the IID it answers. */
typedef struct Obj { void **vtbl; const GUID *iid; int refs; } Obj;

/* The meter behind the three objects: its state and the last reading. */
static struct { int connected, remote; float xyz[3]; } meter;

/* Reads what the probe sees. Returns 0 when it sees light, -1 on "ER..." or no file. */
static int look(float xyz[3])
{
    const char *path = getenv("CA200_DATA");
    char buf[4096], line[256];
    int r = -1;
    if (path == NULL) {
        Dl_info info;
        dladdr((void *)look, &info);
        snprintf(buf, sizeof buf, "%s", info.dli_fname);
        char *slash = strrchr(buf, '/');
        strcpy(slash ? slash + 1 : buf, "ca200.dat");
        path = buf;
    }
    FILE *f = fopen(path, "r");
    if (f == NULL)
        return -1;
    while (fgets(line, sizeof line, f)) {
        if (line[0] == '#' || line[0] == '\n')
            continue;
        if (sscanf(line, "%f %f %f", &xyz[0], &xyz[1], &xyz[2]) == 3)
            r = 0;
        break;
    }
    fclose(f);
    return r;
}

static HRESULT STDQI(Obj *o, const GUID *iid, void **out);
static uint32_t AddRef(Obj *o) { return ++o->refs; }
static uint32_t Release(Obj *o)
{
    if (--o->refs > 0)
        return o->refs;
    free(o);
    return 0;
}
static HRESULT NotImpl(void) { return E_NOTIMPL; }

static Obj *make(void **vtbl, const GUID *iid)
{
    Obj *o = calloc(1, sizeof *o);
    o->vtbl = vtbl;
    o->iid = iid;
    o->refs = 1;
    return o;
}

/* IProbe: get_X, get_Y, get_Z */
static HRESULT Probe_X(Obj *o, float *v) { *v = meter.xyz[0]; return S_OK; }
static HRESULT Probe_Y(Obj *o, float *v) { *v = meter.xyz[1]; return S_OK; }
static HRESULT Probe_Z(Obj *o, float *v) { *v = meter.xyz[2]; return S_OK; }
static void *probe_vtbl[] = { STDQI, AddRef, Release, NotImpl, NotImpl, NotImpl, NotImpl,
                              Probe_X, Probe_Y, Probe_Z };

/* ICa: get_RemoteMode, put_RemoteMode, get_SingleProbe, CalZero, Measure */
static HRESULT Ca_GetRemote(Obj *o, int *v) { *v = meter.remote; return S_OK; }
static HRESULT Ca_PutRemote(Obj *o, int v) { meter.remote = v; return S_OK; }
static HRESULT Ca_SingleProbe(Obj *o, Obj **p) { *p = make(probe_vtbl, &IID_IProbe); return S_OK; }
static HRESULT Ca_CalZero(Obj *o)
{
    float xyz[3];
    return meter.connected && look(xyz) == 0 ? S_OK : E_FAIL;
}
static HRESULT Ca_Measure(Obj *o, int mode)
{
    if (!meter.connected || look(meter.xyz) != 0)
        return E_FAIL;
    return S_OK;
}
static void *ca_vtbl[] = { STDQI, AddRef, Release, NotImpl, NotImpl, NotImpl, NotImpl,
                           Ca_GetRemote, Ca_PutRemote, Ca_SingleProbe, Ca_CalZero, Ca_Measure };

/* ICa200: get_Cas, get_SingleCa, SetConfiguration, AutoConnect */
static HRESULT Ca200_SingleCa(Obj *o, Obj **p) { *p = make(ca_vtbl, &IID_ICa); return S_OK; }
static HRESULT Ca200_AutoConnect(Obj *o)
{
    float xyz[3];
    meter.connected = look(xyz) == 0;
    return meter.connected ? S_OK : E_FAIL;
}
static void *ca200_vtbl[] = { STDQI, AddRef, Release, NotImpl, NotImpl, NotImpl, NotImpl,
                              NotImpl, Ca200_SingleCa, NotImpl, Ca200_AutoConnect };

static HRESULT STDQI(Obj *o, const GUID *iid, void **out)
{
    if (memcmp(iid, &IID_IUnknown, sizeof *iid) && memcmp(iid, &IID_IDispatch, sizeof *iid)
        && memcmp(iid, o->iid, sizeof *iid)) {
        *out = NULL;
        return E_NOINTERFACE;
    }
    AddRef(o);
    *out = o;
    return S_OK;
}

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t ctx, const GUID *iid, void **out)
{
    if (memcmp(clsid, &CLSID_Ca200, sizeof *clsid)) {
        *out = NULL;
        return CLASS_E_NOTREG;
    }
    Obj *o = make(ca200_vtbl, &IID_ICa200);
    HRESULT hr = STDQI(o, iid, out);
    Release(o);
    return hr;
}
