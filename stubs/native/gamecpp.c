/* Stand-in for the native library gamecppDll that 005_pure P/Invokes (src/cpp: CppCenter,
 * CppFileTools, CppSensitive, ABCopier; src/utils/atlaspack: CppRectPack). Reads files, inflating
 * them (zlib, gzip or raw deflate) when the mode asks to Decompress; the game's encryption is not
 * rebuilt, so the other mode bits and cpp_decrupt_buffer decode nothing. Copies a folder with progress, filters the sensitive words of the list it is given,
 * logs through the managed callback, counts ticks and packs rectangles. */
#define _GNU_SOURCE
#include <errno.h>
#include <dirent.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <zlib.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- logger, package name, messages, tick ---- */

typedef void (*log_fn)(const char *msg, int type);
static log_fn g_logger;
static int g_log_level;
static char g_package[1024];

/* type 0 log, 1 warning, 2 error; types below the level set are dropped */
static void native_log(int type, const char *fmt, ...)
{
    char buf[2048];
    va_list ap;
    if (!g_logger || type < g_log_level)
        return;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    g_logger(buf, type);
}

EXPORT int cpp_set_logger(log_fn fn, int level)
{
    g_logger = fn;
    g_log_level = level;
    native_log(0, "gamecppDll logger set, level %d", level);
    return 0;
}

EXPORT int cpp_set_package_name(const char *name)
{
    snprintf(g_package, sizeof g_package, "%s", name ? name : "");
    return 0;
}

/* no native host to answer here: the message is logged */
EXPORT int cpp_send_message_to_native(const char *msg, int main_thread)
{
    native_log(0, "native message%s: %s", main_thread ? " (main thread)" : "", msg ? msg : "");
    return 0;
}

/* monotonic ticks of 100 ns (10,000,000 a second) */
EXPORT int64_t cpp_get_cpu_tick(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 10000000LL + ts.tv_nsec / 100;
}

/* ---- plain file reads ---- */

static char *join(const char *dir, const char *file)
{
    size_t a = strlen(dir), b = strlen(file);
    char *p = malloc(a + b + 1);
    memcpy(p, dir, a);
    memcpy(p + a, file, b + 1);
    return p;
}

/* the whole file in a malloc'd buffer (the caller frees it with Marshal.FreeHGlobal, i.e. free);
 * size -1 when it cannot be read */
static unsigned char *read_all(const char *path, int *size)
{
    FILE *f = fopen(path, "rb");
    long n;
    unsigned char *buf;
    *size = -1;
    if (!f) {
        native_log(1, "read %s: %s", path, strerror(errno));
        return NULL;
    }
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(n > 0 ? (size_t)n : 1);
    if (n < 0 || fread(buf, 1, (size_t)n, f) != (size_t)n) {
        native_log(2, "read %s failed", path);
        free(buf);
        fclose(f);
        return NULL;
    }
    fclose(f);
    *size = (int)n;
    return buf;
}

enum { MODE_DECOMPRESS = 1 };

/* inflates src into dst (capacity cap, or a growing malloc'd buffer when dst is NULL); zlib and
 * gzip headers are detected, else raw deflate is tried; the length, or -1 */
static int inflate_buf(const unsigned char *src, int n, unsigned char **dst, int cap)
{
    for (int pass = 0; pass < 2; pass++) {
        z_stream z;
        int ret, grow = *dst == NULL;
        unsigned char *out = grow ? malloc((size_t)(cap = n * 4 + 64)) : *dst;
        memset(&z, 0, sizeof z);
        if (inflateInit2(&z, pass == 0 ? 15 + 32 : -15) != Z_OK)
            return -1;
        z.next_in = (unsigned char *)src;
        z.avail_in = (unsigned)n;
        do {
            if (grow && z.total_out == (uLong)cap) {
                cap *= 2;
                out = realloc(out, (size_t)cap);
            }
            z.next_out = out + z.total_out;
            z.avail_out = (unsigned)(cap - (int)z.total_out);
            ret = inflate(&z, Z_NO_FLUSH);
        } while (ret == Z_OK && (z.avail_out == 0 && grow));
        inflateEnd(&z);
        if (ret == Z_STREAM_END) {
            *dst = out;
            return (int)z.total_out;
        }
        if (grow)
            free(out);
    }
    return -1;
}

static void *read_mode(const char *path, int *size, int mode)
{
    unsigned char *buf = read_all(path, size), *out = NULL;
    int n;
    if (!buf || !(mode & MODE_DECOMPRESS))
        return buf;
    n = inflate_buf(buf, *size, &out, 0);
    free(buf);
    *size = n;
    if (n < 0)
        native_log(2, "inflate %s failed", path);
    return out;
}

EXPORT void *cpp_read_file(const char *file, int *size, int crupt)
{
    return read_mode(file, size, crupt);
}

EXPORT void *cpp_read_uncompress_file(const char *file, int *size)
{
    return read_all(file, size);
}

EXPORT void *cpp_read_asset(const char *dir, const char *file, int *size, int crupt)
{
    char *path = join(dir, file);
    void *r = cpp_read_file(path, size, crupt);
    free(path);
    return r;
}

EXPORT void *cpp_read_uncompress_asset(const char *dir, const char *file, int *size)
{
    char *path = join(dir, file);
    void *r = read_all(path, size);
    free(path);
    return r;
}

typedef struct {
    int offset;
    int size;
    int mode;
    int mask;
} page_info;

/* reads info->size bytes at info->offset into buf (inflated when info->mode asks to Decompress; size
 * is then the inflated length); size 0 when the file is missing, size -1 and offset = file length when
 * the range passes the end or does not inflate */
EXPORT void cpp_read_file_block(const char *file, page_info *info, unsigned char *buf)
{
    FILE *f = fopen(file, "rb");
    long total;
    if (!f) {
        native_log(1, "read block %s: %s", file, strerror(errno));
        info->size = 0;
        return;
    }
    fseek(f, 0, SEEK_END);
    total = ftell(f);
    if (info->offset < 0 || info->size < 0 || (long)info->offset + info->size > total) {
        info->size = -1;
        info->offset = (int)total;
        fclose(f);
        return;
    }
    fseek(f, info->offset, SEEK_SET);
    if (info->mode & MODE_DECOMPRESS) {
        /* the caller's buffer holds the inflated page */
        unsigned char *page = malloc(info->size > 0 ? (size_t)info->size : 1);
        int n = (int)fread(page, 1, (size_t)info->size, f);
        info->size = inflate_buf(page, n, &buf, INT32_MAX);
        if (info->size < 0)
            info->offset = (int)total;
        free(page);
    } else {
        info->size = (int)fread(buf, 1, (size_t)info->size, f);
    }
    fclose(f);
}

EXPORT void cpp_read_asset_block(const char *dir, const char *file, page_info *info, unsigned char *buf)
{
    char *path = join(dir, file);
    cpp_read_file_block(path, info, buf);
    free(path);
}

/* the game's decoding is not rebuilt: the buffer is left as it is, 0 bytes decoded */
EXPORT int cpp_decrupt_buffer(unsigned char *buf, unsigned char seed, int size)
{
    (void)buf;
    (void)seed;
    (void)size;
    return 0;
}

/* ---- copying ---- */

enum { ERR_NONE = -1, ERR_NO_SPACE = 100, ERR_SOURCE_LOST = 101, ERR_NOT_WRITABLE = 102, ERR_READ = 103 };

static void make_parents(char *path)
{
    for (char *p = path + 1; *p; p++) {
        if (*p != '/')
            continue;
        *p = 0;
        mkdir(path, 0755);
        *p = '/';
    }
}

static int copy_one(const char *src, const char *dst, volatile int *cancel)
{
    char buf[65536];
    size_t n;
    int err = ERR_NONE;
    char *tmp = strdup(dst);
    FILE *in, *out;
    make_parents(tmp);
    free(tmp);
    in = fopen(src, "rb");
    if (!in)
        return ERR_SOURCE_LOST;
    out = fopen(dst, "wb");
    if (!out) {
        err = errno == ENOSPC ? ERR_NO_SPACE : ERR_NOT_WRITABLE;
        fclose(in);
        return err;
    }
    while (!(cancel && *cancel) && (n = fread(buf, 1, sizeof buf, in)) > 0) {
        if (fwrite(buf, 1, n, out) != n) {
            err = errno == ENOSPC ? ERR_NO_SPACE : ERR_NOT_WRITABLE;
            break;
        }
    }
    if (err == ERR_NONE && ferror(in))
        err = ERR_READ;
    fclose(in);
    if (fclose(out) != 0 && err == ERR_NONE)
        err = errno == ENOSPC ? ERR_NO_SPACE : ERR_NOT_WRITABLE;
    return err;
}

EXPORT int cpp_copy_stream_persistent(const char *src, const char *dst, const char *file)
{
    char *from = join(src, file), *to = join(dst, file);
    int err = copy_one(from, to, NULL);
    if (err != ERR_NONE)
        native_log(2, "copy %s -> %s failed: %d", from, to, err);
    free(from);
    free(to);
    return err == ERR_NONE;
}

typedef struct {
    char *src, *dst; /* with trailing '/' */
    char **files;    /* paths relative to src */
    int nfiles, capfiles;
    pthread_t thread;
    pthread_mutex_t lock;
    int moved, total, done, err;
    volatile int cancel;
} copier;

static void list_files(copier *c, const char *rel)
{
    char *dir = join(c->src, rel);
    DIR *d = opendir(dir);
    struct dirent *e;
    free(dir);
    if (!d)
        return;
    while ((e = readdir(d))) {
        char *sub, *full;
        struct stat st;
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
            continue;
        sub = malloc(strlen(rel) + strlen(e->d_name) + 2);
        sprintf(sub, "%s%s", rel, e->d_name);
        full = join(c->src, sub);
        if (stat(full, &st) == 0 && S_ISDIR(st.st_mode)) {
            strcat(sub, "/");
            list_files(c, sub);
            free(sub);
        } else {
            if (c->nfiles == c->capfiles) {
                c->capfiles = c->capfiles ? c->capfiles * 2 : 64;
                c->files = realloc(c->files, sizeof(char *) * (size_t)c->capfiles);
            }
            c->files[c->nfiles++] = sub;
        }
        free(full);
    }
    closedir(d);
}

static void *copier_run(void *arg)
{
    copier *c = arg;
    struct stat st;
    int err = ERR_NONE;
    if (stat(c->src, &st) != 0 || !S_ISDIR(st.st_mode)) {
        err = ERR_SOURCE_LOST;
    } else {
        list_files(c, "");
        pthread_mutex_lock(&c->lock);
        c->total = c->nfiles;
        pthread_mutex_unlock(&c->lock);
        for (int i = 0; i < c->nfiles && !c->cancel && err == ERR_NONE; i++) {
            char *from = join(c->src, c->files[i]), *to = join(c->dst, c->files[i]);
            err = copy_one(from, to, &c->cancel);
            if (err != ERR_NONE)
                native_log(2, "copy %s -> %s failed: %d", from, to, err);
            free(from);
            free(to);
            if (err == ERR_NONE) {
                pthread_mutex_lock(&c->lock);
                c->moved++;
                pthread_mutex_unlock(&c->lock);
            }
        }
    }
    pthread_mutex_lock(&c->lock);
    c->err = err;
    c->done = 1;
    pthread_mutex_unlock(&c->lock);
    return NULL;
}

EXPORT void *cpp_create_copier(const char *src, const char *dst)
{
    copier *c = calloc(1, sizeof *c);
    c->src = strdup(src);
    c->dst = strdup(dst);
    c->err = ERR_NONE;
    pthread_mutex_init(&c->lock, NULL);
    pthread_create(&c->thread, NULL, copier_run, c);
    return c;
}

/* each query answers -1 (no error in the call) */
EXPORT int cpp_get_progress(copier *c, int *moved, int *total)
{
    pthread_mutex_lock(&c->lock);
    *moved = c->moved;
    *total = c->total;
    pthread_mutex_unlock(&c->lock);
    return ERR_NONE;
}

EXPORT int cpp_get_error_code(copier *c, int *err)
{
    pthread_mutex_lock(&c->lock);
    *err = c->err;
    pthread_mutex_unlock(&c->lock);
    return ERR_NONE;
}

EXPORT int cpp_get_done(copier *c, int *d)
{
    pthread_mutex_lock(&c->lock);
    *d = c->done;
    pthread_mutex_unlock(&c->lock);
    return ERR_NONE;
}

EXPORT int cpp_delete_copier(copier *c)
{
    c->cancel = 1;
    pthread_join(c->thread, NULL);
    for (int i = 0; i < c->nfiles; i++)
        free(c->files[i]);
    free(c->files);
    free(c->src);
    free(c->dst);
    pthread_mutex_destroy(&c->lock);
    free(c);
    return 0;
}

/* ---- sensitive words: a byte trie of the word list (one UTF-8 word a line), ASCII letters
 * matched without case ---- */

enum { MODE_MAX = 1, MODE_MIN = 2 };

typedef struct {
    unsigned char c;
    unsigned char end;
    int child, next;
} tnode;

typedef struct {
    tnode *n;
    int count, cap;
    int mode;
} sensitive;

static unsigned char fold(unsigned char c)
{
    return c >= 'A' && c <= 'Z' ? (unsigned char)(c + 32) : c;
}

static int trie_step(sensitive *s, int node, unsigned char c, int create)
{
    int k = s->n[node].child;
    for (; k; k = s->n[k].next)
        if (s->n[k].c == c)
            return k;
    if (!create)
        return 0;
    if (s->count == s->cap) {
        s->cap *= 2;
        s->n = realloc(s->n, sizeof(tnode) * (size_t)s->cap);
    }
    k = s->count++;
    s->n[k].c = c;
    s->n[k].end = 0;
    s->n[k].child = 0;
    s->n[k].next = s->n[node].child;
    s->n[node].child = k;
    return k;
}

static sensitive *sensitive_build(const unsigned char *buf, int size)
{
    sensitive *s = calloc(1, sizeof *s);
    int i = 0;
    s->cap = 1024;
    s->n = calloc((size_t)s->cap, sizeof(tnode));
    s->count = 1; /* node 0 is the root */
    s->mode = MODE_MAX;
    if (size >= 3 && buf[0] == 0xEF && buf[1] == 0xBB && buf[2] == 0xBF)
        i = 3;
    while (i < size) {
        int b = i, e, node = 0;
        while (i < size && buf[i] != '\n')
            i++;
        e = i++;
        while (e > b && (buf[e - 1] == '\r' || buf[e - 1] == ' ' || buf[e - 1] == '\t'))
            e--;
        while (b < e && (buf[b] == ' ' || buf[b] == '\t'))
            b++;
        if (b == e)
            continue;
        for (int k = b; k < e; k++)
            node = trie_step(s, node, fold(buf[k]), 1);
        s->n[node].end = 1;
    }
    return s;
}

/* length in bytes of the word matched at pos (the longest in MAX mode, the shortest in MIN), 0 for none */
static int match_at(sensitive *s, const unsigned char *t, int pos, int size)
{
    int node = 0, found = 0;
    for (int i = pos; i < size; i++) {
        node = trie_step(s, node, fold(t[i]), 0);
        if (!node)
            break;
        if (s->n[node].end) {
            found = i - pos + 1;
            if (s->mode == MODE_MIN)
                break;
        }
    }
    return found;
}

static int next_char(const unsigned char *t, int i, int size)
{
    i++;
    while (i < size && (t[i] & 0xC0) == 0x80)
        i++;
    return i;
}

/* the list as stored when uncompress is set, else inflated */
EXPORT void *sensitive_read_file(const char *file, int uncompress)
{
    int size;
    unsigned char *buf = read_mode(file, &size, uncompress ? 0 : MODE_DECOMPRESS);
    sensitive *s;
    if (!buf)
        return NULL;
    s = sensitive_build(buf, size);
    free(buf);
    return s;
}

EXPORT void *sensitive_read_asset(const char *dir, const char *file, int uncompress)
{
    char *path = join(dir, file);
    void *r = sensitive_read_file(path, uncompress);
    free(path);
    return r;
}

EXPORT int sensitive_find(sensitive *s, const unsigned char *t, int size)
{
    for (int i = 0; i < size; i = next_char(t, i, size))
        if (match_at(s, t, i, size))
            return 1;
    return 0;
}

/* each matched word becomes one '*' per character, in place; size is the new length */
EXPORT void sensitive_censor(sensitive *s, unsigned char *t, int *size)
{
    int n = *size, w = 0, i = 0;
    while (i < n) {
        int m = match_at(s, t, i, n);
        if (m) {
            for (int e = i + m; i < e; i = next_char(t, i, n))
                t[w++] = '*';
        } else {
            int e = next_char(t, i, n);
            while (i < e)
                t[w++] = t[i++];
        }
    }
    *size = w;
}

/* takes a word out of the list */
EXPORT void sensitive_exclude(sensitive *s, const unsigned char *t, int size)
{
    int node = 0;
    for (int i = 0; i < size && (node = trie_step(s, node, fold(t[i]), 0)); i++)
        ;
    if (node)
        s->n[node].end = 0;
}

EXPORT int sensitive_setmode(sensitive *s, int mode)
{
    if (mode != MODE_MAX && mode != MODE_MIN)
        return 0;
    s->mode = mode;
    return 1;
}

EXPORT int sensitive_dispose(sensitive *s)
{
    free(s->n);
    free(s);
    return 1;
}

/* ---- rectangle packing (guillotine, best short-side fit) ---- */

typedef struct {
    int x, y, w, h;
} irect;

typedef struct {
    int id;
    int status; /* 0 nothing, 1 done */
    int x, y, width, height;
} tex_area;

enum { METHOD_PACK = 0, METHOD_XFIRST = 1, METHOD_YFIRST = 2 };

typedef struct {
    int width, height, padding, method;
    irect *free_, *used;
    int nfree, nused, capfree, capused;
} rpack;

static void push_rect(irect **arr, int *n, int *cap, irect r)
{
    if (*n == *cap) {
        *cap = *cap ? *cap * 2 : 64;
        *arr = realloc(*arr, sizeof(irect) * (size_t)*cap);
    }
    (*arr)[(*n)++] = r;
}

EXPORT int rectpack_clear(rpack *p)
{
    irect all = {0, 0, p->width, p->height};
    p->nfree = p->nused = 0;
    push_rect(&p->free_, &p->nfree, &p->capfree, all);
    return 0;
}

EXPORT void *rectpack_create(int width, int height, int padding)
{
    rpack *p = calloc(1, sizeof *p);
    p->width = width;
    p->height = height;
    p->padding = padding;
    rectpack_clear(p);
    return p;
}

EXPORT int rectpack_delete(rpack *p)
{
    free(p->free_);
    free(p->used);
    free(p);
    return 0;
}

EXPORT int rectpack_reset(rpack *p, int width, int height, int padding)
{
    p->width = width;
    p->height = height;
    p->padding = padding;
    return rectpack_clear(p);
}

EXPORT int rectpack_setmethod(rpack *p, int method)
{
    p->method = method;
    return 0;
}

EXPORT int rectpack_getcount(rpack *p)
{
    return p->nused;
}

EXPORT int rectpack_getpacksize(rpack *p, int *width, int *height)
{
    int w = 0, h = 0;
    for (int i = 0; i < p->nused; i++) {
        if (p->used[i].x + p->used[i].w > w)
            w = p->used[i].x + p->used[i].w;
        if (p->used[i].y + p->used[i].h > h)
            h = p->used[i].y + p->used[i].h;
    }
    *width = w;
    *height = h;
    return 0;
}

static int place(rpack *p, int w, int h, irect *out)
{
    int best = -1, best_fit = 0;
    irect f, a, b;
    for (int i = 0; i < p->nfree; i++) {
        irect r = p->free_[i];
        int fit;
        if (r.w < w || r.h < h)
            continue;
        fit = r.w - w < r.h - h ? r.w - w : r.h - h;
        if (best < 0 || fit < best_fit) {
            best = i;
            best_fit = fit;
        }
    }
    if (best < 0)
        return 0;
    f = p->free_[best];
    p->free_[best] = p->free_[--p->nfree];
    out->x = f.x;
    out->y = f.y;
    out->w = w;
    out->h = h;
    /* XFirst fills rows (the rest of the row, then the full width above), YFirst columns; Pack
     * keeps the larger leftover whole */
    if (p->method == METHOD_XFIRST || (p->method == METHOD_PACK && f.w - w <= f.h - h)) {
        a = (irect){f.x + w, f.y, f.w - w, h};
        b = (irect){f.x, f.y + h, f.w, f.h - h};
    } else {
        a = (irect){f.x, f.y + h, w, f.h - h};
        b = (irect){f.x + w, f.y, f.w - w, f.h};
    }
    if (a.w > 0 && a.h > 0)
        push_rect(&p->free_, &p->nfree, &p->capfree, a);
    if (b.w > 0 && b.h > 0)
        push_rect(&p->free_, &p->nfree, &p->capfree, b);
    return 1;
}

/* places every area, writing x, y and status; 1 when all fit, 0 otherwise; size gets the count placed */
EXPORT int rectpack_pack(rpack *p, tex_area *areas, int *size)
{
    int placed = 0;
    for (int i = 0; i < *size; i++) {
        irect r;
        areas[i].status = 0;
        if (!place(p, areas[i].width + p->padding, areas[i].height + p->padding, &r))
            continue;
        areas[i].x = r.x;
        areas[i].y = r.y;
        areas[i].status = 1;
        push_rect(&p->used, &p->nused, &p->capused, (irect){r.x, r.y, areas[i].width, areas[i].height});
        placed++;
    }
    int all = placed == *size;
    *size = placed;
    return all;
}

/* frees a placed rect and merges it with free neighbours; rect gets the merged free area */
EXPORT int rectpack_removeblock(rpack *p, irect *rect)
{
    int i, merged = 1;
    irect r;
    for (i = 0; i < p->nused; i++)
        if (p->used[i].x == rect->x && p->used[i].y == rect->y)
            break;
    if (i == p->nused)
        return 0;
    p->used[i] = p->used[--p->nused];
    r = (irect){rect->x, rect->y, rect->w + p->padding, rect->h + p->padding};
    while (merged) {
        merged = 0;
        for (int k = 0; k < p->nfree; k++) {
            irect f = p->free_[k];
            if (f.x == r.x && f.w == r.w && (f.y + f.h == r.y || r.y + r.h == f.y)) {
                r.y = f.y < r.y ? f.y : r.y;
                r.h += f.h;
            } else if (f.y == r.y && f.h == r.h && (f.x + f.w == r.x || r.x + r.w == f.x)) {
                r.x = f.x < r.x ? f.x : r.x;
                r.w += f.w;
            } else {
                continue;
            }
            p->free_[k] = p->free_[--p->nfree];
            merged = 1;
            break;
        }
    }
    push_rect(&p->free_, &p->nfree, &p->capfree, r);
    *rect = r;
    return 1;
}
