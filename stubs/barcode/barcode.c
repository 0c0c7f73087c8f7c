/* Stand-in for the QR and barcode readers of the document camera's software, reading through
   Debian's libzbar. Images are 24-bit BGR, top-down rows of w*3 bytes; texts come back in gb2312
   (GBK), NUL-ended. */
#include <iconv.h>
#include <stdlib.h>
#include <string.h>
#include <zbar.h>

/* Text in UTF-8 is turned into GBK; other bytes (a code written in GBK already) are kept. */
static void toGbk(const char *data, size_t n, char *out, size_t len)
{
	iconv_t cd = iconv_open("GBK", "UTF-8");
	char *in = (char *)data, *o = out;
	size_t inLeft = n, outLeft = len - 1;
	if (cd == (iconv_t)-1 || iconv(cd, &in, &inLeft, &o, &outLeft) == (size_t)-1) {
		o = out;
		memcpy(out, data, n < len - 1 ? n : len - 1);
		o += n < len - 1 ? n : len - 1;
	}
	*o = 0;
	if (cd != (iconv_t)-1)
		iconv_close(cd);
}

/* The first code found on the image: its text, and for a barcode ":type" after it.
   Returns the length of the text written, 0 when no code was found. */
static int readCode(unsigned char *bgr, int w, int h, int qr, char *out, size_t len)
{
	zbar_image_scanner_t *scanner = zbar_image_scanner_create();
	zbar_image_t *image = zbar_image_create();
	unsigned char *gray = malloc((size_t)w * h);
	const zbar_symbol_t *sym;
	long long i;
	out[0] = 0;
	for (i = 0; i < (long long)w * h; i++)
		gray[i] = (bgr[i * 3] * 29 + bgr[i * 3 + 1] * 150 + bgr[i * 3 + 2] * 77) >> 8;
	if (qr) {
		zbar_image_scanner_set_config(scanner, 0, ZBAR_CFG_ENABLE, 0);
		zbar_image_scanner_set_config(scanner, ZBAR_QRCODE, ZBAR_CFG_ENABLE, 1);
		zbar_image_scanner_set_config(scanner, ZBAR_QRCODE, ZBAR_CFG_BINARY, 1);
	} else {
		zbar_image_scanner_set_config(scanner, ZBAR_QRCODE, ZBAR_CFG_ENABLE, 0);
		zbar_image_scanner_set_config(scanner, ZBAR_SQCODE, ZBAR_CFG_ENABLE, 0);
	}
	zbar_image_set_format(image, zbar_fourcc('Y', '8', '0', '0'));
	zbar_image_set_size(image, w, h);
	zbar_image_set_data(image, gray, (unsigned long)w * h, NULL);
	if (zbar_scan_image(scanner, image) > 0 && (sym = zbar_image_first_symbol(image))) {
		toGbk(zbar_symbol_get_data(sym), zbar_symbol_get_data_length(sym), out, len);
		if (!qr) {
			size_t n = strlen(out);
			const char *type = zbar_get_symbol_name(zbar_symbol_get_type(sym));
			if (n + 1 + strlen(type) < len) {
				out[n] = ':';
				strcpy(out + n + 1, type);
			}
		}
	}
	zbar_image_destroy(image);
	zbar_image_scanner_destroy(scanner);
	free(gray);
	return (int)strlen(out);
}

/* The text of the QR code on the image, into result (2049 bytes). */
int QrCodeRead(unsigned char *bgr, int w, int h, char *result2049)
{
	return readCode(bgr, w, h, 1, result2049, 2049);
}

/* The first barcode on the image as "value:type" (e.g. "6901234567892:EAN-13"), into result (1025 bytes). */
int skRecogBarcodeImage(unsigned char *img, int w, int h, char *result1025)
{
	return readCode(img, w, h, 0, result1025, 1025);
}
