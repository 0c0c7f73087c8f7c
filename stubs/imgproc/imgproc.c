/* Stand-in for the document camera's image library (page detection, frame comparison, grey and
   black-and-white conversion, background removal), which can't be had here. Frames are 24-bit BGR,
   top-down rows of w*3 bytes with no padding; grey images are 8-bit rows of w bytes. */
#include <math.h>
#include <stdlib.h>
#include <string.h>

/* The library needs no set-up: 1 = ready. */
int initdll(void) { return 1; }

#define GREY(p) (((p)[0] * 29 + (p)[1] * 150 + (p)[2] * 77) >> 8)

/* The mean grey level of a frame, 0..255. */
int get_average(unsigned char *f, int w, int h)
{
	long long sum = 0, n = (long long)w * h, i;
	for (i = 0; i < n; i++)
		sum += GREY(f + i * 3);
	return n > 0 ? (int)(sum / n) : 0;
}

/* The page on a frame: the background is the median grey of the frame's outer ring; a pixel is
   paper when it is more than thr lighter than that (darker, when avg, the frame's mean, is below it).
   bords gets the page's left, right, top and bottom and its skew in degrees (clockwise positive),
   measured on its top edge at a third and two thirds of its width. 1 = found; else bords are 0. */
int biankuang(unsigned char *f, int w, int h, int avg, int thr, int *bords)
{
	int hist[256] = {0}, r = w < h ? w / 50 : h / 50, x, y, bg = 0, n = 0, lighter, ok = 0;
	int *cols = calloc(w > 0 ? w : 1, sizeof(int)), *rows = calloc(h > 0 ? h : 1, sizeof(int));
	unsigned char *mask = malloc((size_t)(w > 0 ? w : 1) * (h > 0 ? h : 1));
	memset(bords, 0, 5 * sizeof(int));
	if (r < 1)
		r = 1;
	for (y = 0; y < h; y++)
		for (x = 0; x < w; x++)
			if (y < r || y >= h - r || x < r || x >= w - r) {
				hist[GREY(f + ((size_t)y * w + x) * 3)]++;
				n++;
			}
	for (x = 0; x < 256 && (bg += hist[x]) <= n / 2; x++)
		;
	bg = x;
	lighter = avg >= bg;
	for (y = 0; y < h; y++)
		for (x = 0; x < w; x++) {
			int g = GREY(f + ((size_t)y * w + x) * 3);
			unsigned char paper = lighter ? g > bg + thr : g < bg - thr;
			mask[(size_t)y * w + x] = paper;
			cols[x] += paper;
			rows[y] += paper;
		}
	{
		int minCol = h / 100 > 2 ? h / 100 : 2, minRow = w / 100 > 2 ? w / 100 : 2, l, rt, t, b;
		for (l = 0; l < w && cols[l] <= minCol; l++)
			;
		for (rt = w - 1; rt >= 0 && cols[rt] <= minCol; rt--)
			;
		for (t = 0; t < h && rows[t] <= minRow; t++)
			;
		for (b = h - 1; b >= 0 && rows[b] <= minRow; b--)
			;
		if (l < rt && t < b) {
			int x1 = l + (rt - l) / 3, x2 = l + 2 * (rt - l) / 3, y1 = t, y2 = t;
			while (y1 < b && !mask[(size_t)y1 * w + x1])
				y1++;
			while (y2 < b && !mask[(size_t)y2 * w + x2])
				y2++;
			bords[0] = l;
			bords[1] = rt;
			bords[2] = t;
			bords[3] = b;
			bords[4] = x2 > x1 ? (int)(atan2(y2 - y1, x2 - x1) * 180 / 3.14159265358979 + (y2 >= y1 ? 0.5 : -0.5)) : 0;
			ok = 1;
		}
	}
	free(cols);
	free(rows);
	free(mask);
	return ok;
}

/* 0 when a page lies under the camera (a page found that covers a twentieth of the frame), else 1. */
int CheckPaper(unsigned char *f, int w, int h)
{
	int b[5];
	if (!biankuang(f, w, h, get_average(f, w, h), 30, b))
		return 1;
	return (long long)(b[1] - b[0]) * (b[3] - b[2]) * 20 >= (long long)w * h ? 0 : 1;
}

/* Whether two frames differ: a pixel differs when its grey levels are more than range apart (32 when
   range <= 0); the frames differ when more than xc per mille of the pixels do (10 when xc <= 0).
   -1 = they differ; else the per mille of differing pixels. */
int CompareBuf(unsigned char *cur, unsigned char *prev, int w, int h, int xc, int range)
{
	long long n = (long long)w * h, diff = 0, i;
	if (range <= 0)
		range = 32;
	if (xc <= 0)
		xc = 10;
	for (i = 0; i < n; i++)
		diff += abs(GREY(cur + i * 3) - GREY(prev + i * 3)) > range;
	diff = n > 0 ? diff * 1000 / n : 0;
	return diff > xc ? -1 : (int)diff;
}

/* As CompareBuf, on the mean grey of 16x16 blocks, so that a change of focus (blur) doesn't count
   as a change of the scene, only a move. */
int CompareBuf2(unsigned char *cur, unsigned char *prev, int w, int h, int xc, int range)
{
	int bx, by, x, y, blocks = 0, diff = 0;
	if (range <= 0)
		range = 32;
	if (xc <= 0)
		xc = 10;
	for (by = 0; by < h; by += 16)
		for (bx = 0; bx < w; bx += 16) {
			long a = 0, b = 0, n = 0;
			for (y = by; y < by + 16 && y < h; y++)
				for (x = bx; x < bx + 16 && x < w; x++, n++) {
					a += GREY(cur + ((size_t)y * w + x) * 3);
					b += GREY(prev + ((size_t)y * w + x) * 3);
				}
			diff += labs(a - b) > range * n;
			blocks++;
		}
	diff = blocks > 0 ? (int)((long long)diff * 1000 / blocks) : 0;
	return diff > xc ? -1 : diff;
}

/* Otsu's threshold of the grey image's rectangle (x, y, rw, rh): the level that best splits its
   histogram in two; levels up to it are the dark class. */
int otsu(unsigned char *gray, int w, int h, int x, int y, int rw, int rh)
{
	long long hist[256] = {0}, n = 0, sum = 0, n0 = 0, sum0 = 0;
	double best = -1;
	int i, j, t = 128;
	for (j = y < 0 ? 0 : y; j < y + rh && j < h; j++)
		for (i = x < 0 ? 0 : x; i < x + rw && i < w; i++)
			hist[gray[(size_t)j * w + i]]++;
	for (i = 0; i < 256; i++) {
		n += hist[i];
		sum += hist[i] * i;
	}
	for (i = 0; i < 255; i++) {
		double m0, m1, between;
		n0 += hist[i];
		sum0 += hist[i] * i;
		if (n0 == 0 || n0 == n)
			continue;
		m0 = (double)sum0 / n0;
		m1 = (double)(sum - sum0) / (n - n0);
		between = (double)n0 * (n - n0) * (m0 - m1) * (m0 - m1);
		if (between > best) {
			best = between;
			t = i;
		}
	}
	return t;
}

/* In place: the 24-bit frame becomes its 8-bit grey image (rows of w bytes). */
void toGray8Bit(unsigned char *buf, int w, int h)
{
	long long n = (long long)w * h, i;
	for (i = 0; i < n; i++)
		buf[i] = GREY(buf + i * 3);
}

/* In place: grey levels above th become white (255), the others black (0). */
void toBlackWhite8Bit(unsigned char *gray, int w, int h, int th)
{
	long long n = (long long)w * h, i;
	for (i = 0; i < n; i++)
		gray[i] = gray[i] > th ? 255 : 0;
}

/* The address of the buffer, for a bitmap over its pixels. */
unsigned char *getptr(unsigned char *buf) { return buf; }

/* Copies a 24-bit frame. */
void getbuf(unsigned char *dst, unsigned char *src, int w, int h) { memcpy(dst, src, (size_t)w * h * 3); }

/* In place: the paper's colour becomes white. The paper is the most frequent grey level of the
   lighter half; its mean colour scales each channel, so that colour goes to 255. */
void DelBackColor2(unsigned char *buf, int w, int h)
{
	long long n = (long long)w * h, i, hist[256] = {0}, sum[3] = {0}, cnt = 0;
	int mode = 128, c, bg[3];
	for (i = 0; i < n; i++)
		hist[GREY(buf + i * 3)]++;
	for (c = 128; c < 256; c++)
		if (hist[c] > hist[mode])
			mode = c;
	for (i = 0; i < n; i++)
		if (abs(GREY(buf + i * 3) - mode) <= 10) {
			for (c = 0; c < 3; c++)
				sum[c] += buf[i * 3 + c];
			cnt++;
		}
	for (c = 0; c < 3; c++)
		bg[c] = cnt && sum[c] > 0 ? (int)(sum[c] / cnt) : 255;
	for (i = 0; i < n * 3; i++) {
		int v = buf[i] * 255 / (bg[i % 3] ? bg[i % 3] : 1);
		buf[i] = v > 255 ? 255 : v;
	}
}
