/*
 * Stand-in for the serial devices the Alleza library drives (a TRUEYE probe, a Konica Minolta
 * CS-2000, and devices with a "SYS>" diagnostic shell: the X-CON BlackBox pattern generator and a
 * monitor), used because none of that hardware can be had here.
 *
 * usage: devserver [-m METERFILE] [-d DIR] DEVICE...
 *   DEVICE is trueye, cs2000, diag[:MODEL[:BITS]] (MODEL defaults to X-CON, the panel depth
 *   BITS to 10) or none (a port where nothing answers). Each device gets its own pseudo-terminal; with -d, DIR/ttyUSB<n> links to it.
 *   stdout gets one line "NAME PATH" per device, then "NAME COMMAND" for every command received.
 *   The process ends on a signal, or when its stdin is a pipe that closes.
 * METERFILE is what the meters see and what the generators show (black when it does not exist
 * yet): the probes read one line "X Y Z" from it (a line "ERnn" makes them answer that error code), and a colour set on a
 * generator (BlackBox registers 0x2C..0x2F, monitor "tpg SRC r g b") is written to it as the XYZ
 * of that colour on a BT.709 display with a 2.4 gamma and a 100 cd/m2 white.
 * Each device speaks the protocol that the library's class for it (TRUEYE, CS2000, Diag, Monitor,
 * BlackBox) writes and parses.
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <math.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

enum { TRUEYE, CS2000, DIAG, NONE };
#define MAXDEV 8

struct dev {
    int kind, fd, slave, bits, len, secs, measured;
    char name[32], line[512], pending[32];
    double due;
    float xyz[3];
    float cal[16][5][5][3];             /* TRUEYE: light source, block, row -> 3 floats */
    unsigned char eep[4096], adc[4][256], reg[256];
};
static struct dev devs[MAXDEV];
static const char *meterfile;

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static unsigned bits(float f)
{
    unsigned u;
    memcpy(&u, &f, 4);
    return u;
}

/* What the meters see: 0 and the XYZ, or -1 with the error code given by the file. */
static int look(float xyz[3], char *er)
{
    char line[256];
    FILE *f = meterfile ? fopen(meterfile, "r") : NULL;
    xyz[0] = xyz[1] = xyz[2] = 0;
    if (f == NULL)
        return 0;
    while (fgets(line, sizeof line, f)) {
        if (line[0] == '#' || line[0] == '\n')
            continue;
        if (strncmp(line, "ER", 2) == 0) {
            sscanf(line, "%7s", er);
            fclose(f);
            return -1;
        }
        sscanf(line, "%f %f %f", &xyz[0], &xyz[1], &xyz[2]);
        break;
    }
    fclose(f);
    return 0;
}

/* Shows a colour given as non-linear R'G'B' (0..1): writes its XYZ to the meter file. */
static void show(double r, double g, double b)
{
    static const double m[3][3] = { { 0.4124, 0.3576, 0.1805 },
                                    { 0.2126, 0.7152, 0.0722 },
                                    { 0.0193, 0.1192, 0.9505 } };
    double c[3] = { r, g, b };
    char tmp[4096];
    if (meterfile == NULL)
        return;
    for (int i = 0; i < 3; i++)
        c[i] = pow(c[i] < 0 ? 0 : c[i] > 1 ? 1 : c[i], 2.4);
    snprintf(tmp, sizeof tmp, "%s.tmp", meterfile);
    FILE *f = fopen(tmp, "w");
    if (f == NULL)
        return;
    for (int i = 0; i < 3; i++)
        fprintf(f, "%.4f%c", 100 * (m[i][0] * c[0] + m[i][1] * c[1] + m[i][2] * c[2]), i < 2 ? ' ' : '\n');
    fclose(f);
    rename(tmp, meterfile);
}

static void trueye(struct dev *d, const char *s, char *out)
{
    unsigned a, b, c, x, y, z;
    char er[8], word[32];
    float xyz[3];
    if (strncmp(s, "COM,", 4) == 0 || strcmp(s, "ZRC") == 0 || strncmp(s, "lcd ", 4) == 0)
        strcpy(out, "OK00");
    else if (strcmp(s, "ver") == 0)
        sprintf(out, "OK TRUEYE 1.02 %u", d->eep[0xFFC] | d->eep[0xFFD] << 8 | d->eep[0xFFE] << 16 | (unsigned)d->eep[0xFFF] << 24);
    else if (!strcmp(s, "MEAS") || !strcmp(s, "RAW") || !strcmp(s, "DYN") || !strcmp(s, "XYZ")) {
        if (look(xyz, er) < 0)
            strcpy(out, er);
        else if (s[0] == 'X')
            sprintf(out, "OK %.4f;%.4f;%.4f", xyz[0], xyz[1], xyz[2]);
        else
            sprintf(out, "OK %08X;%08X;%08X", bits(xyz[0]), bits(xyz[1]), bits(xyz[2]));
    } else if (sscanf(s, "REF %x %x %x %x %x", &a, &b, &x, &y, &z) == 5 && a < 16 && b < 5) {
        /* a reference: the target XYZ goes to block 1, what the sensor sees now to block 2 */
        if (look(xyz, er) < 0) {
            strcpy(out, er);
            return;
        }
        memcpy(d->cal[a][1][b], (unsigned[]){ x, y, z }, 12);
        memcpy(d->cal[a][2][b], xyz, 12);
        strcpy(out, "OK00");
    } else if (sscanf(s, "REF %x %31s", &a, word) == 2)
        strcpy(out, "OK00");
    else if (sscanf(s, "eep get %x %x %x", &a, &b, &c) == 3 && a < 16 && b < 5 && c < 5)
        sprintf(out, "OK %08X;%08X;%08X", bits(d->cal[a][b][c][0]), bits(d->cal[a][b][c][1]), bits(d->cal[a][b][c][2]));
    else if (sscanf(s, "eep w %x %x", &a, &b) == 2 && a < 4096) {
        d->eep[a] = b;
        strcpy(out, "OK00");
    } else if (sscanf(s, "ADC r %x %x", &a, &b) == 2 && a < 4 && b < 256)
        sprintf(out, "OK %02X;%02X;%02X", a, b, d->adc[a][b]);
    else if (sscanf(s, "ADC w %x %x %x", &a, &b, &c) == 3 && a < 4 && b < 256) {
        d->adc[a][b] = c;
        strcpy(out, "OK00");
    } else
        strcpy(out, "ER00");
    strcat(out, "\r\n");
}

static void cs2000(struct dev *d, const char *s, char *out)
{
    int n, us, nd;
    char er[8];
    if (!strcmp(s, "RMTS,1") || !strcmp(s, "RMTS,0"))
        strcpy(out, "OK00");
    else if (!strcmp(s, "SPMS,0") || !strcmp(s, "SPMS,1"))
        d->secs = 1, strcpy(out, "OK00");
    else if (sscanf(s, "SPMS,2,%d", &n) == 1 && n > 0 && n < 17)
        d->secs = n, strcpy(out, "OK00");
    else if (sscanf(s, "SPMS,3,%d,%d", &us, &nd) == 2 && us >= 5000)
        d->secs = (us + 999999) / 1000000, strcpy(out, "OK00");
    else if (!strcmp(s, "IDDR"))
        strcpy(out, "OK00,CS-2000,A,10012345");
    else if (!strcmp(s, "MEAS,1")) {
        /* the time the measurement takes now, and a completion line when it is done */
        if (look(d->xyz, er) < 0) {
            strcpy(out, er);
        } else {
            d->measured = 1;
            sprintf(out, "OK00,%d", d->secs);
            strcpy(d->pending, "OK00\r\n");
            d->due = now() + d->secs;
        }
    } else if (!strcmp(s, "MEDR,2,1,1")) {
        if (d->measured)
            sprintf(out, "OK00,%08X,%08X,%08X", bits(d->xyz[0]), bits(d->xyz[1]), bits(d->xyz[2]));
        else
            strcpy(out, "ER20");
    } else
        strcpy(out, "ER00");
    strcat(out, "\r\n");
}

/* The diagnostic shell echoes the line, prints its answer and a new prompt. */
static void diag(struct dev *d, const char *s, char *out)
{
    char src[32], arg[32];
    unsigned r, v, rgb[3];
    double top = (1 << d->bits) - 1;
    out += sprintf(out, "%s\r\n", s);
    if (!strcmp(s, "ver"))
        out += sprintf(out, "%s FW:1.23 HW:A ID:0x0042 SDI:3G REF:27MHz PORTS:2 FPGA:B DATE:2015-06-01 DNA:00FF00FF\r\n", d->name);
    else if (sscanf(s, "w %i %i", &r, &v) == 2 && r < 256) {
        d->reg[r] = v;
        if (r == 0x2F) {    /* the last of the colour registers: Y'CbCr, 10 bit video range */
            int lsb = v;
            double y = ((d->reg[0x2C] << 2 | (lsb >> 4 & 3)) - 64) / 876.0;
            double cb = ((d->reg[0x2D] << 2 | (lsb >> 2 & 3)) - 512) / 896.0;
            double cr = ((d->reg[0x2E] << 2 | (lsb & 3)) - 512) / 896.0;
            show(y + 1.5748 * cr, y - 0.1873 * cb - 0.4681 * cr, y + 1.8556 * cb);
        }
    } else if (sscanf(s, "tpg %31s %u %u %u", src, &rgb[0], &rgb[1], &rgb[2]) == 4)
        show(rgb[0] / top, rgb[1] / top, rgb[2] / top);
    else if (sscanf(s, "tpg %31s %31s", src, arg) == 2 && !strcmp(arg, "depth"))
        out += sprintf(out, "%d\r\n", (int)top);
    else if (sscanf(s, "tpg %31s", src) == 1 || !s[0] || !strcmp(s, "p") || !strcmp(s, "bp"))
        ;   /* a generator selected, an empty line, and the pattern-mode commands print nothing */
    else
        out += sprintf(out, "unknown command\r\n");
    strcpy(out, "SYS>");
}

static void input(struct dev *d, char ch)
{
    char out[1024] = "";
    if (ch == '\n' || ch == 0x1b)
        return;
    if (ch != '\r') {
        if (d->len < (int)sizeof d->line - 1)
            d->line[d->len++] = ch;
        return;
    }
    d->line[d->len] = 0;
    d->len = 0;
    if (d->kind != DIAG && d->line[0] == 0)
        return;
    printf("%s %s\n", d->name, d->line);
    fflush(stdout);
    if (d->kind == NONE)
        return;
    if (d->kind == TRUEYE)
        trueye(d, d->line, out);
    else if (d->kind == CS2000)
        cs2000(d, d->line, out);
    else
        diag(d, d->line, out);
    if (write(d->fd, out, strlen(out)) < 0)
        perror("write");
}

int main(int argc, char **argv)
{
    const char *dir = NULL;
    int n = 0, opt;
    struct stat st;
    while ((opt = getopt(argc, argv, "m:d:")) != -1) {
        if (opt == 'm')
            meterfile = optarg;
        else if (opt == 'd')
            dir = optarg;
        else
            return 2;
    }
    for (; optind < argc && n < MAXDEV; optind++, n++) {
        struct dev *d = &devs[n];
        struct termios t;
        char model[32] = "X-CON", link[4096];
        d->bits = 10;
        d->secs = 1;
        if (!strcmp(argv[optind], "trueye"))
            d->kind = TRUEYE, strcpy(d->name, "TRUEYE");
        else if (!strcmp(argv[optind], "cs2000"))
            d->kind = CS2000, strcpy(d->name, "CS2000");
        else if (!strcmp(argv[optind], "none"))
            d->kind = NONE, strcpy(d->name, "NONE");
        else if (!strncmp(argv[optind], "diag", 4)) {
            sscanf(argv[optind], "diag:%31[^:]:%d", model, &d->bits);
            d->kind = DIAG, strcpy(d->name, model);
        } else {
            fprintf(stderr, "unknown device %s\n", argv[optind]);
            return 2;
        }
        for (int i = 0; i < 16; i++)    /* every light source starts with an identity K matrix */
            for (int k = 0; k < 3; k++)
                d->cal[i][0][k][k] = 1;
        d->fd = posix_openpt(O_RDWR | O_NOCTTY);
        if (d->fd < 0 || grantpt(d->fd) || unlockpt(d->fd)) {
            perror("pty");
            return 1;
        }
        tcgetattr(d->fd, &t);
        cfmakeraw(&t);
        tcsetattr(d->fd, TCSANOW, &t);
        /* kept open, so the master stays usable while no client has the port open */
        d->slave = open(ptsname(d->fd), O_RDWR | O_NOCTTY);
        if (dir) {
            snprintf(link, sizeof link, "%s/ttyUSB%d", dir, n);
            unlink(link);
            if (symlink(ptsname(d->fd), link)) {
                perror(link);
                return 1;
            }
        } else
            strcpy(link, ptsname(d->fd));
        printf("%s %s\n", d->name, link);
    }
    fflush(stdout);
    if (meterfile && access(meterfile, F_OK))
        show(0, 0, 0);
    int watch = fstat(0, &st) == 0 && S_ISFIFO(st.st_mode);
    for (;;) {
        struct pollfd p[MAXDEV + 1];
        int timeout = -1;
        for (int i = 0; i < n; i++) {
            p[i].fd = devs[i].fd;
            p[i].events = POLLIN;
            if (devs[i].pending[0]) {
                int ms = (int)((devs[i].due - now()) * 1000);
                if (ms < 0)
                    ms = 0;
                if (timeout < 0 || ms < timeout)
                    timeout = ms;
            }
        }
        p[n].fd = watch ? 0 : -1;
        p[n].events = POLLIN;
        poll(p, n + 1, timeout);
        if (p[n].revents) {
            char c;
            if (read(0, &c, 1) <= 0)
                return 0;
        }
        for (int i = 0; i < n; i++) {
            struct dev *d = &devs[i];
            char buf[256];
            if (p[i].revents & POLLIN) {
                int len = read(d->fd, buf, sizeof buf);
                for (int k = 0; k < len; k++)
                    input(d, buf[k]);
            }
            if (d->pending[0] && now() >= d->due) {
                if (write(d->fd, d->pending, strlen(d->pending)) < 0)
                    perror("write");
                d->pending[0] = 0;
            }
        }
    }
}
