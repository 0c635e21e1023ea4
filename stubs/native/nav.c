/* Stand-in for the native library nav that 005_pure/src/physic/NavDll P/Invokes (navmesh and tile
 * pathfinder, RVO crowd, plants). A plain one: it keeps the scenes and agents it is given, treats
 * everything as passable ground at height 0 (triangle/tile 0), returns straight paths from start to
 * end, moves agents by their given velocity capped at their maxSpeed, as RVO does, and pushes plants
 * away from colliders. There are no jump paths. */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* layouts shared with the C# structs in pure.physic and UnityEngine */
typedef struct { float x, y, z; int t; } vec3t;                      /* cpp_vector3 */
typedef struct { float x, y, w, h; } rect4;                          /* Rect, cpp_rect */
typedef struct { float x, y, z; } vec3;                              /* Vector3 */
typedef struct { float x, y, z, w; } vec4;                           /* Vector4 */
typedef struct { vec3t src, dst; float radius; int loopAdd; } path_ctx; /* cpp_pathfind_context */
typedef struct { vec3t pos; int triangle; short passable, layer; } location_info;
typedef struct { int col, row; float size, dcost; } tile_info;
typedef struct { float delta; } rvo_in;
typedef struct {
    int64_t id;
    int triangle;
    float weight, radius, maxSpeed;
    short mode;
    vec3t pos, velocity, prefVelocity;
    float neighborDistance, timeHorizon, timeHorizonObst, obstDistance;
} agent;
typedef struct {
    int64_t id;
    int triangle;
    uint8_t useGravity, useCollide, stopped;
    vec3t prevPosition, position;
} bullet;
typedef struct { vec3 position, force; int start, numVertices; } plant;

enum { FOUND_SUCCESS = 1, FOUND_FAILURE = 8 };

typedef void (*log_fn)(const char *msg, int type);
static log_fn g_logger;
static int g_log_level;

typedef struct { int cell; int64_t id; } role;

typedef struct {
    unsigned char *data; /* the scene data as given */
    int length;
    rect4 rect;
    tile_info tile;
    role *roles;
    int nroles, caproles;
} scene;

#define NAV_HALF 8192.0f
#define TILE_COUNT 1024

EXPORT int nav_set_logger(log_fn fn, int level)
{
    g_logger = fn;
    g_log_level = level;
    if (g_logger && g_log_level <= 0)
        g_logger("nav logger set", 0);
    return 0;
}

/* Unity's animator hash: CRC-32 of the name; size -1 means up to the terminating zero */
EXPORT int nav_anim_hash(const char *str, int size)
{
    uint32_t crc = 0xFFFFFFFFu;
    if (size < 0)
        size = (int)strlen(str);
    for (int i = 0; i < size; i++) {
        crc ^= (unsigned char)str[i];
        for (int k = 0; k < 8; k++)
            crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
    }
    return (int)~crc;
}

static scene *scene_new(const unsigned char *data, int length)
{
    scene *s = calloc(1, sizeof *s);
    s->length = length > 0 ? length : 0;
    s->data = malloc(s->length ? (size_t)s->length : 1);
    if (s->length)
        memcpy(s->data, data, (size_t)s->length);
    return s;
}

static void scene_free(scene *s)
{
    free(s->roles);
    free(s->data);
    free(s);
}

static void ground(vec3t *p)
{
    p->y = 0;
    p->t = 0;
}

/* one path of two points, start and end on the ground:
 * int paths; per path: int jumpId, int type, short srcLayer, short dstLayer, int points;
 * per point: float x, y, z, byte hasAnimSet (0) */
static int straight_path(vec3t from, vec3t to, unsigned char *buf, int *size)
{
    const int need = 4 + 16 + 2 * 13;
    unsigned char *p = buf;
    int one = 1, none = -1, zero = 0, two = 2;
    short layer = 0;
    vec3t pts[2] = {from, to};
    if (*size < need) {
        *size = need;
        return FOUND_FAILURE;
    }
#define PUT(v) (memcpy(p, &(v), sizeof(v)), p += sizeof(v))
    PUT(one);
    PUT(none);
    PUT(zero);
    PUT(layer);
    PUT(layer);
    PUT(two);
    for (int i = 0; i < 2; i++) {
        float y = 0;
        PUT(pts[i].x);
        PUT(y);
        PUT(pts[i].z);
        *p++ = 0;
    }
#undef PUT
    *size = (int)(p - buf);
    return FOUND_SUCCESS;
}

static int update_agents(rvo_in rvo, agent *a, int ca, bullet *b, int cb)
{
    for (int i = 0; i < ca; i++) {
        float speed = sqrtf(a[i].prefVelocity.x * a[i].prefVelocity.x + a[i].prefVelocity.z * a[i].prefVelocity.z);
        float k = speed > a[i].maxSpeed ? a[i].maxSpeed / speed : 1;
        a[i].velocity = a[i].prefVelocity;
        a[i].velocity.x *= k;
        a[i].velocity.z *= k;
        a[i].pos.x += a[i].velocity.x * rvo.delta;
        a[i].pos.z += a[i].velocity.z * rvo.delta;
        a[i].velocity.y = 0;
        ground(&a[i].pos);
        a[i].triangle = 0;
    }
    for (int i = 0; i < cb; i++) {
        b[i].prevPosition = b[i].position;
        ground(&b[i].prevPosition);
        b[i].triangle = 0;
        b[i].stopped = 0;
    }
    return ca;
}

static void advance(vec3t *pos, vec3t dir, float length)
{
    pos->x += dir.x * length;
    pos->z += dir.z * length;
    ground(pos);
}

/* a ray meets the ground where it crosses y = 0 */
static int ground_raycast(vec3t *o, vec3t d)
{
    if (o->y != 0) {
        float t;
        if (d.y == 0)
            return -1;
        t = -o->y / d.y;
        if (t < 0)
            return -1;
        o->x += d.x * t;
        o->z += d.z * t;
    }
    ground(o);
    return 1;
}

/* ---- navmesh ---- */

EXPORT void *nav_init_scene(const unsigned char *data, int length, rect4 *rect)
{
    scene *s = scene_new(data, length);
    s->rect = (rect4){-NAV_HALF, -NAV_HALF, 2 * NAV_HALF, 2 * NAV_HALF};
    *rect = s->rect;
    return s;
}

EXPORT int nav_remove_scene(scene *s)
{
    scene_free(s);
    return 0;
}

EXPORT int nav_find_path_buffer(scene *s, vec3t from, vec3t to, float radius, unsigned char *buffer, int *size,
                                int *ex_list, int ex_size)
{
    (void)s, (void)radius, (void)ex_list, (void)ex_size;
    return straight_path(from, to, buffer, size);
}

EXPORT int nav_find_jump_path_buffer(scene *s, vec3t position, int *prevPath, int *prevDir, unsigned char *buffer)
{
    (void)s, (void)position, (void)prevPath, (void)prevDir, (void)buffer;
    return 0;
}

EXPORT int nav_get_jump_path_buffer(scene *s, int path_id, short dir, unsigned char *buffer)
{
    (void)s, (void)path_id, (void)dir, (void)buffer;
    return 0;
}

EXPORT int nav_set_jump_path_policy(scene *s, int path, int policy)
{
    (void)s, (void)path, (void)policy;
    return 0;
}

EXPORT int nav_raycast(scene *s, vec3t *o, vec3t d)
{
    (void)s;
    return ground_raycast(o, d);
}

EXPORT int nav_get_height(scene *s, vec3t *pos)
{
    (void)s;
    ground(pos);
    return 0;
}

EXPORT int nav_pushcast(scene *s, vec3t *pos, vec3t dir, float radius, float length)
{
    (void)s, (void)radius;
    advance(pos, dir, length);
    return 0;
}

/* nothing blocks: src goes to dst, 0 blocked length */
EXPORT int nav_blockray(scene *s, vec3t *src, vec3t dst, float radius)
{
    (void)s, (void)radius;
    *src = dst;
    ground(src);
    return 0;
}

EXPORT int nav_screen_passable(scene *s, vec3t *pos, vec3t dir, float length)
{
    (void)s;
    advance(pos, dir, length);
    return 0;
}

EXPORT int nav_get_triangle_under_pos(scene *s, vec3t *pos)
{
    (void)s;
    pos->t = 0;
    return 0;
}

EXPORT int nav_get_passable(scene *s, vec3t pos)
{
    (void)s, (void)pos;
    return 1;
}

EXPORT int nav_get_nearest_passable_position(scene *s, float radius, vec3t *pos)
{
    (void)s, (void)radius;
    ground(pos);
    return 1;
}

EXPORT int nav_set_terrain_mode(scene *s, int triangle, short mode)
{
    (void)s, (void)triangle, (void)mode;
    return 1;
}

EXPORT int nav_set_terrain_mode_list(scene *s, int *triangle, int size, short mode)
{
    (void)s, (void)triangle, (void)size, (void)mode;
    return 1;
}

EXPORT int nav_update_agent(scene *s, rvo_in rvo, agent *a, int ca, bullet *b, int cb)
{
    (void)s;
    return update_agents(rvo, a, ca, b, cb);
}

EXPORT int nav_get_location_info(scene *s, location_info *info)
{
    (void)s;
    ground(&info->pos);
    info->triangle = 0;
    info->passable = 1;
    return 1;
}

/* nothing stands between the camera and what it looks at: 0, pos kept */
EXPORT int nav_find_camera_position(scene *s, vec3t *pos, vec3t lookat)
{
    (void)s, (void)pos, (void)lookat;
    return 0;
}

/* ---- tile map: TILE_COUNT x TILE_COUNT tiles of size 1 from the origin ---- */

EXPORT void *tile_init_scene(const unsigned char *data, int length, rect4 *rect)
{
    scene *s = scene_new(data, length);
    s->tile = (tile_info){TILE_COUNT, TILE_COUNT, 1.0f, 1.0f};
    s->rect = (rect4){0, 0, TILE_COUNT, TILE_COUNT};
    *rect = s->rect;
    return s;
}

EXPORT int tile_remove_scene(scene *s)
{
    scene_free(s);
    return 0;
}

EXPORT int tile_map_info(scene *s, tile_info *info)
{
    *info = s->tile;
    return 1;
}

EXPORT int tile_find_path_buffer(scene *s, path_ctx ctx, unsigned char *buffer, int *size, int *ex_list, int ex_size)
{
    (void)s, (void)ex_list, (void)ex_size;
    return straight_path(ctx.src, ctx.dst, buffer, size);
}

EXPORT int tile_raycast(scene *s, vec3t *o, vec3t d)
{
    return nav_raycast(s, o, d);
}

EXPORT int tile_pushcast(scene *s, vec3t *pos, vec3t dir, float radius, float length)
{
    return nav_pushcast(s, pos, dir, radius, length);
}

EXPORT int tile_blockray(scene *s, vec3t *src, vec3t dst, float radius)
{
    return nav_blockray(s, src, dst, radius);
}

EXPORT int tile_screen_passable(scene *s, vec3t *pos, vec3t dir, float length)
{
    return nav_screen_passable(s, pos, dir, length);
}

EXPORT int tile_get_tile_under_pos(scene *s, vec3t *pos)
{
    return nav_get_triangle_under_pos(s, pos);
}

EXPORT int tile_get_passable(scene *s, vec3t pos)
{
    return nav_get_passable(s, pos);
}

EXPORT int tile_get_nearest_passable_position(scene *s, float radius, vec3t *pos)
{
    return nav_get_nearest_passable_position(s, radius, pos);
}

EXPORT int tile_set_terrain_mode(scene *s, int triangle, short mode)
{
    return nav_set_terrain_mode(s, triangle, mode);
}

EXPORT int tile_set_terrain_mode_list(scene *s, int *triangle, int size, short mode)
{
    return nav_set_terrain_mode_list(s, triangle, size, mode);
}

EXPORT int tile_update_agent(scene *s, rvo_in rvo, agent *a, int ca, bullet *b, int cb)
{
    (void)s;
    return update_agents(rvo, a, ca, b, cb);
}

EXPORT int tile_get_location_info(scene *s, location_info *info)
{
    return nav_get_location_info(s, info);
}

/* entities kept per tile (row * col count + col) */
EXPORT int tile_insert_entity(scene *s, int row, int col, int64_t entity)
{
    int n = 0, cell;
    if (row < 0 || col < 0 || row >= s->tile.row || col >= s->tile.col)
        return -1;
    cell = row * s->tile.col + col;
    if (s->nroles == s->caproles) {
        s->caproles = s->caproles ? s->caproles * 2 : 64;
        s->roles = realloc(s->roles, sizeof(role) * (size_t)s->caproles);
    }
    s->roles[s->nroles++] = (role){cell, entity};
    for (int i = 0; i < s->nroles; i++)
        n += s->roles[i].cell == cell;
    return n;
}

EXPORT int tile_remove_entity(scene *s, int row, int col, int64_t entity)
{
    int cell = row * s->tile.col + col;
    for (int i = 0; i < s->nroles; i++) {
        if (s->roles[i].cell == cell && s->roles[i].id == entity) {
            s->roles[i] = s->roles[--s->nroles];
            return 1;
        }
    }
    return -1;
}

EXPORT int tile_rolecount(scene *s, int cell)
{
    int n = 0;
    for (int i = 0; i < s->nroles; i++)
        n += s->roles[i].cell == cell;
    return n;
}

/* list gets up to size ids; size becomes the count written; returns the count in the tile */
EXPORT int tile_rolelist(scene *s, int cell, int64_t *list, int *size)
{
    int n = 0, w = 0;
    for (int i = 0; i < s->nroles; i++) {
        if (s->roles[i].cell != cell)
            continue;
        if (w < *size)
            list[w++] = s->roles[i].id;
        n++;
    }
    *size = w;
    return n;
}

/* whether the tile overlaps the world x/z area r (x = world x, y = world z) */
static int in_range(scene *s, int cell, rect4 r)
{
    float x = (float)(cell % s->tile.col) * s->tile.size, z = (float)(cell / s->tile.col) * s->tile.size;
    return x < r.x + r.w && x + s->tile.size > r.x && z < r.y + r.h && z + s->tile.size > r.y;
}

EXPORT int tile_range_rolecount(scene *s, rect4 r)
{
    int n = 0;
    for (int i = 0; i < s->nroles; i++)
        n += in_range(s, s->roles[i].cell, r);
    return n;
}

EXPORT int tile_range_rolelist(scene *s, rect4 r, int64_t *list, int *size)
{
    int n = 0, w = 0;
    for (int i = 0; i < s->nroles; i++) {
        if (!in_range(s, s->roles[i].cell, r))
            continue;
        if (w < *size)
            list[w++] = s->roles[i].id;
        n++;
    }
    *size = w;
    return n;
}

/* ---- plants: each collider (xyz centre, w radius) pushes a plant away, harder the closer;
 * the force eases towards that push by lerp. Bit 1: every force is zero; bit 2: a force changed. */

static int plant_force(plant *p, const vec4 *colliders, int nc, float force_mul, float lerp)
{
    vec3 target = {0, 0, 0}, old = p->force;
    for (int k = 0; k < nc; k++) {
        float dx = p->position.x - colliders[k].x, dz = p->position.z - colliders[k].z;
        float d = sqrtf(dx * dx + dz * dz), r = colliders[k].w;
        if (r <= 0 || d >= r || d <= 0)
            continue;
        target.x += dx / d * (1 - d / r) * force_mul;
        target.z += dz / d * (1 - d / r) * force_mul;
    }
    p->force.x += (target.x - p->force.x) * lerp;
    p->force.y += (target.y - p->force.y) * lerp;
    p->force.z += (target.z - p->force.z) * lerp;
    if (fabsf(p->force.x) < 1e-4f && fabsf(p->force.z) < 1e-4f)
        p->force = (vec3){0, 0, 0};
    return (p->force.x != old.x || p->force.y != old.y || p->force.z != old.z) ? 2 : 0;
}

static int is_zero(vec3 f)
{
    return f.x == 0 && f.y == 0 && f.z == 0;
}

/* forces: one per vertex, a plant covering start .. start + numVertices */
EXPORT int plant_updateforce(plant *plants, int n, const vec4 *colliders, int nc, vec4 *forces, float force_mul,
                             float lerp)
{
    int res = 1;
    for (int i = 0; i < n; i++) {
        plant *p = &plants[i];
        res |= plant_force(p, colliders, nc, force_mul, lerp);
        if (!is_zero(p->force))
            res &= ~1;
        for (int v = p->start; v < p->start + p->numVertices; v++)
            forces[v] = (vec4){p->force.x, p->force.y, p->force.z, 0};
    }
    return res;
}

/* forces: one per plant instance */
EXPORT int plant_updateforce_gpuinstancing(plant *plants, int n, const vec4 *colliders, int nc, vec4 *forces,
                                           float force_mul, float lerp)
{
    int res = 1;
    for (int i = 0; i < n; i++) {
        res |= plant_force(&plants[i], colliders, nc, force_mul, lerp);
        if (!is_zero(plants[i].force))
            res &= ~1;
        forces[i] = (vec4){plants[i].force.x, plants[i].force.y, plants[i].force.z, 0};
    }
    return res;
}
