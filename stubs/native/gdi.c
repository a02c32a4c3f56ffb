/* gdi.c: stands in for the renderers that AdApplicationFrame draws with: gdi32.dll (device
   contexts, bitmaps, fonts, brushes, pens, text extents), user32.dll's GetDC, GetWindowDC and
   ReleaseDC, gdiplus.dll (graphics, brushes, pens, paths, images, image attributes) and
   uxtheme.dll's theme handles. Objects are handles keeping what is read back (a bitmap's size and
   depth, a font's LOGFONTW, a DC's selected objects); drawing draws nothing and answers success.
   Text is measured in a fixed cell of 8 x 16 px per character. */
#include "win32.h"

/* ---- GDI objects ---- */

typedef struct { int stock, sel; } Gdi; /* sel: how many DCs have it selected */
typedef struct { Gdi g; int cx, cy, bpp; void *bits; } Bitmap; /* bits: a DIB section's pixels */
typedef struct { Gdi g; BYTE lf[92]; } Font;                   /* LOGFONTW */
typedef struct { Gdi g; UINT style; COLORREF color; ULONG_PTR hatch; } Brush;
typedef struct { Gdi g; UINT style; LONG width; COLORREF color; } Pen;

typedef struct { HGDIOBJ font, bitmap, brush, pen; } DcState;
typedef struct { int memory, nsaved; DcState s, saved[16]; } Dc;

static Gdi *gdi(HGDIOBJ h)
{
    int k = h_kind(h);
    return k == K_BITMAP || k == K_FONT || k == K_BRUSH || k == K_PEN ? h_get(h, k) : NULL;
}

static void sel(HGDIOBJ h, int d) { Gdi *g = gdi(h); if (g) g->sel += d; }

static void sel_all(const DcState *s, int d)
{
    sel(s->font, d); sel(s->bitmap, d); sel(s->brush, d); sel(s->pen, d);
}

static void dc_set(Dc *dc, const DcState *s) { sel_all(s, 1); sel_all(&dc->s, -1); dc->s = *s; }

static HGDIOBJ font_new(const BYTE *lf)
{
    Font *f = calloc(1, sizeof *f);
    memcpy(f->lf, lf, sizeof f->lf);
    return h_new(K_FONT, f);
}

static HGDIOBJ brush_new(UINT style, COLORREF color, ULONG_PTR hatch)
{
    Brush *b = calloc(1, sizeof *b);
    b->style = style; b->color = color; b->hatch = hatch;
    return h_new(K_BRUSH, b);
}

static HGDIOBJ pen_new(UINT style, LONG width, COLORREF color)
{
    Pen *p = calloc(1, sizeof *p);
    p->style = style; p->width = width; p->color = color;
    return h_new(K_PEN, p);
}

HBITMAP bitmap_new(int cx, int cy, int bpp, void *bits)
{
    Bitmap *b = calloc(1, sizeof *b);
    b->cx = cx; b->cy = cy; b->bpp = bpp; b->bits = bits;
    return h_new(K_BITMAP, b);
}

int bitmap_size(HBITMAP h, int *cx, int *cy, int *bpp)
{
    Bitmap *b = h_get(h, K_BITMAP);
    if (!b) return 0;
    *cx = b->cx; *cy = b->cy; *bpp = b->bpp;
    return 1;
}

/* Stock objects 0-19 as GetStockObject numbers them (no 9, no palette 15); 20: the 1 x 1
   monochrome bitmap that a new memory DC holds. */
static HGDIOBJ stock(int i)
{
    static const struct { int kind; COLORREF color; UINT style; const char *face; int height; } def[21] = {
        {K_BRUSH, 0xFFFFFF}, {K_BRUSH, 0xC0C0C0}, {K_BRUSH, 0x808080}, {K_BRUSH, 0x404040},
        {K_BRUSH, 0}, {K_BRUSH, 0, 1}, {K_PEN, 0xFFFFFF}, {K_PEN, 0}, {K_PEN, 0, 5}, {0},
        {K_FONT, 0, 0, "Terminal", 12}, {K_FONT, 0, 0, "Courier", 13}, {K_FONT, 0, 0, "MS Sans Serif", 13},
        {K_FONT, 0, 0, "System", 16}, {K_FONT, 0, 0, "System", 16}, {0}, {K_FONT, 0, 0, "Fixedsys", 15},
        {K_FONT, 0, 0, "MS Shell Dlg", -11}, {K_BRUSH, 0xFFFFFF}, {K_PEN, 0}, {K_BITMAP}};
    static HGDIOBJ objs[21];
    if (i < 0 || i > 20 || !def[i].kind) return NULL;
    if (!objs[i]) {
        if (def[i].kind == K_FONT) {
            BYTE lf[92] = {0};
            LONG weight = 400;
            int k;
            memcpy(lf, &def[i].height, 4);
            memcpy(lf + 16, &weight, 4);
            for (k = 0; def[i].face[k]; k++) lf[28 + 2 * k] = (BYTE)def[i].face[k];
            objs[i] = font_new(lf);
        } else if (def[i].kind == K_BRUSH) objs[i] = brush_new(def[i].style, def[i].color, 0);
        else if (def[i].kind == K_PEN) objs[i] = pen_new(def[i].style, 1, def[i].color);
        else objs[i] = bitmap_new(1, 1, 1, NULL);
        gdi(objs[i])->stock = 1;
    }
    return objs[i];
}

API HGDIOBJ WINAPI GetStockObject(int i) { return i == 20 ? NULL : stock(i); }

API HFONT WINAPI CreateFontIndirectW(const void *lf) { return lf ? font_new(lf) : NULL; }
API HBRUSH WINAPI CreateSolidBrush(COLORREF color) { return brush_new(0, color, 0); }
API HPEN WINAPI CreatePen(int style, int width, COLORREF color) { return pen_new((UINT)style, width, color); }

API BOOL WINAPI DeleteObject(HGDIOBJ h)
{
    Gdi *g = gdi(h);
    if (!g || g->sel) return 0;   /* not an object, or still selected into a DC */
    if (g->stock) return 1;
    if (h_kind(h) == K_BITMAP) free(((Bitmap *)g)->bits);
    h_free(h);
    return 1;
}

/* BITMAP (24 bytes), LOGFONTW (92), LOGBRUSH (12), LOGPEN (16); p NULL: the size needed. */
API int WINAPI GetObjectW(HGDIOBJ h, int cb, void *p)
{
    int k = h_kind(h);
    if (k == K_BITMAP) {
        Bitmap *b = h_get(h, k);
        LONG stride = b->bits ? (b->cx * b->bpp + 31) / 32 * 4 : (b->cx * b->bpp + 15) / 16 * 2;
        LONG v[4] = {0, b->cx, b->cy, stride};
        WORD planes[2] = {1, (WORD)b->bpp};
        if (!p) return 24;
        if (cb < 24) return 0;
        memcpy(p, v, 16);
        memcpy((BYTE *)p + 16, planes, 4);
        memcpy((BYTE *)p + 20, &b->bits, 4);
        return 24;
    }
    if (k == K_FONT) {
        if (!p) return 92;
        if (cb > 92) cb = 92;
        memcpy(p, ((Font *)h_get(h, k))->lf, cb > 0 ? cb : 0);
        return cb > 0 ? cb : 0;
    }
    if (k == K_BRUSH || k == K_PEN) {
        LONG v[4];
        int n = k == K_BRUSH ? 12 : 16;
        if (k == K_BRUSH) { Brush *b = h_get(h, k); v[0] = b->style; v[1] = b->color; v[2] = b->hatch; }
        else { Pen *q = h_get(h, k); v[0] = q->style; v[1] = q->width; v[2] = 0; v[3] = q->color; }
        if (!p) return n;
        if (cb < n) return 0;
        memcpy(p, v, n);
        return n;
    }
    return 0;
}

typedef struct {
    DWORD biSize;
    LONG biWidth, biHeight;
    WORD biPlanes, biBitCount;
    DWORD biCompression, biSizeImage;
    LONG biXPelsPerMeter, biYPelsPerMeter;
    DWORD biClrUsed, biClrImportant;
} BITMAPINFOHEADER;

API HBITMAP WINAPI CreateDIBSection(HDC hdc, const BITMAPINFOHEADER *bi, UINT usage, void **bits,
                                    HANDLE section, DWORD offset)
{
    int cy;
    void *pixels;
    (void)hdc; (void)usage; (void)section; (void)offset;
    if (!bi || bi->biWidth <= 0 || !bi->biHeight || !bi->biBitCount) return NULL;
    cy = bi->biHeight < 0 ? -bi->biHeight : bi->biHeight;
    pixels = calloc((size_t)(bi->biWidth * bi->biBitCount + 31) / 32 * 4, cy);
    if (bits) *bits = pixels;
    return bitmap_new(bi->biWidth, cy, bi->biBitCount, pixels);
}

/* ---- device contexts ---- */

/* A window's DC (memory 0) or a memory DC; both start with the system font, a white brush, a
   black pen, and a memory DC with the 1 x 1 monochrome bitmap. */
HDC dc_new(int memory)
{
    Dc *dc = calloc(1, sizeof *dc);
    DcState s = {stock(13), memory ? stock(20) : NULL, stock(0), stock(7)};
    dc->memory = memory;
    dc_set(dc, &s);
    return h_new(K_DC, dc);
}

void dc_free(HDC hdc)
{
    Dc *dc = h_get(hdc, K_DC);
    DcState none = {0};
    if (!dc) return;
    while (dc->nsaved) sel_all(&dc->saved[--dc->nsaved], -1);
    dc_set(dc, &none);
    h_free(hdc);
}

API HDC WINAPI GetDC(HWND h) { return h && !win_get(h) ? NULL : dc_new(0); }
API HDC WINAPI GetWindowDC(HWND h) { return GetDC(h); } /* a window is all client area here */

/* LOGPIXELSX and LOGPIXELSY: 96 dots per inch (a scale factor of 1); other capabilities 0. */
API int WINAPI GetDeviceCaps(HDC hdc, int i) { return h_get(hdc, K_DC) && (i == 88 || i == 90) ? 96 : 0; }

API int WINAPI ReleaseDC(HWND h, HDC hdc)
{
    Dc *dc = h_get(hdc, K_DC);
    (void)h;
    if (!dc || dc->memory) return 0;
    dc_free(hdc);
    return 1;
}

API HDC WINAPI CreateCompatibleDC(HDC hdc) { return hdc && !h_get(hdc, K_DC) ? NULL : dc_new(1); }

API BOOL WINAPI DeleteDC(HDC hdc)
{
    if (!h_get(hdc, K_DC)) return 0;
    dc_free(hdc);
    return 1;
}

/* A bitmap goes into a memory DC only, and into one DC at a time. */
API HGDIOBJ WINAPI SelectObject(HDC hdc, HGDIOBJ h)
{
    Dc *dc = h_get(hdc, K_DC);
    DcState s;
    HGDIOBJ old;
    Gdi *g = gdi(h);
    if (!dc || !g) return NULL;
    s = dc->s;
    switch (h_kind(h)) {
    case K_FONT: old = s.font; s.font = h; break;
    case K_BRUSH: old = s.brush; s.brush = h; break;
    case K_PEN: old = s.pen; s.pen = h; break;
    default:
        if (!dc->memory || (g->sel && !g->stock && h != s.bitmap)) return NULL;
        old = s.bitmap; s.bitmap = h;
    }
    dc_set(dc, &s);
    return old;
}

API HBITMAP WINAPI CreateCompatibleBitmap(HDC hdc, int cx, int cy)
{
    Dc *dc = h_get(hdc, K_DC);
    int w, h, bpp = 32;
    if (!dc || cx < 0 || cy < 0) return NULL;
    if (!cx || !cy) return stock(20);
    if (dc->memory) bitmap_size(dc->s.bitmap, &w, &h, &bpp); /* a new memory DC's: monochrome */
    return bitmap_new(cx, cy, bpp, NULL);
}

API int WINAPI SaveDC(HDC hdc)
{
    Dc *dc = h_get(hdc, K_DC);
    if (!dc || dc->nsaved == 16) return 0;
    dc->saved[dc->nsaved] = dc->s;
    sel_all(&dc->s, 1);
    return ++dc->nsaved;
}

/* n > 0: back to the state that SaveDC numbered n; n < 0: |n| states back. */
API BOOL WINAPI RestoreDC(HDC hdc, int n)
{
    Dc *dc = h_get(hdc, K_DC);
    int level;
    if (!dc) return 0;
    level = n < 0 ? dc->nsaved + n + 1 : n;
    if (level < 1 || level > dc->nsaved) return 0;
    while (dc->nsaved >= level) {
        if (dc->nsaved == level) dc_set(dc, &dc->saved[level - 1]);
        sel_all(&dc->saved[--dc->nsaved], -1);
    }
    return 1;
}

API BOOL WINAPI BitBlt(HDC dst, int x, int y, int cx, int cy, HDC src, int sx, int sy, DWORD rop)
{
    (void)x; (void)y; (void)cx; (void)cy; (void)sx; (void)sy;
    if (!h_get(dst, K_DC)) return 0;
    return !((rop << 2 ^ rop) & 0xCC0000) || h_get(src, K_DC) != NULL; /* a source, if rop reads one */
}

API BOOL WINAPI GetTextExtentPoint32W(HDC hdc, const WCHAR *s, int n, SIZE *size)
{
    if (!h_get(hdc, K_DC) || n < 0 || !size || (n && !s)) return 0;
    *size = (SIZE){n * CELL_CX, CELL_CY};
    return 1;
}

/* DT_SINGLELINE 0x20: line breaks are characters; DT_NOPREFIX 0x800: '&' is drawn ('&&' is one
   '&' otherwise); DT_CALCRECT 0x400: sets the rectangle's right and bottom. Returns the height. */
API int WINAPI DrawTextW(HDC hdc, const WCHAR *s, int n, RECT *r, UINT fmt)
{
    int i, lines = 1, w = 0, maxw = 0;
    if (!h_get(hdc, K_DC) || !s || !r) return 0;
    if (n < 0) n = wlen(s);
    for (i = 0; i < n; i++) {
        if (!(fmt & 0x20) && (s[i] == '\n' || s[i] == '\r')) {
            if (s[i] == '\r' && i + 1 < n && s[i + 1] == '\n') i++;
            if (w > maxw) maxw = w;
            w = 0;
            lines++;
            continue;
        }
        if (s[i] == '&' && !(fmt & 0x800)) {
            if (i + 1 < n && s[i + 1] == '&') i++; /* '&&' draws one '&' */
            else continue;                        /* a prefix is not drawn */
        }
        w += CELL_CX;
    }
    if (w > maxw) maxw = w;
    if (fmt & 0x400) { r->right = r->left + maxw; r->bottom = r->top + lines * CELL_CY; }
    return lines * CELL_CY;
}

/* ---- uxtheme ---- */

API HANDLE WINAPI OpenThemeData(HWND h, const WCHAR *classes)
{
    (void)h;
    return classes ? h_new(K_THEME, calloc(1, 1)) : NULL;
}

API LONG WINAPI CloseThemeData(HANDLE theme)
{
    if (!h_get(theme, K_THEME)) return (LONG)0x80070006; /* E_HANDLE */
    h_free(theme);
    return 0;
}

/* ---- GDI+ ---- */

enum { Ok = 0, InvalidParameter = 2, OutOfMemory = 3, UnsupportedGdiplusVersion = 17 };
typedef int GpStatus;
typedef struct { HDC hdc; } GpGraphics;
typedef struct { int type; ARGB color; } GpBrush; /* BrushType: 0 solid, 2 texture, 4 linear gradient */
typedef struct { ARGB color; float width; int unit; } GpPen;
typedef struct { int fill, points; } GpPath;
typedef struct { int cx, cy; } GpImage;
typedef struct { int wrap; ARGB color; } GpAttr;
typedef struct { UINT version; void *debug; BOOL noThread, noCodecs; } GdiplusStartupInput;
typedef struct { void *hook, *unhook; } GdiplusStartupOutput;
typedef struct { int x, y, cx, cy; } GpRect;

static GpStatus gp_new(int kind, const void *init, size_t size, void **out)
{
    if (!out) return InvalidParameter;
    *out = h_new(kind, memcpy(malloc(size), init, size));
    return Ok;
}

static GpStatus gp_free(void *h, int kind)
{
    if (!h_get(h, kind)) return InvalidParameter;
    h_free(h);
    return Ok;
}

#define GP_CHECK(h, kind) if (!h_get(h, kind)) return InvalidParameter

API GpStatus WINAPI GdiplusStartup(ULONG_PTR *token, const GdiplusStartupInput *in, GdiplusStartupOutput *out)
{
    static ULONG_PTR tokens;
    if (!token || !in || (in->noThread && !out)) return InvalidParameter;
    if (in->version != 1 && in->version != 2) return UnsupportedGdiplusVersion;
    if (out) out->hook = out->unhook = NULL;
    *token = ++tokens;
    return Ok;
}

API void WINAPI GdiplusShutdown(ULONG_PTR token) { (void)token; }
API void *WINAPI GdipAlloc(size_t size) { return malloc(size ? size : 1); }
API void WINAPI GdipFree(void *p) { free(p); }

API GpStatus WINAPI GdipCreateFromHDC(HDC hdc, void **g)
{
    GpGraphics v = {hdc};
    if (!h_get(hdc, K_DC)) return g ? OutOfMemory : InvalidParameter;
    return gp_new(K_GPGRAPHICS, &v, sizeof v, g);
}

API GpStatus WINAPI GdipDeleteGraphics(void *g) { return gp_free(g, K_GPGRAPHICS); }

API GpStatus WINAPI GdipSaveGraphics(void *g, UINT *state)
{
    static UINT states;
    GP_CHECK(g, K_GPGRAPHICS);
    if (!state) return InvalidParameter;
    *state = ++states;
    return Ok;
}

API GpStatus WINAPI GdipRestoreGraphics(void *g, UINT state)
{
    (void)state;
    GP_CHECK(g, K_GPGRAPHICS);
    return Ok;
}

API GpStatus WINAPI GdipCreateSolidFill(ARGB color, void **brush)
{
    GpBrush v = {0, color};
    return gp_new(K_GPBRUSH, &v, sizeof v, brush);
}

API GpStatus WINAPI GdipCreateLineBrushFromRectWithAngleI(const GpRect *r, ARGB c1, ARGB c2, float angle,
                                                          BOOL scalable, int wrap, void **brush)
{
    GpBrush v = {4, c1};
    (void)c2; (void)angle; (void)scalable;
    if (!r || wrap < 0 || wrap > 3) return InvalidParameter;
    return gp_new(K_GPBRUSH, &v, sizeof v, brush);
}

API GpStatus WINAPI GdipCreateTextureIAI(void *image, void *attr, int x, int y, int cx, int cy, void **brush)
{
    GpBrush v = {2, 0};
    (void)x; (void)y; (void)cx; (void)cy;
    GP_CHECK(image, K_GPIMAGE);
    if (attr && !h_get(attr, K_GPATTR)) return InvalidParameter;
    return gp_new(K_GPBRUSH, &v, sizeof v, brush);
}

API GpStatus WINAPI GdipCloneBrush(void *brush, void **clone)
{
    GP_CHECK(brush, K_GPBRUSH);
    return gp_new(K_GPBRUSH, h_get(brush, K_GPBRUSH), sizeof(GpBrush), clone);
}

API GpStatus WINAPI GdipDeleteBrush(void *brush) { return gp_free(brush, K_GPBRUSH); }

API GpStatus WINAPI GdipCreatePen1(ARGB color, float width, int unit, void **pen)
{
    GpPen v = {color, width, unit};
    return gp_new(K_GPPEN, &v, sizeof v, pen);
}

API GpStatus WINAPI GdipDeletePen(void *pen) { return gp_free(pen, K_GPPEN); }

API GpStatus WINAPI GdipCreatePath(int fill, void **path)
{
    GpPath v = {fill, 0}; /* any fill mode is kept, as GDI+ keeps it */
    return gp_new(K_GPPATH, &v, sizeof v, path);
}

API GpStatus WINAPI GdipDeletePath(void *path) { return gp_free(path, K_GPPATH); }

API GpStatus WINAPI GdipResetPath(void *path)
{
    GpPath *p = h_get(path, K_GPPATH);
    if (!p) return InvalidParameter;
    p->points = 0;
    p->fill = 0;
    return Ok;
}

API GpStatus WINAPI GdipAddPathLineI(void *path, int x1, int y1, int x2, int y2)
{
    GpPath *p = h_get(path, K_GPPATH);
    (void)x1; (void)y1; (void)x2; (void)y2;
    if (!p) return InvalidParameter;
    p->points += 2;
    return Ok;
}

API GpStatus WINAPI GdipAddPathRectangleI(void *path, int x, int y, int cx, int cy)
{
    GpPath *p = h_get(path, K_GPPATH);
    (void)x; (void)y;
    if (!p) return InvalidParameter;
    if (cx > 0 && cy > 0) p->points += 4;
    return Ok;
}

API GpStatus WINAPI GdipDrawLineI(void *g, void *pen, int x1, int y1, int x2, int y2)
{
    (void)x1; (void)y1; (void)x2; (void)y2;
    GP_CHECK(g, K_GPGRAPHICS);
    GP_CHECK(pen, K_GPPEN);
    return Ok;
}

API GpStatus WINAPI GdipDrawRectangleI(void *g, void *pen, int x, int y, int cx, int cy)
{
    (void)x; (void)y; (void)cx; (void)cy;
    GP_CHECK(g, K_GPGRAPHICS);
    GP_CHECK(pen, K_GPPEN);
    return Ok;
}

API GpStatus WINAPI GdipDrawPath(void *g, void *pen, void *path)
{
    GP_CHECK(g, K_GPGRAPHICS);
    GP_CHECK(pen, K_GPPEN);
    GP_CHECK(path, K_GPPATH);
    return Ok;
}

API GpStatus WINAPI GdipFillPath(void *g, void *brush, void *path)
{
    GP_CHECK(g, K_GPGRAPHICS);
    GP_CHECK(brush, K_GPBRUSH);
    GP_CHECK(path, K_GPPATH);
    return Ok;
}

API GpStatus WINAPI GdipFillRectangleI(void *g, void *brush, int x, int y, int cx, int cy)
{
    (void)x; (void)y; (void)cx; (void)cy;
    GP_CHECK(g, K_GPGRAPHICS);
    GP_CHECK(brush, K_GPBRUSH);
    return Ok;
}

API GpStatus WINAPI GdipCreateBitmapFromHBITMAP(HBITMAP hbm, void *palette, void **image)
{
    GpImage v;
    int bpp;
    (void)palette;
    if (!bitmap_size(hbm, &v.cx, &v.cy, &bpp)) return InvalidParameter;
    return gp_new(K_GPIMAGE, &v, sizeof v, image);
}

API GpStatus WINAPI GdipCloneImage(void *image, void **clone)
{
    GP_CHECK(image, K_GPIMAGE);
    return gp_new(K_GPIMAGE, h_get(image, K_GPIMAGE), sizeof(GpImage), clone);
}

API GpStatus WINAPI GdipDisposeImage(void *image) { return gp_free(image, K_GPIMAGE); }

API GpStatus WINAPI GdipCreateImageAttributes(void **attr)
{
    GpAttr v = {0, 0};
    return gp_new(K_GPATTR, &v, sizeof v, attr);
}

API GpStatus WINAPI GdipDisposeImageAttributes(void *attr) { return gp_free(attr, K_GPATTR); }

/* ColorAdjustType: 0 default .. 4 text; 5 (count) and 6 (any) are refused, as GDI+ refuses them. */
API GpStatus WINAPI GdipSetImageAttributesColorKeys(void *attr, int type, BOOL enable, ARGB low, ARGB high)
{
    (void)enable; (void)low; (void)high;
    GP_CHECK(attr, K_GPATTR);
    return type < 0 || type > 4 ? InvalidParameter : Ok;
}

API GpStatus WINAPI GdipSetImageAttributesRemapTable(void *attr, int type, BOOL enable, UINT size,
                                                     const void *map)
{
    GP_CHECK(attr, K_GPATTR);
    return type < 0 || type > 4 || (enable && (!size || !map)) ? InvalidParameter : Ok;
}

/* WrapMode: 0 tile .. 4 clamp. */
API GpStatus WINAPI GdipSetImageAttributesWrapMode(void *attr, int wrap, ARGB color, BOOL clamp)
{
    GpAttr *a = h_get(attr, K_GPATTR);
    (void)clamp;
    if (!a || wrap < 0 || wrap > 4) return InvalidParameter;
    a->wrap = wrap;
    a->color = color;
    return Ok;
}
