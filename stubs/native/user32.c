/* user32.c: stands in for user32.dll (windows, messages, timers, hooks, menus, cursors, keyboard,
   screen metrics, painting and images) and the kernel32.dll entries GetTickCount,
   GetCurrentThreadId, LoadLibraryW and FreeLibrary, for AdApplicationFrame under a 32-bit Mono.
   Nothing is shown: it keeps the state that a Windows program reads back and answers as Windows
   answers. Also the handle table.
   Single-threaded, as the UI thread of a Windows program. */
#include <time.h>
#include <uchar.h>
#include <unistd.h>
#include <sys/syscall.h>
#include "win32.h"

/* ---- handle table ---- */

typedef struct { int kind; void *obj; } Slot;
static Slot *slots;
static int nslots, capslots;

HANDLE h_new(int kind, void *obj)
{
    slots = grow(slots, nslots, &capslots, sizeof *slots);
    slots[nslots].kind = kind;
    slots[nslots].obj = obj;
    return (HANDLE)(uintptr_t)(0x10000 + 4 * nslots++);
}

static Slot *slot(const void *h)
{
    uintptr_t v = (uintptr_t)h - 0x10000;
    return (uintptr_t)h >= 0x10000 && v % 4 == 0 && v / 4 < (uintptr_t)nslots ? &slots[v / 4] : NULL;
}

int h_kind(const void *h) { Slot *s = slot(h); return s ? s->kind : K_FREE; }
void *h_get(const void *h, int kind) { Slot *s = slot(h); return s && s->kind == kind ? s->obj : NULL; }
void h_free(const void *h) { Slot *s = slot(h); if (s) { free(s->obj); s->kind = K_FREE; s->obj = NULL; } }

/* ---- hooks of the one UI thread: each id's chain runs newest first; WH_CBT is called here ---- */

typedef LRESULT (WINAPI *HOOKPROC)(int, WPARAM, LPARAM);
typedef struct { int id; HOOKPROC proc; } Hook;
static HANDLE *hooks; /* in the order they were set */
static int nhooks, caphooks;

/* Calls the newest hook of id among hooks[0..from]; 0 when there is none. */
static LRESULT call_hook(int from, int id, int code, WPARAM wp, LPARAM lp)
{
    for (; from >= 0; from--) {
        Hook *k = h_get(hooks[from], K_HOOK);
        if (k->id == id) return k->proc(code, wp, lp);
    }
    return 0;
}

static LRESULT cbt(int code, WPARAM wp, LPARAM lp) { return call_hook(nhooks - 1, 5 /* WH_CBT */, code, wp, lp); }

API HANDLE WINAPI SetWindowsHookExW(int id, HOOKPROC proc, HINSTANCE mod, DWORD thread)
{
    Hook *k;
    (void)mod; (void)thread;
    if (!proc) return NULL;
    k = malloc(sizeof *k);
    *k = (Hook){id, proc};
    hooks = grow(hooks, nhooks, &caphooks, sizeof *hooks);
    return hooks[nhooks++] = h_new(K_HOOK, k);
}

API LRESULT WINAPI CallNextHookEx(HANDLE h, int code, WPARAM wp, LPARAM lp)
{
    Hook *k = h_get(h, K_HOOK);
    int i;
    for (i = 0; i < nhooks && hooks[i] != h; i++);
    return k ? call_hook(i - 1, k->id, code, wp, lp) : 0;
}

/* ---- windows ---- */

#define WS_POPUP 0x80000000u
#define WS_CHILD 0x40000000u
#define WS_MINIMIZE 0x20000000u
#define WS_VISIBLE 0x10000000u
#define WS_DISABLED 0x08000000u
#define WS_MAXIMIZE 0x01000000u
#define WS_EX_TOPMOST 0x8u
#define CW_USEDEFAULT ((int)0x80000000)
#define HWND_TOP ((HWND)0)
#define HWND_BOTTOM ((HWND)1)
#define HWND_TOPMOST ((HWND)-1)
#define HWND_NOTOPMOST ((HWND)-2)
#define WM_CREATE 0x0001
#define WM_DESTROY 0x0002
#define WM_SETFOCUS 0x0007
#define WM_KILLFOCUS 0x0008
#define WM_PAINT 0x000F
#define WM_NCCREATE 0x0081
#define WM_NCDESTROY 0x0082
#define WM_COMMAND 0x0111
#define WM_SYSCOMMAND 0x0112
#define WM_TIMER 0x0113

typedef struct Class {
    struct Class *next;
    WCHAR name[256];
    ATOM atom;
    WNDPROC proc;
    int extra;
} Class;

struct Win {
    HWND h;
    Class *cls;
    HWND parent, owner;   /* parent: the window whose client area holds this one (NULL: top-level) */
    DWORD style, exstyle;
    RECT r;               /* in the parent's client coordinates; screen ones for top-level windows */
    RECT normal;          /* the restored rectangle while minimized or maximized */
    WNDPROC proc;
    HINSTANCE inst;
    LONG id, user;
    int nextra;
    BYTE *extra;
    RECT upd;             /* the bounds of the update region, client coordinates */
    int dirty, created, dying;
    HMENU sysmenu;
};

typedef struct {
    void *lpCreateParams;
    HINSTANCE hInstance;
    HMENU hMenu;
    HWND hwndParent;
    int cy, cx, y, x;
    LONG style;
    const WCHAR *lpszName, *lpszClass;
    DWORD dwExStyle;
} CREATESTRUCTW;

typedef struct {
    UINT cbSize, style;
    WNDPROC lpfnWndProc;
    int cbClsExtra, cbWndExtra;
    HINSTANCE hInstance;
    HICON hIcon;
    HCURSOR hCursor;
    HBRUSH hbrBackground;
    const WCHAR *lpszMenuName, *lpszClassName;
    HICON hIconSm;
} WNDCLASSEXW;

static Class *classes;
static ATOM next_atom = 0xC000;
static HWND *zorder; /* every window, topmost first; siblings keep their relative order */
static int nz, capz;
static HWND focus, foreground, capture;

/* Makes h the active (foreground) window; the CBT hook hears it first (HCBT_ACTIVATE). */
static void activate(HWND h)
{
    struct { BOOL fMouse; HWND hWndActive; } a = {0, foreground};
    if (h != foreground) cbt(5, (WPARAM)h, (LPARAM)&a);
    foreground = h;
}

Win *win_get(HWND h) { return h_get(h, K_WINDOW); }
RECT win_client(Win *w) { RECT r = {0, 0, w->r.right - w->r.left, w->r.bottom - w->r.top}; return r; }

static int wieq(const WCHAR *a, const WCHAR *b)
{
    for (;; a++, b++) {
        WCHAR x = *a >= 'a' && *a <= 'z' ? *a - 32 : *a, y = *b >= 'a' && *b <= 'z' ? *b - 32 : *b;
        if (x != y) return 0;
        if (!x) return 1;
    }
}

API ATOM WINAPI RegisterClassExW(const WNDCLASSEXW *wc);
API LRESULT WINAPI DefWindowProcW(HWND h, UINT msg, WPARAM wp, LPARAM lp);

/* The system class STATIC: its window keeps (in its extra bytes) the image of STM_SETIMAGE, which
   STM_GETIMAGE reads back. */
static LRESULT WINAPI static_proc(HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    Win *w = win_get(h);
    LONG old;
    if (w && msg == 0x172) { old = *(LONG *)w->extra; *(LONG *)w->extra = (LONG)lp; return old; }
    if (w && msg == 0x173) return *(LONG *)w->extra;
    return DefWindowProcW(h, msg, wp, lp);
}

static Class *find_class(const WCHAR *name)
{
    Class *c;
    static int system_classes;
    if (!system_classes) {
        WNDCLASSEXW wc = {sizeof wc, 0, static_proc, 0, 4};
        system_classes = 1;
        wc.lpszClassName = u"STATIC";
        RegisterClassExW(&wc);
    }
    for (c = classes; c; c = c->next)
        if ((uintptr_t)name < 0x10000 ? c->atom == (uintptr_t)name : wieq(c->name, name)) return c;
    return NULL;
}

/* The screen position of w's client area (the client area is the whole window: no frame). */
static POINT origin(Win *w)
{
    POINT o = {0, 0};
    for (; w; w = win_get(w->parent)) { o.x += w->r.left; o.y += w->r.top; }
    return o;
}

static HWND root(HWND h)
{
    Win *w = win_get(h);
    while (w && win_get(w->parent)) w = win_get(w->parent);
    return w ? w->h : NULL;
}

static int is_descendant(HWND ancestor, HWND h)
{
    Win *w = win_get(h);
    for (; w; w = win_get(w->parent)) if (w->h == ancestor) return 1;
    return 0;
}

static int z_index(HWND h) { int i; for (i = 0; i < nz && zorder[i] != h; i++); return i < nz ? i : -1; }

static void z_remove(HWND h)
{
    int i = z_index(h);
    if (i >= 0) memmove(zorder + i, zorder + i + 1, (--nz - i) * sizeof *zorder);
}

static int topmost(Win *w) { return !w->parent && (w->exstyle & WS_EX_TOPMOST); }

/* Puts w in the z-order of its siblings as SetWindowPos's hWndInsertAfter says. */
static void z_place(Win *w, HWND after)
{
    int i, at = -1, last = -1;
    z_remove(w->h);
    if (after == HWND_TOPMOST && !w->parent) w->exstyle |= WS_EX_TOPMOST;
    if (after == HWND_NOTOPMOST || after == HWND_BOTTOM) w->exstyle &= ~WS_EX_TOPMOST;
    for (i = 0; i < nz; i++) {
        Win *s = win_get(zorder[i]);
        if (s->parent != w->parent) continue;
        if (zorder[i] == after) { at = i + 1; break; }
        last = i;
    }
    if (at < 0 && after != HWND_BOTTOM)
        for (i = 0; i < nz; i++) {
            Win *s = win_get(zorder[i]);
            if (s->parent == w->parent && (topmost(w) || !topmost(s))) { at = i; break; }
        }
    if (at < 0) at = last >= 0 ? last + 1 : nz;
    zorder = grow(zorder, nz, &capz, sizeof *zorder);
    memmove(zorder + at + 1, zorder + at, (nz++ - at) * sizeof *zorder);
    zorder[at] = w->h;
}

API ATOM WINAPI RegisterClassExW(const WNDCLASSEXW *wc)
{
    Class *c;
    if (!wc || wc->cbSize != sizeof *wc || !wc->lpszClassName || (uintptr_t)wc->lpszClassName < 0x10000
        || wlen(wc->lpszClassName) >= 256 || find_class(wc->lpszClassName))
        return 0;
    c = calloc(1, sizeof *c);
    memcpy(c->name, wc->lpszClassName, (wlen(wc->lpszClassName) + 1) * sizeof(WCHAR));
    c->atom = next_atom++;
    c->proc = wc->lpfnWndProc;
    c->extra = wc->cbWndExtra > 0 ? wc->cbWndExtra : 0;
    c->next = classes;
    classes = c;
    return c->atom;
}

typedef struct Atom { struct Atom *next; WCHAR *name; ATOM atom; } Atom;
static Atom *messages;

API UINT WINAPI RegisterWindowMessageW(const WCHAR *name)
{
    Atom *a;
    size_t n;
    if (!name || !*name) return 0;
    for (a = messages; a; a = a->next) if (wieq(a->name, name)) return a->atom;
    a = malloc(sizeof *a);
    n = (wlen(name) + 1) * sizeof(WCHAR);
    a->name = memcpy(malloc(n), name, n);
    a->atom = next_atom++;
    a->next = messages;
    messages = a;
    return a->atom;
}

API LRESULT WINAPI SendMessageW(HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    Win *w = win_get(h);
    return w && w->proc ? w->proc(h, msg, wp, lp) : 0;
}

API LRESULT WINAPI CallWindowProcW(WNDPROC proc, HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    return proc ? proc(h, msg, wp, lp) : 0;
}

API LRESULT WINAPI DefWindowProcW(HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    Win *w = win_get(h);
    (void)wp; (void)lp;
    if (msg == WM_NCCREATE) return 1;
    if (msg == WM_PAINT && w) w->dirty = 0;
    return 0;
}

static void destroy(HWND h);

API BOOL WINAPI ShowWindow(HWND h, int cmd);

API HWND WINAPI CreateWindowExW(DWORD exstyle, const WCHAR *cls, const WCHAR *name, DWORD style,
                                int x, int y, int cx, int cy, HWND parent, HMENU menu,
                                HINSTANCE inst, void *param)
{
    Class *c = find_class(cls);
    CREATESTRUCTW cs = {param, inst, menu, parent, cy, cx, y, x, (LONG)style, name, cls, exstyle};
    Win *w;
    HWND h;
    if (!c || (parent && !win_get(parent)) || ((style & WS_CHILD) && !parent)) return NULL;
    w = calloc(1, sizeof *w);
    w->cls = c;
    w->proc = c->proc;
    w->inst = inst;
    w->style = style & ~WS_VISIBLE;
    w->exstyle = exstyle;
    if (style & WS_CHILD) { w->parent = parent; w->id = (LONG)(intptr_t)menu; }
    else w->owner = root(parent);
    if (x == CW_USEDEFAULT) x = y = 0;
    if (cx == CW_USEDEFAULT) { cx = style & (WS_CHILD | WS_POPUP) ? 0 : 800; cy = cx ? 600 : 0; }
    w->r = (RECT){x, y, x + (cx > 0 ? cx : 0), y + (cy > 0 ? cy : 0)};
    w->nextra = c->extra;
    w->extra = calloc(1, c->extra + 1);
    h = w->h = h_new(K_WINDOW, w);
    z_place(w, HWND_TOP);
    {
        struct { CREATESTRUCTW *lpcs; HWND hwndInsertAfter; } cc = {&cs, HWND_TOP};
        cbt(3, (WPARAM)h, (LPARAM)&cc);                                    /* HCBT_CREATEWND */
    }
    if (!SendMessageW(h, WM_NCCREATE, 0, (LPARAM)&cs)) { destroy(h); return NULL; }
    if (!win_get(h)) return NULL;
    w->created = 1;
    if (SendMessageW(h, WM_CREATE, 0, (LPARAM)&cs) == -1) destroy(h);
    if (!win_get(h)) return NULL;
    if (style & WS_VISIBLE) ShowWindow(h, 5 /* SW_SHOW */);
    return h;
}

static void purge_messages(HWND h);
static void purge_timers(HWND h);
API BOOL WINAPI DestroyMenu(HMENU m);

/* Owned windows go first; WM_DESTROY reaches the window before its children, WM_NCDESTROY after
   (a window whose WM_NCCREATE failed gets WM_NCDESTROY only). */
static void destroy(HWND h)
{
    Win *w = win_get(h);
    int i;
    if (!w || w->dying) return;
    w->dying = 1;
    for (i = 0; i < nz;) {
        Win *o = win_get(zorder[i]);
        if (o->owner == h && !o->dying) { destroy(o->h); i = 0; } else i++;
    }
    if (w->created) SendMessageW(h, WM_DESTROY, 0, 0);
    for (i = 0; i < nz;) {
        Win *o = win_get(zorder[i]);
        if (o->parent == h && !o->dying) { destroy(o->h); i = 0; } else i++;
    }
    SendMessageW(h, WM_NCDESTROY, 0, 0);
    z_remove(h);
    purge_messages(h);
    purge_timers(h);
    if (focus == h) focus = NULL;
    if (foreground == h) foreground = NULL;
    if (capture == h) capture = NULL;
    if (w->sysmenu) DestroyMenu(w->sysmenu);
    free(w->extra);
    h_free(h);
}

API BOOL WINAPI DestroyWindow(HWND h)
{
    if (!win_get(h)) return 0;
    destroy(h);
    return 1;
}

API BOOL WINAPI IsWindow(HWND h) { return win_get(h) != NULL; }

API BOOL WINAPI IsWindowVisible(HWND h)
{
    Win *w = win_get(h);
    if (!w) return 0;
    for (; w; w = win_get(w->parent)) if (!(w->style & WS_VISIBLE)) return 0;
    return 1;
}

API BOOL WINAPI IsWindowEnabled(HWND h) { Win *w = win_get(h); return w && !(w->style & WS_DISABLED); }
API BOOL WINAPI IsZoomed(HWND h) { Win *w = win_get(h); return w && (w->style & WS_MAXIMIZE); }
API BOOL WINAPI IsIconic(HWND h) { Win *w = win_get(h); return w && (w->style & WS_MINIMIZE); }

API BOOL WINAPI EnableWindow(HWND h, BOOL enable)
{
    Win *w = win_get(h);
    BOOL was;
    if (!w) return 0;
    was = (w->style & WS_DISABLED) != 0;
    w->style = enable ? w->style & ~WS_DISABLED : w->style | WS_DISABLED;
    return was;
}

/* Minimizing and maximizing keep the restored rectangle; a maximized top-level window fills the
   work area, a child its parent's client area; a minimized one sits at (-32000, -32000). The CBT
   hook hears the change first (HCBT_MINMAX, lParam the show command). */
static void set_state(Win *w, DWORD state, int cmd)
{
    DWORD cur = w->style & (WS_MINIMIZE | WS_MAXIMIZE);
    Win *p = win_get(w->parent);
    if (cur == state) return;
    cbt(1, (WPARAM)w->h, cmd);
    if (!cur) w->normal = w->r;
    w->style = (w->style & ~(WS_MINIMIZE | WS_MAXIMIZE)) | state;
    if (state == WS_MAXIMIZE) w->r = p ? win_client(p) : (RECT){0, 0, SCREEN_CX, WORKAREA_CY};
    else if (state == WS_MINIMIZE) w->r = (RECT){-32000, -32000, -32000 + 160, -32000 + 28};
    else w->r = w->normal;
}

API BOOL WINAPI ShowWindow(HWND h, int cmd)
{
    Win *w = win_get(h);
    BOOL was;
    if (!w) return 0;
    was = (w->style & WS_VISIBLE) != 0;
    switch (cmd) {
    case 0:                                                        /* SW_HIDE */
        w->style &= ~WS_VISIBLE;
        if (foreground == h) foreground = NULL;
        return was;
    case 2: case 6: case 7: case 11: set_state(w, WS_MINIMIZE, cmd); break;
    case 3: set_state(w, WS_MAXIMIZE, cmd); break;
    case 1: case 4: case 9: case 10: set_state(w, 0, cmd); break;  /* SW_SHOWNORMAL, SW_RESTORE... */
    }                                                              /* SW_SHOW, SW_SHOWNA: as it is */
    w->style |= WS_VISIBLE;
    if (!w->parent && (cmd == 1 || cmd == 2 || cmd == 3 || cmd == 5 || cmd == 9 || cmd == 10))
        activate(h);
    if ((cmd == 6 || cmd == 7 || cmd == 11) && foreground == h) foreground = NULL;
    return was;
}

API BOOL WINAPI SetWindowPos(HWND h, HWND after, int x, int y, int cx, int cy, UINT flags)
{
    Win *w = win_get(h);
    if (!w) return 0;
    if (!(flags & 0x2)) {                                                  /* SWP_NOMOVE */
        w->r.right += x - w->r.left; w->r.bottom += y - w->r.top;
        w->r.left = x; w->r.top = y;
    }
    if (!(flags & 0x1)) {                                                  /* SWP_NOSIZE */
        w->r.right = w->r.left + (cx > 0 ? cx : 0);
        w->r.bottom = w->r.top + (cy > 0 ? cy : 0);
    }
    if (!(flags & 0x4) && after != h) z_place(w, after);                   /* SWP_NOZORDER */
    if (flags & 0x40) w->style |= WS_VISIBLE;                              /* SWP_SHOWWINDOW */
    if (flags & 0x80) w->style &= ~WS_VISIBLE;                             /* SWP_HIDEWINDOW */
    if (!w->parent && !(flags & 0x10) && (w->style & WS_VISIBLE)) activate(h); /* !SWP_NOACTIVATE */
    return 1;
}

API BOOL WINAPI MoveWindow(HWND h, int x, int y, int cx, int cy, BOOL repaint)
{
    (void)repaint;
    return SetWindowPos(h, NULL, x, y, cx, cy, 0x4 | 0x10);
}

API BOOL WINAPI GetWindowRect(HWND h, RECT *r)
{
    Win *w = win_get(h);
    POINT o;
    if (!w || !r) return 0;
    o = origin(w);
    *r = (RECT){o.x, o.y, o.x + w->r.right - w->r.left, o.y + w->r.bottom - w->r.top};
    return 1;
}

API BOOL WINAPI GetClientRect(HWND h, RECT *r)
{
    Win *w = win_get(h);
    if (!w || !r) return 0;
    *r = win_client(w);
    return 1;
}

API BOOL WINAPI ClientToScreen(HWND h, POINT *p)
{
    Win *w = win_get(h);
    POINT o;
    if (!w || !p) return 0;
    o = origin(w);
    p->x += o.x; p->y += o.y;
    return 1;
}

API BOOL WINAPI ScreenToClient(HWND h, POINT *p)
{
    Win *w = win_get(h);
    POINT o;
    if (!w || !p) return 0;
    o = origin(w);
    p->x -= o.x; p->y -= o.y;
    return 1;
}

API int WINAPI MapWindowPoints(HWND from, HWND to, POINT *pts, UINT n)
{
    POINT a = {0, 0}, b = {0, 0};
    UINT i;
    if ((from && !win_get(from)) || (to && !win_get(to))) return 0;
    if (from) a = origin(win_get(from));
    if (to) b = origin(win_get(to));
    for (i = 0; i < n; i++) { pts[i].x += a.x - b.x; pts[i].y += a.y - b.y; }
    return (int)(((uint32_t)(uint16_t)(a.y - b.y) << 16) | (uint16_t)(a.x - b.x));
}

API BOOL WINAPI OffsetRect(RECT *r, int dx, int dy)
{
    if (!r) return 0;
    r->left += dx; r->right += dx; r->top += dy; r->bottom += dy;
    return 1;
}

API BOOL WINAPI PtInRect(const RECT *r, POINT p) { return r && pt_in(r, p); }

API HWND WINAPI GetParent(HWND h)
{
    Win *w = win_get(h);
    if (!w) return NULL;
    return w->parent ? w->parent : (w->style & WS_POPUP) ? w->owner : NULL;
}

API HWND WINAPI SetParent(HWND h, HWND parent)
{
    Win *w = win_get(h);
    HWND old;
    if (!w || (parent && (!win_get(parent) || is_descendant(h, parent)))) return NULL;
    old = w->parent;
    w->parent = parent;
    w->exstyle &= parent ? ~WS_EX_TOPMOST : ~0u;
    z_place(w, HWND_TOP);
    return old;
}

/* GW_HWNDFIRST 0, GW_HWNDLAST 1, GW_HWNDNEXT 2, GW_HWNDPREV 3, GW_OWNER 4, GW_CHILD 5 */
API HWND WINAPI GetWindow(HWND h, UINT cmd)
{
    Win *w = win_get(h);
    HWND found = NULL;
    int i, seen = 0;
    if (!w) return NULL;
    if (cmd == 4) return w->owner;
    for (i = 0; i < nz; i++) {
        Win *s = win_get(zorder[i]);
        if (cmd == 5 ? s->parent != h : s->parent != w->parent) continue;
        if (cmd == 5 || cmd == 0) return zorder[i];
        if (cmd == 1) found = zorder[i];
        else if (zorder[i] == h) { if (cmd == 3) return found; seen = 1; }
        else if (cmd == 2 && seen) return zorder[i];
        else if (cmd == 3) found = zorder[i];
    }
    return cmd == 1 ? found : NULL;
}

/* Window longs: GWL_WNDPROC -4, GWL_HINSTANCE -6, GWL_HWNDPARENT -8, GWL_ID -12, GWL_STYLE -16,
   GWL_EXSTYLE -20, GWL_USERDATA -21, and the class's extra bytes at 0 and up. */
API LONG WINAPI GetWindowLongW(HWND h, int i)
{
    Win *w = win_get(h);
    LONG v = 0;
    if (!w) return 0;
    switch (i) {
    case -4: return (LONG)(intptr_t)w->proc;
    case -6: return (LONG)(intptr_t)w->inst;
    case -8: return (LONG)(intptr_t)(w->parent ? w->parent : w->owner);
    case -12: return w->id;
    case -16: return (LONG)w->style;
    case -20: return (LONG)w->exstyle;
    case -21: return w->user;
    }
    if (i >= 0 && i + 4 <= w->nextra) memcpy(&v, w->extra + i, 4);
    return v;
}

API LONG WINAPI SetWindowLongW(HWND h, int i, LONG v)
{
    Win *w = win_get(h);
    LONG old = GetWindowLongW(h, i);
    if (!w) return 0;
    switch (i) {
    case -4: w->proc = (WNDPROC)(intptr_t)v; break;
    case -6: w->inst = (HINSTANCE)(intptr_t)v; break;
    case -8: if (w->parent) w->parent = (HWND)(intptr_t)v; else w->owner = (HWND)(intptr_t)v; break;
    case -12: w->id = v; break;
    case -16: w->style = (DWORD)v; break;
    case -20: w->exstyle = (DWORD)v; break;
    case -21: w->user = v; break;
    default: if (i >= 0 && i + 4 <= w->nextra) memcpy(w->extra + i, &v, 4); else return 0;
    }
    return old;
}

static int hit(Win *w, POINT p) /* p in the parent's client coordinates */
{
    return (w->style & WS_VISIBLE) && !(w->style & WS_DISABLED) && pt_in(&w->r, p);
}

/* The deepest visible, enabled window under the screen point. */
API HWND WINAPI WindowFromPoint(POINT p)
{
    HWND found = NULL;
    int i;
    for (i = 0; i < nz; i++) {
        Win *s = win_get(zorder[i]);
        if (s->parent == found && hit(s, p)) {
            found = s->h;
            p.x -= s->r.left; p.y -= s->r.top;
            i = -1;
        }
    }
    return found;
}

API HWND WINAPI SetFocus(HWND h)
{
    HWND old = focus;
    if (h && !IsWindow(h)) return NULL;
    if (h == focus) return old;
    focus = h;
    if (old) SendMessageW(old, WM_KILLFOCUS, (WPARAM)h, 0);
    if (h) { activate(root(h)); SendMessageW(h, WM_SETFOCUS, (WPARAM)old, 0); }
    return old;
}

API HWND WINAPI GetFocus(void) { return focus; }
API HWND WINAPI GetForegroundWindow(void) { return foreground; }

API BOOL WINAPI SetForegroundWindow(HWND h)
{
    if (!IsWindow(h)) return 0;
    activate(root(h));
    return 1;
}

API HWND WINAPI SetCapture(HWND h) { HWND old = capture; capture = IsWindow(h) ? h : NULL; return old; }
API BOOL WINAPI ReleaseCapture(void) { capture = NULL; return 1; }
API HWND WINAPI GetCapture(void) { return capture; }

/* ---- painting (the DCs themselves are in gdi.c) ---- */

typedef struct {
    HDC hdc;
    BOOL fErase;
    RECT rcPaint;
    BOOL fRestore, fIncUpdate;
    BYTE rgbReserved[32];
} PAINTSTRUCT;

API BOOL WINAPI InvalidateRect(HWND h, const RECT *r, BOOL erase)
{
    Win *w = win_get(h);
    RECT c, a;
    if (!h) {                       /* every window */
        int i;
        for (i = 0; i < nz; i++) InvalidateRect(zorder[i], NULL, erase);
        return 1;
    }
    if (!w) return 0;
    c = win_client(w);
    a = r ? *r : c;
    if (a.left < c.left) a.left = c.left;
    if (a.top < c.top) a.top = c.top;
    if (a.right > c.right) a.right = c.right;
    if (a.bottom > c.bottom) a.bottom = c.bottom;
    if (a.left >= a.right || a.top >= a.bottom) return 1;
    if (!w->dirty) w->upd = a;
    else {
        if (a.left < w->upd.left) w->upd.left = a.left;
        if (a.top < w->upd.top) w->upd.top = a.top;
        if (a.right > w->upd.right) w->upd.right = a.right;
        if (a.bottom > w->upd.bottom) w->upd.bottom = a.bottom;
    }
    w->dirty = 1;
    return 1;
}

API BOOL WINAPI GetUpdateRect(HWND h, RECT *r, BOOL erase)
{
    Win *w = win_get(h);
    (void)erase;
    if (!w) return 0;
    if (r) *r = w->dirty ? w->upd : (RECT){0, 0, 0, 0};
    return w->dirty;
}

API BOOL WINAPI UpdateWindow(HWND h)
{
    Win *w = win_get(h);
    if (!w) return 0;
    if (w->dirty && IsWindowVisible(h)) SendMessageW(h, WM_PAINT, 0, 0);
    return 1;
}

API HDC WINAPI BeginPaint(HWND h, PAINTSTRUCT *ps)
{
    Win *w = win_get(h);
    if (!w || !ps) return NULL;
    memset(ps, 0, sizeof *ps);
    ps->hdc = dc_new(0);
    if (w->dirty) ps->rcPaint = w->upd;
    w->dirty = 0;
    return ps->hdc;
}

API BOOL WINAPI EndPaint(HWND h, const PAINTSTRUCT *ps)
{
    (void)h;
    if (ps) dc_free(ps->hdc);
    return 1;
}

/* ---- posted messages ---- */

typedef struct {
    HWND hwnd;
    UINT message;
    WPARAM wParam;
    LPARAM lParam;
    DWORD time;
    POINT pt;
} MSG;

static MSG *queue;
static int nq, capq;
static POINT cursor_pos = {SCREEN_CX / 2, SCREEN_CY / 2};

API DWORD WINAPI GetTickCount(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (DWORD)((uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000);
}

API DWORD WINAPI GetCurrentThreadId(void) { return (DWORD)syscall(SYS_gettid); }

API BOOL WINAPI PostMessageW(HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    if (h && !IsWindow(h)) return 0;
    queue = grow(queue, nq, &capq, sizeof *queue);
    queue[nq++] = (MSG){h, msg, wp, lp, GetTickCount(), cursor_pos};
    return 1;
}

static BOOL timer_message(MSG *m, HWND h, UINT flags);

/* hWnd NULL: any message; (HWND)-1: thread messages only; else the window's and its children's.
   min = max = 0: any message. PM_REMOVE (1) takes the message out of the queue. With no posted
   message left, a timer whose time has come gives WM_TIMER. */
API BOOL WINAPI PeekMessageW(MSG *m, HWND h, UINT min, UINT max, UINT flags)
{
    int i;
    for (i = 0; i < nq; i++) {
        MSG *q = &queue[i];
        if (h == (HWND)-1 ? q->hwnd != NULL : h && !is_descendant(h, q->hwnd)) continue;
        if ((min || max) && (q->message < min || q->message > max)) continue;
        if (m) *m = *q;
        if (flags & 1) memmove(queue + i, queue + i + 1, (--nq - i) * sizeof *queue);
        return 1;
    }
    return (!min && !max) || (WM_TIMER >= min && WM_TIMER <= max) ? timer_message(m, h, flags) : 0;
}

/* A WM_TIMER with a TIMERPROC goes to it, any other message to its window's procedure. */
API LRESULT WINAPI DispatchMessageW(const MSG *m)
{
    if (m->message == WM_TIMER && m->lParam) {
        ((void (WINAPI *)(HWND, UINT, UINT_PTR, DWORD))m->lParam)(m->hwnd, WM_TIMER, m->wParam, GetTickCount());
        return 0;
    }
    return SendMessageW(m->hwnd, m->message, m->wParam, m->lParam);
}

static void purge_messages(HWND h)
{
    int i, n = 0;
    for (i = 0; i < nq; i++) if (queue[i].hwnd != h) queue[n++] = queue[i];
    nq = n;
}

/* ---- timers: PeekMessageW delivers them ---- */

typedef struct { HWND h; UINT_PTR id; UINT elapse; void *proc; DWORD due; } Timer;
static Timer *timers;
static int ntimers, captimers;
static UINT_PTR next_timer_id = 0x7FF0;

static Timer *find_timer(HWND h, UINT_PTR id)
{
    int i;
    for (i = 0; i < ntimers; i++) if (timers[i].h == h && timers[i].id == id) return &timers[i];
    return NULL;
}

API UINT_PTR WINAPI SetTimer(HWND h, UINT_PTR id, UINT elapse, void *proc)
{
    Timer *t;
    if (h && !IsWindow(h)) return 0;
    if (!h) id = next_timer_id++;
    if (elapse < 10) elapse = 10;               /* USER_TIMER_MINIMUM */
    if (elapse > 0x7FFFFFFF) elapse = 0x7FFFFFFF;
    if (!(t = find_timer(h, id))) {
        timers = grow(timers, ntimers, &captimers, sizeof *timers);
        t = &timers[ntimers++];
    }
    *t = (Timer){h, id, elapse, proc, GetTickCount() + elapse};
    return id;
}

API BOOL WINAPI KillTimer(HWND h, UINT_PTR id)
{
    Timer *t = find_timer(h, id);
    if (!t) return 0;
    *t = timers[--ntimers];
    return 1;
}

/* The first of h's timers (as PeekMessageW filters windows) whose time has come, as WM_TIMER
   (wParam its id, lParam its TIMERPROC); PM_REMOVE starts its time again. */
static BOOL timer_message(MSG *m, HWND h, UINT flags)
{
    DWORD now = GetTickCount();
    int i;
    for (i = 0; i < ntimers; i++) {
        Timer *t = &timers[i];
        if (h == (HWND)-1 ? t->h != NULL : h && !is_descendant(h, t->h)) continue;
        if ((int32_t)(now - t->due) < 0) continue;
        if (m) *m = (MSG){t->h, WM_TIMER, t->id, (LPARAM)t->proc, now, cursor_pos};
        if (flags & 1) t->due = now + t->elapse;
        return 1;
    }
    return 0;
}

static void purge_timers(HWND h)
{
    int i;
    for (i = ntimers - 1; i >= 0; i--) if (timers[i].h == h) timers[i] = timers[--ntimers];
}

/* Test hook: the elapse of the window's timer id, 0 when it does not run. */
API UINT stub_timer_elapse(HWND h, UINT_PTR id) { Timer *t = find_timer(h, id); return t ? t->elapse : 0; }

/* ---- menus ---- */

#define MF_GRAYED 0x1u
#define MF_DISABLED 0x2u
#define MF_POPUP 0x10u
#define MF_BYPOSITION 0x400u
#define MF_SEPARATOR 0x800u
#define MF_TYPES (0x4u | 0x20u | 0x40u | 0x100u | 0x200u | MF_SEPARATOR | 0x4000u)
#define MF_STATES (MF_GRAYED | MF_DISABLED | 0x8u | 0x80u | 0x1000u)

typedef struct {
    UINT type, state, id;
    HMENU sub;
    ULONG_PTR data;
    WCHAR *text;
} Item;

typedef struct { int n, cap, sys; Item *items; } Menu;

typedef struct {
    UINT cbSize, fMask, fType, fState, wID;
    HMENU hSubMenu;
    HBITMAP hbmpChecked, hbmpUnchecked;
    ULONG_PTR dwItemData;
    WCHAR *dwTypeData;
    UINT cch;
    HBITMAP hbmpItem;
} MENUITEMINFOW;

static WCHAR *wdup(const WCHAR *s)
{
    size_t n = (wlen(s) + 1) * sizeof(WCHAR);
    return memcpy(malloc(n), s, n);
}

/* By position, or by command id through the submenus; gives the menu and index that hold it. */
static Item *find_item(HMENU h, UINT item, UINT flags, Menu **holder, int *pos)
{
    Menu *m = h_get(h, K_MENU);
    int i;
    if (!m) return NULL;
    if (flags & MF_BYPOSITION) {
        if (item >= (UINT)m->n) return NULL;
        if (holder) *holder = m;
        if (pos) *pos = (int)item;
        return &m->items[item];
    }
    for (i = 0; i < m->n; i++) {
        Item *it = &m->items[i], *found;
        if (it->sub) { if ((found = find_item(it->sub, item, flags, holder, pos))) return found; }
        else if (it->id == item) {
            if (holder) *holder = m;
            if (pos) *pos = i;
            return it;
        }
    }
    return NULL;
}

static void insert_item(Menu *m, int pos, const Item *it)
{
    m->items = grow(m->items, m->n, &m->cap, sizeof *m->items);
    memmove(m->items + pos + 1, m->items + pos, (m->n++ - pos) * sizeof *m->items);
    m->items[pos] = *it;
}

API HMENU WINAPI CreatePopupMenu(void) { return h_new(K_MENU, calloc(1, sizeof(Menu))); }
API BOOL WINAPI IsMenu(HMENU h) { return h_get(h, K_MENU) != NULL; }

API BOOL WINAPI DestroyMenu(HMENU h)
{
    Menu *m = h_get(h, K_MENU);
    int i;
    if (!m) return 0;
    for (i = 0; i < m->n; i++) { free(m->items[i].text); if (m->items[i].sub) DestroyMenu(m->items[i].sub); }
    free(m->items);
    h_free(h);
    return 1;
}

API BOOL WINAPI AppendMenuW(HMENU h, UINT flags, UINT_PTR id, const WCHAR *text)
{
    Menu *m = h_get(h, K_MENU);
    Item it = {flags & MF_TYPES, flags & MF_STATES, (UINT)id, NULL, 0, NULL};
    if (!m || ((flags & MF_POPUP) && !h_get((HMENU)id, K_MENU))) return 0;
    if (flags & MF_POPUP) it.sub = (HMENU)id;
    if (!(flags & (0x4u | 0x100u | MF_SEPARATOR)) && text) it.text = wdup(text);  /* MF_STRING */
    else if (!(flags & MF_SEPARATOR)) it.data = (ULONG_PTR)text;                   /* bitmap, owner-drawn */
    insert_item(m, m->n, &it);
    return 1;
}

API BOOL WINAPI InsertMenuItemW(HMENU h, UINT item, BOOL bypos, const MENUITEMINFOW *mi)
{
    Menu *m = h_get(h, K_MENU), *holder = m;
    Item it = {0};
    int pos;
    if (!m || !mi || mi->cbSize < 44) return 0;
    if (bypos) pos = item > (UINT)m->n ? m->n : (int)item;
    else if (!find_item(h, item, 0, &holder, &pos)) return 0;
    if (mi->fMask & 0x10) it.type = mi->fType;                                   /* MIIM_TYPE */
    if (mi->fMask & 0x100) it.type = mi->fType;                                  /* MIIM_FTYPE */
    if (mi->fMask & 0x1) it.state = mi->fState;                                  /* MIIM_STATE */
    if (mi->fMask & 0x2) it.id = mi->wID;                                        /* MIIM_ID */
    if (mi->fMask & 0x4) it.sub = mi->hSubMenu;                                  /* MIIM_SUBMENU */
    if (mi->fMask & 0x20) it.data = mi->dwItemData;                              /* MIIM_DATA */
    if ((mi->fMask & 0x40 || (mi->fMask & 0x10 && !(it.type & (0x4u | 0x100u | MF_SEPARATOR))))
        && mi->dwTypeData)                                                       /* MIIM_STRING */
        it.text = wdup(mi->dwTypeData);
    insert_item(holder, pos, &it);
    return 1;
}

API BOOL WINAPI GetMenuItemInfoW(HMENU h, UINT item, BOOL bypos, MENUITEMINFOW *mi)
{
    Item *it = find_item(h, item, bypos ? MF_BYPOSITION : 0, NULL, NULL);
    if (!it || !mi || mi->cbSize < 44) return 0;
    if (mi->fMask & (0x10 | 0x100)) mi->fType = it->type;
    if (mi->fMask & 0x1) mi->fState = it->state;
    if (mi->fMask & 0x2) mi->wID = it->id;
    if (mi->fMask & 0x4) mi->hSubMenu = it->sub;
    if (mi->fMask & 0x20) mi->dwItemData = it->data;
    if (mi->fMask & 0x8) mi->hbmpChecked = mi->hbmpUnchecked = NULL;
    if (mi->fMask & 0x80) mi->hbmpItem = NULL;
    if (mi->fMask & 0x40 || (mi->fMask & 0x10 && !(it->type & (0x4u | 0x100u | MF_SEPARATOR)))) {
        UINT len = it->text ? (UINT)wlen(it->text) : 0;
        if (mi->dwTypeData && mi->cch) {
            if (len > mi->cch - 1) len = mi->cch - 1;
            if (len) memcpy(mi->dwTypeData, it->text, len * sizeof(WCHAR));
            mi->dwTypeData[len] = 0;
        }
        mi->cch = len;
    }
    return 1;
}

API int WINAPI GetMenuItemCount(HMENU h) { Menu *m = h_get(h, K_MENU); return m ? m->n : -1; }

API HMENU WINAPI GetSubMenu(HMENU h, int pos)
{
    Item *it = pos < 0 ? NULL : find_item(h, (UINT)pos, MF_BYPOSITION, NULL, NULL);
    return it ? it->sub : NULL;
}

API UINT WINAPI GetMenuState(HMENU h, UINT item, UINT flags)
{
    Item *it = find_item(h, item, flags, NULL, NULL);
    if (!it) return (UINT)-1;
    if (it->sub) return ((UINT)GetMenuItemCount(it->sub) << 8) | ((it->type | it->state) & 0xFF) | MF_POPUP;
    return it->type | it->state;
}

API int WINAPI GetMenuStringW(HMENU h, UINT item, WCHAR *buf, int max, UINT flags)
{
    Item *it = find_item(h, item, flags, NULL, NULL);
    int len = it && it->text ? wlen(it->text) : 0;
    if (!buf || max <= 0) return len;
    if (len > max - 1) len = max - 1;
    if (len) memcpy(buf, it->text, len * sizeof(WCHAR));
    buf[len] = 0;
    return len;
}

API DWORD WINAPI EnableMenuItem(HMENU h, UINT item, UINT enable)
{
    Item *it = find_item(h, item, enable, NULL, NULL);
    DWORD old;
    if (!it) return (DWORD)-1;
    old = it->state & (MF_GRAYED | MF_DISABLED);
    it->state = (it->state & ~(MF_GRAYED | MF_DISABLED)) | (enable & (MF_GRAYED | MF_DISABLED));
    return old;
}

API BOOL WINAPI DeleteMenu(HMENU h, UINT item, UINT flags)
{
    Menu *m;
    int pos;
    Item *it = find_item(h, item, flags, &m, &pos);
    if (!it) return 0;
    free(it->text);
    if (it->sub) DestroyMenu(it->sub);
    memmove(m->items + pos, m->items + pos + 1, (--m->n - pos) * sizeof *m->items);
    return 1;
}

/* The window menu as Windows makes it: Restore, Move, Size, Minimize, Maximize, -, Close. */
API HMENU WINAPI GetSystemMenu(HWND hwnd, BOOL revert)
{
    static const struct { UINT id; const char16_t *text; } items[] = {
        {0xF120, u"&Restore"}, {0xF010, u"&Move"}, {0xF000, u"&Size"}, {0xF020, u"Mi&nimize"},
        {0xF030, u"Ma&ximize"}, {0, NULL}, {0xF060, u"&Close\tAlt+F4"}};
    Win *w = win_get(hwnd);
    unsigned i;
    if (!w) return NULL;
    if (revert) {
        if (w->sysmenu) DestroyMenu(w->sysmenu);
        w->sysmenu = NULL;
        return NULL;
    }
    if (!w->sysmenu) {
        w->sysmenu = CreatePopupMenu();
        ((Menu *)h_get(w->sysmenu, K_MENU))->sys = 1;
        for (i = 0; i < sizeof items / sizeof *items; i++)
            AppendMenuW(w->sysmenu, items[i].text ? 0 : MF_SEPARATOR, items[i].id,
                        (const WCHAR *)items[i].text);
    }
    return w->sysmenu;
}

static int track_choice;
static HMENU tracked;
static POINT tracked_at;

/* Test hook: the command that the next TrackPopupMenu chooses (0, the default: dismissed). */
API void stub_set_track_popup_result(int id) { track_choice = id; }

/* Test hook: the menu that TrackPopupMenu tracked last (NULL if none) and where. */
API HMENU stub_last_track_popup(POINT *at) { if (at) *at = tracked_at; return tracked; }

/* Nothing is shown: the preset choice is taken, unless the menu has no such enabled command
   (a user cannot choose a greyed item). TPM_RETURNCMD (0x100) returns it; otherwise it is posted
   as WM_COMMAND (WM_SYSCOMMAND for a window menu) unless TPM_NONOTIFY (0x80). */
API BOOL WINAPI TrackPopupMenu(HMENU h, UINT flags, int x, int y, int reserved, HWND owner, const RECT *r)
{
    Menu *m = h_get(h, K_MENU);
    Item *it;
    UINT id = (UINT)track_choice;
    (void)reserved; (void)r;
    track_choice = 0;
    if (!m || !IsWindow(owner)) return 0;
    tracked = h;
    tracked_at = (POINT){x, y};
    it = id ? find_item(h, id, 0, NULL, NULL) : NULL;
    if (!it || (it->state & (MF_GRAYED | MF_DISABLED))) id = 0;
    if (flags & 0x100) return (BOOL)id;
    if (id && !(flags & 0x80)) PostMessageW(owner, m->sys ? WM_SYSCOMMAND : WM_COMMAND, id, 0);
    return 1;
}

/* ---- cursors, icons, the mouse and the keyboard ---- */

typedef struct { UINT id; } Cursor; /* an icon is a cursor too, as in Windows */
static HCURSOR sys_cursors[16], cursor;
static BYTE keys[256];

API HCURSOR WINAPI LoadCursorW(HINSTANCE inst, const WCHAR *name)
{
    static const UINT ids[16] = {32512, 32513, 32514, 32515, 32516, 32640, 32641, 32642, 32643,
                                 32644, 32645, 32646, 32648, 32649, 32650, 32651};
    UINT id = (UINT)(uintptr_t)name;
    int i;
    if (inst) return NULL; /* no module here has cursor resources */
    for (i = 0; i < 16 && ids[i] != id; i++);
    if (i == 16) return NULL;
    if (!sys_cursors[i]) {
        Cursor *c = malloc(sizeof *c);
        c->id = id;
        sys_cursors[i] = h_new(K_CURSOR, c);
    }
    return sys_cursors[i];
}

API HCURSOR WINAPI SetCursor(HCURSOR c) { HCURSOR old = cursor; cursor = c; return old; }
API HCURSOR WINAPI GetCursor(void) { return cursor; }
API BOOL WINAPI GetCursorPos(POINT *p) { if (!p) return 0; *p = cursor_pos; return 1; }

/* TrackMouseEvent: TME_LEAVE (2) posts WM_MOUSELEAVE (WM_NCMOUSELEAVE with TME_NONCLIENT 0x10) once
   the cursor is outside the window, then tracking ends; TME_CANCEL 0x80000000, TME_QUERY 0x40000000. */
typedef struct { DWORD cbSize, dwFlags; HWND hwndTrack; DWORD dwHoverTime; } TRACKMOUSEEVENT;
static TRACKMOUSEEVENT tracking;

static void check_leave(void)
{
    RECT r;
    if (!tracking.hwndTrack || !(tracking.dwFlags & 2)) return;
    if (GetWindowRect(tracking.hwndTrack, &r) && pt_in(&r, cursor_pos)) return;
    if (IsWindow(tracking.hwndTrack))
        PostMessageW(tracking.hwndTrack, tracking.dwFlags & 0x10 ? 0x2A2 : 0x2A3, 0, 0);
    tracking.hwndTrack = NULL;
}

API BOOL WINAPI TrackMouseEvent(TRACKMOUSEEVENT *t)
{
    if (!t || t->cbSize != sizeof *t) return 0;
    if (t->dwFlags & 0x40000000) { *t = tracking; t->cbSize = sizeof *t; return 1; }
    if (!IsWindow(t->hwndTrack)) return 0;
    if (t->dwFlags & 0x80000000) {
        if (tracking.hwndTrack == t->hwndTrack) tracking.dwFlags &= ~t->dwFlags;
        if (!(tracking.dwFlags & 3)) tracking.hwndTrack = NULL;
        return 1;
    }
    tracking = *t;
    check_leave();
    return 1;
}

API BOOL WINAPI SetCursorPos(int x, int y) { cursor_pos = (POINT){x, y}; check_leave(); return 1; }
static UINT double_click_time = 500;
API BOOL WINAPI SetDoubleClickTime(UINT ms) { double_click_time = ms ? ms : 500; return 1; }
API UINT WINAPI GetDoubleClickTime(void) { return double_click_time; }

/* Test hook: presses (down != 0) or releases a virtual key. */
API void stub_set_key_state(int vk, int down) { keys[vk & 0xFF] = down != 0; }

API short WINAPI GetAsyncKeyState(int vk) { return keys[vk & 0xFF] ? (short)0x8000 : 0; }

/* ---- screen ---- */

API int WINAPI GetSystemMetrics(int i)
{
    static const int m[][2] = {
        {0, SCREEN_CX}, {1, SCREEN_CY}, {2, 17}, {3, 17}, {4, 23}, {5, 1}, {6, 1}, {7, 3}, {8, 3},
        {9, 17}, {10, 17}, {11, 32}, {12, 32}, {13, 32}, {14, 32}, {15, 20}, {16, SCREEN_CX},
        {17, WORKAREA_CY - 23}, {20, 17}, {21, 17}, {28, 136}, {29, 39}, {30, 36}, {31, 22},
        {32, 4}, {33, 4}, {34, 136}, {35, 39}, {36, 4}, {37, 4}, {49, 16}, {50, 16}, {51, 15},
        {52, 22}, {53, 14}, {54, 19}, {55, 19}, {61, SCREEN_CX + 16}, {62, WORKAREA_CY + 16},
        {68, 4}, {69, 4}, {78, SCREEN_CX}, {79, SCREEN_CY}, {80, 1}, {92, 4}};
    unsigned k;
    for (k = 0; k < sizeof m / sizeof *m; k++) if (m[k][0] == i) return m[k][1];
    return 0;
}

/* ---- modules and images ---- */

typedef struct { WCHAR *name; int refs; } Module;
typedef struct { HINSTANCE inst; UINT id; int cx, cy, bpp; } Resource;
static Resource *resources;
static int nres, capres;

API HINSTANCE WINAPI LoadLibraryW(const WCHAR *name)
{
    int i;
    Module *m;
    if (!name) return NULL;
    for (i = 0; i < nslots; i++)
        if (slots[i].kind == K_MODULE && wieq(((Module *)slots[i].obj)->name, name)) {
            ((Module *)slots[i].obj)->refs++;
            return (HINSTANCE)(uintptr_t)(0x10000 + 4 * i);
        }
    m = malloc(sizeof *m);
    m->name = wdup(name);
    m->refs = 1;
    return h_new(K_MODULE, m);
}

API BOOL WINAPI FreeLibrary(HINSTANCE h)
{
    Module *m = h_get(h, K_MODULE);
    if (!m) return 0;
    if (!--m->refs) { free(m->name); h_free(h); }
    return 1;
}

/* Test hook: gives module inst (any value, e.g. from LoadLibraryW) a bitmap resource id. */
API void stub_add_bitmap_resource(HINSTANCE inst, UINT id, int cx, int cy, int bpp)
{
    resources = grow(resources, nres, &capres, sizeof *resources);
    resources[nres++] = (Resource){inst, id, cx, cy, bpp};
}

/* IMAGE_BITMAP (0) resources by id only; LR_MONOCHROME 1, LR_CREATEDIBSECTION 0x2000. */
API HANDLE WINAPI LoadImageW(HINSTANCE inst, const WCHAR *name, UINT type, int cx, int cy, UINT flags)
{
    int i;
    if (type != 0 || (uintptr_t)name >= 0x10000) return NULL;
    for (i = 0; i < nres; i++)
        if (resources[i].inst == inst && resources[i].id == (UINT)(uintptr_t)name)
            return bitmap_new(cx ? cx : resources[i].cx, cy ? cy : resources[i].cy,
                              flags & 1 ? 1 : flags & 0x2000 ? resources[i].bpp : 32, NULL);
    return NULL;
}

/* IMAGE_BITMAP 0, IMAGE_ICON 1, IMAGE_CURSOR 2; LR_COPYDELETEORG 8 deletes the original. */
API HANDLE WINAPI CopyImage(HANDLE h, UINT type, int cx, int cy, UINT flags)
{
    int w, ht, bpp;
    HANDLE copy = NULL;
    if (type == 0 && bitmap_size(h, &w, &ht, &bpp))
        copy = bitmap_new(cx ? cx : w, cy ? cy : ht, flags & 1 ? 1 : bpp, NULL);
    else if ((type == 1 || type == 2) && h_get(h, K_CURSOR)) {
        Cursor *c = malloc(sizeof *c);
        *c = *(Cursor *)h_get(h, K_CURSOR);
        copy = h_new(K_CURSOR, c);
    }
    if (copy && (flags & 8) && type == 0) DeleteObject(h);
    return copy;
}

