/*
 * Declares the entry points into the native Newton physics library and into the C runtime's malloc
 * and free, and sends the engine's material contact events back to managed handlers. Each native
 * object (world, collision, body, joint, rag doll, bone, material, contact) crosses the boundary
 * as a raw pointer, so callers need an unsafe context and must keep the world pointer from
 * NewtonCreate until NewtonDestroy. For contacts, the engine calls three static delegates. Each
 * one reads the material pair's user-data pointer as an integer key and forwards the call, with
 * pointers narrowed to int, to a handler stored under that key in one of three tables on Newton.
 */
using Microsoft.VisualC;
using NewtonWrapper;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Has no instance members: every member is public and static, so other code calls it as
/// Module.Name and no Module object is ever needed to reach the engine.
/// </summary>
internal class Module
{
	/// <summary>
	/// Each import here pairs DllImport with SuppressUnmanagedCodeSecurity, which skips the
	/// unmanaged-code permission stack walk on every call, and with PreserveSig, which returns
	/// native results as they are and does not translate them into exceptions. NewtonDestroy
	/// releases the world, so it must come after every other call that takes that world pointer,
	/// including the body, collision and rag doll destroy calls.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonDestroy(NewtonWorld* p0);

	/// <summary>
	/// The returned world pointer is the first argument of most calls below. The two int arguments
	/// go to the engine unchanged.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonWorld *NewtonCreate(int p0, int p1);

	/// <summary>
	/// The float is the time step for one update, in seconds. A 60 Hz loop passes 1/60, about
	/// 0.0167.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonUpdate(NewtonWorld* p0, float p1);

	/// <summary>
	/// Takes a rate, not a step. A minimum of 60 frames per second matches the 0.0167 second step
	/// in the example above.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonSetMinimumFrameRate(NewtonWorld* p0, float p1);

	/// <summary>
	/// Clears every body in the given world in one call, so body pointers kept elsewhere must not
	/// be used after it.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonDestroyAllBodies(NewtonWorld* p0);

	/// <summary>
	/// Box and sphere creation take three float sizes by value and a float pointer for the last
	/// argument. That buffer must not move during the call, which a fixed statement or stackalloc
	/// provides.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonCollision *NewtonCreateBox(NewtonWorld* p0, float p1, float p2, float p3, float *p4);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonCollision *NewtonCreateSphere(NewtonWorld* p0, float p1, float p2, float p3, float *p4);

	/// <summary>
	/// malloc and free come from the C runtime and not from Newton. Memory from malloc is not
	/// tracked by the garbage collector and must be handed to free once and only once.
	/// </summary>
	[DllImport("libc")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void free(void* p0);

	/// <summary>
	/// Takes a count and a pointer to an array of that many collision pointers. An array built with
	/// malloc needs count times sizeof(void*) bytes: three entries take 24 bytes in a 64-bit
	/// process and 12 in a 32-bit one.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonCollision *NewtonCreateCompoundCollision(NewtonWorld* p0, int p1, NewtonCollision** p2);

	/// <summary>
	/// The size is unsigned, so a negative int byte count cast to uint becomes a very large
	/// request. For example, -1 becomes 4294967295.
	/// </summary>
	[DllImport("libc")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void* malloc(uint p0);

	/// <summary>
	/// Releases the collision through the world that created it, so both pointers must still be
	/// valid here.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonReleaseCollision(NewtonWorld* p0, NewtonCollision* p1);

	/// <summary>
	/// Returns an empty tree collision. Its faces are added by the three build calls that follow.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonCollision *NewtonCreateTreeCollision(NewtonWorld* p0, void* p1);

	/// <summary>
	/// Faces are added between BeginBuild and EndBuild on the same collision pointer. The tree is
	/// not ready for a body until EndBuild has run.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonTreeCollisionBeginBuild(NewtonCollision* p0);

	/// <summary>
	/// Takes a vertex count, a float pointer to the vertices, a stride in bytes and a face
	/// attribute. A triangle of three tightly packed x, y, z points is count 3, nine floats and
	/// stride 12.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonTreeCollisionAddFace(NewtonCollision* p0, int p1, float* p2, int p3, int p4);

	/// <summary>
	/// Closes the build started by BeginBuild. The int argument goes to the engine unchanged.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonTreeCollisionEndBuild(NewtonCollision* p0, int p1);

	/// <summary>
	/// A body is built from a world and a collision, so the collision must exist first.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonBody *NewtonCreateBody(NewtonWorld* p0, NewtonCollision* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonDestroyBody(NewtonWorld* p0, NewtonBody* p1);

	/// <summary>
	/// Takes the mass and three inertia values by value. The Get form below writes the same four
	/// values through four pointers, each of which must point at a writable float.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetMassMatrix(NewtonBody* p0, float p1, float p2, float p3, float p4);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyGetMassMatrix(NewtonBody* p0, float* p1, float* p2, float* p3, float* p4);

	/// <summary>
	/// Matrices travel as a float pointer in both directions. For the getter, the buffer must be
	/// large enough for everything the engine writes.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetMatrix(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyGetMatrix(NewtonBody* p0, float* p1);

	/// <summary>
	/// Velocity and omega use the same pattern as the matrix calls: set reads a float buffer and
	/// get writes into one.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetVelocity(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyGetVelocity(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetOmega(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyGetOmega(NewtonBody* p0, float* p1);

	/// <summary>
	/// Linear damping is a single float passed by value and returned by value. Angular damping
	/// below passes through a pointer both ways.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetLinearDamping(NewtonBody* p0, float p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonBodyGetLinearDamping(NewtonBody* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetAngularDamping(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyGetAngularDamping(NewtonBody* p0, float* p1);

	/// <summary>
	/// Takes two float pointers. Both buffers must stay fixed for the duration of the call.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonAddBodyImpulse(NewtonBody* p0, float* p1, float* p2);

	/// <summary>
	/// The mode is a uint, so a C# bool or int must be converted before the call.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetContinuousCollisionMode(NewtonBody* p0, uint p1);

	/// <summary>
	/// SetForce and AddForce, and SetTorque and AddTorque, share one signature each. Choosing the
	/// Set form or the Add form decides whether earlier values for the body are replaced or kept.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetForce(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyAddForce(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetTorque(NewtonBody* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodyAddTorque(NewtonBody* p0, float* p1);

	/// <summary>
	/// Takes two float pointers for the joint frame and two body pointers. The returned joint
	/// pointer is what the hinge query calls below expect.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonJoint *NewtonConstraintCreateHinge(NewtonWorld* p0, float* p1, float* p2, NewtonBody* p3, NewtonBody* p4);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonHingeGetJointAngle(NewtonJoint* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonHingeGetJointOmega(NewtonJoint* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonHingeGetJointForce(NewtonJoint* p0, float* p1);

	/// <summary>
	/// Takes one float pointer and two body pointers. The ball query calls write their results
	/// through float pointers, not as return values.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] 
	public unsafe static extern NewtonJoint *NewtonConstraintCreateBall(NewtonWorld* p0, float* p1, NewtonBody* p2, NewtonBody* p3);

	/// <summary>
	/// The cone limits are set with one float pointer and two floats by value.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBallSetConeLimits(NewtonJoint* p0, float* p1, float p2, float p3);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBallGetJointAngle(NewtonJoint* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBallGetJointOmega(NewtonJoint* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBallGetJointForce(NewtonJoint* p0, float* p1);

	/// <summary>
	/// Freezing and unfreezing go through the world, while the auto-freeze switch goes straight to
	/// the body.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonWorldFreezeBody(NewtonWorld* p0, NewtonBody* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonWorldUnfreezeBody(NewtonWorld* p0, NewtonBody* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetAutoFreeze(NewtonBody* p0, int p1);

	/// <summary>
	/// Material group IDs are plain ints. Every SetDefault call below takes two of them, one for
	/// each side of a material pair.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonMaterialGetDefaultGroupID(NewtonWorld* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonMaterialCreateGroupID(NewtonWorld* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialDestroyAllGroupID(NewtonWorld* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialSetDefaultCollidable(NewtonWorld* p0, int p1, int p2, int p3);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialSetDefaultFriction(NewtonWorld* p0, int p1, int p2, float p3, float p4);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialSetDefaultElasticity(NewtonWorld* p0, int p1, int p2, float p3);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialSetDefaultSoftness(NewtonWorld* p0, int p1, int p2, float p3);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonBodySetMaterialGroupID(NewtonBody* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonBodyGetMaterialGroupID(NewtonBody* p0);

	/// <summary>
	/// Returns the pointer stored for a material pair. The three contact handlers at the end of
	/// this class read it back as an integer key.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void* NewtonMaterialGetMaterialPairUserData(NewtonMaterial* p0);

	/// <summary>
	/// The last three parameters are managed delegate types, which the marshaler turns into native
	/// function pointers. Whatever the engine keeps must stay reachable for as long as it may be
	/// called.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialSetCollisionCallback(NewtonWorld* p0, int p1, int p2, void* p3, ContactBeginCallback p4, ContactProcessCallback p5, ContactEndCallback p6);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialDisableContact(NewtonMaterial* p0);

	/// <summary>
	/// These contact queries take the material pointer and, for the speed queries, a contact
	/// pointer. Position, normal and tangent directions are written through two float pointers
	/// each.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonMaterialGetContactNormalSpeed(NewtonMaterial* p0, NewtonContact* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonMaterialGetContactTangentSpeed(NewtonMaterial* p0, NewtonContact* p1, int p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialGetContactPositionAndNormal(NewtonMaterial* p0, float* p1, float* p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonMaterialGetContactTangentDirections(NewtonMaterial* p0, float* p1, float* p2);

	/// <summary>
	/// Returns a uint for the given material and body.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern uint NewtonMaterialGetBodyCollisionID(NewtonMaterial* p0, NewtonBody* p1);

	/// <summary>
	/// Returns a float and writes further results through two float pointers and an int pointer,
	/// all of which must be writable.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonCollisionRayCast(NewtonCollision* p0, float* p1, float* p2, float* p3, int* p4);

	/// <summary>
	/// The vehicle joint returned here is the first argument of every NewtonVehicle call that
	/// follows.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonJoint *NewtonConstraintCreateVehicle(NewtonWorld* p0, float* p1, NewtonBody* p2);

	/// <summary>
	/// Adds one tire from two float pointers, six floats, a user-data pointer and an int. It
	/// returns the int ID that the tire calls below take as their second argument.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleAddTire(NewtonJoint* p0, float* p1, float* p2, float p3, float p4, float p5, float p6, float p7, float p8, void* p9, int p10);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleReset(NewtonJoint* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleRemoveTire(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleBalanceTires(NewtonJoint* p0, float p1);

	/// <summary>
	/// Tires are walked by passing each returned ID back into GetNextTireID, starting from
	/// GetFirstTireID.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleGetFirstTireID(NewtonJoint* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleGetNextTireID(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void* NewtonVehicleGetTireUserData(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleGetTireMatrix(NewtonJoint* p0, int p1, float* p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleGetTireSteerAngle(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireSteerAngle(NewtonJoint* p0, int p1, float p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireTorque(NewtonJoint* p0, int p1, float p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleGetTireOmega(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleGetTireNormalLoad(NewtonJoint* p0, int p1);

	/// <summary>
	/// Takes two floats after the tire ID. The Calculate call below returns a single float for one
	/// tire.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleTireSetBrakeAcceleration(NewtonJoint* p0, int p1, float p2, float p3);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleTireCalculateMaxBrakeAcceleration(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleGetTireLateralSpeed(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float NewtonVehicleGetTireLongitudinalSpeed(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireMaxSideSleepSpeed(NewtonJoint* p0, int p1, float p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireSideSleepCoeficient(NewtonJoint* p0, int p1, float p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireMaxLongitudinalSlideSpeed(NewtonJoint* p0, int p1, float p2);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonVehicleSetTireLongitudinalSlideCoeficient(NewtonJoint* p0, int p1, float p2);	

	/// <summary>
	/// These three checks return int, not bool, so C# callers must compare the result against zero.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleTireIsAirBorne(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleTireLostSideGrip(NewtonJoint* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int NewtonVehicleTireLostTraction(NewtonJoint* p0, int p1);

	/// <summary>
	/// The rag doll pointer returned here is passed to Begin, End, AddBone, FindBone and to
	/// NewtonDestroyRagDoll, which also needs the world.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonRagDoll *NewtonCreateRagDoll(NewtonWorld* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonDestroyRagDoll(NewtonWorld* p0, NewtonRagDoll* p1);

	/// <summary>
	/// Bones are added between Begin and End on the same rag doll.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollBegin(NewtonRagDoll* p0);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollEnd(NewtonRagDoll* p0);

	/// <summary>
	/// Takes the rag doll, a parent bone pointer, a user-data pointer, a float, two float buffers
	/// and a collision. It returns the new bone, which can serve as the parent for the next bone.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonRagDollBone *NewtonRagDollAddBone(NewtonRagDoll* p0, NewtonRagDollBone* p1, void* p2, float p3, float* p4, NewtonCollision* p5, float* p6);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void *NewtonRagDollBoneGetUserData(NewtonRagDollBone* p0);

	/// <summary>
	/// The int ID set here is the one FindBone looks up to return the bone pointer.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollBoneSetID(NewtonRagDollBone* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonRagDollBone *NewtonRagDollFindBone(NewtonRagDoll* p0, int p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern NewtonBody *NewtonRagDollBoneGetBody(NewtonRagDollBone* p0);

	/// <summary>
	/// Passes two float buffers plus five floats by value. Both buffers must stay fixed for the
	/// duration of the call.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollBoneSetLimits(NewtonRagDollBone* p0, float* p1, float p2, float p3, float p4, float* p5, float p6, float p7);

	/// <summary>
	/// Local and global matrices are both written into a caller-supplied float buffer.
	/// </summary>
	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollBoneGetLocalMatrix(NewtonRagDollBone* p0, float* p1);

	[DllImport("Newton")]
	[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void NewtonRagDollBoneGetGlobalMatrix(NewtonRagDollBone* p0, float* p1);

	/// <summary>
	/// The native forms of ContactBegin, ContactProcess and ContactEnd. One delegate of each is kept
	/// in a static field for as long as the program runs, so the function pointer that the engine
	/// holds stays valid.
	/// </summary>
	public unsafe delegate int ContactBeginCallback(NewtonMaterial* material, NewtonBody* body0, NewtonBody* body1);
	/// <summary>
	/// The int returned by the begin and process handlers goes straight back to the engine, so a
	/// managed handler's int result decides what the engine does with the contact.
	/// </summary>
	public unsafe delegate int ContactProcessCallback(NewtonMaterial* material, NewtonContact* contact);
	public unsafe delegate void ContactEndCallback(NewtonMaterial* material);
	/// <summary>
	/// These fields are created once, when the class is first initialised. Pass these fields, not
	/// new delegates made from the method groups, to NewtonMaterialSetCollisionCallback, because a
	/// delegate built inline could be collected once that call returns.
	/// </summary>
	public unsafe static ContactBeginCallback contactBegin = new ContactBeginCallback(ContactBegin);
	public unsafe static ContactProcessCallback contactProcess = new ContactProcessCallback(ContactProcess);
	public unsafe static ContactEndCallback contactEnd = new ContactEndCallback(ContactEnd);

	/// <summary>
	/// Runs when the engine reports the start of a contact for a material pair.
	/// </summary>
	public unsafe static int ContactBegin(NewtonMaterial* material, NewtonBody* body0, NewtonBody* body1)
	{
		// The pair's user-data pointer is reused as a lookup key. Casting it to int keeps only its
		// low 32 bits, so the key stored in the table must be the same int value.
		int key = (int)Module.NewtonMaterialGetMaterialPairUserData(material);
		// A handler must already be stored under this key, and it must be a Newton.ContactBegin,
		// or the cast fails. The material and both bodies reach the handler as ints.
		return ((Newton.ContactBegin)Newton.hashContactBegin[key])((int)material, (int)body0, (int)body1);
	}

	/// <summary>
	/// Same lookup as ContactBegin, but against the process table, with the contact pointer
	/// forwarded as an int.
	/// </summary>
	public unsafe static int ContactProcess(NewtonMaterial* material, NewtonContact* contact)
	{
		// The key comes from the same pair user data, so one key selects the begin, process and
		// end handlers for a pair.
		int key = (int)Module.NewtonMaterialGetMaterialPairUserData(material);
		// The handler's int result is returned unchanged to the engine for this contact.
		return ((Newton.ContactProcess)Newton.hashContactProcess[key])((int)material, (int)contact);
	}

	/// <summary>
	/// Ends the sequence for a pair. There is no result, so nothing from the handler reaches the
	/// engine.
	/// </summary>
	public unsafe static void ContactEnd(NewtonMaterial* material)
	{
		// The end table is searched with the same key, so a pair registered with begin and process
		// handlers also needs an entry here.
		int key = (int)Module.NewtonMaterialGetMaterialPairUserData(material);
		((Newton.ContactEnd)Newton.hashContactEnd[key])((int)material);
	}
}
