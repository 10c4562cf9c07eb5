/* Stand-in for the native SketchUp writer SkpAdapter.dll (built as libSkpAdapter.so beside SkpWriterGUI.exe).
   It keeps the model the calls build (groups, faces with points and holes, layers, materials, textures,
   dictionaries) and saveFile writes it as plain text, one tab-separated record a line, ending in a counts line. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define TOL 1e-3
typedef struct { double x, y, z; } P;
typedef struct { int n; P *p; } Loop;
typedef struct { int group, layer, color, tex, nholes, nuv; Loop outer, *holes; float *uv; } Face;
typedef struct { char *id, *file; unsigned char r, g, b, a; } Mat;
typedef struct { int kind, owner, n; char *name, **keys, **vals; } Dict; /* kind: 0 face, 1 group, 2 model */
typedef struct { char *file; double x0, x1, y0, y1; } Tin;
typedef struct { char *id; int first; } Group;

static Loop pts; static Face *faces; static Mat *mats; static Dict *dicts; static Tin *tins; static Group *groups;
static int nfaces, nmats, ndicts, ntins, ngroups, cap_pts, cur_face = -1, cur_dict = -1, inch;

#define GROW(a, n) if (((n) & ((n) - 1)) == 0) a = realloc(a, ((n) ? 2 * (n) : 1) * sizeof(*(a)))
static char *dup(const char *s) { return strdup(s ? s : ""); }

static void free_loop(Loop *l) { free(l->p); l->p = NULL; l->n = 0; }

void clean(void)
{
    for (int i = 0; i < nfaces; i++) {
        free_loop(&faces[i].outer);
        for (int h = 0; h < faces[i].nholes; h++) free_loop(&faces[i].holes[h]);
        free(faces[i].holes); free(faces[i].uv);
    }
    for (int i = 0; i < nmats; i++) { free(mats[i].id); free(mats[i].file); }
    for (int i = 0; i < ndicts; i++) {
        for (int k = 0; k < dicts[i].n; k++) { free(dicts[i].keys[k]); free(dicts[i].vals[k]); }
        free(dicts[i].keys); free(dicts[i].vals); free(dicts[i].name);
    }
    for (int i = 0; i < ntins; i++) free(tins[i].file);
    for (int i = 0; i < ngroups; i++) free(groups[i].id);
    free(faces); free(mats); free(dicts); free(tins); free(groups); free(pts.p);
    faces = NULL; mats = NULL; dicts = NULL; tins = NULL; groups = NULL; pts.p = NULL;
    nfaces = nmats = ndicts = ntins = ngroups = pts.n = cap_pts = 0;
    cur_face = cur_dict = -1;
}

int createNewFile(int convertToInch) { clean(); inch = convertToInch != 0; return 0; }

void clear_points(void) { pts.n = 0; }
void clearFacePointer(void) { cur_face = -1; }

void addNewPoint(double x, double y, double z)
{
    if (pts.n == cap_pts) pts.p = realloc(pts.p, (cap_pts = cap_pts * 2 + 16) * sizeof(P));
    pts.p[pts.n++] = (P){x, y, z};
}

void createNewGroup(const char *id)
{
    GROW(groups, ngroups);
    groups[ngroups++] = (Group){dup(id), nfaces};
    cur_face = cur_dict = -1;
}

static int same(P a, P b) { return fabs(a.x - b.x) <= TOL && fabs(a.y - b.y) <= TOL && fabs(a.z - b.z) <= TOL; }

/* A copy of n points without repeated neighbours and without the closing point. */
static Loop norm_loop(const P *p, int n)
{
    Loop l = {0, malloc((n + 1) * sizeof(P))};
    for (int i = 0; i < n; i++)
        if (!l.n || !same(l.p[l.n - 1], p[i])) l.p[l.n++] = p[i];
    while (l.n > 1 && same(l.p[0], l.p[l.n - 1])) l.n--;
    return l;
}

/* 0 for a planar loop, -1 if a point leaves the plane, -2 if it has no area. */
static int check_loop(const Loop *l)
{
    P c = {0, 0, 0}, nv = {0, 0, 0};
    if (l->n < 3) return -2;
    for (int i = 0; i < l->n; i++) {
        P a = l->p[i], b = l->p[(i + 1) % l->n];
        nv.x += (a.y - b.y) * (a.z + b.z); nv.y += (a.z - b.z) * (a.x + b.x); nv.z += (a.x - b.x) * (a.y + b.y);
        c.x += a.x / l->n; c.y += a.y / l->n; c.z += a.z / l->n;
    }
    double len = sqrt(nv.x * nv.x + nv.y * nv.y + nv.z * nv.z);
    if (len < TOL * TOL) return -2;
    for (int i = 0; i < l->n; i++)
        if (fabs(((l->p[i].x - c.x) * nv.x + (l->p[i].y - c.y) * nv.y + (l->p[i].z - c.z) * nv.z) / len) > TOL) return -1;
    return 0;
}

static int add_face(const P *p, int n, int layer)
{
    Loop l = norm_loop(p, n);
    int r = check_loop(&l);
    if (r) { free_loop(&l); return r; }
    GROW(faces, nfaces);
    faces[nfaces] = (Face){ngroups - 1, layer, -1, -1, 0, 0, l, NULL, NULL};
    return nfaces++;
}

static void add_hole(int f, const P *p, int n)
{
    Loop l = norm_loop(p, n);
    if (l.n < 3) { free_loop(&l); return; }
    GROW(faces[f].holes, faces[f].nholes);
    faces[f].holes[faces[f].nholes++] = l;
}

/* 0: face made from the current points; -1: not planar; -2: fewer than three points or no area. */
int createNewFace(int layer)
{
    int f = add_face(pts.p, pts.n, layer);
    cur_face = f < 0 ? -1 : f;
    return f < 0 ? f : 0;
}

void addInnerLoop(void) { if (cur_face >= 0) add_hole(cur_face, pts.p, pts.n); }

void setLayer(int layer) { if (cur_face >= 0) faces[cur_face].layer = layer; }

/* One face per surface: sc[s] (surface, point) pairs in indices, holes as blocks [-(s+1), n, points...] in
   inLo. Planar surfaces become faces of the current group; the others are left to the caller. Returns the
   number of surfaces handed over, -1 for an index out of range. */
int createNewBuilding(int surfaceCount, const int *sc, const int *il, const int *indices, int nIndices,
                      int nSurfPoints, const double *surfPoints, int nInLo, const int *inLo)
{
    const P *sp = (const P *)surfPoints;
    P *buf = malloc((nIndices + nInLo + 1) * sizeof(P));
    int k = 0;
    for (int s = 0; s < surfaceCount; s++) {
        int n = 0;
        for (int j = 0; j < sc[s] && k < nIndices; j++, k++) {
            if (indices[2 * k] != s || indices[2 * k + 1] < 0 || indices[2 * k + 1] >= nSurfPoints) { free(buf); return -1; }
            buf[n++] = sp[indices[2 * k + 1]];
        }
        int f = add_face(buf, n, -1);
        for (int b = 0; f >= 0 && il[s] > 0 && b + 1 < nInLo; b += 2 + inLo[b + 1]) {
            if (inLo[b] != -(s + 1)) continue;
            for (n = 0; n < inLo[b + 1] && b + 2 + n < nInLo; n++) {
                if (inLo[b + 2 + n] < 0 || inLo[b + 2 + n] >= nSurfPoints) { free(buf); return -1; }
                buf[n] = sp[inLo[b + 2 + n]];
            }
            add_hole(f, buf, n);
        }
    }
    free(buf);
    cur_face = -1;
    return surfaceCount;
}

/* Index in the current group of the face whose outline has these points, searched from lastFaceIndex on;
   it becomes the current face. -1 if none. */
int FacesExists(int lastFaceIndex, const double *surfPoints, int nSurfPoints)
{
    int first = ngroups ? groups[ngroups - 1].first : 0;
    Loop l = norm_loop((const P *)surfPoints, nSurfPoints);
    cur_face = -1;
    for (int f = first + (lastFaceIndex > 0 ? lastFaceIndex : 0); f < nfaces && cur_face < 0; f++) {
        if (faces[f].outer.n != l.n) continue;
        int hit = 0;
        for (int i = 0; i < l.n; i++)
            for (int j = 0; j < l.n; j++)
                if (same(l.p[i], faces[f].outer.p[j])) { hit++; break; }
        if (hit == l.n) cur_face = f;
    }
    free_loop(&l);
    return cur_face < 0 ? -1 : cur_face - first;
}

static int material(const char *id)
{
    for (int i = 0; i < nmats; i++)
        if (!strcmp(mats[i].id, id)) return i;
    GROW(mats, nmats);
    mats[nmats] = (Mat){dup(id), NULL, 0, 0, 0, 255};
    return nmats++;
}

static char *unix_path(const char *s)
{
    char *p = dup(s);
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static int readable(const char *file)
{
    char *p = unix_path(file);
    FILE *f = fopen(p, "rb");
    free(p);
    if (f) fclose(f);
    return f != NULL;
}

void createDiffuseColor(unsigned char r, unsigned char g, unsigned char b, unsigned char a, const char *id)
{
    int m = material(id);
    mats[m].r = r; mats[m].g = g; mats[m].b = b; mats[m].a = a;
    if (cur_face >= 0) faces[cur_face].color = m;
}

/* Texture on the current face, one (u, v) per current point: 0 done, -1 no face, -2 coordinates do not
   fit the points, -3 image not found. */
int createNewTexture(const char *file, int nv, const float *uv, const char *id)
{
    if (cur_face < 0) return -1;
    if (!readable(file)) return -3;
    if (nv < 3 || nv != pts.n) return -2;
    int m = material(id);
    free(mats[m].file);
    mats[m].file = dup(file);
    faces[cur_face].tex = m;
    faces[cur_face].nuv = nv;
    faces[cur_face].uv = realloc(faces[cur_face].uv, 2 * nv * sizeof(float));
    memcpy(faces[cur_face].uv, uv, 2 * nv * sizeof(float));
    return 0;
}

void createTinTexture(const char *file, double x_min, double x_max, double y_min, double y_max)
{
    GROW(tins, ntins);
    tins[ntins++] = (Tin){dup(file), x_min, x_max, y_min, y_max};
}

/* Dictionary on the current face (0), group (1) or the model (2); it becomes the one entries go to. */
int addDictionary(int target, const char *category)
{
    int owner = target == 0 ? cur_face : target == 1 ? ngroups - 1 : 0;
    cur_dict = -1;
    if (target < 0 || target > 2 || owner < 0) return 0;
    for (int i = 0; i < ndicts && cur_dict < 0; i++)
        if (dicts[i].kind == target && dicts[i].owner == owner && !strcmp(dicts[i].name, category)) cur_dict = i;
    if (cur_dict < 0) {
        GROW(dicts, ndicts);
        dicts[ndicts] = (Dict){target, owner, 0, dup(category), NULL, NULL};
        cur_dict = ndicts++;
    }
    return 1;
}

int addDictEntry(const char *key, const char *value)
{
    if (cur_dict < 0) return 0;
    Dict *d = &dicts[cur_dict];
    for (int k = 0; k < d->n; k++)
        if (!strcmp(d->keys[k], key)) { free(d->vals[k]); d->vals[k] = dup(value); return 1; }
    GROW(d->keys, d->n); GROW(d->vals, d->n);
    d->keys[d->n] = dup(key); d->vals[d->n++] = dup(value);
    return 1;
}

static void text(FILE *f, const char *s)
{
    fputc('\t', f);
    for (; *s; s++) fputc(*s == '\t' || *s == '\n' || *s == '\r' ? ' ' : *s, f);
}

static void loop(FILE *f, const char *tag, const Loop *l)
{
    fputs(tag, f);
    for (int i = 0; i < l->n; i++) fprintf(f, "\t%.10g,%.10g,%.10g", l->p[i].x, l->p[i].y, l->p[i].z);
    fputc('\n', f);
}

static int dicts_of(FILE *f, int kind, int owner)
{
    int n = 0;
    for (int i = 0; i < ndicts; i++) {
        if (dicts[i].kind != kind || dicts[i].owner != owner) continue;
        fputs("dictionary", f); text(f, dicts[i].name); fputc('\n', f);
        for (int k = 0; k < dicts[i].n; k++) { fputs("entry", f); text(f, dicts[i].keys[k]); text(f, dicts[i].vals[k]); fputc('\n', f); }
        n += dicts[i].n;
    }
    return n;
}

/* Records: model, its dictionaries, materials, tin textures, then each group with its dictionaries and
   its faces (layer, colour, texture, outline), each followed by its holes, uv and dictionaries. */
int saveFile(const char *filename, int version)
{
    char *p = unix_path(filename);
    FILE *f = fopen(p, "w");
    free(p);
    if (!f) return 0;
    int holes = 0, textured = 0, entries;
    fprintf(f, "model\tconvertToInch=%d\tversion=%d\n", inch, version);
    entries = dicts_of(f, 2, 0);
    for (int i = 0; i < nmats; i++) {
        fputs("material", f); text(f, mats[i].id);
        if (mats[i].file) text(f, mats[i].file);
        else fprintf(f, "\t%d,%d,%d,%d", mats[i].r, mats[i].g, mats[i].b, mats[i].a);
        fputc('\n', f);
    }
    for (int i = 0; i < ntins; i++) {
        fputs("tintexture", f); text(f, tins[i].file);
        fprintf(f, "\t%.10g\t%.10g\t%.10g\t%.10g\n", tins[i].x0, tins[i].x1, tins[i].y0, tins[i].y1);
    }
    for (int i = 0, g = -1; i < nfaces; i++) {
        Face *fc = &faces[i];
        for (; g < fc->group; g++) { fputs("group", f); text(f, groups[g + 1].id); fputc('\n', f); entries += dicts_of(f, 1, g + 1); }
        fprintf(f, "face\t%d", fc->layer);
        text(f, fc->color < 0 ? "" : mats[fc->color].id); text(f, fc->tex < 0 ? "" : mats[fc->tex].id);
        loop(f, "", &fc->outer);
        for (int h = 0; h < fc->nholes; h++) loop(f, "hole", &fc->holes[h]);
        holes += fc->nholes;
        if (fc->uv) {
            textured++;
            fputs("uv", f);
            for (int k = 0; k < fc->nuv; k++) fprintf(f, "\t%g,%g", fc->uv[2 * k], fc->uv[2 * k + 1]);
            fputc('\n', f);
        }
        entries += dicts_of(f, 0, i);
    }
    for (int g = nfaces ? faces[nfaces - 1].group + 1 : 0; g < ngroups; g++) {
        fputs("group", f); text(f, groups[g].id); fputc('\n', f); entries += dicts_of(f, 1, g);
    }
    fprintf(f, "counts\tgroups=%d\tfaces=%d\tholes=%d\tmaterials=%d\ttextured=%d\ttintextures=%d\tdictionaries=%d\tentries=%d\n",
            ngroups, nfaces, holes, nmats, textured, ntins, ndicts, entries);
    return fclose(f) == 0;
}
