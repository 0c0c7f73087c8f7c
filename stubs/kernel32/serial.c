/* Stand-in for the serial calls of Windows' kernel32 that V24NET's Port makes (and GetLocalTime),
 * over a Linux tty.
 * \\.\COMn opens <folder>/COMn, the folder named by the setting V24NET_COM_DIR (default /dev);
 * a handle is the file descriptor. Reads and writes complete at once (no pending overlapped I/O).
 * Failures leave the Windows error code in errno, which Mono's GetLastWin32Error returns. */
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/ioctl.h>
#include <sys/time.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef struct {
	uint32_t DCBlength, BaudRate, Flags;
	uint16_t wReserved, XonLim, XoffLim;
	uint8_t ByteSize, Parity, StopBits;
	char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
	uint16_t wReserved1;
} serial_dcb;

typedef struct {
	uint32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant;
	uint32_t WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} serial_timeouts;

/* OVERLAPPED as Windows lays it out (pointer-sized Internal and InternalHigh): InternalHigh takes
 * the count transferred */
typedef struct { intptr_t Internal, InternalHigh; uint32_t Offset, OffsetHigh; void *hEvent; } serial_overlapped;

#define SERIAL_MAX_FD 1024
static serial_timeouts serial_tmo[SERIAL_MAX_FD];

static const struct { uint32_t baud; speed_t speed; } serial_speeds[] = {
	{110, B110}, {300, B300}, {600, B600}, {1200, B1200}, {2400, B2400}, {4800, B4800},
	{9600, B9600}, {19200, B19200}, {38400, B38400}, {57600, B57600}, {115200, B115200},
	{230400, B230400}, {460800, B460800}, {921600, B921600}
};
#define SERIAL_SPEEDS (sizeof serial_speeds / sizeof serial_speeds[0])

/* the Windows error code goes to errno; returns FALSE */
static int serial_fail(int win_error)
{
	errno = win_error;
	return 0;
}

static int serial_fd(intptr_t handle)
{
	return (handle >= 0 && handle < SERIAL_MAX_FD) ? (int)handle : -1;
}

static int serial_error(int e)
{
	switch (e) {
	case ENOENT: case ENOTDIR: return 2;  /* ERROR_FILE_NOT_FOUND */
	case EACCES: case EBUSY: case EPERM: return 5; /* ERROR_ACCESS_DENIED */
	case EBADF: return 6;                 /* ERROR_INVALID_HANDLE */
	case EINVAL: return 87;               /* ERROR_INVALID_PARAMETER */
	default: return 31;                   /* ERROR_GEN_FAILURE: the device is gone */
	}
}

intptr_t CreateFile(const char *name, int access, int share, void *security, int disposition, int flags, void *template_file)
{
	const char *dir = getenv("V24NET_COM_DIR");
	char path[4096];
	if (strncmp(name, "\\\\.\\", 4) == 0)
		name += 4;
	snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : "/dev", name);
	int fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
	struct termios t;
	if (fd >= 0 && (fd >= SERIAL_MAX_FD || tcgetattr(fd, &t) != 0)) {
		close(fd);
		fd = -1;
		errno = ENOENT; /* no serial device */
	}
	if (fd >= 0 && flock(fd, LOCK_EX | LOCK_NB) != 0) { /* Windows opens a COM port for one handle only */
		close(fd);
		fd = -1;
		errno = EACCES;
	}
	if (fd < 0) {
		serial_fail(serial_error(errno));
		return -1;
	}
	cfmakeraw(&t);
	t.c_cflag |= CLOCAL | CREAD;
	t.c_cc[VMIN] = 0;
	t.c_cc[VTIME] = 0;
	tcsetattr(fd, TCSANOW, &t);
	fcntl(fd, F_SETFL, fcntl(fd, F_GETFL) & ~O_NONBLOCK);
	memset(&serial_tmo[fd], 0, sizeof serial_tmo[fd]);
	return fd;
}

int CloseHandle(intptr_t handle)
{
	int fd = serial_fd(handle);
	if (fd < 0 || close(fd) != 0)
		return serial_fail(6);
	return 1;
}

int GetCommState(intptr_t handle, serial_dcb *dcb)
{
	struct termios t;
	int fd = serial_fd(handle);
	if (fd < 0 || tcgetattr(fd, &t) != 0)
		return serial_fail(6);
	memset(dcb, 0, sizeof *dcb);
	dcb->DCBlength = sizeof *dcb;
	speed_t speed = cfgetospeed(&t);
	for (size_t i = 0; i < SERIAL_SPEEDS; i++)
		if (serial_speeds[i].speed == speed)
			dcb->BaudRate = serial_speeds[i].baud;
	dcb->Flags = 1; /* fBinary */
	if (t.c_cflag & PARENB)
		dcb->Flags |= 0x2;
	if (t.c_cflag & CRTSCTS)
		dcb->Flags |= 0x4 | 0x2000;
	if (t.c_iflag & IXON)
		dcb->Flags |= 0x100;
	if (t.c_iflag & IXOFF)
		dcb->Flags |= 0x200;
	tcflag_t cs = t.c_cflag & CSIZE;
	dcb->ByteSize = cs == CS5 ? 5 : cs == CS6 ? 6 : cs == CS7 ? 7 : 8;
	if (!(t.c_cflag & PARENB))
		dcb->Parity = 0;
	else if (t.c_cflag & CMSPAR)
		dcb->Parity = (t.c_cflag & PARODD) ? 3 : 4;
	else
		dcb->Parity = (t.c_cflag & PARODD) ? 1 : 2;
	dcb->StopBits = (t.c_cflag & CSTOPB) ? 2 : 0;
	dcb->XonChar = t.c_cc[VSTART];
	dcb->XoffChar = t.c_cc[VSTOP];
	return 1;
}

int SetCommState(intptr_t handle, serial_dcb *dcb)
{
	struct termios t;
	int fd = serial_fd(handle);
	if (fd < 0 || tcgetattr(fd, &t) != 0)
		return serial_fail(6);
	size_t i = 0;
	while (i < SERIAL_SPEEDS && serial_speeds[i].baud != dcb->BaudRate)
		i++;
	if (i == SERIAL_SPEEDS || dcb->ByteSize < 5 || dcb->ByteSize > 8 || dcb->Parity > 4 || dcb->StopBits > 2)
		return serial_fail(87);
	cfsetispeed(&t, serial_speeds[i].speed);
	cfsetospeed(&t, serial_speeds[i].speed);
	static const tcflag_t sizes[] = {CS5, CS6, CS7, CS8};
	t.c_cflag = (t.c_cflag & ~(CSIZE | PARENB | PARODD | CMSPAR | CSTOPB | CRTSCTS)) | sizes[dcb->ByteSize - 5];
	static const tcflag_t parities[] = {0, PARENB | PARODD, PARENB, PARENB | CMSPAR | PARODD, PARENB | CMSPAR};
	t.c_cflag |= parities[dcb->Parity];
	if (dcb->StopBits != 0)
		t.c_cflag |= CSTOPB;
	if ((dcb->Flags & 0x4) || (dcb->Flags & 0x3000) == 0x2000)
		t.c_cflag |= CRTSCTS;
	t.c_iflag &= ~(IXON | IXOFF | INPCK);
	if (dcb->Flags & 0x100)
		t.c_iflag |= IXOFF; /* fInX: this side sends XON/XOFF */
	if (dcb->Flags & 0x200)
		t.c_iflag |= IXON;  /* fOutX: this side obeys them */
	if (dcb->Parity != 0)
		t.c_iflag |= INPCK;
	if (tcsetattr(fd, TCSANOW, &t) != 0) {
		/* a pty keeps 8 data bits without parity, and refuses a call that changes nothing else:
		 * done when all but those match */
		int e = errno;
		struct termios now;
		const tcflag_t kept = CSIZE | PARENB | PARODD | CMSPAR;
		if (tcgetattr(fd, &now) != 0 || (now.c_cflag & ~kept) != (t.c_cflag & ~kept) || now.c_iflag != t.c_iflag)
			return serial_fail(serial_error(e));
	}
	return 1;
}

int GetCommTimeouts(intptr_t handle, serial_timeouts *timeouts)
{
	int fd = serial_fd(handle);
	if (fd < 0)
		return serial_fail(6);
	*timeouts = serial_tmo[fd];
	return 1;
}

int SetCommTimeouts(intptr_t handle, serial_timeouts *timeouts)
{
	int fd = serial_fd(handle);
	if (fd < 0)
		return serial_fail(6);
	serial_tmo[fd] = *timeouts;
	return 1;
}

int GetCommModemStatus(intptr_t handle, int *status)
{
	int lines = 0, fd = serial_fd(handle);
	if (fd < 0)
		return serial_fail(6);
	*status = 0;
	if (ioctl(fd, TIOCMGET, &lines) == 0) /* a pty has no lines: 0 */
		*status = (lines & TIOCM_CTS ? 0x10 : 0) | (lines & TIOCM_DSR ? 0x20 : 0)
			| (lines & TIOCM_RNG ? 0x40 : 0) | (lines & TIOCM_CD ? 0x80 : 0);
	return 1;
}

int EscapeCommFunction(intptr_t handle, int function)
{
	int fd = serial_fd(handle), r;
	if (fd < 0)
		return serial_fail(6);
	int rts = TIOCM_RTS, dtr = TIOCM_DTR;
	switch (function) {
	case 1: r = tcflow(fd, TCOOFF); break;           /* SETXOFF */
	case 2: r = tcflow(fd, TCOON); break;            /* SETXON */
	case 3: r = ioctl(fd, TIOCMBIS, &rts); break;    /* SETRTS */
	case 4: r = ioctl(fd, TIOCMBIC, &rts); break;    /* CLRRTS */
	case 5: r = ioctl(fd, TIOCMBIS, &dtr); break;    /* SETDTR */
	case 6: r = ioctl(fd, TIOCMBIC, &dtr); break;    /* CLRDTR */
	case 8: r = ioctl(fd, TIOCSBRK); break;          /* SETBREAK */
	case 9: r = ioctl(fd, TIOCCBRK); break;          /* CLRBREAK */
	default: return serial_fail(87);
	}
	/* lines and break that the tty does not have (a pty) are left alone */
	if (r != 0 && errno != ENOTTY && errno != EINVAL)
		return serial_fail(serial_error(errno));
	return 1;
}

int ReadFile(intptr_t handle, unsigned char *buffer, int count, int *read_count, serial_overlapped *overlapped)
{
	int fd = serial_fd(handle);
	*read_count = 0;
	if (fd < 0)
		return serial_fail(6);
	/* waits for the first byte at most ReadTotalTimeoutConstant ms, then takes what is there */
	/* (a signal of the runtime's, EINTR, ends the wait early with nothing read) */
	struct pollfd p = {fd, POLLIN, 0};
	int r = poll(&p, 1, (int)serial_tmo[fd].ReadTotalTimeoutConstant);
	if (r < 0 && errno != EINTR)
		return serial_fail(serial_error(errno));
	if (r > 0) {
		ssize_t n = read(fd, buffer, count);
		if (n < 0 && errno != EAGAIN && errno != EINTR)
			return serial_fail(serial_error(errno));
		if (n == 0 && (p.revents & POLLHUP))
			return serial_fail(31);
		*read_count = n > 0 ? (int)n : 0;
	}
	if (overlapped)
		overlapped->InternalHigh = *read_count;
	return 1;
}

int WriteFile(intptr_t handle, const unsigned char *buffer, int count, int *written, serial_overlapped *overlapped)
{
	int fd = serial_fd(handle);
	*written = 0;
	if (fd < 0)
		return serial_fail(6);
	while (*written < count) {
		ssize_t n = write(fd, buffer + *written, count - *written);
		if (n < 0 && errno != EINTR)
			return serial_fail(serial_error(errno));
		if (n > 0)
			*written += (int)n;
	}
	if (overlapped)
		overlapped->InternalHigh = *written;
	return 1;
}

int GetOverlappedResult(intptr_t handle, serial_overlapped *overlapped, int *transferred, int wait)
{
	*transferred = (int)overlapped->InternalHigh;
	return 1;
}

int PurgeComm(intptr_t handle, int flags)
{
	int fd = serial_fd(handle);
	if (fd < 0)
		return serial_fail(6);
	int rx = flags & 0x8, tx = flags & 0x4; /* PURGE_RXCLEAR, PURGE_TXCLEAR */
	if ((rx || tx) && tcflush(fd, rx && tx ? TCIOFLUSH : rx ? TCIFLUSH : TCOFLUSH) != 0)
		return serial_fail(serial_error(errno));
	return 1;
}

/* SYSTEMTIME: the local time, as Port's SyncTimePC asks for it */
typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } serial_systemtime;

void GetLocalTime(serial_systemtime *st)
{
	struct timeval tv;
	struct tm tm;
	gettimeofday(&tv, NULL);
	localtime_r(&tv.tv_sec, &tm);
	st->wYear = tm.tm_year + 1900;
	st->wMonth = tm.tm_mon + 1;
	st->wDayOfWeek = tm.tm_wday;
	st->wDay = tm.tm_mday;
	st->wHour = tm.tm_hour;
	st->wMinute = tm.tm_min;
	st->wSecond = tm.tm_sec;
	st->wMilliseconds = tv.tv_usec / 1000;
}
