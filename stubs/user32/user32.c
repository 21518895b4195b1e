/*
 * Stand-in for the four functions of the Windows window API (user32.dll) that the launcher and
 * the updater call through ELBEVELUtilExtern. Mono loads it as libuser32.so for "user32.dll".
 * There is no Windows window manager here: every window reports itself as shown normally, and
 * the show/raise/focus requests succeed for any real handle.
 */
#include <stddef.h>

typedef int BOOL;
typedef void *HWND;

typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;

typedef struct
{
    unsigned int length;
    unsigned int flags;
    unsigned int showCmd;
    POINT ptMinPosition;
    POINT ptMaxPosition;
    RECT rcNormalPosition;
} WINDOWPLACEMENT;

BOOL GetWindowPlacement(HWND hWnd, WINDOWPLACEMENT *lpwndpl)
{
    (void)hWnd;
    if (lpwndpl == NULL)
        return 0;
    lpwndpl->flags = 0;
    lpwndpl->showCmd = 1; /* SW_SHOWNORMAL */
    return 1;
}

BOOL ShowWindowAsync(HWND hWnd, int nCmdShow)
{
    (void)nCmdShow;
    return hWnd != NULL;
}

BOOL BringWindowToTop(HWND hWnd)
{
    return hWnd != NULL;
}

BOOL SetForegroundWindow(HWND hWnd)
{
    return hWnd != NULL;
}
