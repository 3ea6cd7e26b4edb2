/* Stand-in for Windows' user32.dll on X11. The handle Mono gives is the form's client window;
   its parent is the form's top-level window, which is mapped and raised so that an iconified
   window comes back. */
#include <X11/Xlib.h>

int ShowWindow(Window hWnd, unsigned int nCmdShow)
{
    Display *display = XOpenDisplay(NULL);
    Window root, parent, *children;
    unsigned int count;
    int found;

    if (display == NULL)
    {
        return 0;
    }
    found = XQueryTree(display, hWnd, &root, &parent, &children, &count);
    if (found)
    {
        XFree(children);
        XMapRaised(display, parent);
    }
    XCloseDisplay(display);
    return found;
}
