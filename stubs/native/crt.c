/* crt.c: stands in for the Visual C++ 2008 runtime entries that AdApplicationFrame calls:
   msvcr90.dll's operator new and delete, _invalid_parameter_noinfo and its UTF-16 string and
   memory functions (wcslen, wcscpy_s, wcschr, wcsrchr, memmove_s), and msvcp90.dll's
   std::basic_string<wchar_t> members, all doing their real work. Mangled C++ names cannot be ELF
   symbols: AdApplicationFrame.dll.config maps each to the plain symbol here (<dllentry>). */
#include <stdio.h>
#include "win32.h"

#define EINVAL 22
#define ERANGE 34

/* ---- msvcr90 ---- */

static int invalid_parameters;

/* msvcr90 would end the process here (Watson); the stand-in says so on stderr, counts the call for
   a test to read and returns, so that the test runner can report. */
API void msvcr90_invalid_parameter_noinfo(void)
{
    invalid_parameters++;
    fputs("libadwin32: _invalid_parameter_noinfo (msvcr90 would end the process)\n", stderr);
}

/* Test hook: how many times the runtime has met an invalid parameter. */
API int stub_invalid_parameter_count(void) { return invalid_parameters; }

API void *msvcr90_operator_new(size_t n) { return malloc(n ? n : 1); }
API void msvcr90_operator_delete(void *p) { free(p); }

API size_t wcslen(const WCHAR *s) { return (size_t)wlen(s); }

API WCHAR *wcschr(const WCHAR *s, WCHAR c)
{
    for (;; s++) {
        if (*s == c) return (WCHAR *)s;
        if (!*s) return NULL;
    }
}

API WCHAR *wcsrchr(const WCHAR *s, WCHAR c)
{
    const WCHAR *last = NULL;
    for (;; s++) {
        if (*s == c) last = s;
        if (!*s) return (WCHAR *)last;
    }
}

API int wcscpy_s(WCHAR *dst, size_t size, const WCHAR *src)
{
    size_t n;
    if (!dst || !size) { msvcr90_invalid_parameter_noinfo(); return EINVAL; }
    if (!src) { dst[0] = 0; msvcr90_invalid_parameter_noinfo(); return EINVAL; }
    n = (size_t)wlen(src);
    if (n >= size) { dst[0] = 0; msvcr90_invalid_parameter_noinfo(); return ERANGE; }
    memcpy(dst, src, (n + 1) * sizeof(WCHAR));
    return 0;
}

API int memmove_s(void *dst, size_t size, const void *src, size_t count)
{
    if (!count) return 0;
    if (!dst) { msvcr90_invalid_parameter_noinfo(); return EINVAL; }
    if (!src || size < count) {
        memset(dst, 0, size);
        msvcr90_invalid_parameter_noinfo();
        return src ? ERANGE : EINVAL;
    }
    memmove(dst, src, count);
    return 0;
}

/* ---- msvcp90: std::basic_string<wchar_t>, 32-bit layout (28 bytes) ---- */

typedef struct {
    void *alloc;                             /* +0: the allocator word */
    union { WCHAR buf[8]; WCHAR *ptr; } bx;  /* +4: up to 7 characters in place, else a pointer */
    size_t size, res;                        /* +20, +24: length and capacity */
} wstring;

static WCHAR *ws_ptr(wstring *s) { return s->res < 8 ? s->bx.buf : s->bx.ptr; }

/* Room for n characters and the terminator, keeping the content; grows by half as MSVC does. */
static void ws_reserve(wstring *s, size_t n)
{
    size_t res = n | 7;
    WCHAR *p;
    if (n <= s->res) return;
    if (res / 3 < s->res / 2) res = s->res + s->res / 2;
    p = malloc((res + 1) * sizeof(WCHAR));
    memcpy(p, ws_ptr(s), (s->size + 1) * sizeof(WCHAR));
    if (s->res >= 8) free(s->bx.ptr);
    s->bx.ptr = p;
    s->res = res;
}

/* ?c_str@...QBEPB_WXZ and ?_C@...QBEPB_WXZ */
API const WCHAR *THISCALL wstring_c_str(wstring *s) { return ws_ptr(s); }

/* ?empty@...QBE_NXZ */
API BOOL THISCALL wstring_empty(wstring *s) { return s->size == 0; }

/* ?length@...QBEIXZ */
API size_t THISCALL wstring_length(wstring *s) { return s->size; }

/* ?assign@...QAEAAV12@PB_W@Z */
API wstring *THISCALL wstring_assign(wstring *s, const WCHAR *str)
{
    size_t n = (size_t)wlen(str);
    WCHAR *p = ws_ptr(s);
    if (str >= p && str <= p + s->size) memmove(p, str, n * sizeof(WCHAR)); /* a part of itself */
    else { ws_reserve(s, n); p = ws_ptr(s); memcpy(p, str, n * sizeof(WCHAR)); }
    p[n] = 0;
    s->size = n;
    return s;
}

/* ?find_last_of@...QBEIG@Z, called with (character, offset): the last position, not after the
   offset, that holds the character; npos (-1) if none. */
API size_t THISCALL wstring_find_last_of(wstring *s, WCHAR c, size_t off)
{
    const WCHAR *p = ws_ptr(s);
    size_t i;
    if (!s->size) return (size_t)-1;
    for (i = off < s->size ? off : s->size - 1;; i--) {
        if (p[i] == c) return i;
        if (!i) return (size_t)-1;
    }
}

/* ??1...QAE@XZ, the destructor (DisposeBuffer): releases the buffer and leaves the string empty,
   as its _Tidy(true) does. */
API void THISCALL wstring_release(wstring *s)
{
    if (s->res >= 8) free(s->bx.ptr);
    s->res = 7;
    s->size = 0;
    s->bx.buf[0] = 0;
}

/* ??0...QAE@XZ, the default constructor (ResetBuffer, in the constructor of the tool tip map's
   value): makes raw memory an empty string, as its _Tidy(false). */
API wstring *THISCALL wstring_construct(wstring *s)
{
    s->alloc = NULL;
    s->res = 7;
    s->size = 0;
    s->bx.buf[0] = 0;
    return s;
}
