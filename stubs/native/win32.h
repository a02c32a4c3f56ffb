/* win32.h: the types and the handle table shared by the native stand-in (libadwin32.so) for the
   Windows API and the Visual C++ 2008 runtime that AdApplicationFrame calls through P/Invoke.
   32-bit (i386) only: pointers, handles, LONG and size_t are 4 bytes, as in a Win32 process.
   Windows strings are UTF-16 (WCHAR, 2 bytes); C's wchar_t (4 bytes here) is never used. */
#ifndef ADWIN32_H
#define ADWIN32_H

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define API __attribute__((visibility("default")))
#define WINAPI __attribute__((stdcall))
#define THISCALL __attribute__((thiscall))

typedef uint16_t WCHAR;
typedef int32_t LONG;
typedef uint32_t UINT, DWORD, COLORREF, ARGB;
typedef uint16_t WORD, ATOM;
typedef uint8_t BYTE;
typedef int BOOL;
typedef uintptr_t WPARAM, UINT_PTR, ULONG_PTR;
typedef intptr_t LPARAM, LRESULT;
typedef void *HANDLE, *HWND, *HMENU, *HDC, *HGDIOBJ, *HBITMAP, *HFONT, *HBRUSH, *HPEN,
    *HCURSOR, *HICON, *HINSTANCE;
typedef LRESULT (WINAPI *WNDPROC)(HWND, UINT, WPARAM, LPARAM);

typedef struct { LONG left, top, right, bottom; } RECT;
typedef struct { LONG x, y; } POINT;
typedef struct { LONG cx, cy; } SIZE;

/* Handles: one table for every kind of object; a handle is 0x10000 + 4 * slot, never reused. */
enum { K_FREE, K_WINDOW, K_MENU, K_CURSOR, K_MODULE, K_DC, K_BITMAP, K_FONT, K_BRUSH,
       K_PEN, K_THEME, K_GPGRAPHICS, K_GPBRUSH, K_GPPEN, K_GPPATH, K_GPIMAGE, K_GPATTR, K_HOOK };
HANDLE h_new(int kind, void *obj);
void *h_get(const void *h, int kind); /* the object, or NULL when h is not a live handle of kind */
int h_kind(const void *h);
void h_free(const void *h);           /* frees the object and retires the handle */

/* Shared between the files. */
typedef struct Win Win;
Win *win_get(HWND h);
RECT win_client(Win *w);                   /* (0, 0, width, height) */
HDC dc_new(int memory);
void dc_free(HDC hdc);
HBITMAP bitmap_new(int cx, int cy, int bpp, void *bits);
int bitmap_size(HBITMAP h, int *cx, int *cy, int *bpp);
LRESULT WINAPI SendMessageW(HWND, UINT, WPARAM, LPARAM);
BOOL WINAPI DeleteObject(HGDIOBJ);

#define SCREEN_CX 1920
#define SCREEN_CY 1080
#define WORKAREA_CY 1040 /* a 40 px task bar at the bottom */
#define CELL_CX 8        /* every character is 8 x 16 px */
#define CELL_CY 16

static inline int wlen(const WCHAR *s) { int n = 0; while (s[n]) n++; return n; }
static inline int pt_in(const RECT *r, POINT p)
{
    return p.x >= r->left && p.x < r->right && p.y >= r->top && p.y < r->bottom;
}

/* Room for one more element in a growing array of n elements. */
static inline void *grow(void *array, int n, int *cap, size_t size)
{
    if (n < *cap) return array;
    *cap = *cap ? 2 * *cap : 16;
    return realloc(array, *cap * size);
}

#endif
