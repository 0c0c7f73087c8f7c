/* Stand-in for the Windows shell's ShellExecute: says on stderr what it was asked to open and opens
   the file with xdg-open where there is one. Strings come as the runtime marshals them (UTF-8 under
   Mono); backslashes in the path are taken as Windows does ('/'). */
#include <spawn.h>
#include <stdio.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <time.h>

extern char **environ;

int ShellExecute(int hwnd, const char *verb, const char *file, const char *args, const char *dir, int show)
{
	char path[4096], *p;
	char *argv[] = {"sh", "-c", "command -v xdg-open >/dev/null || exit 3; xdg-open \"$1\" >/dev/null 2>&1 &", "sh", path, NULL};
	pid_t pid;
	int status = 0;
	(void)hwnd;
	snprintf(path, sizeof path, "%s", file ? file : "");
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	fprintf(stderr, "shell32: ShellExecute %s \"%s\" args \"%s\" dir \"%s\" show %d\n", verb ? verb : "(default verb)",
		path, args ? args : "", dir ? dir : "", show);
	if (posix_spawnp(&pid, "sh", NULL, NULL, argv, environ) == 0 && waitpid(pid, &status, 0) == pid &&
		WIFEXITED(status) && WEXITSTATUS(status) == 3)
		fprintf(stderr, "shell32: no xdg-open here to open it\n");
	return 42;
}

/* The first members of SHELLEXECUTEINFO, as FilePropertie fills it. */
typedef struct {
	unsigned cbSize, fMask;
	void *hwnd;
	const char *lpVerb, *lpFile, *lpParameters, *lpDirectory;
	int nShow;
} SHELLEXECUTEINFO;

/* Stand-in for ShellExecuteEx as FilePropertie calls it (the "properties" verb: the shell's file-properties
   dialog): says on stderr what it was asked to show, with the file's size and time; FALSE (0) for a missing file. */
int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
	char path[4096], *p;
	struct stat st;
	snprintf(path, sizeof path, "%s", info->lpFile ? info->lpFile : "");
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	if (stat(path, &st) != 0) {
		fprintf(stderr, "shell32: ShellExecuteEx %s \"%s\": no such file\n", info->lpVerb ? info->lpVerb : "(default verb)", path);
		return 0;
	}
	fprintf(stderr, "shell32: ShellExecuteEx %s \"%s\": %lld bytes, modified %s", info->lpVerb ? info->lpVerb : "(default verb)",
		path, (long long)st.st_size, ctime(&st.st_mtime));
	return 1;
}
