/* Test helper, preloaded into the test host (LD_PRELOAD): a pseudo-terminal has no modem control
 * lines, so the kernel refuses TIOCMGET/TIOCMSET on one, and Mono 6.8's SerialPort.Open fails
 * when it sets DTR and RTS. Here a refused modem-line request on such a terminal reads as "no line
 * set" and a write is accepted and does nothing; every other ioctl passes through unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *argp;
    int result;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    va_start(args, request);
    argp = va_arg(args, void *);
    va_end(args);
    result = real_ioctl(fd, request, argp);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)argp = 0;
        return 0;
    }
    return result;
}
