/*
 * Part of the stand-in for the hand-held buttons' serial device (see buttons.py).
 * Preloaded into Mono (LD_PRELOAD=libptyshim.so): a pseudo-terminal has no modem lines, so the
 * TIOCM* ioctls that Mono's SerialPort uses for DTR/RTS fail there with ENOTTY and the port
 * cannot be opened. This makes them succeed on a pty (with no line set); every other ioctl
 * goes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (real_ioctl == 0)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg != 0)
            *(int *)arg = 0;
        return 0;
    }
    return ret;
}
