/* Stand-in for the window that ZalsaLin's Connector posts to through user32's SendMessage:
 * it writes one line a message, "window message ID length data", to the file named by the
 * setting USER32_MESSAGE_LOG (nothing when unset). Line breaks and backslashes in the data are
 * written as \r, \n and \\. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

/* CopyDataStruct as ZalsaLin's Win32.cs lays it out; Data is marshalled as a C string */
typedef struct { int32_t ID; int32_t Length; const char *Data; } copy_data;

intptr_t SendMessage(intptr_t window, uint32_t message, intptr_t wparam, copy_data *data)
{
	const char *name = getenv("USER32_MESSAGE_LOG");
	FILE *log = name ? fopen(name, "a") : NULL;
	if (!log)
		return 0;
	fprintf(log, "%ld %u %d %d ", (long)window, message, data->ID, data->Length);
	for (const char *c = data->Data ? data->Data : ""; *c; c++)
		if (*c == '\n')
			fputs("\\n", log);
		else if (*c == '\r')
			fputs("\\r", log);
		else if (*c == '\\')
			fputs("\\\\", log);
		else
			fputc(*c, log);
	fputc('\n', log);
	fclose(log);
	return 1;
}
