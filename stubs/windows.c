/*
 * Stand-in for the Windows API on Linux: only the six user32, shell32 and kernel32 calls the
 * library makes. tests/Rfc1006.Tests.csproj builds it as libuser32.dll.so, libshell32.dll.so and
 * libkernel32.dll.so, the names under which .NET finds a DllImport of "user32.dll" and the others.
 * There are no real windows: a window is only the bounds MoveWindow last gave it.
 */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

static const GUID profile_folder = { 0x5E6C858F, 0x0E22, 0x4760, { 0x9A, 0xFE, 0xEA, 0x33, 0x17, 0xB6, 0x71, 0x73 } };
static const GUID documents_folder = { 0xFDD39AD0, 0x238F, 0x46AF, { 0xAD, 0xB4, 0x6C, 0x85, 0x48, 0x03, 0x69, 0xC7 } };

#define E_FAIL ((int32_t)0x80004005)
#define E_INVALIDARG ((int32_t)0x80070057)

static struct { void *hwnd; RECT rect; } windows[64];
static int window_count;

/* Converts between character sets into a zero-terminated buffer from malloc, or gives NULL. */
static char *convert(const char *to, const char *from, const char *text, size_t length)
{
	iconv_t cd = iconv_open(to, from);
	if (cd == (iconv_t)-1)
		return NULL;
	size_t in_left = length, out_left = length * 2;
	char *result = calloc(out_left + 2, 1), *in = (char *)text, *out = result;
	if (result != NULL && iconv(cd, &in, &in_left, &out, &out_left) == (size_t)-1) {
		free(result);
		result = NULL;
	}
	iconv_close(cd);
	return result;
}

static char *utf16_to_utf8(const uint16_t *text)
{
	size_t length = 0;
	while (text != NULL && text[length] != 0)
		length++;
	return convert("UTF-8", "UTF-16LE", (const char *)text, length * 2);
}

static int32_t find_window(void *hwnd)
{
	for (int32_t i = 0; i < window_count; i++)
		if (windows[i].hwnd == hwnd)
			return i;
	return -1;
}

int32_t GetWindowRect(void *hwnd, RECT *rect)
{
	int32_t i = find_window(hwnd);
	if (i < 0)
		return 0;
	*rect = windows[i].rect;
	return 1;
}

int32_t MoveWindow(void *hwnd, int32_t x, int32_t y, int32_t width, int32_t height, int32_t repaint)
{
	int32_t i = find_window(hwnd);
	if (i < 0) {
		if (window_count == (int32_t)(sizeof windows / sizeof windows[0]))
			return 0;
		i = window_count++;
		windows[i].hwnd = hwnd;
	}
	windows[i].rect = (RECT){ x, y, x + width, y + height };
	return 1;
}

/* No window procedure stands behind a window here, so every message is unhandled. */
intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
	return 0;
}

/* Writes the caption and text to stderr and answers IDOK. */
int32_t MessageBoxW(void *hwnd, const uint16_t *text, const uint16_t *caption, uint32_t type)
{
	char *caption8 = utf16_to_utf8(caption), *text8 = utf16_to_utf8(text);
	fprintf(stderr, "%s: %s\n", caption8 ? caption8 : "", text8 ? text8 : "");
	free(caption8);
	free(text8);
	return 1;
}

int32_t SHGetKnownFolderPath(const GUID *id, uint32_t flags, void *token, uint16_t **path)
{
	const char *home = getenv("HOME"), *suffix;
	char buffer[4096];
	*path = NULL;
	if (memcmp(id, &profile_folder, sizeof(GUID)) == 0)
		suffix = "";
	else if (memcmp(id, &documents_folder, sizeof(GUID)) == 0)
		suffix = "/Documents";
	else
		return E_INVALIDARG;
	if (home == NULL)
		return E_FAIL;
	snprintf(buffer, sizeof buffer, "%s%s", home, suffix);
	*path = (uint16_t *)convert("UTF-16LE", "UTF-8", buffer, strlen(buffer));
	return *path != NULL ? 0 : E_FAIL;
}

int32_t CloseHandle(void *handle)
{
	return close((int)(intptr_t)handle) == 0;
}
