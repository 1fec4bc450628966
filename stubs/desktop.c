/*
 * Stand-in for the Windows desktop's handling of maximize and minimize, for an X server with no
 * window manager (a window manager would unmap minimized windows, and the MouseKeyHook stand-in
 * sees only clicks on the program's own windows). Mono asks for both through the root window:
 * a maximized window is raised and given the whole screen; a minimized one is lowered and stays
 * on screen, so a click on it still reaches the program. As a window manager does, it records
 * the state in _NET_WM_STATE, where Mono reads WindowState. Run it beside the program on the same
 * display.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>

static int ignore_error(Display *display, XErrorEvent *error)
{
    return 0;
}

int main(void)
{
    Display *display = XOpenDisplay(NULL);
    if (!display)
        return 1;
    XSetErrorHandler(ignore_error);

    Window root = DefaultRootWindow(display);
    Atom state = XInternAtom(display, "_NET_WM_STATE", False);
    Atom maximized[] = {XInternAtom(display, "_NET_WM_STATE_MAXIMIZED_HORZ", False), XInternAtom(display, "_NET_WM_STATE_MAXIMIZED_VERT", False)};
    Atom hidden = XInternAtom(display, "_NET_WM_STATE_HIDDEN", False);
    Atom change_state = XInternAtom(display, "WM_CHANGE_STATE", False);
    XSelectInput(display, root, SubstructureNotifyMask);

    for (;;)
    {
        XEvent event;
        XNextEvent(display, &event);
        if (event.type != ClientMessage)
            continue;

        XClientMessageEvent *message = &event.xclient;
        if (message->message_type == state && message->data.l[0] == 1 && ((Atom)message->data.l[1] == maximized[1] || (Atom)message->data.l[2] == maximized[1]))
        {
            XMoveResizeWindow(display, message->window, 0, 0, DisplayWidth(display, DefaultScreen(display)), DisplayHeight(display, DefaultScreen(display)));
            XRaiseWindow(display, message->window);
            XChangeProperty(display, message->window, state, XA_ATOM, 32, PropModeReplace, (unsigned char *)maximized, 2);
        }
        else if (message->message_type == change_state && message->data.l[0] == IconicState)
        {
            XLowerWindow(display, message->window);
            XChangeProperty(display, message->window, state, XA_ATOM, 32, PropModeReplace, (unsigned char *)&hidden, 1);
        }
        XFlush(display);
    }
}
