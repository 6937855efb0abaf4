/*
 * Stand-in for the Windows user32.dll under Mono, which has none: built into libuser32.so beside
 * the assemblies. It answers only SendMessage, the one call the library makes. TBM_GETTHUMBRECT
 * gets the rectangle of a standard horizontal trackbar thumb (11 by 21 pixels) so that
 * TrackBarShort can be created, laid out and painted; every other message answers 0.
 */
#include <stdint.h>

#define TBM_GETTHUMBRECT 0x419

typedef struct { int32_t left, top, right, bottom; } RECT;

intptr_t SendMessageW(void *hwnd, int32_t msg, intptr_t wparam, RECT *lparam)
{
    (void)hwnd;
    (void)wparam;
    if (msg == TBM_GETTHUMBRECT && lparam) {
        lparam->left = 8;
        lparam->top = 2;
        lparam->right = 19;
        lparam->bottom = 23;
    }
    return 0;
}

intptr_t SendMessage(void *hwnd, int32_t msg, intptr_t wparam, RECT *lparam)
{
    return SendMessageW(hwnd, msg, wparam, lparam);
}
