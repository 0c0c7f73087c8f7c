/* Stand-in for the PDF writer library of the document camera's software, writing through Debian's
   libhpdf: pdf_start names the file, each pdf_addPage adds a JPEG as a page of its size at the JPEG's
   DPI (72 when it has none), pdf_end writes the file. Paths come as gb2312 bytes with Windows'
   backslashes. 0 = done, -1 = failed. */
#include <hpdf.h>
#include <iconv.h>
#include <stdio.h>
#include <string.h>

static HPDF_Doc doc;
static char pdfPath[4096];

/* The gb2312 path as a path of this system: UTF-8, '/' for '\'. */
static void localPath(const char *gb, char *out, size_t len)
{
	iconv_t cd = iconv_open("UTF-8", "GBK");
	char *in = (char *)gb, *o = out, *p;
	size_t inLeft = strlen(gb), outLeft = len - 1;
	if (cd == (iconv_t)-1 || iconv(cd, &in, &inLeft, &o, &outLeft) == (size_t)-1) {
		snprintf(out, len, "%s", gb);
		o = out + strlen(out);
	}
	*o = 0;
	if (cd != (iconv_t)-1)
		iconv_close(cd);
	for (p = out; *p; p++)
		if (*p == '\\')
			*p = '/';
}

int pdf_end(void)
{
	int r;
	if (!doc)
		return -1;
	r = HPDF_SaveToFile(doc, pdfPath) == HPDF_OK ? 0 : -1;
	HPDF_Free(doc);
	doc = NULL;
	return r;
}

int pdf_start(const char *path)
{
	if (doc)
		pdf_end();
	localPath(path, pdfPath, sizeof pdfPath);
	doc = HPDF_New(NULL, NULL);
	return doc ? 0 : -1;
}

/* The JPEG's dots per inch from its JFIF header, 72 when it gives none. */
static double dpi(const char *path)
{
	unsigned char h[18];
	double d = 72;
	FILE *f = fopen(path, "rb");
	if (f && fread(h, 1, 18, f) == 18 && h[0] == 0xFF && h[1] == 0xD8 && h[2] == 0xFF && h[3] == 0xE0 &&
		memcmp(h + 6, "JFIF", 5) == 0 && (h[14] << 8 | h[15]) > 1 && (h[13] == 1 || h[13] == 2))
		d = (h[14] << 8 | h[15]) * (h[13] == 2 ? 2.54 : 1);
	if (f)
		fclose(f);
	return d;
}

int pdf_addPage(const char *jpgPath)
{
	char path[4096];
	HPDF_Image image;
	HPDF_Page page;
	double scale;
	if (!doc)
		return -1;
	localPath(jpgPath, path, sizeof path);
	image = HPDF_LoadJpegImageFromFile(doc, path);
	if (!image) {
		HPDF_ResetError(doc);
		return -1;
	}
	scale = 72 / dpi(path);
	page = HPDF_AddPage(doc);
	HPDF_Page_SetWidth(page, HPDF_Image_GetWidth(image) * scale);
	HPDF_Page_SetHeight(page, HPDF_Image_GetHeight(image) * scale);
	return HPDF_Page_DrawImage(page, image, 0, 0, HPDF_Image_GetWidth(image) * scale,
		HPDF_Image_GetHeight(image) * scale) == HPDF_OK ? 0 : -1;
}
