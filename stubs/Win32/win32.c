/*
 * Stand-in for the Windows DLL functions Alronor P/Invokes (kernel32, user32, shell32, mapi32),
 * which do not exist under Mono on Linux. Built by stubs/Win32/Win32.targets with the machine's cc
 * into libalronorwin32.so next to Alronor.exe; Alronor/App.config (copied to Alronor.exe.config)
 * maps the DLL names to it with Mono <dllmap> entries. Only the functions the program calls:
 *
 *   kernel32 QueryPerformanceCounter/QueryPerformanceFrequency  the monotonic clock, in nanoseconds
 *   user32   SystemParametersInfo                               SPI_SETDESKWALLPAPER keeps the path in a
 *            file (see wallpaper_file) and reports success; SPI_GETDESKWALLPAPER reads it back
 *   shell32  ShellExecuteEx                                     hands the target to xdg-open (or lp for
 *            print verbs) without waiting, and writes verb and target on standard error
 *   mapi32   MAPISendMail                                       a mail-client stand-in: writes the message
 *            on standard error and returns SUCCESS_SUCCESS
 *
 * Strings arrive as UTF-8 (Mono's ANSI marshalling on Linux). Windows types: BOOL/UINT/ULONG are
 * 32-bit, pointers and handles are pointer-sized.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef int32_t BOOL;
typedef uint32_t UINT;
typedef uint32_t ULONG;

/* ---------------------------------------------------------------- kernel32 */

EXPORT BOOL QueryPerformanceCounter(int64_t *count)
{
	struct timespec ts;
	if (count == NULL || clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
		return 0;
	*count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
	return 1;
}

EXPORT BOOL QueryPerformanceFrequency(int64_t *frequency)
{
	if (frequency == NULL)
		return 0;
	*frequency = 1000000000LL;
	return 1;
}

/* ---------------------------------------------------------------- user32 */

#define SPI_SETDESKWALLPAPER 0x0014
#define SPI_GETDESKWALLPAPER 0x0073

/* Where the wallpaper path is kept: $ALRONOR_WALLPAPER_FILE, otherwise
   ${XDG_CONFIG_HOME:-$HOME/.config}/alronor-win32/wallpaper (the path, no newline). */
static int wallpaper_file(char *buf, size_t size, int create_dir)
{
	const char *env = getenv("ALRONOR_WALLPAPER_FILE");
	if (env != NULL && env[0] != '\0')
		return snprintf(buf, size, "%s", env) < (int)size;

	char dir[4096];
	const char *xdg = getenv("XDG_CONFIG_HOME");
	const char *home = getenv("HOME");
	if (xdg != NULL && xdg[0] != '\0')
		snprintf(dir, sizeof dir, "%s", xdg);
	else if (home != NULL && home[0] != '\0')
		snprintf(dir, sizeof dir, "%s/.config", home);
	else
		return 0;
	if (create_dir)
		mkdir(dir, 0700);
	if (strlen(dir) + sizeof "/alronor-win32/wallpaper" > size)
		return 0;
	snprintf(buf, size, "%s/alronor-win32", dir);
	if (create_dir)
		mkdir(buf, 0700);
	strcat(buf, "/wallpaper");
	return 1;
}

EXPORT BOOL SystemParametersInfo(UINT action, UINT param, void *pvParam, UINT winIni)
{
	char file[4096];
	(void)winIni;

	if (action == SPI_SETDESKWALLPAPER) {
		const char *path = pvParam != NULL ? (const char *)pvParam : "";
		FILE *f;
		if (!wallpaper_file(file, sizeof file, 1) || (f = fopen(file, "w")) == NULL) {
			fprintf(stderr, "SystemParametersInfo: SPI_SETDESKWALLPAPER path=%s (could not keep it)\n", path);
			return 0;
		}
		fputs(path, f);
		fclose(f);
		fprintf(stderr, "SystemParametersInfo: SPI_SETDESKWALLPAPER path=%s (kept in %s)\n", path, file);
		return 1;
	}
	if (action == SPI_GETDESKWALLPAPER) {
		char *out = (char *)pvParam;
		FILE *f;
		size_t n = 0;
		if (out == NULL || param == 0)
			return 0;
		if (wallpaper_file(file, sizeof file, 0) && (f = fopen(file, "r")) != NULL) {
			n = fread(out, 1, param - 1, f);
			fclose(f);
		}
		out[n] = '\0';
		return 1;
	}
	fprintf(stderr, "SystemParametersInfo: action 0x%x not supported by the stand-in\n", action);
	return 0;
}

/* ---------------------------------------------------------------- shell32 */

/* The program's ShellExecuteInfo (Alronor/src/ImageEMail.cs): SHELLEXECUTEINFOA with the
   hIcon/hMonitor union written as two fields, the second one sitting where hProcess is. */
typedef struct {
	UINT cbSize;
	ULONG fMask;
	void *hwnd;
	const char *lpVerb;
	const char *lpFile;
	const char *lpParameters;
	const char *lpDirectory;
	int32_t nShow;
	void *hInstApp;
	void *lpIDList;
	const char *lpClass;
	void *hkeyClass;
	uint32_t dwHotKey;
	void *hIcon;
	void *hMonitor;
} ShellExecuteInfo;

#define SE_ERR_NOASSOC 31

static int find_tool(const char *name, char *buf, size_t size)
{
	const char *path = getenv("PATH");
	if (path == NULL)
		path = "/usr/local/bin:/usr/bin:/bin";
	while (*path) {
		const char *end = strchr(path, ':');
		size_t len = end ? (size_t)(end - path) : strlen(path);
		if (len > 0 && len + strlen(name) + 2 <= size) {
			memcpy(buf, path, len);
			buf[len] = '/';
			strcpy(buf + len + 1, name);
			if (access(buf, X_OK) == 0)
				return 1;
		}
		if (!end)
			break;
		path = end + 1;
	}
	return 0;
}

/* Starts tool with one argument, in dir if given, without waiting for it (double fork, so no
   zombie is left behind), its output going to /dev/null. */
static void start_detached(const char *tool, const char *arg, const char *dir)
{
	char *argv[3] = { (char *)tool, (char *)arg, NULL };
	pid_t child = fork();
	if (child == 0) {
		if (fork() == 0) {
			/* No inherited descriptor (stdout/stderr pipes included) keeps the caller's
			   readers waiting for the started program. */
			int devnull = open("/dev/null", O_RDWR);
			if (devnull >= 0) {
				dup2(devnull, 0);
				dup2(devnull, 1);
				dup2(devnull, 2);
			}
			for (int fd = 3; fd < 1024; fd++)
				close(fd);
			setsid();
			if (dir != NULL && dir[0] != '\0' && chdir(dir) != 0) {
				/* keep the current directory */
			}
			execv(tool, argv);
			_exit(127);
		}
		_exit(0);
	}
	if (child > 0)
		while (waitpid(child, NULL, 0) < 0 && errno == EINTR) {
		}
}

EXPORT BOOL ShellExecuteEx(ShellExecuteInfo *info)
{
	if (info == NULL)
		return 0;
	const char *verb = info->lpVerb != NULL && info->lpVerb[0] != '\0' ? info->lpVerb : "open";
	const char *target = info->lpFile != NULL ? info->lpFile : "";
	const char *params = info->lpParameters != NULL ? info->lpParameters : "";
	const char *tool;
	char toolpath[4096];

	fprintf(stderr, "ShellExecuteEx: verb=%s file=%s params=%s\n", verb, target, params);

	if (strcmp(verb, "open") == 0 || strcmp(verb, "explore") == 0 || strcmp(verb, "openas") == 0 ||
	    strcmp(verb, "edit") == 0)
		tool = "xdg-open";
	else if (strcmp(verb, "print") == 0 || strcmp(verb, "printto") == 0)
		tool = "lp";
	else {
		fprintf(stderr, "ShellExecuteEx: verb %s not supported by the stand-in\n", verb);
		info->hInstApp = (void *)(intptr_t)SE_ERR_NOASSOC;
		return 0;
	}

	if (target[0] != '\0' && find_tool(tool, toolpath, sizeof toolpath))
		start_detached(toolpath, target, info->lpDirectory);
	else
		fprintf(stderr, "ShellExecuteEx: %s not found: not handed on\n", tool);
	info->hInstApp = (void *)(intptr_t)42; /* > 32 means success */
	return 1;
}

/* ---------------------------------------------------------------- mapi32 */

/* Simple MAPI (mapi.h), ANSI. */
typedef struct {
	ULONG ulReserved;
	ULONG ulRecipClass;
	char *lpszName;
	char *lpszAddress;
	ULONG ulEIDSize;
	void *lpEntryID;
} MapiRecipDesc;

typedef struct {
	ULONG ulReserved;
	ULONG flFlags;
	ULONG nPosition;
	char *lpszPathName;
	char *lpszFileName;
	void *lpFileType;
} MapiFileDesc;

typedef struct {
	ULONG ulReserved;
	char *lpszSubject;
	char *lpszNoteText;
	char *lpszMessageType;
	char *lpszDateReceived;
	char *lpszConversationID;
	ULONG flFlags;
	MapiRecipDesc *lpOriginator;
	ULONG nRecipCount;
	MapiRecipDesc *lpRecips;
	ULONG nFileCount;
	MapiFileDesc *lpFiles;
} MapiMessage;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

static const char *or_empty(const char *s)
{
	return s != NULL ? s : "";
}

EXPORT ULONG MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, ULONG flags, ULONG reserved)
{
	static const char *classes[] = { "from", "to", "cc", "bcc" };
	(void)session;
	(void)uiParam;
	(void)reserved;

	if (message == NULL)
		return MAPI_E_FAILURE;
	fprintf(stderr, "MAPISendMail: flags=0x%x\n", flags);
	for (ULONG i = 0; i < message->nRecipCount && message->lpRecips != NULL; i++) {
		const MapiRecipDesc *r = &message->lpRecips[i];
		fprintf(stderr, "MAPISendMail: %s=%s <%s>\n", r->ulRecipClass < 4 ? classes[r->ulRecipClass] : "to",
			or_empty(r->lpszName), or_empty(r->lpszAddress));
	}
	fprintf(stderr, "MAPISendMail: subject=%s\n", or_empty(message->lpszSubject));
	fprintf(stderr, "MAPISendMail: body=%s\n", or_empty(message->lpszNoteText));
	for (ULONG i = 0; i < message->nFileCount && message->lpFiles != NULL; i++) {
		const MapiFileDesc *f = &message->lpFiles[i];
		fprintf(stderr, "MAPISendMail: attachment=%s name=%s\n", or_empty(f->lpszPathName), or_empty(f->lpszFileName));
	}
	return SUCCESS_SUCCESS;
}
