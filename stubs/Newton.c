/*
 * Stand-in for the Newton physics engine's C library, which no registry serves. It is built by gcc into
 * libNewton.so beside the test and example binaries so that NewtonWrapper.dll can run; it is not the
 * engine. It exports only the entry points that the wrapper calls, with the signatures that Module
 * declares, keeps what it is handed, answers from that and moves no body.
 * Every object it hands back is a small positive integer from one counter shared by all kinds, cast to
 * the pointer type, since the wrapper keeps each handle in an int.
 */
#include <float.h>
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

enum { WORLD = 1, SHAPE, BODY, PAIR, CONTACT, HINGE, VEHICLE, TIRE, RAGDOLL, BONE };

#define H( p ) ( (int)(intptr_t)( p ) )
#define P( h ) ( (void *)(intptr_t)( h ) )

/* The head of every object: its kind, its handle, the world it lives in and the object that it is a
   part of (a ragdoll's bone, a vehicle's tire), else 0. */
typedef struct { int kind, id, world, owner; } Obj;

typedef struct { Obj o; float minFrameRate, lastStep; int groups; } World;
typedef struct { int count, attribute; float *vertex, box[6]; } Face;
typedef struct { Obj o; int refs, building, faceCount, childCount, *children; Face *faces; } Shape;
typedef struct { Obj o; int shape, group, frozen, autoFreeze; unsigned continuous; float mass, inertia[3], linearDamping, matrix[16], velocity[3], omega[3]; } Body;
typedef int ( *BeginCallback )( void *material, void *body0, void *body1 );
typedef int ( *ProcessCallback )( void *material, void *contact );
typedef void ( *EndCallback )( void *material );
/* The settings of two material groups, and the one contact, used again at each pass, that their
   callbacks are handed. */
typedef struct { Obj o; int id0, id1, collidable, contact; float staticFriction, kineticFriction, elasticity, softness; void *userData; BeginCallback begin; ProcessCallback process; EndCallback end; } Pair;
typedef struct { Obj o; int body0, body1, rejected; float position[3], normal[3], dir0[3], dir1[3]; } Contact;
typedef struct { Obj o; int child, parent; float pivot[3], pin[3]; } Hinge;
typedef struct { Obj o; int building; } RagDoll;
typedef struct { Obj o; int parent, id, shape, body; void *userData; float mass, matrix[16], global[16], size[3]; } Bone;
typedef struct { Obj o; int body; float up[3]; } Vehicle;
typedef struct { Obj o; int collisionID; void *userData; float matrix[16], pin[3], mass, width, radius, shock, spring, length, steer, torque, brake, brakeTorque, maxSideSpeed, sideCoefficient, maxLongitudinalSpeed, longitudinalCoefficient, omega, load; } Tire;

static Obj **objects;
static int counter;

static const float identity[16] = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

/* Makes a zeroed object of the given kind and hands it the next handle. */
static void *make( size_t size, int kind, int world )
{
	Obj *o = calloc( 1, size );
	objects = realloc( objects, ( counter + 2 ) * sizeof *objects );
	objects[++counter] = o;
	o->kind = kind;
	o->id = counter;
	o->world = world;
	return o;
}

/* The live object behind a handle, or NULL where the handle is of another kind or freed. */
static void *get( int h, int kind )
{
	return h > 0 && h <= counter && objects[h] && objects[h]->kind == kind ? objects[h] : NULL;
}

/* The handle of the next live object of a kind after handle h, in the order they were made, whose
   world is world; 0 after the last. */
static int next( int h, int kind, int world )
{
	while( ++h <= counter )
		if( get( h, kind ) && objects[h]->world == world )
			return h;
	return 0;
}

/* The handle of owner's next part of a kind after handle h, in the order they were added; 0 after the last. */
static int nextPart( Obj *owner, int kind, int h )
{
	while( ( h = next( h, kind, owner->world ) ) && objects[h]->owner != owner->id )
		;
	return h;
}

static void forget( void *o )
{
	objects[( (Obj *)o )->id] = NULL;
	free( o );
}

static void freeShape( Shape *s, int releaseChildren );

static void releaseShape( int h )
{
	Shape *s = get( h, SHAPE );
	if( s && --s->refs == 0 )
		freeShape( s, 1 );
}

static void freeShape( Shape *s, int releaseChildren )
{
	for( int i = 0; i < s->faceCount; ++i )
		free( s->faces[i].vertex );
	for( int i = 0; releaseChildren && i < s->childCount; ++i )
		releaseShape( s->children[i] );
	free( s->faces );
	free( s->children );
	forget( s );
}

/* Makes box (min xyz, max xyz) empty, so that it holds nothing until it grows. */
static void empty( float *box )
{
	box[0] = box[1] = box[2] = FLT_MAX;
	box[3] = box[4] = box[5] = -FLT_MAX;
}

/* Widens box (min xyz, max xyz) to hold other. */
static void grow( float *box, const float *other )
{
	for( int k = 0; k < 3; ++k ) {
		box[k] = fminf( box[k], other[k] );
		box[k + 3] = fmaxf( box[k + 3], other[k + 3] );
	}
}

/* A shape's box: its faces' boxes and its children's; empty where it has neither. */
static void shapeBox( Shape *s, float *box )
{
	float child[6];
	empty( box );
	for( int i = 0; s && i < s->faceCount; ++i )
		grow( box, s->faces[i].box );
	for( int i = 0; s && i < s->childCount; ++i ) {
		shapeBox( get( s->children[i], SHAPE ), child );
		grow( box, child );
	}
}

static Shape *newShape( int world )
{
	Shape *s = make( sizeof( Shape ), SHAPE, world );
	s->refs = 1;
	return s;
}

static Body *newBody( int world, int shape )
{
	Body *b = make( sizeof( Body ), BODY, world );
	Shape *s = get( shape, SHAPE );
	if( s )
		s->refs++;
	b->shape = shape;
	memcpy( b->matrix, identity, sizeof identity );
	return b;
}

/* The body's box: its shape's box moved by the body's position. */
static void bodyBox( Body *b, float *box )
{
	shapeBox( get( b->shape, SHAPE ), box );
	for( int k = 0; k < 6; ++k )
		box[k] += b->matrix[12 + k % 3];
}

/* The settings of two groups, the same for (id0, id1) and (id1, id0); made, collidable, where asked. */
static Pair *pair( int world, int id0, int id1, int create )
{
	for( int h = next( 0, PAIR, world ); h; h = next( h, PAIR, world ) ) {
		Pair *p = get( h, PAIR );
		if( ( p->id0 == id0 && p->id1 == id1 ) || ( p->id0 == id1 && p->id1 == id0 ) )
			return p;
	}
	if( !create )
		return NULL;
	Pair *p = make( sizeof( Pair ), PAIR, world );
	p->id0 = id0;
	p->id1 = id1;
	p->collidable = 1;
	return p;
}

/* Hands each two bodies whose boxes overlap or touch, in the order they were made, to their pair's
   callbacks, with one contact at the centre of the overlap. */
static void contacts( int world )
{
	for( int i = next( 0, BODY, world ); i; i = next( i, BODY, world ) )
		for( int j = next( i, BODY, world ); j && get( i, BODY ); j = next( j, BODY, world ) ) {
			Body *a = get( i, BODY ), *b = get( j, BODY );
			float boxA[6], boxB[6], low[3], high[3];
			int touch = 1, thin = 0;
			if( ( a->frozen && b->frozen ) || ( a->mass == 0 && b->mass == 0 ) )
				continue;
			bodyBox( a, boxA );
			bodyBox( b, boxB );
			for( int k = 0; k < 3; ++k ) {
				low[k] = fmaxf( boxA[k], boxB[k] );
				high[k] = fminf( boxA[k + 3], boxB[k + 3] );
				touch = touch && low[k] <= high[k];
				if( high[k] - low[k] < high[thin] - low[thin] )
					thin = k;
			}
			Pair *p = pair( world, a->group, b->group, 0 );
			if( !touch || !p || !p->collidable || !p->begin )
				continue;
			Contact *c = get( p->contact, CONTACT );
			if( !c )
				c = make( sizeof( Contact ), CONTACT, world );
			memset( (char *)c + sizeof( Obj ), 0, sizeof( Contact ) - sizeof( Obj ) );
			c->body0 = i;
			c->body1 = j;
			for( int k = 0; k < 3; ++k )
				c->position[k] = ( low[k] + high[k] ) / 2;
			c->normal[thin] = boxA[thin] + boxA[thin + 3] >= boxB[thin] + boxB[thin + 3] ? 1 : -1;
			c->dir0[( thin + 1 ) % 3] = 1;
			c->dir1[( thin + 2 ) % 3] = 1;
			p->contact = c->o.id;
			if( p->begin( P( p->o.id ), P( i ), P( j ) ) )
				p->process( P( p->o.id ), P( c->o.id ) );
			p->end( P( p->o.id ) );
		}
}

static void destroyBody( Body *b )
{
	releaseShape( b->shape );
	forget( b );
}

void *NewtonCreate( int allocator, int deallocator )
{
	World *w = make( sizeof( World ), WORLD, 0 );
	w->o.world = w->o.id;
	w->minFrameRate = 60;
	return P( w->o.id );
}

/* Frees the world and every object made in it; they all go, so no reference is counted down. */
void NewtonDestroy( void *world )
{
	for( int h = 1; h <= counter; ++h ) {
		Obj *o = objects[h];
		if( !o || o->world != H( world ) )
			continue;
		if( o->kind == SHAPE )
			freeShape( (Shape *)o, 0 );
		else
			forget( o );
	}
}

void NewtonSetMinimumFrameRate( void *world, float frameRate )
{
	( (World *)get( H( world ), WORLD ) )->minFrameRate = frameRate;
}

static void turnTires( int world, float step );

/* Steps the world in equal substeps, none longer than 1 / the minimum frame rate. */
void NewtonUpdate( void *world, float timestep )
{
	World *w = get( H( world ), WORLD );
	int steps = (int)ceilf( timestep * w->minFrameRate - 1e-3f );
	if( steps < 1 )
		steps = 1;
	float step = timestep / steps;
	for( int i = 0; i < steps; ++i ) {
		contacts( H( world ) );
		turnTires( H( world ), step );
		w->lastStep = step;
	}
}

void NewtonDestroyAllBodies( void *world )
{
	for( int h = next( 0, BODY, H( world ) ); h; h = next( h, BODY, H( world ) ) )
		destroyBody( get( h, BODY ) );
}

void *NewtonCreateTreeCollision( void *world, void *callback )
{
	return P( newShape( H( world ) )->o.id );
}

void NewtonTreeCollisionBeginBuild( void *tree )
{
	Shape *s = get( H( tree ), SHAPE );
	for( int i = 0; i < s->faceCount; ++i )
		free( s->faces[i].vertex );
	s->faceCount = 0;
	s->building = 1;
}

void NewtonTreeCollisionAddFace( void *tree, int vertexCount, float *vertex, int strideInBytes, int faceAttribute )
{
	Shape *s = get( H( tree ), SHAPE );
	if( !s->building )
		return;
	s->faces = realloc( s->faces, ( s->faceCount + 1 ) * sizeof( Face ) );
	Face *f = &s->faces[s->faceCount++];
	f->count = vertexCount;
	f->attribute = faceAttribute;
	f->vertex = malloc( vertexCount * 3 * sizeof( float ) );
	empty( f->box );
	for( int i = 0; i < vertexCount; ++i ) {
		float *v = f->vertex + i * 3;
		memcpy( v, (char *)vertex + i * strideInBytes, 3 * sizeof( float ) );
		float point[6] = { v[0], v[1], v[2], v[0], v[1], v[2] };
		grow( f->box, point );
	}
}

void NewtonTreeCollisionEndBuild( void *tree, int optimize )
{
	( (Shape *)get( H( tree ), SHAPE ) )->building = 0;
}

/* A compound holds a reference on each child, so its children live while it does. */
void *NewtonCreateCompoundCollision( void *world, int count, void **array )
{
	Shape *s = newShape( H( world ) );
	s->children = malloc( count * sizeof( int ) );
	for( int i = 0; i < count; ++i ) {
		Shape *child = get( H( array[i] ), SHAPE );
		if( !child )
			continue;
		child->refs++;
		s->children[s->childCount++] = child->o.id;
	}
	return P( s->o.id );
}

void NewtonReleaseCollision( void *world, void *collision )
{
	releaseShape( H( collision ) );
}

void *NewtonCreateBody( void *world, void *collision )
{
	return P( newBody( H( world ), H( collision ) )->o.id );
}

void NewtonDestroyBody( void *world, void *body )
{
	destroyBody( get( H( body ), BODY ) );
}

void NewtonBodySetMassMatrix( void *body, float mass, float Ixx, float Iyy, float Izz )
{
	Body *b = get( H( body ), BODY );
	b->mass = mass;
	b->inertia[0] = Ixx;
	b->inertia[1] = Iyy;
	b->inertia[2] = Izz;
}

void NewtonBodyGetMassMatrix( void *body, float *mass, float *Ixx, float *Iyy, float *Izz )
{
	Body *b = get( H( body ), BODY );
	*mass = b->mass;
	*Ixx = b->inertia[0];
	*Iyy = b->inertia[1];
	*Izz = b->inertia[2];
}

void NewtonBodySetLinearDamping( void *body, float linearDamping )
{
	( (Body *)get( H( body ), BODY ) )->linearDamping = linearDamping;
}

float NewtonBodyGetLinearDamping( void *body )
{
	return ( (Body *)get( H( body ), BODY ) )->linearDamping;
}

void NewtonBodySetContinuousCollisionMode( void *body, unsigned state )
{
	( (Body *)get( H( body ), BODY ) )->continuous = state;
}

void NewtonWorldFreezeBody( void *world, void *body )
{
	( (Body *)get( H( body ), BODY ) )->frozen = 1;
}

void NewtonWorldUnfreezeBody( void *world, void *body )
{
	( (Body *)get( H( body ), BODY ) )->frozen = 0;
}

void NewtonBodySetAutoFreeze( void *body, int state )
{
	( (Body *)get( H( body ), BODY ) )->autoFreeze = state;
}

int NewtonMaterialGetDefaultGroupID( void *world )
{
	return 0;
}

int NewtonMaterialCreateGroupID( void *world )
{
	return ++( (World *)get( H( world ), WORLD ) )->groups;
}

/* Leaves only the default group and forgets every pair's settings. */
void NewtonMaterialDestroyAllGroupID( void *world )
{
	( (World *)get( H( world ), WORLD ) )->groups = 0;
	for( int h = next( 0, PAIR, H( world ) ); h; h = next( h, PAIR, H( world ) ) )
		forget( objects[h] );
}

void NewtonMaterialSetDefaultCollidable( void *world, int id0, int id1, int state )
{
	pair( H( world ), id0, id1, 1 )->collidable = state;
}

void NewtonMaterialSetDefaultFriction( void *world, int id0, int id1, float staticFriction, float kineticFriction )
{
	Pair *p = pair( H( world ), id0, id1, 1 );
	p->staticFriction = staticFriction;
	p->kineticFriction = kineticFriction;
}

void NewtonMaterialSetDefaultElasticity( void *world, int id0, int id1, float elasticCoef )
{
	pair( H( world ), id0, id1, 1 )->elasticity = elasticCoef;
}

void NewtonMaterialSetDefaultSoftness( void *world, int id0, int id1, float softnessCoef )
{
	pair( H( world ), id0, id1, 1 )->softness = softnessCoef;
}

void NewtonMaterialSetCollisionCallback( void *world, int id0, int id1, void *userData, BeginCallback begin, ProcessCallback process, EndCallback end )
{
	Pair *p = pair( H( world ), id0, id1, 1 );
	p->userData = userData;
	p->begin = begin;
	p->process = process;
	p->end = end;
}

void NewtonBodySetMaterialGroupID( void *body, int id )
{
	( (Body *)get( H( body ), BODY ) )->group = id;
}

int NewtonBodyGetMaterialGroupID( void *body )
{
	return ( (Body *)get( H( body ), BODY ) )->group;
}

void *NewtonMaterialGetMaterialPairUserData( void *material )
{
	return ( (Pair *)get( H( material ), PAIR ) )->userData;
}

/* The contact that a material's callbacks are handling now. */
static Contact *contactOf( void *material )
{
	return get( ( (Pair *)get( H( material ), PAIR ) )->contact, CONTACT );
}

void NewtonMaterialDisableContact( void *material )
{
	contactOf( material )->rejected = 1;
}

/* The speed of body0 against body1 along a direction. */
static float speedAlong( Contact *c, const float *direction )
{
	Body *a = get( c->body0, BODY ), *b = get( c->body1, BODY );
	float speed = 0;
	for( int k = 0; k < 3; ++k )
		speed += ( a->velocity[k] - b->velocity[k] ) * direction[k];
	return speed;
}

float NewtonMaterialGetContactNormalSpeed( void *material, void *contact )
{
	Contact *c = get( H( contact ), CONTACT );
	return speedAlong( c, c->normal );
}

float NewtonMaterialGetContactTangentSpeed( void *material, void *contact, int index )
{
	Contact *c = get( H( contact ), CONTACT );
	return speedAlong( c, index ? c->dir1 : c->dir0 );
}

void NewtonMaterialGetContactPositionAndNormal( void *material, float *position, float *normal )
{
	Contact *c = contactOf( material );
	memcpy( position, c->position, sizeof c->position );
	memcpy( normal, c->normal, sizeof c->normal );
}

void NewtonMaterialGetContactTangentDirections( void *material, float *dir0, float *dir1 )
{
	Contact *c = contactOf( material );
	memcpy( dir0, c->dir0, sizeof c->dir0 );
	memcpy( dir1, c->dir1, sizeof c->dir1 );
}

/* Finds the shape's first face whose box, moved by offset, holds point, searching a compound's
   children in order, and gives its attribute. */
static int faceAt( Shape *s, const float *offset, const float *point, unsigned *attribute )
{
	for( int i = 0; s && i < s->faceCount; ++i ) {
		int inside = 1;
		for( int k = 0; k < 3; ++k )
			inside = inside && point[k] >= s->faces[i].box[k] + offset[k] - 1e-4f && point[k] <= s->faces[i].box[k + 3] + offset[k] + 1e-4f;
		if( inside ) {
			*attribute = s->faces[i].attribute;
			return 1;
		}
	}
	for( int i = 0; s && i < s->childCount; ++i )
		if( faceAt( get( s->children[i], SHAPE ), offset, point, attribute ) )
			return 1;
	return 0;
}

unsigned NewtonMaterialGetBodyCollisionID( void *material, void *body )
{
	Body *b = get( H( body ), BODY );
	unsigned attribute = 0;
	faceAt( get( b->shape, SHAPE ), b->matrix + 12, contactOf( material )->position, &attribute );
	return attribute;
}

static float dot( const float *a, const float *b )
{
	return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
}

static void cross( const float *a, const float *b, float *out )
{
	for( int k = 0; k < 3; ++k )
		out[k] = a[( k + 1 ) % 3] * b[( k + 2 ) % 3] - a[( k + 2 ) % 3] * b[( k + 1 ) % 3];
}

void *NewtonConstraintCreateHinge( void *world, float *pivotPoint, float *pinDir, void *childBody, void *parentBody )
{
	Hinge *j = make( sizeof( Hinge ), HINGE, H( world ) );
	float length = sqrtf( dot( pinDir, pinDir ) );
	for( int k = 0; k < 3; ++k ) {
		j->pivot[k] = pivotPoint[k];
		j->pin[k] = pinDir[k] / length;
	}
	j->child = H( childBody );
	j->parent = H( parentBody );
	return P( j->o.id );
}

/* The child's turn about the pin relative to the parent, or to the world where there is none: a line
   across the pin, turned by the child's rotation and back by the parent's, against itself. */
float NewtonHingeGetJointAngle( void *joint )
{
	Hinge *j = get( H( joint ), HINGE );
	Body *child = get( j->child, BODY ), *parent = get( j->parent, BODY );
	const float *c = child ? child->matrix : identity, *p = parent ? parent->matrix : identity;
	float axis[3] = { 0, 0, 0 }, across[3], turned[3] = { 0, 0, 0 }, back[3] = { 0, 0, 0 }, normal[3];
	axis[fabsf( j->pin[0] ) < 0.6f ? 0 : 1] = 1;
	cross( j->pin, axis, across );
	for( int k = 0; k < 3; ++k )
		for( int i = 0; i < 3; ++i )
			turned[k] += across[i] * c[i * 4 + k];
	for( int k = 0; k < 3; ++k )
		for( int i = 0; i < 3; ++i )
			back[k] += turned[i] * p[k * 4 + i];
	cross( across, back, normal );
	return atan2f( dot( j->pin, normal ), dot( across, back ) );
}

/* The difference of the child's and the parent's angular velocities along the pin. */
float NewtonHingeGetJointOmega( void *joint )
{
	Hinge *j = get( H( joint ), HINGE );
	Body *child = get( j->child, BODY ), *parent = get( j->parent, BODY );
	float omega = 0;
	for( int k = 0; k < 3; ++k )
		omega += j->pin[k] * ( ( child ? child->omega[k] : 0 ) - ( parent ? parent->omega[k] : 0 ) );
	return omega;
}

void *NewtonCreateRagDoll( void *world )
{
	return P( ( (RagDoll *)make( sizeof( RagDoll ), RAGDOLL, H( world ) ) )->o.id );
}

void NewtonRagDollBegin( void *ragdoll )
{
	( (RagDoll *)get( H( ragdoll ), RAGDOLL ) )->building = 1;
}

/* A bone holds a reference on its shape while it lives. */
void *NewtonRagDollAddBone( void *ragdoll, void *parent, void *userData, float mass, float *matrix, void *collision, float *size )
{
	RagDoll *r = get( H( ragdoll ), RAGDOLL );
	if( !r->building )
		return NULL;
	Bone *b = make( sizeof( Bone ), BONE, r->o.world );
	Shape *s = get( H( collision ), SHAPE );
	if( s )
		s->refs++;
	b->o.owner = r->o.id;
	b->parent = H( parent );
	b->userData = userData;
	b->mass = mass;
	b->shape = H( collision );
	memcpy( b->matrix, matrix, sizeof b->matrix );
	memcpy( b->size, size, sizeof b->size );
	return P( b->o.id );
}

/* Makes one body per bone, with its shape and mass, at its global matrix: its local matrix times its
   parent's global matrix. */
void NewtonRagDollEnd( void *ragdoll )
{
	RagDoll *r = get( H( ragdoll ), RAGDOLL );
	r->building = 0;
	for( int h = nextPart( &r->o, BONE, 0 ); h; h = nextPart( &r->o, BONE, h ) ) {
		Bone *b = get( h, BONE ), *parent = get( b->parent, BONE );
		if( b->body )
			continue;
		const float *p = parent ? parent->global : identity;
		for( int i = 0; i < 4; ++i )
			for( int j = 0; j < 4; ++j ) {
				b->global[i * 4 + j] = 0;
				for( int k = 0; k < 4; ++k )
					b->global[i * 4 + j] += b->matrix[i * 4 + k] * p[k * 4 + j];
			}
		Body *body = newBody( r->o.world, b->shape );
		body->mass = b->mass;
		memcpy( body->matrix, b->global, sizeof b->global );
		b->body = body->o.id;
	}
}

/* Frees the ragdoll, its bones and their bodies. */
void NewtonDestroyRagDoll( void *world, void *ragdoll )
{
	RagDoll *r = get( H( ragdoll ), RAGDOLL );
	for( int h = nextPart( &r->o, BONE, 0 ); h; h = nextPart( &r->o, BONE, h ) ) {
		Bone *b = get( h, BONE );
		Body *body = get( b->body, BODY );
		if( body )
			destroyBody( body );
		releaseShape( b->shape );
		forget( b );
	}
	forget( r );
}

void *NewtonRagDollBoneGetUserData( void *bone )
{
	return ( (Bone *)get( H( bone ), BONE ) )->userData;
}

void NewtonRagDollBoneSetID( void *bone, int id )
{
	( (Bone *)get( H( bone ), BONE ) )->id = id;
}

void *NewtonRagDollFindBone( void *ragdoll, int id )
{
	RagDoll *r = get( H( ragdoll ), RAGDOLL );
	for( int h = nextPart( &r->o, BONE, 0 ); h; h = nextPart( &r->o, BONE, h ) )
		if( ( (Bone *)objects[h] )->id == id )
			return P( h );
	return NULL;
}

void *NewtonRagDollBoneGetBody( void *bone )
{
	return P( ( (Bone *)get( H( bone ), BONE ) )->body );
}

void *NewtonConstraintCreateVehicle( void *world, float *upDir, void *body )
{
	Vehicle *v = make( sizeof( Vehicle ), VEHICLE, H( world ) );
	memcpy( v->up, upDir, sizeof v->up );
	v->body = H( body );
	return P( v->o.id );
}

int NewtonVehicleAddTire( void *vehicle, float *matrix, float *pin, float mass, float width, float radius, float suspensionShock, float suspensionSpring, float suspensionLength, void *userData, int collisionID )
{
	Vehicle *v = get( H( vehicle ), VEHICLE );
	Tire *t = make( sizeof( Tire ), TIRE, v->o.world );
	t->o.owner = v->o.id;
	memcpy( t->matrix, matrix, sizeof t->matrix );
	memcpy( t->pin, pin, sizeof t->pin );
	t->mass = mass;
	t->width = width;
	t->radius = radius;
	t->shock = suspensionShock;
	t->spring = suspensionSpring;
	t->length = suspensionLength;
	t->userData = userData;
	t->collisionID = collisionID;
	return t->o.id;
}

static Tire *tire( int id )
{
	return get( id, TIRE );
}

/* Turns each tire of the world for one substep: its torque speeds it up, its brake slows it down,
   never past zero. */
static void turnTires( int world, float step )
{
	for( int h = next( 0, TIRE, world ); h; h = next( h, TIRE, world ) ) {
		Tire *t = tire( h );
		float inertia = t->mass * t->radius * t->radius / 2;
		if( inertia > 0 )
			t->omega += t->torque / inertia * step;
		float slower = fabsf( t->omega ) - t->brake * step;
		t->omega = slower > 0 ? copysignf( slower, t->omega ) : 0;
	}
}

/* Sets every tire's omega, torque and brake back to zero. */
void NewtonVehicleReset( void *vehicle )
{
	Vehicle *v = get( H( vehicle ), VEHICLE );
	for( int h = nextPart( &v->o, TIRE, 0 ); h; h = nextPart( &v->o, TIRE, h ) ) {
		Tire *t = tire( h );
		t->omega = t->torque = t->brake = t->brakeTorque = 0;
	}
}

void NewtonVehicleRemoveTire( void *vehicle, int tireId )
{
	forget( tire( tireId ) );
}

/* Shares the body's weight under gravity evenly among the tires. */
void NewtonVehicleBalanceTires( void *vehicle, float gravity )
{
	Vehicle *v = get( H( vehicle ), VEHICLE );
	Body *b = get( v->body, BODY );
	int count = 0;
	for( int h = nextPart( &v->o, TIRE, 0 ); h; h = nextPart( &v->o, TIRE, h ) )
		count++;
	for( int h = nextPart( &v->o, TIRE, 0 ); h; h = nextPart( &v->o, TIRE, h ) )
		tire( h )->load = ( b ? b->mass : 0 ) * gravity / count;
}

int NewtonVehicleGetFirstTireID( void *vehicle )
{
	return nextPart( get( H( vehicle ), VEHICLE ), TIRE, 0 );
}

int NewtonVehicleGetNextTireID( void *vehicle, int tireId )
{
	return nextPart( get( H( vehicle ), VEHICLE ), TIRE, tireId );
}

void *NewtonVehicleGetTireUserData( void *vehicle, int tireId )
{
	return tire( tireId )->userData;
}

float NewtonVehicleGetTireSteerAngle( void *vehicle, int tireId )
{
	return tire( tireId )->steer;
}

void NewtonVehicleSetTireSteerAngle( void *vehicle, int tireId, float angle )
{
	tire( tireId )->steer = angle;
}

void NewtonVehicleSetTireTorque( void *vehicle, int tireId, float torque )
{
	tire( tireId )->torque = torque;
}

float NewtonVehicleGetTireOmega( void *vehicle, int tireId )
{
	return tire( tireId )->omega;
}

float NewtonVehicleGetTireNormalLoad( void *vehicle, int tireId )
{
	return tire( tireId )->load;
}

void NewtonVehicleTireSetBrakeAcceleration( void *vehicle, int tireId, float acceleration, float maxFrictionTorque )
{
	Tire *t = tire( tireId );
	t->brake = acceleration;
	t->brakeTorque = maxFrictionTorque;
}

/* The braking that would stop the tire in one substep as long as the last one. */
float NewtonVehicleTireCalculateMaxBrakeAcceleration( void *vehicle, int tireId )
{
	Tire *t = tire( tireId );
	World *w = get( t->o.world, WORLD );
	return w->lastStep > 0 ? fabsf( t->omega ) / w->lastStep : 0;
}

float NewtonVehicleGetTireLateralSpeed( void *vehicle, int tireId )
{
	Tire *t = tire( tireId );
	return t->omega * t->radius * sinf( t->steer );
}

float NewtonVehicleGetTireLongitudinalSpeed( void *vehicle, int tireId )
{
	Tire *t = tire( tireId );
	return t->omega * t->radius * cosf( t->steer );
}

void NewtonVehicleSetTireMaxSideSleepSpeed( void *vehicle, int tireId, float speed )
{
	tire( tireId )->maxSideSpeed = speed;
}

void NewtonVehicleSetTireSideSleepCoeficient( void *vehicle, int tireId, float coefficient )
{
	tire( tireId )->sideCoefficient = coefficient;
}

void NewtonVehicleSetTireMaxLongitudinalSlideSpeed( void *vehicle, int tireId, float speed )
{
	tire( tireId )->maxLongitudinalSpeed = speed;
}

void NewtonVehicleSetTireLongitudinalSlideCoeficient( void *vehicle, int tireId, float coefficient )
{
	tire( tireId )->longitudinalCoefficient = coefficient;
}

int NewtonVehicleTireIsAirBorne( void *vehicle, int tireId )
{
	return tire( tireId )->load == 0;
}

int NewtonVehicleTireLostSideGrip( void *vehicle, int tireId )
{
	return fabsf( NewtonVehicleGetTireLateralSpeed( vehicle, tireId ) ) > tire( tireId )->maxSideSpeed;
}

int NewtonVehicleTireLostTraction( void *vehicle, int tireId )
{
	return fabsf( NewtonVehicleGetTireLongitudinalSpeed( vehicle, tireId ) ) > tire( tireId )->maxLongitudinalSpeed;
}
