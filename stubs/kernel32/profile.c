/* Stand-in for Windows' ini-file calls of kernel32 (WritePrivateProfileString, GetPrivateProfileString),
   on real ini files: [section] headers and key=value lines, names matched without regard to case,
   backslashes in paths taken as Windows does (as '/'). */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file, NUL-ended (empty when it doesn't exist). */
static char *readIni(const char *file, char *path)
{
	FILE *f;
	long n = 0;
	char *buf, *p;
	snprintf(path, 4096, "%s", file);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	f = fopen(path, "rb");
	if (f && fseek(f, 0, SEEK_END) == 0)
		n = ftell(f);
	buf = malloc(n + 1);
	if (f && n > 0 && (fseek(f, 0, SEEK_SET) || fread(buf, 1, n, f) != (size_t)n))
		n = 0;
	buf[n] = 0;
	if (f)
		fclose(f);
	return buf;
}

/* Splits the line at *p (up to \n) into trimmed parts: a header gives its name in (*a,*alen) and
   returns 1; a key=value line gives key and value and returns 2; other lines return 0.
   *p moves past the line. */
static int parse(const char **p, const char **a, int *alen, const char **v, int *vlen)
{
	const char *s = *p, *e = strchr(s, '\n'), *eq;
	if (!e)
		e = s + strlen(s);
	*p = *e ? e + 1 : e;
	while (s < e && isspace((unsigned char)*s))
		s++;
	while (e > s && isspace((unsigned char)e[-1]))
		e--;
	if (*s == '[') {
		const char *c = memchr(s, ']', e - s);
		*a = s + 1;
		*alen = (int)((c ? c : e) - *a);
		return 1;
	}
	eq = memchr(s, '=', e - s);
	if (!eq)
		return 0;
	*a = s;
	*alen = (int)(eq - s);
	while (*alen > 0 && isspace((unsigned char)s[*alen - 1]))
		(*alen)--;
	for (*v = eq + 1; *v < e && isspace((unsigned char)**v); (*v)++)
		;
	*vlen = (int)(e - *v);
	return 2;
}

static int same(const char *a, int alen, const char *name)
{
	return name && (int)strlen(name) == alen && strncasecmp(a, name, alen) == 0;
}

int WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
	char path[4096], *text, *out, *o;
	const char *p, *line, *a, *v;
	int alen, vlen, kind, in = 0, seen = 0, done = 0, changed = 0, ok;
	size_t blank = 0; /* blank lines of the section held back, so a new key goes before them */
	FILE *f;
	if (!section || !file)
		return 0;
	text = readIni(file, path);
	out = o = malloc(strlen(text) + strlen(section) + (key ? strlen(key) : 0) + (val ? strlen(val) : 0) + 16);
	for (p = text; *p;) {
		line = p;
		kind = parse(&p, &a, &alen, &v, &vlen);
		if (kind == 1 && in) { /* the section ends: add the key there if it wasn't found */
			if (key && val && !done) {
				o += sprintf(o, "%s=%s\r\n", key, val);
				done = changed = 1;
			}
			memcpy(o, line - blank, blank);
			o += blank;
			blank = 0;
		}
		if (kind == 1)
			in = same(a, alen, section);
		if (in && kind == 1)
			seen = 1;
		if (in && !key) { /* the section is deleted */
			changed = 1;
			continue;
		}
		if (in && strspn(line, " \t\r\n") >= (size_t)(p - line)) {
			blank += p - line;
			continue;
		}
		if (in) {
			memcpy(o, line - blank, blank);
			o += blank;
			blank = 0;
		}
		if (in && kind == 2 && same(a, alen, key)) {
			if (!val || done) {
				changed = 1;
				continue;
			}
			o += sprintf(o, "%s=%s\r\n", key, val);
			done = changed = 1;
			continue;
		}
		memcpy(o, line, p - line);
		o += p - line;
	}
	if (key && val && !done) {
		if (o > out && o[-1] != '\n')
			o += sprintf(o, "\r\n");
		if (!seen)
			o += sprintf(o, "[%s]\r\n", section);
		o += sprintf(o, "%s=%s\r\n", key, val);
		changed = 1;
	}
	memcpy(o, p - blank, blank);
	o += blank;
	ok = 1;
	if (changed) {
		f = fopen(path, "wb");
		ok = f && fwrite(out, 1, o - out, f) == (size_t)(o - out);
		if (f && fclose(f))
			ok = 0;
	}
	free(text);
	free(out);
	return ok;
}

/* Adds name (len chars) and its NUL to the list in ret; returns 0 when it no longer fits. */
static int add(char *ret, int size, int *n, const char *name, int len)
{
	if (*n + len + 2 > size) {
		len = size - 2 - *n;
		if (len > 0)
			memcpy(ret + *n, name, len);
		*n = size - 2;
		ret[size - 2] = ret[size - 1] = 0;
		return 0;
	}
	memcpy(ret + *n, name, len);
	*n += len;
	ret[(*n)++] = 0;
	ret[*n] = 0;
	return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
	char path[4096], *text;
	const char *p, *a, *v;
	int alen, vlen, kind, in = 0, n = 0;
	if (!ret || size <= 0)
		return 0;
	ret[0] = 0;
	if (!file)
		return 0;
	text = readIni(file, path);
	for (p = text; *p;) {
		kind = parse(&p, &a, &alen, &v, &vlen);
		if (kind == 1)
			in = same(a, alen, section);
		if (!section && kind == 1) { /* the names of all sections */
			if (size < 2 || !add(ret, size, &n, a, alen))
				break;
		} else if (in && !key && kind == 2) { /* the keys of the section */
			if (size < 2 || !add(ret, size, &n, a, alen))
				break;
		} else if (in && key && kind == 2 && same(a, alen, key)) {
			if (vlen >= 2 && (v[0] == '"' || v[0] == '\'') && v[vlen - 1] == v[0]) {
				v++;
				vlen -= 2;
			}
			def = NULL;
			n = vlen < size - 1 ? vlen : size - 1;
			memcpy(ret, v, n);
			ret[n] = 0;
			break;
		}
	}
	free(text);
	if (section && key && def) { /* not found: the default, less trailing blanks */
		n = (int)strlen(def);
		while (n > 0 && def[n - 1] == ' ')
			n--;
		if (n > size - 1)
			n = size - 1;
		memcpy(ret, def, n);
		ret[n] = 0;
	}
	return n;
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *val, const char *file)
{
	return WritePrivateProfileString(section, key, val, file);
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
	return GetPrivateProfileString(section, key, def, ret, size, file);
}
