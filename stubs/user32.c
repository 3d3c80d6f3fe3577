/* Stand-in for Windows' user32 and its taskbar, for running Taskbar Opacity on Linux under Mono.
 * It is not Windows: it keeps one taskbar window, with its extended style and its alpha, and
 * prints one line on stderr each time either changes. Built as libuser32.so next to the program,
 * where Mono finds it for DllImport("user32"); on Windows the real user32 serves. */
#include <stdio.h>
#include <strings.h>

#define TASKBAR 0x10010
#define GWL_EXSTYLE (-20)
#define LWA_ALPHA 2
#define WS_EX_LAYERED 0x80000

static int exstyle = 0x88; /* WS_EX_TOOLWINDOW | WS_EX_TOPMOST, as the taskbar has */
static unsigned char alpha = 255;

int FindWindowA(const char *cls, const char *name)
{
    /* Class names match without regard to case; the taskbar's title is empty. */
    if (cls && strcasecmp(cls, "Shell_TrayWnd") == 0 && (!name || !*name))
        return TASKBAR;
    return 0;
}

int GetWindowLongA(int hwnd, int index)
{
    return hwnd == TASKBAR && index == GWL_EXSTYLE ? exstyle : 0;
}

int SetWindowLongA(int hwnd, int index, int value)
{
    int old = exstyle;
    if (hwnd != TASKBAR || index != GWL_EXSTYLE)
        return 0;
    if (value != exstyle)
        fprintf(stderr, "user32 stub: taskbar exstyle 0x%08x\n", (unsigned)value);
    exstyle = value;
    return old;
}

int SetLayeredWindowAttributes(int hwnd, unsigned key, unsigned char a, unsigned flags)
{
    /* As on Windows, a window without the layered style takes no alpha. */
    if (hwnd != TASKBAR || !(exstyle & WS_EX_LAYERED))
        return 0;
    if ((flags & LWA_ALPHA) && a != alpha) {
        alpha = a;
        fprintf(stderr, "user32 stub: taskbar alpha %u\n", a);
    }
    return 1;
}

int GetLayeredWindowAttributes(int hwnd, unsigned *key, unsigned char *a, unsigned *flags)
{
    if (hwnd != TASKBAR || !(exstyle & WS_EX_LAYERED))
        return 0;
    if (key) *key = 0;
    if (a) *a = alpha;
    if (flags) *flags = LWA_ALPHA;
    return 1;
}
