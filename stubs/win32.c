/*
 * Stand-in for the user32.dll and kernel32.dll functions that Win32.cs calls, for X11 under Mono.
 * Built by the non-Windows build into the exe's folder as libuser32.so; app.config maps
 * kernel32.dll to it as well.
 */
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/scrnsaver.h>

typedef struct
{
    uint32_t cbSize;
    uint32_t dwTime;
} LASTINPUTINFO;

static Display *display_connection;
static XErrorHandler previous_handler;

static int ignore_error(Display *display, XErrorEvent *error)
{
    return 0;
}

/* Windows may vanish while they are read; their errors are ignored without touching Mono's own
   handler for longer than the call. */
static Display *begin(void)
{
    if (!display_connection)
        display_connection = XOpenDisplay(NULL);
    if (display_connection)
        previous_handler = XSetErrorHandler(ignore_error);
    return display_connection;
}

static void end(Display *display)
{
    XSync(display, False);
    XSetErrorHandler(previous_handler);
}

/* dwTime is on Environment.TickCount's clock: CLOCK_MONOTONIC_COARSE in milliseconds under Mono, so
   that it is never ahead of a later TickCount. */
int GetLastInputInfo(LASTINPUTINFO *info)
{
    Display *display = begin();
    if (!display)
        return 0;
    XScreenSaverInfo *saver = XScreenSaverAllocInfo();
    int ok = XScreenSaverQueryInfo(display, DefaultRootWindow(display), saver);
    if (ok)
    {
        struct timespec now;
        clock_gettime(CLOCK_MONOTONIC_COARSE, &now);
        uint64_t milliseconds = (uint64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000;
        info->dwTime = (uint32_t)(milliseconds - saver->idle);
    }
    XFree(saver);
    end(display);
    return ok;
}

static Window find_by_title(Display *display, Window window, const char *title)
{
    char *name = NULL;
    if (XFetchName(display, window, &name) && name)
    {
        int same = strcmp(name, title) == 0;
        XFree(name);
        if (same)
            return window;
    }
    Window root, parent, *children = NULL, found = 0;
    unsigned int count = 0;
    if (XQueryTree(display, window, &root, &parent, &children, &count))
    {
        for (unsigned int i = 0; i < count && !found; i++)
            found = find_by_title(display, children[i], title);
        if (children)
            XFree(children);
    }
    return found;
}

/* Searches the X windows by title; the class name is not looked at. */
uintptr_t FindWindow(const char *class_name, const char *title)
{
    Display *display = begin();
    if (!display || !title)
        return 0;
    Window found = find_by_title(display, DefaultRootWindow(display), title);
    end(display);
    return found;
}

#define HWND_NOTOPMOST ((intptr_t)-2)

/* HWND_NOTOPMOST asks the window manager, as EWMH says, to take _NET_WM_STATE_ABOVE off; the
   place and size are left, as the only caller asks with SWP_NOMOVE | SWP_NOSIZE. */
int SetWindowPos(uintptr_t window, intptr_t insert_after, int x, int y, int width, int height, unsigned int flags)
{
    Display *display = begin();
    if (!display)
        return 0;
    XWindowAttributes attributes;
    int ok = window && XGetWindowAttributes(display, window, &attributes);
    if (ok && insert_after == HWND_NOTOPMOST)
    {
        XEvent event;
        memset(&event, 0, sizeof(event));
        event.xclient.type = ClientMessage;
        event.xclient.window = window;
        event.xclient.message_type = XInternAtom(display, "_NET_WM_STATE", False);
        event.xclient.format = 32;
        event.xclient.data.l[0] = 0; /* _NET_WM_STATE_REMOVE */
        event.xclient.data.l[1] = XInternAtom(display, "_NET_WM_STATE_ABOVE", False);
        event.xclient.data.l[3] = 1;
        XSendEvent(display, DefaultRootWindow(display), False, SubstructureRedirectMask | SubstructureNotifyMask, &event);
    }
    end(display);
    return ok;
}

/* kernel32: keeps the thread's flags and returns the previous ones. */
static uint32_t execution_state;

uint32_t SetThreadExecutionState(uint32_t flags)
{
    uint32_t previous = execution_state;
    execution_state = flags;
    return previous;
}
