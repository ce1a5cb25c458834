/*
 * Stand-in for the Windows MCI window: MSVFW32.dll MCIWndCreate and the user32.dll SendMessage
 * messages that mainForm sends to it. Built as libMSVFW32.so, with libuser32.so linked to it.
 * There is no sound device, so files play silently; lengths come from the files through
 * libsndfile, and the position runs on a monotonic clock times the speed.
 */
#include <sndfile.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define WM_USER 0x400
#define MCIWNDM_SENDSTRING (WM_USER + 101)
#define MCIWNDM_GETACTIVETIMER (WM_USER + 132)
#define MCIWNDM_RETURNSTRING (WM_USER + 138)
#define MCIWNDM_OPEN (WM_USER + 153)

enum mode { STOPPED, PLAYING, PAUSED };

struct mciwnd {
	int open;
	long length;      /* ms */
	double position;  /* ms, as of `since` */
	double since;     /* monotonic ms when the position was last taken */
	enum mode mode;
	long speed;       /* per mille */
	char result[64];
};

static double now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

/* Brings the position up to now, and stops at the end of the file. */
static void update(struct mciwnd *w)
{
	double t = now();
	if (w->mode == PLAYING) {
		w->position += (t - w->since) * w->speed / 1000.0;
		if (w->position >= w->length) {
			w->position = w->length;
			w->mode = STOPPED;
		}
	}
	w->since = t;
}

void *MCIWndCreate(void *parent, void *instance, unsigned style, const char *file)
{
	struct mciwnd *w = calloc(1, sizeof *w);
	w->speed = 1000;
	return w;
}

static intptr_t open_file(struct mciwnd *w, const char *name)
{
	const char *bang = strchr(name, '!');
	SF_INFO info = { 0 };
	SNDFILE *f;
	if (bang && !memchr(name, '/', bang - name) && !memchr(name, '\\', bang - name)) {
		name = bang + 1;  /* device type prefix, such as "mpegvideo!" */
	}
	f = sf_open(name, SFM_READ, &info);
	if (!f) {
		return 1;
	}
	sf_close(f);
	if (info.samplerate <= 0) {
		return 1;
	}
	w->open = 1;
	w->length = (long)(info.frames * 1000 / info.samplerate);
	w->position = 0;
	w->mode = STOPPED;
	w->speed = 1000;
	update(w);
	return 0;
}

static intptr_t command(struct mciwnd *w, const char *cmd)
{
	long n;
	update(w);
	w->result[0] = '\0';
	if (strcmp(cmd, "set time format milliseconds") == 0) {
	} else if (strcmp(cmd, "play") == 0) {
		w->mode = w->position < w->length ? PLAYING : STOPPED;
	} else if (strcmp(cmd, "pause") == 0) {
		if (w->mode == PLAYING) {
			w->mode = PAUSED;
		}
	} else if (strcmp(cmd, "stop") == 0) {
		w->mode = STOPPED;
	} else if (strcmp(cmd, "close") == 0) {
		w->open = 0;
		w->length = 0;
		w->position = 0;
		w->mode = STOPPED;
	} else if (sscanf(cmd, "seek to %ld", &n) == 1) {
		w->position = n < 0 ? 0 : n > w->length ? w->length : n;
		w->mode = STOPPED;
	} else if (sscanf(cmd, "set speed %ld", &n) == 1) {
		w->speed = n;
	} else if (strncmp(cmd, "status ", 7) == 0 && w->open) {
		if (strcmp(cmd + 7, "length") == 0) {
			snprintf(w->result, sizeof w->result, "%ld", w->length);
		} else if (strcmp(cmd + 7, "position") == 0) {
			snprintf(w->result, sizeof w->result, "%ld", (long)w->position);
		} else if (strcmp(cmd + 7, "mode") == 0) {
			strcpy(w->result, w->mode == PLAYING ? "playing" : w->mode == PAUSED ? "paused" : "stopped");
		} else {
			return 1;
		}
	} else {
		return 1;
	}
	return 0;
}

intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
	struct mciwnd *w = hWnd;
	size_t n;
	switch (msg) {
	case MCIWNDM_GETACTIVETIMER:
		return 500;
	case MCIWNDM_OPEN:
		return open_file(w, (const char *)lParam);
	case MCIWNDM_SENDSTRING:
		return command(w, (const char *)lParam);
	case MCIWNDM_RETURNSTRING:
		if (wParam <= 0) {
			return 1;
		}
		n = strlen(w->result);
		if (n >= (size_t)wParam) {
			n = wParam - 1;
		}
		memcpy((char *)lParam, w->result, n);
		((char *)lParam)[n] = '\0';
		return 0;
	}
	return 0;
}
