/*
 * Stand-in for NSOpenOCD.dll (an OpenOCD build driven by ParseCommand strings over an NS24
 * service card), used because the real library and the card cannot be had here.
 *
 * It reads the simulated board (ALLEZA_BOARD, default board.txt beside this library): every
 * "tap <IDCODE>" line is one tap of the JTAG chain, in scan order. With no tap line there is no
 * board and "set tap scan" fails with ERROR_JTAG_CONNECTION_FAIL (-111).
 *
 * Programmed contents live in the state folder (ALLEZA_STATE, default /tmp/alleza-board):
 *   <chip>.<bank>.bin  a flash bank, from its base address ("set flash prog", "set flash dump")
 *   tap<N>.bin         the FPGA/CPLD at chain position N ("set fpga prog", "set xc3sprog"; its
 *                      -p counts from the other end, as the forms' tap list does: -p 0 is the
 *                      last tap)
 *
 * The card is the one JTAG interface: "set jtag" takes ns24 (or NS24_ID, its location) and
 * refuses any other with ERROR_JTAG_INVALID_INTERFACE (-101).
 *
 * Return codes are those of the forms' ProgramErrors: 0 OK, 2 FPGAFail, 3 MCUFail,
 * 4 TargetNotDefined, 5 FlashBankNotDefined, 255 UNKNOWN (a command not understood), -101, -111.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum {
	OK = 0, FPGAFail = 2, MCUFail = 3, TargetNotDefined = 4, FlashBankNotDefined = 5,
	UNKNOWN = 255, ERROR_JTAG_INVALID_INTERFACE = -101, ERROR_JTAG_CONNECTION_FAIL = -111
};

/* Same field order as jtag_tap in OpenOCDDefStructures.cs. */
struct jtag_tap {
	const char *chip;
	const char *tapname;
	const char *dotted_name;
	int abs_chain_position;
	bool disabled_after_reset;
	bool enabled;
	int ir_length;
	uint32_t ir_capture_value;
	uint8_t *expected;
	uint32_t ir_capture_mask;
	uint8_t *expected_mask;
	uint32_t idcode;
	bool hasidcode;
	uint32_t *expected_ids;
	uint8_t expected_ids_cnt;
	bool ignore_version;
	void *cur_instr;
	int bypass;
	void *event_action;
	struct jtag_tap *next_tap;
};

typedef void (*log_callback)(void *priv, const char *file, int line, const char *function,
	const char *msg);
typedef void (*progress_callback)(int pg, const char *msg);

#define MAX_TAPS 16
#define MAX_ITEMS 8
#define NAME_LEN 128

static struct {
	struct jtag_tap tap;
	char chip[NAME_LEN], tapname[NAME_LEN], dotted[2 * NAME_LEN + 2];
	uint32_t ids[2];
} taps[MAX_TAPS];
static int tap_count;

static char targets[MAX_ITEMS][NAME_LEN];
static int target_count;

static struct {
	char name[NAME_LEN], target[NAME_LEN];
	uint32_t base, size;
} banks[MAX_ITEMS];
static int bank_count;

static log_callback log_cb;
static progress_callback progress_cb;

static void logf_(int line, const char *function, const char *fmt, ...)
{
	char msg[1024];
	va_list ap;
	va_start(ap, fmt);
	vsnprintf(msg, sizeof msg, fmt, ap);
	va_end(ap);
	if (log_cb)
		log_cb(NULL, __FILE__, line, function, msg);
}
#define LOG(...) logf_(__LINE__, __func__, __VA_ARGS__)

static void progress(int pg, const char *msg)
{
	if (progress_cb)
		progress_cb(pg, msg);
}

/* The board's IDCODEs, in scan order; returns their number. */
static int read_board(uint32_t *ids)
{
	char path[4096], line[512];
	const char *env = getenv("ALLEZA_BOARD");
	Dl_info info;
	int n = 0;
	if (env && *env)
		snprintf(path, sizeof path, "%s", env);
	else {
		dladdr((void *)read_board, &info);
		snprintf(path, sizeof path, "%s", info.dli_fname);
		char *slash = strrchr(path, '/');
		snprintf(slash ? slash + 1 : path, sizeof path - (slash ? slash + 1 - path : 0), "board.txt");
	}
	FILE *f = fopen(path, "r");
	if (!f)
		return 0;
	while (fgets(line, sizeof line, f) && n < MAX_TAPS) {
		unsigned int id;
		if (sscanf(line, "tap %x", &id) == 1)
			ids[n++] = id;
	}
	fclose(f);
	return n;
}

static const char *state_path(const char *name)
{
	static char path[4096];
	const char *dir = getenv("ALLEZA_STATE");
	if (!dir || !*dir)
		dir = "/tmp/alleza-board";
	mkdir(dir, 0777);
	snprintf(path, sizeof path, "%s/%s", dir, name);
	return path;
}

/* The form passes Windows paths; with MONO_IOMAP the managed side maps '\' to '/'. */
static const char *host_path(const char *p, bool for_write)
{
	static char path[4096];
	struct stat st;
	snprintf(path, sizeof path, "%s", p);
	for (char *c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	if (!for_write)
		return stat(p, &st) == 0 ? p : path;
	char *slash = strrchr(path, '/');
	if (!slash)
		return path;
	*slash = 0;
	bool dir_ok = stat(path, &st) == 0;
	*slash = '/';
	return dir_ok ? path : p;
}

static uint8_t *read_file(const char *path, long *len)
{
	FILE *f = fopen(path, "rb");
	if (!f)
		return NULL;
	fseek(f, 0, SEEK_END);
	*len = ftell(f);
	fseek(f, 0, SEEK_SET);
	uint8_t *buf = malloc(*len + 1);
	*len = (long)fread(buf, 1, *len, f);
	fclose(f);
	return buf;
}

static bool write_file(const char *path, const uint8_t *buf, long len)
{
	FILE *f = fopen(path, "wb");
	if (!f)
		return false;
	bool ok = fwrite(buf, 1, len, f) == (size_t)len;
	return fclose(f) == 0 && ok;
}

/* Stores data at offset in a content file; bytes never written read as 0xFF (erased). */
static bool store(const char *content, long offset, const uint8_t *data, long len)
{
	long old = 0;
	uint8_t *buf = read_file(content, &old);
	long size = old > offset + len ? old : offset + len;
	buf = realloc(buf, size);
	if (size > old)
		memset(buf + old, 0xFF, size - old);
	memcpy(buf + offset, data, len);
	bool ok = write_file(content, buf, size);
	free(buf);
	return ok;
}

static uint8_t *load(const char *content, long offset, long len)
{
	long have = 0;
	uint8_t *buf = read_file(content, &have);
	uint8_t *out = malloc(len > 0 ? len : 1);
	memset(out, 0xFF, len);
	if (buf && have > offset)
		memcpy(out, buf + offset, have - offset < len ? have - offset : len);
	free(buf);
	return out;
}

static int find_target(const char *name)
{
	for (int i = 0; i < target_count; i++)
		if (!strcmp(targets[i], name))
			return i;
	return -1;
}

/* The bank holding addr; with target NULL any target's bank. */
static int find_bank(const char *target, uint32_t addr)
{
	for (int i = 0; i < bank_count; i++)
		if ((!target || !strcmp(banks[i].target, target)) && addr >= banks[i].base
			&& addr - banks[i].base < banks[i].size)
			return i;
	return -1;
}

static const char *bank_content(int b)
{
	char name[NAME_LEN + 8];
	snprintf(name, sizeof name, "%s.bin", banks[b].name);
	return state_path(name);
}

static const char *tap_content(int pos)
{
	char name[32];
	snprintf(name, sizeof name, "tap%d.bin", pos);
	return state_path(name);
}

static uint32_t number(const char *s)
{
	return (uint32_t)strtoul(s, NULL, 0);
}

/* Writes a file into a content with progress reports, as flash/FPGA programming does. */
static int program(const char *file, const char *content, long offset, long limit, int fail)
{
	long len;
	uint8_t *data = read_file(host_path(file, false), &len);
	if (!data) {
		LOG("Error: cannot open %s\n", file);
		return fail;
	}
	if (limit >= 0 && offset + len > limit) {
		LOG("Error: %s (%ld bytes) does not fit\n", file, len);
		free(data);
		return fail;
	}
	for (int pg = 0; pg < 100; pg += 25)
		progress(pg, "Programming");
	bool ok = store(content, offset, data, len);
	progress(100, ok ? "Programmed" : "Failed");
	LOG("wrote %ld bytes from file %s\n", len, file);
	free(data);
	return ok ? OK : fail;
}

static int verify(const char *file, const char *content, long offset, int fail)
{
	long len;
	uint8_t *data = read_file(host_path(file, false), &len);
	if (!data) {
		LOG("Error: cannot open %s\n", file);
		return fail;
	}
	uint8_t *stored = load(content, offset, len);
	bool same = memcmp(data, stored, len) == 0;
	LOG(same ? "verified %ld bytes\n" : "Error: verify failed (%ld bytes)\n", len);
	free(data);
	free(stored);
	return same ? OK : fail;
}

static int dump(const char *file, const char *content, long offset, long len, int fail)
{
	uint8_t *stored = load(content, offset, len);
	bool ok = write_file(host_path(file, true), stored, len);
	free(stored);
	LOG(ok ? "dumped %ld bytes to %s\n" : "Error: cannot write %ld bytes to %s\n", len, file);
	return ok ? OK : fail;
}

/* Splits a command line on blanks; a quoted part is one word, without its quotes. */
static int split(char *s, char **argv, int max)
{
	int n = 0;
	while (*s && n < max) {
		while (*s == ' ' || *s == '\t')
			s++;
		if (!*s)
			break;
		if (*s == '"') {
			argv[n++] = ++s;
			while (*s && *s != '"')
				s++;
		} else {
			argv[n++] = s;
			while (*s && *s != ' ' && *s != '\t')
				s++;
		}
		if (*s)
			*s++ = 0;
	}
	return n;
}

static int tap_scan(void)
{
	uint32_t ids[MAX_TAPS];
	tap_count = read_board(ids);
	if (tap_count == 0) {
		LOG("Error: JTAG scan chain interrogation failed: all ones\n");
		return ERROR_JTAG_CONNECTION_FAIL;
	}
	for (int i = 0; i < tap_count; i++) {
		memset(&taps[i].tap, 0, sizeof taps[i].tap);
		snprintf(taps[i].chip, NAME_LEN, "auto%d", i);
		snprintf(taps[i].tapname, NAME_LEN, "tap");
		snprintf(taps[i].dotted, sizeof taps[i].dotted, "auto%d.tap", i);
		taps[i].ids[0] = ids[i];
		taps[i].ids[1] = 0;
		struct jtag_tap *t = &taps[i].tap;
		t->chip = taps[i].chip;
		t->tapname = taps[i].tapname;
		t->dotted_name = taps[i].dotted;
		t->abs_chain_position = i;
		t->enabled = true;
		t->ir_length = 2;
		t->ir_capture_value = 1;
		t->ir_capture_mask = 3;
		t->idcode = ids[i];
		t->hasidcode = true;
		t->expected_ids = taps[i].ids;
		t->expected_ids_cnt = 1;
		t->bypass = 1;
		t->next_tap = i + 1 < tap_count ? &taps[i + 1].tap : NULL;
		LOG("JTAG tap: %s tap/device found: 0x%08X\n", taps[i].dotted, ids[i]);
	}
	return OK;
}

static int cmd_tap(int argc, char **argv)
{
	if (argc == 3 && !strcmp(argv[2], "scan"))
		return tap_scan();
	if (argc == 3 && !strcmp(argv[2], "release")) {
		tap_count = 0;
		return OK;
	}
	if (argc == 4 && !strcmp(argv[2], "rebuild") && !strcmp(argv[3], "complete"))
		return OK;
	if (argc >= 9 && !strcmp(argv[2], "rebuild")) {
		int pos = atoi(argv[3]);
		if (pos < 0 || pos >= tap_count)
			return UNKNOWN;
		snprintf(taps[pos].chip, NAME_LEN, "%s", argv[4]);
		snprintf(taps[pos].tapname, NAME_LEN, "%s", argv[5]);
		snprintf(taps[pos].dotted, sizeof taps[pos].dotted, "%s.%s", argv[4], argv[5]);
		taps[pos].tap.ir_length = atoi(argv[8]);
		return OK;
	}
	return UNKNOWN;
}

static int cmd_flash(int argc, char **argv)
{
	const char *sub = argc > 2 ? argv[2] : "";
	if (!strcmp(sub, "release")) {
		bank_count = 0;
		return OK;
	}
	if (!strcmp(sub, "config"))
		return OK;
	if (!strcmp(sub, "target") && argc == 10) {
		if (find_target(argv[9]) < 0)
			return TargetNotDefined;
		if (bank_count == MAX_ITEMS)
			return UNKNOWN;
		snprintf(banks[bank_count].name, NAME_LEN, "%s", argv[3]);
		snprintf(banks[bank_count].target, NAME_LEN, "%s", argv[9]);
		banks[bank_count].base = number(argv[5]);
		banks[bank_count].size = number(argv[6]);
		bank_count++;
		return OK;
	}
	if (tap_count == 0)
		return ERROR_JTAG_CONNECTION_FAIL;
	/* set flash prog <target> erase unlock "<file>" <address> <type> */
	if (!strcmp(sub, "prog") && argc == 9) {
		if (find_target(argv[3]) < 0)
			return TargetNotDefined;
		uint32_t addr = number(argv[7]);
		int b = find_bank(argv[3], addr);
		if (b < 0)
			return FlashBankNotDefined;
		return program(argv[6], bank_content(b), addr - banks[b].base, banks[b].size, MCUFail);
	}
	/* set flash verify "<file>" <address> <type> */
	if (!strcmp(sub, "verify") && argc == 6) {
		uint32_t addr = number(argv[4]);
		int b = find_bank(NULL, addr);
		if (b < 0)
			return FlashBankNotDefined;
		return verify(argv[3], bank_content(b), addr - banks[b].base, MCUFail);
	}
	/* set flash dump <target> "<file>" <address> <length>: a target memory read, so the range
	 * may span the target's banks; bytes outside them read as 0xFF */
	if (!strcmp(sub, "dump") && argc == 7) {
		if (find_target(argv[3]) < 0)
			return TargetNotDefined;
		uint32_t addr = number(argv[5]), len = number(argv[6]);
		uint8_t *buf = malloc(len ? len : 1);
		bool any = false;
		memset(buf, 0xFF, len);
		for (int b = 0; b < bank_count; b++) {
			uint32_t lo = banks[b].base, hi = banks[b].base + banks[b].size;
			if (strcmp(banks[b].target, argv[3]) || hi <= addr || lo >= addr + len)
				continue;
			uint32_t from = lo > addr ? lo : addr, to = hi < addr + len ? hi : addr + len;
			uint8_t *part = load(bank_content(b), from - lo, to - from);
			memcpy(buf + (from - addr), part, to - from);
			free(part);
			any = true;
		}
		bool ok = any && write_file(host_path(argv[4], true), buf, len);
		free(buf);
		if (!any)
			return FlashBankNotDefined;
		LOG(ok ? "dumped %u bytes to %s\n" : "Error: cannot write %u bytes to %s\n", len, argv[4]);
		return ok ? OK : MCUFail;
	}
	/* set flash erase <bank> <first> <last>: the whole bank reads erased afterwards */
	if (!strcmp(sub, "erase") && argc == 6) {
		for (int b = 0; b < bank_count; b++)
			if (!strcmp(banks[b].name, argv[3])) {
				remove(bank_content(b));
				LOG("erased %s\n", argv[3]);
				return OK;
			}
		return FlashBankNotDefined;
	}
	return UNKNOWN;
}

/* set xc3sprog -c <cable> -p <pos> [-v] [-I "<loader>"] "<file>|<w|R>|<offset>|<type>" */
static int cmd_xc3sprog(int argc, char **argv)
{
	int pos = 0;
	const char *loader = NULL, *spec = NULL;
	uint32_t ids[MAX_TAPS];
	for (int i = 2; i < argc; i++) {
		if (!strcmp(argv[i], "-p") && i + 1 < argc)
			pos = atoi(argv[++i]);
		else if (!strcmp(argv[i], "-c") && i + 1 < argc)
			i++;
		else if (!strcmp(argv[i], "-I") && i + 1 < argc)
			loader = argv[++i];
		else if (argv[i][0] != '-')
			spec = argv[i];
	}
	if (!spec)
		return UNKNOWN;
	char file[4096];
	snprintf(file, sizeof file, "%s", spec);
	char *mode = strchr(file, '|');
	if (!mode)
		return UNKNOWN;
	*mode++ = 0;
	char *offset = strchr(mode, '|');
	long off = offset ? atol(offset + 1) : 0;
	/* xc3sprog scans the chain itself */
	int count = read_board(ids);
	if (count == 0)
		return ERROR_JTAG_CONNECTION_FAIL;
	if (pos < 0 || pos >= count)
		return FPGAFail;
	pos = count - 1 - pos;
	long len;
	uint8_t *l = loader ? read_file(host_path(loader, false), &len) : NULL;
	if (loader && !l) {
		LOG("Error: cannot open loader %s\n", loader);
		return FPGAFail;
	}
	free(l);
	if (mode[0] == 'w')
		return program(file, tap_content(pos), off, -1, FPGAFail);
	if (mode[0] == 'R') {
		long have = 0;
		uint8_t *buf = read_file(tap_content(pos), &have);
		free(buf);
		return dump(file, tap_content(pos), off, have > off ? have - off : 0, FPGAFail);
	}
	return UNKNOWN;
}

/* set fpga prog "<file>": an .xsvf goes to the fpga/prom tap, a .pof to the cpld tap */
static int cmd_fpga(int argc, char **argv)
{
	if (argc != 4 || strcmp(argv[2], "prog"))
		return UNKNOWN;
	if (tap_count == 0)
		return ERROR_JTAG_CONNECTION_FAIL;
	const char *ext = strrchr(argv[3], '.');
	bool pof = ext && !strcmp(ext, ".pof");
	for (int i = 0; i < tap_count; i++) {
		const char *t = taps[i].tapname;
		if (pof ? !strcmp(t, "cpld") : (!strcmp(t, "fpga") || !strcmp(t, "prom")))
			return program(argv[3], tap_content(i), 0, -1, FPGAFail);
	}
	LOG("Error: no %s in the chain\n", pof ? "cpld" : "fpga");
	return FPGAFail;
}

int ParseCommand(int argc, const char *args)
{
	char line[8192], *argv[32];
	(void)argc;
	snprintf(line, sizeof line, "%s", args ? args : "");
	int n = split(line, argv, 32);
	if (n < 2 || strcmp(argv[0], "set"))
		return UNKNOWN;
	const char *c = argv[1];
	int ret = UNKNOWN;
	if (!strcmp(c, "jtag") && n > 2 && strcmp(argv[2], "ns24") && strcmp(argv[2], "NS24_ID"))
		ret = ERROR_JTAG_INVALID_INTERFACE;
	else if (!strcmp(c, "verbose") || !strcmp(c, "jtag") || !strcmp(c, "pll") || !strcmp(c, "resume"))
		ret = OK;
	else if (!strcmp(c, "tap"))
		ret = cmd_tap(n, argv);
	else if (!strcmp(c, "flash"))
		ret = cmd_flash(n, argv);
	else if (!strcmp(c, "xc3sprog"))
		ret = cmd_xc3sprog(n, argv);
	else if (!strcmp(c, "fpga"))
		ret = cmd_fpga(n, argv);
	else if (!strcmp(c, "release")) {
		target_count = 0;
		ret = OK;
	} else if (!strcmp(c, "init") || !strcmp(c, "examine"))
		ret = tap_count ? OK : ERROR_JTAG_CONNECTION_FAIL;
	else if (!strcmp(c, "halt") && n == 4)
		ret = tap_count == 0 ? ERROR_JTAG_CONNECTION_FAIL
			: find_target(argv[3]) < 0 ? TargetNotDefined : OK;
	else if (!strcmp(c, "target") && n == 8) {
		/* set target <core> <endian> <name>.cpu <chip> <work area> <work area size> */
		if (find_target(argv[4]) < 0 && target_count < MAX_ITEMS)
			snprintf(targets[target_count++], NAME_LEN, "%s", argv[4]);
		ret = OK;
	}
	LOG("%s: %d\n", args, ret);
	return ret;
}

int GetTapCount(void)
{
	return tap_count;
}

struct jtag_tap *GetTapbyPos(int pos)
{
	return pos >= 0 && pos < tap_count ? &taps[pos].tap : NULL;
}

void AddLogCallback(log_callback cb)
{
	log_cb = cb;
}

void RemoveLogCallback(log_callback cb)
{
	if (log_cb == cb)
		log_cb = NULL;
}

void *AddProgressCallback(progress_callback cb)
{
	progress_cb = cb;
	return (void *)cb;
}
