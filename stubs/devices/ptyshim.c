/*
 * LD_PRELOAD shim for running Mono's System.IO.Ports.SerialPort against the pseudo-terminals of
 * the device stand-in (devserver.c), used because no serial devices (nor a virtual null-modem
 * driver) can be had here.
 *
 * 1. SerialPort.Open sets DTR/RTS with the modem-control ioctls; a pty answers ENOTTY, and Mono
 *    then throws. On a terminal those four ioctls are answered here: the lines read as up.
 *    A pty also keeps 8 data bits and no parity whatever is asked, and glibc's tcsetattr reports
 *    that as EINVAL (so a port opened at 7E2 fails from its second open on): on a pty slave that
 *    EINVAL is dropped.
 * 2. When $STANDIN_PORTS names a directory (devserver -d DIR fills it with ttyUSB<n> links), the
 *    port scan SerialPort.GetPortNames() lists that directory in place of /dev, and opening
 *    /dev/<name> opens DIR/<name>, so the library's scanning Connect() finds only the stand-ins.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r < 0 && errno == ENOTTY && isatty(fd)
        && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    }
    return r;
}

int tcsetattr(int fd, int act, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    struct stat st;
    if (!real)
        real = dlsym(RTLD_NEXT, "tcsetattr");
    int r = real(fd, act, t);
    if (r < 0 && errno == EINVAL && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143)
        return 0;
    return r;
}

/* DIR/<name> for a path /dev/<name> whose name is in $STANDIN_PORTS, else the path itself. */
static const char *port(const char *path, char *buf, size_t n)
{
    const char *dir = getenv("STANDIN_PORTS");
    if (dir && strncmp(path, "/dev/", 5) == 0 && strchr(path + 5, '/') == NULL) {
        snprintf(buf, n, "%s/%s", dir, path + 5);
        if (access(buf, F_OK) == 0)
            return buf;
    }
    return path;
}

DIR *opendir(const char *name)
{
    static DIR *(*real)(const char *);
    const char *dir = getenv("STANDIN_PORTS");
    if (!real)
        real = dlsym(RTLD_NEXT, "opendir");
    if (dir && (strcmp(name, "/dev") == 0 || strcmp(name, "/dev/") == 0))
        name = dir;
    return real(name);
}

#define OPEN(fn)                                                        \
    int fn(const char *path, int flags, ...)                            \
    {                                                                   \
        static int (*real)(const char *, int, ...);                     \
        char buf[4096];                                                 \
        int mode = 0;                                                   \
        if (flags & (O_CREAT | O_TMPFILE)) {                            \
            va_list ap;                                                 \
            va_start(ap, flags);                                        \
            mode = va_arg(ap, int);                                     \
            va_end(ap);                                                 \
        }                                                               \
        if (!real)                                                      \
            real = dlsym(RTLD_NEXT, #fn);                               \
        return real(port(path, buf, sizeof buf), flags, mode);          \
    }
OPEN(open)
OPEN(open64)

/* What open(path, flags) compiles to under _FORTIFY_SOURCE (libMonoPosixHelper opens ports so). */
int __open_2(const char *path, int flags)
{
    return open(path, flags);
}
