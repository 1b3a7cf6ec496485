/*
 * Stand-in for the Windows API entries the program calls through P/Invoke (user32.dll, gdi32.dll).
 * Mono maps those two DLL names to this library (dllmap entries in DataDisplay.exe.config); only
 * the entries below are mapped, the rest of gdi32 stays with libgdiplus.
 *
 * - GetKeyboardState reports the real state of the Shift, Ctrl and Alt keys from the X server.
 * - SendInput releases a mouse button through the X server (XTest), as the program uses it.
 * - The clipboard entries keep the last handle per format between OpenClipboard and CloseClipboard;
 *   GetClipboardData reads it back while the clipboard is open, as a program pasting would.
 * - GetDeviceCaps answers for the printer's page: an A4 sheet at 300 dpi with a quarter inch
 *   unprintable border.
 * - SendMessage, CopyEnhMetaFile, DeleteEnhMetaFile and DeleteObject accept their handles: the
 *   handles Mono hands out are its own objects, which it releases itself.
 *
 * libX11 and libXtst are loaded when first needed; without an X server the keys read as up and
 * SendInput sends nothing.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>

typedef void *Display;
typedef unsigned char KeyCode;
typedef unsigned long KeySym;

static Display *(*pXOpenDisplay)(const char *);
static int (*pXQueryKeymap)(Display *, char[32]);
static KeyCode (*pXKeysymToKeycode)(Display *, KeySym);
static int (*pXFlush)(Display *);
static int (*pXTestFakeButtonEvent)(Display *, unsigned int, int, unsigned long);
static Display *display;

static Display *x_display(void)
{
	if (display == NULL) {
		void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
		if (x11 == NULL) return NULL;
		pXOpenDisplay = (Display *(*)(const char *))dlsym(x11, "XOpenDisplay");
		pXQueryKeymap = (int (*)(Display *, char[32]))dlsym(x11, "XQueryKeymap");
		pXKeysymToKeycode = (KeyCode (*)(Display *, KeySym))dlsym(x11, "XKeysymToKeycode");
		pXFlush = (int (*)(Display *))dlsym(x11, "XFlush");
		void *xtst = dlopen("libXtst.so.6", RTLD_LAZY);
		if (xtst != NULL) {
			pXTestFakeButtonEvent = (int (*)(Display *, unsigned int, int, unsigned long))dlsym(xtst, "XTestFakeButtonEvent");
		}
		if (pXOpenDisplay != NULL) display = pXOpenDisplay(NULL);
	}
	return display;
}

static int key_down(Display *d, const char keys[32], KeySym sym)
{
	KeyCode code = pXKeysymToKeycode(d, sym);
	return code != 0 && (keys[code / 8] & (1 << (code % 8))) != 0;
}

/* Virtual keys: 0x10 Shift, 0x11 Ctrl, 0x12 Alt (and their left/right variants 0xA0..0xA5). */
int GetKeyboardState(unsigned char *state)
{
	char keys[32];
	Display *d = x_display();
	memset(state, 0, 256);
	if (d == NULL || pXQueryKeymap == NULL || pXKeysymToKeycode == NULL) return 0;
	pXQueryKeymap(d, keys);
	state[0xA0] = key_down(d, keys, 0xffe1) ? 0x80 : 0; /* Shift_L */
	state[0xA1] = key_down(d, keys, 0xffe2) ? 0x80 : 0; /* Shift_R */
	state[0xA2] = key_down(d, keys, 0xffe3) ? 0x80 : 0; /* Control_L */
	state[0xA3] = key_down(d, keys, 0xffe4) ? 0x80 : 0; /* Control_R */
	state[0xA4] = key_down(d, keys, 0xffe9) ? 0x80 : 0; /* Alt_L */
	state[0xA5] = key_down(d, keys, 0xffea) ? 0x80 : 0; /* Alt_R */
	state[0x10] = state[0xA0] | state[0xA1];
	state[0x11] = state[0xA2] | state[0xA3];
	state[0x12] = state[0xA4] | state[0xA5];
	return 1;
}

/* The INPUT of a mouse event: type, then MOUSEINPUT (dx, dy, mouseData, dwFlags, time, extra). */
struct mouse_input {
	uint32_t type;
	int32_t dx, dy;
	uint32_t mouse_data, flags, time;
	uintptr_t extra;
};

#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010

unsigned int SendInput(unsigned int count, const unsigned char *inputs, int size)
{
	unsigned int sent = 0;
	Display *d = x_display();
	if (d == NULL || pXTestFakeButtonEvent == NULL) return 0;
	for (unsigned int i = 0; i < count; i++) {
		struct mouse_input in;
		memcpy(&in, inputs + (size_t)i * (size_t)size, sizeof in < (size_t)size ? sizeof in : (size_t)size);
		if (in.type != 0) continue;
		if (in.flags & MOUSEEVENTF_LEFTDOWN) pXTestFakeButtonEvent(d, 1, 1, 0);
		if (in.flags & MOUSEEVENTF_LEFTUP) pXTestFakeButtonEvent(d, 1, 0, 0);
		if (in.flags & MOUSEEVENTF_RIGHTDOWN) pXTestFakeButtonEvent(d, 3, 1, 0);
		if (in.flags & MOUSEEVENTF_RIGHTUP) pXTestFakeButtonEvent(d, 3, 0, 0);
		sent++;
	}
	pXFlush(d);
	return sent;
}

intptr_t SendMessageW(void *window, unsigned int message, uintptr_t wparam, intptr_t lparam)
{
	return 0;
}

intptr_t SendMessage(void *window, unsigned int message, uintptr_t wparam, intptr_t lparam)
{
	return SendMessageW(window, message, wparam, lparam);
}

/* The clipboard: the last handle set per format while it is open. */
#define CLIPBOARD_FORMATS 32
static int clipboard_open;
static void *clipboard[CLIPBOARD_FORMATS];

int OpenClipboard(void *owner)
{
	if (clipboard_open) return 0;
	clipboard_open = 1;
	return 1;
}

int EmptyClipboard(void)
{
	if (!clipboard_open) return 0;
	memset(clipboard, 0, sizeof clipboard);
	return 1;
}

void *SetClipboardData(unsigned int format, void *handle)
{
	if (!clipboard_open || format >= CLIPBOARD_FORMATS) return NULL;
	clipboard[format] = handle;
	return handle;
}

void *GetClipboardData(unsigned int format)
{
	if (!clipboard_open || format >= CLIPBOARD_FORMATS) return NULL;
	return clipboard[format];
}

int CloseClipboard(void)
{
	if (!clipboard_open) return 0;
	clipboard_open = 0;
	return 1;
}

/* GetDeviceCaps indexes. */
#define HORZRES 8
#define VERTRES 10
#define LOGPIXELSX 88
#define LOGPIXELSY 90
#define PHYSICALWIDTH 110
#define PHYSICALHEIGHT 111
#define PHYSICALOFFSETX 112
#define PHYSICALOFFSETY 113

#define DPI 300
#define PAGE_WIDTH 2480 /* A4, 210 mm at 300 dpi */
#define PAGE_HEIGHT 3508 /* A4, 297 mm at 300 dpi */
#define BORDER 75 /* a quarter inch */

int GetDeviceCaps(void *hdc, int index)
{
	switch (index) {
	case HORZRES: return PAGE_WIDTH - 2 * BORDER;
	case VERTRES: return PAGE_HEIGHT - 2 * BORDER;
	case LOGPIXELSX:
	case LOGPIXELSY: return DPI;
	case PHYSICALWIDTH: return PAGE_WIDTH;
	case PHYSICALHEIGHT: return PAGE_HEIGHT;
	case PHYSICALOFFSETX:
	case PHYSICALOFFSETY: return BORDER;
	default: return 0;
	}
}

void *CopyEnhMetaFile(void *metafile, const void *file)
{
	return metafile;
}

int DeleteEnhMetaFile(void *metafile)
{
	return metafile != NULL;
}

int DeleteObject(void *object)
{
	return object != NULL;
}
