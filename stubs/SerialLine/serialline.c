/* Stands in for a real serial port's modem-control lines (RTS, DTR, CTS...) on a socat
 * pseudo-terminal. Mono's SerialPort.Open sets them with ioctl, which a pseudo-terminal refuses
 * with ENOTTY; preloaded (LD_PRELOAD), this ioctl answers those requests with success instead.
 * Build: gcc -shared -fPIC -o serialline.so serialline.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET
        || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}
