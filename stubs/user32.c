/*
 * Stand-in for Windows' user32.dll, used off Windows only: Mono loads libuser32.so for "user32.dll".
 * Only the functions that QuietFan declares (Utility.cs, Program.cs). GetCursorPos reads the pointer
 * from the X display; there is no low-level hook, power notification or message broadcast here, so those
 * calls only hand back a handle or success: the hook procedure is never called, PostMessage reaches no
 * other process. DestroyIcon frees what Mono's Bitmap.GetHicon hands out here: a libgdiplus image.
 */
#include <X11/Xlib.h>
#include <dlfcn.h>
#include <stdint.h>

typedef struct
{
    int x;
    int y;
} POINT;

static intptr_t last_handle = 0;

int GetCursorPos(POINT *point)
{
    Display *display = XOpenDisplay(NULL);
    Window root, child;
    int window_x, window_y;
    unsigned int mask;
    int found;

    if (display == NULL)
    {
        return 0;
    }
    found = XQueryPointer(display, DefaultRootWindow(display), &root, &child, &point->x, &point->y, &window_x, &window_y, &mask);
    XCloseDisplay(display);
    return found;
}

void *SetWindowsHookEx(int idHook, void *lpfn, void *hInstance, int threadId)
{
    return (void *)++last_handle;
}

void *CallNextHookEx(void *hhk, int nCode, int wParam, void *lParam)
{
    return 0;
}

int UnhookWindowsHookEx(void *hhk)
{
    return 1;
}

void *RegisterPowerSettingNotification(void *hRecipient, void *powerSettingGuid, int flags)
{
    return (void *)++last_handle;
}

/* a number in 0xC000-0xFFFF made from the name: the same name gives the same message */
int RegisterWindowMessage(const char *name)
{
    unsigned int hash = 5381;

    while (*name)
    {
        hash = hash * 33 + (unsigned char)*name++;
    }
    return 0xC000 + (int)(hash % 0x4000);
}

int PostMessage(void *hWnd, int msg, void *wParam, void *lParam)
{
    return 1;
}

int DestroyIcon(void *hIcon)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
    int (*disposeImage)(void *);
    int destroyed;

    if (gdiplus == NULL)
    {
        return 0;
    }
    disposeImage = (int (*)(void *))dlsym(gdiplus, "GdipDisposeImage");
    destroyed = disposeImage != NULL && disposeImage(hIcon) == 0;
    dlclose(gdiplus);
    return destroyed;
}
