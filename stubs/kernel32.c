/* Stand-in for the Windows API under Mono: the two kernel32 calls that Food_Client.ConfigHelper
 * makes, GetPrivateProfileStringW and WritePrivateProfileStringW. Mono loads libkernel32.so from
 * the assembly's folder and passes UTF-16 strings; config.ini is kept as UTF-8 text. */
#include <iconv.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <uchar.h>

static char *utf8(const char16_t *text)
{
    size_t n = 0;
    while (text[n])
        n++;
    size_t in = n * 2, out = n * 3 + 1;
    char *result = calloc(out, 1), *from = (char *)text, *to = result;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &from, &in, &to, &out);
    iconv_close(cd);
    return result;
}

static char *load(const char *path)
{
    char *text = calloc(1, 1);
    FILE *f = fopen(path, "rb");
    if (f) {
        fseek(f, 0, SEEK_END);
        long n = ftell(f);
        rewind(f);
        text = realloc(text, n + 1);
        text[fread(text, 1, n, f)] = 0;
        fclose(f);
    }
    return text;
}

static char *trim(char *from, char **to)
{
    while (from < *to && (*from == ' ' || *from == '\t'))
        from++;
    while (*to > from && strchr(" \t\r", (*to)[-1]))
        (*to)--;
    return from;
}

/* Finds key= under [section]. Returns its value (ending at *end) and sets *line and *next to the
 * line; without the key, NULL, with *line where it is to be added (NULL without the section). */
static char *find(char *text, const char *section, const char *key, char **line, char **next, char **end)
{
    int inside = 0;
    *line = NULL;
    for (char *p = text; *p; p = *next) {
        char *e = strchr(p, '\n');
        *next = e ? e + 1 : p + strlen(p);
        *end = e ? e : *next;
        char *s = trim(p, end);
        if (*s == '[') {
            inside = *end - s == (long)strlen(section) + 2 && (*end)[-1] == ']' && !strncasecmp(s + 1, section, strlen(section));
            if (inside)
                *line = *next;
        } else if (inside && s < *end) {
            *line = *next;
            char *eq = memchr(s, '=', *end - s);
            if (eq) {
                char *k = eq;
                s = trim(s, &k);
                if (k - s == (long)strlen(key) && !strncasecmp(s, key, k - s)) {
                    *line = p;
                    return trim(eq + 1, end);
                }
            }
        }
    }
    return NULL;
}

int GetPrivateProfileStringW(const char16_t *section, const char16_t *key, const char16_t *def, char16_t *ret, int size, const char16_t *file)
{
    char *s = utf8(section), *k = utf8(key), *d = utf8(def), *path = utf8(file), *text = load(path), *line, *next, *end;
    char *value = find(text, s, k, &line, &next, &end);
    if (value)
        *end = 0;
    else
        value = d;
    size_t in = strlen(value), out = (size_t)(size - 1) * 2;
    char *from = value, *to = (char *)ret;
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    iconv(cd, &from, &in, &to, &out);
    iconv_close(cd);
    int n = (to - (char *)ret) / 2;
    ret[n] = 0;
    free(s), free(k), free(path), free(text), free(d);
    return n;
}

long WritePrivateProfileStringW(const char16_t *section, const char16_t *key, const char16_t *val, const char16_t *file)
{
    char *s = utf8(section), *k = utf8(key), *v = utf8(val), *path = utf8(file), *text = load(path), *line, *next, *end;
    FILE *f = fopen(path, "wb");
    if (f) {
        if (find(text, s, k, &line, &next, &end)) {
            fwrite(text, 1, line - text, f);
            fprintf(f, "%s=%s\n%s", k, v, next);
        } else if (line) {
            fwrite(text, 1, line - text, f);
            fprintf(f, "%s%s=%s\n%s", line > text && line[-1] != '\n' ? "\n" : "", k, v, line);
        } else {
            size_t n = strlen(text);
            fprintf(f, "%s%s[%s]\n%s=%s\n", text, n && text[n - 1] != '\n' ? "\n" : "", s, k, v);
        }
        fclose(f);
    }
    free(s), free(k), free(v), free(path), free(text);
    return f != NULL;
}
