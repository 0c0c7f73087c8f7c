/* Stand-in for the document camera's SDK (CAMAPI_* / CAM_* calls), a device that can't be had here.
   Setting CAMAPI_CAMERAS: folders separated by ':'; each existing folder is one attached camera.
   Its frames are the folder's 24-bit BMP files in name order, each shown CAMAPI_SECONDS seconds
   (default 3), scaled (nearest) to the opened size and handed to the callback as top-down BGR rows
   (stride w*3) about ten times a second from a thread of this file. Every camera is chipset 0c45:6366.
   Focus (control 6) set to auto comes to rest at the lens's sharp position, its default. */
#include <dirent.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef void (*CamCallFunc)(unsigned char *frame, int w, int h);

/* Property ranges: min, max, step, default, flags. Video properties as DirectShow's VideoProcAmp
   (0 brightness ... 9 gain), camera controls as its CameraControl (4 exposure, 6 focus). */
static const int proRange[10][5] = {
	{-64, 64, 1, 0, 2}, {0, 100, 1, 50, 2}, {-180, 180, 1, 0, 2}, {0, 100, 1, 64, 2}, {0, 100, 1, 50, 2},
	{72, 500, 1, 100, 2}, {0, 1, 1, 1, 2}, {2800, 6500, 10, 4600, 1}, {0, 2, 1, 1, 2}, {0, 100, 1, 0, 2}};
static const int ctlRange[7][5] = {
	{-180, 180, 1, 0, 2}, {-180, 180, 1, 0, 2}, {-180, 180, 1, 0, 2}, {100, 500, 1, 100, 2},
	{-13, -1, 1, -6, 1}, {0, 10, 1, 0, 2}, {0, 1023, 1, 512, 1}};

typedef struct {
	pthread_t thread;
	volatile int running;
	char dir[4096];
	int w, h;
	CamCallFunc cb;
	int proVal[10], proFlags[10], ctlVal[7], ctlFlags[7], inited;
} Slot;
static Slot slots[2];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The idx-th existing folder of CAMAPI_CAMERAS into out; returns the number of existing folders. */
static int cameras(int idx, char *out)
{
	const char *env = getenv("CAMAPI_CAMERAS");
	int n = 0;
	struct stat st;
	char path[4096];
	while (env && *env) {
		size_t len = strcspn(env, ":");
		if (len > 0 && len < sizeof path) {
			memcpy(path, env, len);
			path[len] = 0;
			if (stat(path, &st) == 0 && S_ISDIR(st.st_mode)) {
				if (n == idx && out)
					strcpy(out, path);
				n++;
			}
		}
		env += len;
		if (*env == ':')
			env++;
	}
	return n;
}

int CAMAPI_CameraCount(void) { return cameras(-1, NULL); }

int CAMAPI_CameraName(int idx, char *buf, int len)
{
	if (idx < 0 || idx >= CAMAPI_CameraCount() || len <= 0)
		return -1;
	snprintf(buf, len, "Document Camera %d", idx);
	return 0;
}

int CAM_GetDevPID(int idx, char *buf8)
{
	if (idx < 0 || idx >= CAMAPI_CameraCount())
		return -1;
	memcpy(buf8, "0c456366", 8);
	return 0;
}

int CAMAPI_GetFormat(int idx) { return idx >= 0 && idx < CAMAPI_CameraCount() ? 1 | 2 : 0; }

static const int resolutions[4][2] = {{640, 480}, {1280, 960}, {1600, 1200}, {2048, 1536}};

int CAMAPI_GetResolutionCount(int idx, int fmt)
{
	return (CAMAPI_GetFormat(idx) & fmt) && (fmt == 1 || fmt == 2) ? 4 : 0;
}

int CAMAPI_GetResolution(int idx, int fmt, int i, int *w, int *h)
{
	if (i < 0 || i >= CAMAPI_GetResolutionCount(idx, fmt))
		return -1;
	*w = resolutions[i][0];
	*h = resolutions[i][1];
	return 0;
}

/* A 24-bit BMP as top-down BGR rows (stride *w*3); NULL if the file is no such BMP. */
static unsigned char *readBmp(const char *path, int *w, int *h)
{
	unsigned char hd[54], *px = NULL;
	FILE *f = fopen(path, "rb");
	if (!f)
		return NULL;
	if (fread(hd, 1, 54, f) == 54 && hd[0] == 'B' && hd[1] == 'M' && hd[28] == 24 && hd[30] == 0) {
		unsigned off = hd[10] | hd[11] << 8 | hd[12] << 16 | (unsigned)hd[13] << 24;
		int bw = hd[18] | hd[19] << 8 | hd[20] << 16 | hd[21] << 24;
		int bh = hd[22] | hd[23] << 8 | hd[24] << 16 | hd[25] << 24;
		int topDown = bh < 0, stride, y;
		if (topDown)
			bh = -bh;
		stride = (bw * 3 + 3) & ~3;
		if (bw > 0 && bh > 0 && bw <= 20000 && bh <= 20000 && (px = malloc((size_t)bw * bh * 3))) {
			fseek(f, off, SEEK_SET);
			for (y = 0; y < bh; y++) {
				unsigned char *row = px + (size_t)(topDown ? y : bh - 1 - y) * bw * 3;
				if (fread(row, 1, (size_t)bw * 3, f) != (size_t)bw * 3 || fseek(f, stride - bw * 3, SEEK_CUR)) {
					free(px);
					px = NULL;
					break;
				}
			}
			*w = bw;
			*h = bh;
		}
	}
	fclose(f);
	return px;
}

static int isBmp(const struct dirent *e)
{
	size_t n = strlen(e->d_name);
	return n > 4 && strcasecmp(e->d_name + n - 4, ".bmp") == 0;
}

static double now(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec + ts.tv_nsec / 1e9;
}

static void *run(void *arg)
{
	Slot *s = arg;
	size_t size = (size_t)s->w * s->h * 3;
	unsigned char *scaled = calloc(size, 1), *frame = malloc(size);
	char shown[4096] = "", path[8300];
	const char *env = getenv("CAMAPI_SECONDS");
	double seconds = env && atof(env) > 0 ? atof(env) : 3, start = now();
	struct stat st;
	while (s->running && scaled && frame) {
		struct dirent **list;
		int n = scandir(s->dir, &list, isBmp, alphasort), i, x, y, bright;
		if (n < 0) { /* folder gone: the camera is unplugged and sends nothing */
			usleep(100000);
			continue;
		}
		if (n > 0) {
			i = (int)((now() - start) / seconds) % n;
			snprintf(path, sizeof path, "%s/%s", s->dir, list[i]->d_name);
			/* the name and time of the file tell whether it must be read again */
			if (stat(path, &st) == 0) {
				char key[4096 + 64];
				snprintf(key, sizeof key, "%.4000s %ld.%ld", list[i]->d_name, (long)st.st_mtim.tv_sec, st.st_mtim.tv_nsec);
				if (strcmp(key, shown) != 0) {
					int bw, bh;
					unsigned char *bmp = readBmp(path, &bw, &bh);
					if (bmp) {
						for (y = 0; y < s->h; y++)
							for (x = 0; x < s->w; x++)
								memcpy(scaled + ((size_t)y * s->w + x) * 3,
									bmp + ((size_t)((long)y * bh / s->h) * bw + (long)x * bw / s->w) * 3, 3);
						free(bmp);
						strcpy(shown, key);
					}
				}
			}
		} else if (shown[0]) { /* no picture left: a dark frame */
			memset(scaled, 0, size);
			shown[0] = 0;
		}
		while (n > 0)
			free(list[--n]);
		free(list);
		bright = s->proVal[0];
		for (i = 0; i < (int)size; i++) {
			int v = scaled[i] + bright;
			frame[i] = v < 0 ? 0 : v > 255 ? 255 : v;
		}
		if (s->running)
			s->cb(frame, s->w, s->h);
		usleep(100000);
	}
	free(scaled);
	free(frame);
	return NULL;
}

static Slot *slotOf(int slot)
{
	Slot *s;
	int i;
	if (slot < 0 || slot > 1)
		return NULL;
	s = &slots[slot];
	if (!s->inited) {
		for (i = 0; i < 10; i++) {
			s->proVal[i] = proRange[i][3];
			s->proFlags[i] = proRange[i][4];
		}
		for (i = 0; i < 7; i++) {
			s->ctlVal[i] = ctlRange[i][3];
			s->ctlFlags[i] = ctlRange[i][4];
		}
		s->inited = 1;
	}
	return s;
}

int CAMAPI_CloseCamera(int slot)
{
	Slot *s = slotOf(slot);
	if (!s)
		return -1;
	pthread_mutex_lock(&lock);
	if (s->running) {
		s->running = 0;
		pthread_join(s->thread, NULL);
	}
	pthread_mutex_unlock(&lock);
	return 0;
}

int CAMAPI_OpenCamera(int slot, int idx, int mode, int w, int h, CamCallFunc cb)
{
	Slot *s = slotOf(slot);
	int r = -1;
	(void)mode;
	if (!s || w <= 0 || h <= 0 || !cb || CAMAPI_CloseCamera(slot) != 0)
		return -1;
	pthread_mutex_lock(&lock);
	if (cameras(idx, s->dir) > idx && idx >= 0) {
		s->w = w;
		s->h = h;
		s->cb = cb;
		s->running = 1;
		r = pthread_create(&s->thread, NULL, run, s) == 0 ? 0 : -1;
		if (r)
			s->running = 0;
	}
	pthread_mutex_unlock(&lock);
	return r;
}

static int get(const int range[][5], int n, int *vals, int *flgs, int prop,
	int *min, int *max, int *step, int *def, int *val, int *flags)
{
	if (prop < 0 || prop >= n)
		return -1;
	*min = range[prop][0];
	*max = range[prop][1];
	*step = range[prop][2];
	*def = range[prop][3];
	*val = vals[prop];
	*flags = flgs[prop];
	return 0;
}

static int set(const int range[][5], int n, int *vals, int *flgs, int prop, int val, int flags)
{
	if (prop < 0 || prop >= n || val < range[prop][0] || val > range[prop][1])
		return -1;
	vals[prop] = val;
	flgs[prop] = flags;
	return 0;
}

#define PROPS(X, slot) \
	int CAM_ProGet##X(int p, int *mn, int *mx, int *st, int *df, int *v, int *f) \
	{ Slot *s = slotOf(slot); return get(proRange, 10, s->proVal, s->proFlags, p, mn, mx, st, df, v, f); } \
	int CAM_ProSet##X(int p, int v, int f) { Slot *s = slotOf(slot); return set(proRange, 10, s->proVal, s->proFlags, p, v, f); } \
	int CAM_CtlGet##X(int p, int *mn, int *mx, int *st, int *df, int *v, int *f) \
	{ Slot *s = slotOf(slot); return get(ctlRange, 7, s->ctlVal, s->ctlFlags, p, mn, mx, st, df, v, f); } \
	int CAM_CtlSet##X(int p, int v, int f) \
	{ Slot *s = slotOf(slot); int r = set(ctlRange, 7, s->ctlVal, s->ctlFlags, p, v, f); \
	  if (r == 0 && p == 6 && f == 1) s->ctlVal[6] = ctlRange[6][3]; return r; } \
	void CAM_showDLG##X(void) { fprintf(stderr, "camapi: the property dialog of camera " #X " was asked for\n"); }
PROPS(A, 0)
PROPS(B, 1)
