/* Stand-in for the Windows host's Win32 entry points that the program imports (user32, shell32,
 * shfolder, kernel32, dwmapi). Mono's dllmap in MyQuickStart.exe.config points those library
 * names here. Each entry does the plain thing: folders are answered from the stand-in Windows
 * tree under $WINSTUB_ROOT, the machine id from /etc/machine-id, window and menu calls succeed,
 * and calls that would make Windows act are written as a line to $WINSTUB_LOG. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t WCHAR;

static void record(const char *fmt, ...)
{
    const char *log = getenv("WINSTUB_LOG");
    FILE *f;
    va_list ap;
    if (!log || !(f = fopen(log, "a")))
        return;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* UTF-8 to UTF-16 (characters of the basic plane), at most size units with the final 0. */
static void to_utf16(const char *s, WCHAR *out, int size)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n < size - 1) {
        unsigned c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        out[n++] = (WCHAR)c;
    }
    out[n] = 0;
}

static const char *csidl_folder(int csidl)
{
    switch (csidl & 0xFF) {
    case 0x02: return "Users/user/AppData/Roaming/Microsoft/Windows/Start Menu/Programs";
    case 0x05: return "Users/user/Documents";
    case 0x0B: return "Users/user/AppData/Roaming/Microsoft/Windows/Start Menu";
    case 0x16: return "ProgramData/Microsoft/Windows/Start Menu";
    case 0x17: return "ProgramData/Microsoft/Windows/Start Menu/Programs";
    case 0x1A: return "Users/user/AppData/Roaming";
    case 0x24: return "Windows";
    case 0x25: return "Windows/system32";
    case 0x27: return "Users/user/Pictures";
    default: return NULL;
    }
}

/* shfolder: SHGetFolderPath (Unicode). */
int SHGetFolderPath(void *owner, int csidl, void *token, int flags, WCHAR *path)
{
    char buf[1024];
    const char *root = getenv("WINSTUB_ROOT"), *folder = csidl_folder(csidl);
    if (!root || !folder)
        return (int)0x80070057; /* E_INVALIDARG */
    snprintf(buf, sizeof buf, "%s/%s", root, folder);
    to_utf16(buf, path, 260);
    return 0;
}
int SHGetFolderPathW(void *owner, int csidl, void *token, int flags, WCHAR *path)
{
    return SHGetFolderPath(owner, csidl, token, flags, path);
}

/* kernel32: the system volume's serial number is this machine's id. */
int GetVolumeInformation(const WCHAR *root, WCHAR *name, int nameSize, uint32_t *serial,
                         uint32_t *maxLength, uint32_t *flags, WCHAR *fsName, int fsNameSize)
{
    char id[64] = "";
    FILE *f = fopen("/etc/machine-id", "r");
    if (f) {
        if (!fgets(id, sizeof id, f))
            id[0] = 0;
        fclose(f);
    }
    id[8] = 0;
    *serial = (uint32_t)strtoul(id, NULL, 16);
    *maxLength = 255;
    *flags = 0;
    if (nameSize > 0) name[0] = 0;
    if (fsNameSize > 0) to_utf16("NTFS", fsName, fsNameSize);
    return 1;
}
int GetVolumeInformationW(const WCHAR *root, WCHAR *name, int nameSize, uint32_t *serial,
                          uint32_t *maxLength, uint32_t *flags, WCHAR *fsName, int fsNameSize)
{
    return GetVolumeInformation(root, name, nameSize, serial, maxLength, flags, fsName, fsNameSize);
}

/* kernel32: paths here have no short form, so the long one is the answer. */
int GetShortPathName(const WCHAR *path, WCHAR *out, int size)
{
    int n = 0;
    while (path[n]) n++;
    if (n >= size) return n + 1;
    memcpy(out, path, (n + 1) * sizeof(WCHAR));
    return n;
}
int GetShortPathNameW(const WCHAR *path, WCHAR *out, int size) { return GetShortPathName(path, out, size); }

/* shell32: every file has the shell's icon 0; no image list. */
struct SHFILEINFO { void *hIcon; int iIcon; int dwAttributes; char *szDisplayName; char *szTypeName; };
void *SHGetFileInfo(const char *path, unsigned attributes, struct SHFILEINFO *info, int size, unsigned flags)
{
    info->hIcon = NULL;
    info->iIcon = 0;
    return NULL;
}

/* dwmapi: desktop composition is on. */
int DwmIsCompositionEnabled(int *enabled)
{
    *enabled = 1;
    return 0;
}

/* user32: hotkeys are accepted; the window manager of this desktop does the rest. */
int RegisterHotKey(void *hwnd, int id, int modifiers, int key)
{
    record("RegisterHotKey %d %d %d", id, modifiers, key);
    return 1;
}
int UnregisterHotKey(void *hwnd, int id) { return 1; }

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    record("keybd_event %d %d", vk, flags);
}

intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t wParam, intptr_t lParam)
{
    if (msg == 0x112) /* WM_SYSCOMMAND: the window manager is asked to act on a window */
        record("SendMessage WM_SYSCOMMAND %ld", (long)wParam);
    return 0;
}
intptr_t SendMessageW(void *hwnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessageA(void *hwnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
uint32_t SetWindowLong(void *hwnd, int index, uint32_t value) { return 0; }
uint32_t GetWindowLong(void *hwnd, int index) { return 0; }
int SetLayeredWindowAttributes(void *hwnd, int key, int alpha, int flags) { return 1; }
/* The taskbar and its start button are the only windows of the shell that the program looks for. */
void *FindWindow(const char *cls, const char *name)
{
    return cls && strcmp(cls, "Shell_TrayWnd") == 0 ? (void *)0x100 : NULL;
}
void *FindWindowEx(void *parent, void *after, const char *cls, const char *name)
{
    return parent == (void *)0x100 && cls && strcmp(cls, "Start") == 0 ? (void *)0x101 : NULL;
}
int ShowWindow(void *hwnd, int cmd)
{
    record("ShowWindow %ld %d", (long)(intptr_t)hwnd, cmd);
    return 1;
}
void *SetParent(void *child, void *parent) { return NULL; }
int SetWindowPos(void *hwnd, intptr_t after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
int AnimateWindow(void *hwnd, int time, int flags) { return 1; }
void *GetSystemMenu(void *hwnd, int revert) { return NULL; }
int DeleteMenu(void *menu, unsigned position, unsigned flags) { return 1; }
int EnableMenuItem(void *menu, unsigned id, unsigned enable) { return 1; }
void *GetClassLong(void *hwnd, int index) { return NULL; }
void *GetClassLongPtr(void *hwnd, int index) { return NULL; }
void *GetForegroundWindow(void) { return NULL; }
void *GetWindowRect(void *hwnd, int *rect) { rect[0] = rect[1] = rect[2] = rect[3] = 0; return NULL; }

/* shell32: what the shell is asked to do with a file is recorded. */
static void to_utf8(const WCHAR *s, char *out, int size)
{
    int i, n = 0;
    for (i = 0; s && s[i] && n < size - 4; i++) {
        if (s[i] < 0x80) out[n++] = (char)s[i];
        else if (s[i] < 0x800) { out[n++] = 0xC0 | (s[i] >> 6); out[n++] = 0x80 | (s[i] & 0x3F); }
        else { out[n++] = 0xE0 | (s[i] >> 12); out[n++] = 0x80 | ((s[i] >> 6) & 0x3F); out[n++] = 0x80 | (s[i] & 0x3F); }
    }
    out[n] = 0;
}

static void record_utf16(const char *what, const WCHAR *a, const WCHAR *b)
{
    char x[1024], y[1024];
    to_utf8(a, x, sizeof x);
    to_utf8(b, y, sizeof y);
    record("%s %s %s", what, x, y);
}

void *ShellExecute(void *hwnd, const WCHAR *verb, const WCHAR *file, const WCHAR *params, const WCHAR *dir, int show)
{
    char what[64] = "ShellExecute ";
    to_utf8(verb, what + 13, 40);
    record_utf16(what, file, params);
    return (void *)42;
}
void *ShellExecuteW(void *hwnd, const WCHAR *verb, const WCHAR *file, const WCHAR *params, const WCHAR *dir, int show)
{
    return ShellExecute(hwnd, verb, file, params, dir, show);
}

struct SHELLEXECUTEINFOW {
    uint32_t cbSize, fMask; void *hwnd; const WCHAR *lpVerb, *lpFile, *lpParameters, *lpDirectory;
    int nShow; void *hInstApp, *lpIDList; const WCHAR *lpClass; void *hkeyClass; uint32_t dwHotKey;
    void *hIcon, *hProcess;
};
int ShellExecuteEx(struct SHELLEXECUTEINFOW *info)
{
    char what[64] = "ShellExecuteEx ";
    to_utf8(info->lpVerb, what + 15, 40);
    record_utf16(what, info->lpFile, info->lpParameters);
    return 1;
}
int ShellExecuteExW(struct SHELLEXECUTEINFOW *info) { return ShellExecuteEx(info); }

void SHAddToRecentDocs(int flags, const WCHAR *path) { record_utf16("SHAddToRecentDocs", path, NULL); }

/* user32: a message name gets a number of its own in the range Windows gives them. */
unsigned RegisterWindowMessage(const WCHAR *name)
{
    unsigned h = 5381;
    while (name && *name) h = h * 33 + *name++;
    return 0xC000 + h % 0x3FFF;
}
unsigned RegisterWindowMessageW(const WCHAR *name) { return RegisterWindowMessage(name); }

/* shell32: the application bar is accepted and recorded. */
unsigned SHAppBarMessage(int message, void *data)
{
    record("SHAppBarMessage %d", message);
    return 1;
}

/* winmm: the sound device is the host, so what it is told to play is recorded. */
int mciSendString(const WCHAR *command, WCHAR *ret, int size, void *callback)
{
    record_utf16("mciSendString", command, NULL);
    return 0;
}
int mciSendStringW(const WCHAR *command, WCHAR *ret, int size, void *callback) { return mciSendString(command, ret, size, callback); }

/* user32 and gdi32: layered windows and their device contexts; this desktop draws the window's
 * own background picture, so these succeed with nothing more to do. */
void *GetDC(void *hwnd) { return (void *)1; }
int ReleaseDC(void *hwnd, void *dc) { return 1; }
void *CreateCompatibleDC(void *dc) { return (void *)2; }
void *SelectObject(void *dc, void *obj) { return (void *)3; }
int DeleteObject(void *obj) { return 1; }
int DeleteDC(void *dc) { return 1; }
int UpdateLayeredWindow(void *hwnd, void *dst, void *pt, void *size, void *src, void *srcpt, int key, void *blend, int flags) { return 1; }
int ReleaseCapture(void) { return 1; }
