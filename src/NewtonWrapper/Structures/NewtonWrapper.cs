/*
 * Exposes a native physics engine to managed code as static methods that take and return plain int
 * handles. Each handle is cast to the matching native pointer type (world, body, collision, joint,
 * material, rag doll or bone) before the call is forwarded to Module. Float arrays are copied into
 * native buffers made by NewS2U, passed to the engine and freed as soon as the call returns, so
 * the engine must copy anything it keeps. Body and joint user data never reaches the engine: it
 * lives in one static Hashtable keyed by handle. Collision handlers are kept in the static contact
 * tables under a counter key, and the engine carries that key as the material pair's user data.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace NewtonWrapper.Structures
{
	/// <summary>
	/// Managed copy of a native slider update descriptor. FromUnmanaged copies each float by value,
	/// so this object stays usable after the native descriptor is gone.
	/// </summary>
	public class NewtonHingeSliderUpdate
	{
		/// <summary>
		/// sliderUpdateDesc must point to a live descriptor, because each field is read straight
		/// through the pointer.
		/// </summary>
		unsafe public void FromUnmanaged(NewtonHingeSliderUpdateDescTag* sliderUpdateDesc)
		{
			m_accel = sliderUpdateDesc->m_accel;
			m_minFriction = sliderUpdateDesc->m_minFriction;
			m_maxFriction = sliderUpdateDesc->m_maxFriction;
			m_timestep = sliderUpdateDesc->m_timestep;
		}

		public float	m_accel;
		public float	m_minFriction;
		public float	m_maxFriction;
		public float	m_timestep;
	};
}

namespace NewtonWrapper
{
	public class Newton
	{
		/// <summary>
		/// Reads size floats from native memory into matrix, starting at index 0. matrix must hold
		/// at least size elements, or Marshal.Copy throws.
		/// </summary>
		unsafe private static void CopyU2S( float* fmatrix, float[] matrix, int size )
		{
			Marshal.Copy( new IntPtr( fmatrix ), matrix, 0, size );
		}

		/// <summary>
		/// Writes every element of matrix, so the native block must have room for matrix.Length
		/// floats; a 16-float matrix needs 64 bytes.
		/// </summary>
		unsafe private static void CopyS2U( float[] matrix, float* fmatrix )
		{
			Marshal.Copy( matrix, 0, new IntPtr( fmatrix ), matrix.Length );
		}

		/// <summary>
		/// Copies the whole managed array into a new native buffer of its size, which the caller frees
		/// with Module.free once the engine has taken what it needs.
		/// </summary>
		unsafe private static float* NewS2U( float[] values )
		{
			float* buffer = (float*)Module.malloc( (uint)(values.Length * sizeof( float )) );
			CopyS2U( values, buffer );
			return buffer;
		}

		/// <summary>
		/// Returns the counter's value before the increment, so successive calls give 0, 1, 2 and
		/// so on.
		/// </summary>
		private static int getUniqueNum() 
		{
			return uniqueNum++;
		}

		/// <summary>
		/// malloc and mfree are passed through as ints. The native world pointer comes back cast to
		/// int, and that int is the handle every world method here expects.
		/// </summary>
		unsafe public static int Create( int malloc, int mfree )
		{
			return (int)Module.NewtonCreate( malloc, mfree );
		}

		unsafe public static void Destroy( int world )
		{
			Module.NewtonDestroy( (NewtonWorld*)world );
		}

		unsafe public static void Update( int world, float timestep )
		{
			Module.NewtonUpdate( (NewtonWorld*)world, timestep );
		}
		
		unsafe public static void SetMinimumFrameRate( int world, float frameRate )
		{
			Module.NewtonSetMinimumFrameRate( (NewtonWorld*)world, frameRate );
		}

		unsafe public static void DestroyAllBodies( int world )
		{
			Module.NewtonDestroyAllBodies( (NewtonWorld*)world );
		}

		unsafe public static int CreateCompoundCollision( int world, int cnt, int[] list )
		{
			// The engine takes an array of collision pointers, so the managed handles are copied
			// into a native buffer sized at one pointer per shape, 8 bytes each on a 64-bit
			// machine. cnt must not exceed list.Length.
			NewtonCollision** newtonCollision = (NewtonCollision**)Module.malloc( (uint)(cnt * sizeof( NewtonCollision* )) );
			
			// Each int handle is cast back to the pointer it came from, in list order, so shape i
			// of the compound is list[i].
			for( int i = 0; i < cnt; ++i )
				newtonCollision[i] = (NewtonCollision*)list[i];

			int res = (int)Module.NewtonCreateCompoundCollision( (NewtonWorld*)world, cnt, newtonCollision );

			// The pointer array is freed right after the call, so the engine must already have
			// copied it. The shapes themselves are not released here.
			Module.free( newtonCollision );

			return res;
		}

		unsafe public static void ReleaseCollision( int world, int collision )
		{
			Module.NewtonReleaseCollision( (NewtonWorld*)world, (NewtonCollision*)collision );
		}

		unsafe public static int CreateTreeCollision( int world, int userCallback )
		{
			return (int)Module.NewtonCreateTreeCollision( (NewtonWorld*)world, null );
		}

		unsafe public static void TreeCollisionBeginBuild( int treeCollision )
		{
			Module.NewtonTreeCollisionBeginBuild( (NewtonCollision*)treeCollision );
		}

		unsafe public static void TreeCollisionAddFace( int treeCollision, int vertexCount, float[] vertex, int strideInBytes, int faceAttribute )
		{
			// The buffer holds the whole of vertex, so the engine can read vertexCount vertices at
			// strideInBytes apart from it as long as vertex covers them.
			float* _vertex = NewS2U( vertex );
			Module.NewtonTreeCollisionAddFace( (NewtonCollision*)treeCollision, vertexCount, _vertex, strideInBytes, faceAttribute );
			// The face buffer is freed once the call returns, so the engine must have copied the
			// vertices it needs by then.
			Module.free( _vertex );
		}

		unsafe public static void TreeCollisionEndBuild( int treeCollision, [MarshalAs(UnmanagedType.U1)]bool optimize )
		{
			// optimize is turned into 1 or 0 for the engine's int flag.
			Module.NewtonTreeCollisionEndBuild( (NewtonCollision*)treeCollision, optimize ? 1 : 0 );
		}

		unsafe public static int CreateBody( int world, int collision )
		{
			return (int)Module.NewtonCreateBody( (NewtonWorld*)world, (NewtonCollision*)collision );
		}

		unsafe public static void DestroyBody( int newtonWorld, int body )
		{
			Module.NewtonDestroyBody( (NewtonWorld*)newtonWorld, (NewtonBody*)body );
		}

		unsafe public static void BodySetMassMatrix( int body, float mass, float Ixx, float Iyy, float Izz )
		{
			Module.NewtonBodySetMassMatrix( (NewtonBody*)body, mass, Ixx, Iyy, Izz );
		}

		/// <summary>
		/// All four pointers must point to writable floats, because the engine writes the mass and
		/// the three inertia values through them.
		/// </summary>
		unsafe public static void BodyGetMassMatrix( int body, float* mass, float* Ixx, float* Iyy, float* Izz )
		{
			Module.NewtonBodyGetMassMatrix( (NewtonBody*)body, mass, Ixx, Iyy, Izz );
		}

		/// <summary>
		/// The object is stored only in the managed table, not in the engine. A second call for the
		/// same body replaces the old object: the key is removed first, since Hashtable.Add throws
		/// on a duplicate key.
		/// </summary>
		unsafe public static void BodySetUserData( int body, object obj  )
		{
			if( hashUserData.ContainsKey( body ) )
				hashUserData.Remove( body );
			hashUserData.Add( body, obj );
		}

		unsafe public static object BodyGetUserData( int body )
		{
			// Hashtable answers null for a body that was never given user data, and also after
			// ResetWrapper has replaced the table.
			return hashUserData[body];
		}
		
		unsafe public static void BodySetLinearDamping( int body, float linearDamp )
		{
			Module.NewtonBodySetLinearDamping( (NewtonBody*)body, linearDamp );
		}

		unsafe public static float BodyGetLinearDamping( int body )
		{
			return Module.NewtonBodyGetLinearDamping( (NewtonBody*)body );
		}		

		unsafe public static void BodySetContinuousCollisionMode( int body, [MarshalAs(UnmanagedType.U1)]bool state )
		{
			// state becomes 1u or 0u, the unsigned flag that the engine call takes.
			Module.NewtonBodySetContinuousCollisionMode( (NewtonBody*)body, state ? 1u : 0u );
		}

		/// <summary>
		/// Writes to the same table as BodySetUserData, so the handle value alone selects the
		/// entry.
		/// </summary>
		public static void JointSetUserData( int joint, object obj  )
		{
			if( hashUserData.ContainsKey( joint ) )
				hashUserData.Remove( joint );
			hashUserData.Add( joint, obj );
		}

		public static object JointGetUserData( int joint )
		{
			return hashUserData[joint];
		}

		/// <summary>
		/// pivotPoint and pinDir are 3 floats each. A parentBody of 0 hinges the child to the world.
		/// </summary>
		unsafe public static int ConstraintCreateHinge( int world, float[] pivotPoint, float[] pinDir, int childBody, int parentBody )
		{
			// Each vector takes a 12-byte buffer of 3 floats. Both buffers are freed once the
			// joint exists, and the joint pointer comes back as an int handle.
			float* _pivotPoint = NewS2U( pivotPoint );
			float* _pinDir = NewS2U( pinDir );
			int res = (int)Module.NewtonConstraintCreateHinge( (NewtonWorld*)world, _pivotPoint, _pinDir, (NewtonBody*)childBody, (NewtonBody*)parentBody );
			Module.free( _pivotPoint );
			Module.free( _pinDir );
			return res;
		}

		unsafe public static float HingeGetJointAngle( int joint )
		{
			return Module.NewtonHingeGetJointAngle( (NewtonJoint*)joint ); 
		}

		unsafe public static float HingeGetJointOmega( int joint )
		{
			return Module.NewtonHingeGetJointOmega( (NewtonJoint*)joint ); 		
		}

		unsafe public static void WorldFreezeBody( int world, int body )
		{
			Module.NewtonWorldFreezeBody( (NewtonWorld*)world, (NewtonBody*)body );
		}
		
		unsafe public static void WorldUnfreezeBody( int world, int body )
		{
			Module.NewtonWorldUnfreezeBody( (NewtonWorld*)world, (NewtonBody*)body );
		}

		unsafe public static void BodySetAutoFreeze( int body, int state )
		{
			Module.NewtonBodySetAutoFreeze( (NewtonBody*)body, state );
		}

		unsafe public static int MaterialGetDefaultGroupID( int world )
		{
			return Module.NewtonMaterialGetDefaultGroupID( (NewtonWorld*)world );
		}

		unsafe public static int MaterialCreateGroupID( int world )
		{
			return Module.NewtonMaterialCreateGroupID( (NewtonWorld*)world );
		}

		unsafe public static void MaterialDestroyAllGroupID( int world )
		{
			Module.NewtonMaterialDestroyAllGroupID( (NewtonWorld*)world );
		}

		/// <summary>
		/// id0 and id1 are group ids from MaterialGetDefaultGroupID or MaterialCreateGroupID.
		/// collidable becomes 1 or 0.
		/// </summary>
		unsafe public static void MaterialSetDefaultCollidable( int world, int id0, int id1, [MarshalAs(UnmanagedType.U1)] bool collidable )
		{
			Module.NewtonMaterialSetDefaultCollidable( (NewtonWorld*)world, id0, id1, collidable ? 1 : 0 );
		}

		unsafe public static void MaterialSetDefaultFriction( int world, int id0, int id1, float staticFriction, float kineticFriction )
		{
			Module.NewtonMaterialSetDefaultFriction( (NewtonWorld*)world, id0, id1, staticFriction, kineticFriction );
		}

		unsafe public static void MaterialSetDefaultElasticity( int world, int id0, int id1, float elasticCoef )
		{
			Module.NewtonMaterialSetDefaultElasticity( (NewtonWorld*)world, id0, id1, elasticCoef );
		}

		unsafe public static void MaterialSetDefaultSoftness( int world, int id0, int id1, float softnessCoef )
		{
			Module.NewtonMaterialSetDefaultSoftness( (NewtonWorld*)world, id0, id1, softnessCoef );
		}

		unsafe public static void BodySetMaterialGroupID( int body, int id )
		{
			Module.NewtonBodySetMaterialGroupID( (NewtonBody*)body, id );
		}

		unsafe public static int BodyGetMaterialGroupID( int body )
		{
			return Module.NewtonBodyGetMaterialGroupID( (NewtonBody*)body );
		}

		/// <summary>
		/// Puts the three handlers into the contact tables under a new key and has the engine call
		/// Module.ContactBegin, ContactProcess and ContactEnd for the material pair, with the key as
		/// the pair's user data.
		/// </summary>
		unsafe public static void MaterialSetCollisionCallback( int world, int id0, int id1, ContactBegin begin, ContactProcess process, ContactEnd end )
		{
			// Each call gets a fresh key, so registering the same pair twice adds a second set of
			// entries instead of replacing the first.
			int key = getUniqueNum();
			hashContactBegin.Add( key, begin );
			hashContactProcess.Add( key, process );
			hashContactEnd.Add( key, end );
			// The key is cast to void* to serve as the pair's user data. ResetWrapper leaves the
			// contact tables alone, so these entries outlive a reset.
			Module.NewtonMaterialSetCollisionCallback( (NewtonWorld*)world, id0, id1, (void*)key, Module.contactBegin, Module.contactProcess, Module.contactEnd );
		}

		unsafe public static void MaterialDisableContact( int material )
		{
			Module.NewtonMaterialDisableContact( (NewtonMaterial*)material );
		}

		unsafe public static float MaterialGetContactNormalSpeed( int material, int contact )
		{
			return Module.NewtonMaterialGetContactNormalSpeed( (NewtonMaterial*)material, (NewtonContact*)contact );
		}

		unsafe public static float MaterialGetContactTangentSpeed( int material, int contact, int index )
		{
			return Module.NewtonMaterialGetContactTangentSpeed( (NewtonMaterial*)material, (NewtonContact*)contact, index );
		}

		/// <summary>
		/// position and normal point to float buffers owned by the caller, and the engine writes
		/// into them; nothing is copied into managed arrays here.
		/// </summary>
		unsafe public static void MaterialGetContactPositionAndNormal( int material, float* position, float* normal )
		{
			Module.NewtonMaterialGetContactPositionAndNormal( (NewtonMaterial*)material, position, normal );
		}
		
		unsafe public static void MaterialGetContactTangentDirections( int material, float* dir0, float* dir1 )
		{
			Module.NewtonMaterialGetContactTangentDirections( (NewtonMaterial*)material, dir0, dir1 );
		}
						
		/// <summary>
		/// The engine's unsigned collision id is returned as uint.
		/// </summary>
		unsafe public static uint MaterialGetBodyCollisionID( int material, int body )
		{
			return Module.NewtonMaterialGetBodyCollisionID( (NewtonMaterial*)material, (NewtonBody*)body );
		}
				
		/// <summary>
		/// upDir is 3 floats. The vehicle sits on body and is a joint of the engine.
		/// </summary>
		unsafe public static int ConstraintCreateVehicle( int world, float[] upDir, int body )
		{
			// upDir is copied into a 12-byte buffer that is freed once the vehicle joint exists.
			// The joint pointer comes back as an int handle for the Vehicle methods.
			float* _upDir = NewS2U( upDir );
			int res = (int)Module.NewtonConstraintCreateVehicle( (NewtonWorld*)world, _upDir, (NewtonBody*)body );
			Module.free( _upDir );
			return res;
		}

		/// <summary>
		/// matrix is 16 floats, row by row with the position in the last row; pin is 3 floats. Answers
		/// the new tire's id.
		/// </summary>
		unsafe public static int VehicleAddTire( int vehicle, float[] matrix, float[] pin, float mass, float width, float radius, float suspensionShock, float suspensionSpring, float suspensionLength, int userData, int collisionID )
		{
			// The matrix takes 64 bytes and the pin 12 bytes; both are freed after the engine
			// call.
			float* _matrix = NewS2U( matrix );
			float* _pin = NewS2U( pin );
			// userData is cast to void* and handed to the engine; VehicleGetTireUserData casts it
			// back to int.
			int res = Module.NewtonVehicleAddTire( (NewtonJoint*)vehicle, _matrix, _pin, mass, width, radius, suspensionShock, suspensionSpring, suspensionLength, (void*)userData, collisionID );
			Module.free( _matrix );
			Module.free( _pin );
			return res;
		}

		unsafe public static void VehicleReset( int vehicle )
		{
			Module.NewtonVehicleReset( (NewtonJoint*)vehicle );
		}

		unsafe public static void VehicleRemoveTire( int vehicle, int tireIndex )
		{
			Module.NewtonVehicleRemoveTire( (NewtonJoint*)vehicle, tireIndex );
		}

		unsafe public static void VehicleBalanceTires( int vehicle, float gravityMag )
		{
			Module.NewtonVehicleBalanceTires( (NewtonJoint*)vehicle, gravityMag );
		}

		unsafe public static int VehicleGetFirstTireID( int vehicle )
		{
			// Tire IDs are the engine's int ids, and the enumeration continues through
			// VehicleGetNextTireID.
			return Module.NewtonVehicleGetFirstTireID( (NewtonJoint*)vehicle );
		}

		/// <summary>
		/// Pass each returned id back in as tireId to step through the vehicle's tires.
		/// </summary>
		unsafe public static int VehicleGetNextTireID( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetNextTireID( (NewtonJoint*)vehicle, tireId );
		}

		/// <summary>
		/// Returns the int that was passed as userData to VehicleAddTire for this tire.
		/// </summary>
		unsafe public static int VehicleGetTireUserData( int vehicle, int tireId )
		{
			return (int)Module.NewtonVehicleGetTireUserData( (NewtonJoint*)vehicle, tireId );
		}
		
		unsafe public static float VehicleGetTireSteerAngle( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetTireSteerAngle( (NewtonJoint*)vehicle, tireId );
		}
		
		unsafe public static void VehicleSetTireSteerAngle( int vehicle, int tireId, float angle )
		{
			Module.NewtonVehicleSetTireSteerAngle( (NewtonJoint*)vehicle, tireId, angle );
		}

		unsafe public static void VehicleSetTireTorque( int vehicle, int tireId, float torque )
		{
			Module.NewtonVehicleSetTireTorque( (NewtonJoint*)vehicle, tireId, torque );
		}
		
		unsafe public static float VehicleGetTireOmega( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetTireOmega( (NewtonJoint*)vehicle, tireId );
		}
		
		unsafe public static float VehicleGetTireNormalLoad( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetTireNormalLoad( (NewtonJoint*)vehicle, tireId );
		}

		unsafe public static void VehicleTireSetBrakeAcceleration( int vehicle, int tireId, float acceleration, float maxFrictionTorque )
		{
			Module.NewtonVehicleTireSetBrakeAcceleration( (NewtonJoint*)vehicle, tireId, acceleration, maxFrictionTorque );
		}

		unsafe public static float VehicleTireCalculateMaxBrakeAcceleration( int vehicle, int tireId )
		{
			return Module.NewtonVehicleTireCalculateMaxBrakeAcceleration( (NewtonJoint*)vehicle, tireId );
		}

		unsafe public static float VehicleGetTireLateralSpeed( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetTireLateralSpeed( (NewtonJoint*)vehicle, tireId );
		}

		unsafe public static float VehicleGetTireLongitudinalSpeed( int vehicle, int tireId )
		{
			return Module.NewtonVehicleGetTireLongitudinalSpeed( (NewtonJoint*)vehicle, tireId );
		}

		unsafe public static void VehicleSetTireMaxSideSleepSpeed( int vehicle, int tireId, float speed )
		{
			Module.NewtonVehicleSetTireMaxSideSleepSpeed( (NewtonJoint*)vehicle, tireId, speed );
		}

		unsafe public static void VehicleSetTireSideSleepCoeficient( int vehicle, int tireId, float coeficient )
		{
			Module.NewtonVehicleSetTireSideSleepCoeficient( (NewtonJoint*)vehicle, tireId, coeficient );
		}

		unsafe public static void VehicleSetTireMaxLongitudinalSlideSpeed( int vehicle, int tireId, float speed )
		{
			Module.NewtonVehicleSetTireMaxLongitudinalSlideSpeed( (NewtonJoint*)vehicle, tireId, speed );
		}

		unsafe public static void VehicleSetTireLongitudinalSlideCoeficient( int vehicle, int tireId, float coeficient )
		{
			Module.NewtonVehicleSetTireLongitudinalSlideCoeficient( (NewtonJoint*)vehicle, tireId, coeficient );
		}

		/// <summary>
		/// The engine's int result becomes a bool by testing for non-zero; the two methods that
		/// follow do the same.
		/// </summary>
		unsafe public bool VehicleTireIsAirBorne( int vehicle, int tireId )
		{
			return Module.NewtonVehicleTireIsAirBorne( (NewtonJoint*)vehicle, tireId ) != 0;
		}

		unsafe public bool VehicleTireLostSideGrip( int vehicle, int tireId )
		{
			return Module.NewtonVehicleTireLostSideGrip( (NewtonJoint*)vehicle, tireId ) != 0;
		}

		unsafe public bool VehicleTireLostTraction( int vehicle, int tireId )
		{
			return Module.NewtonVehicleTireLostTraction( (NewtonJoint*)vehicle, tireId ) != 0;
		}

		unsafe public static int CreateRagDoll( int world )
		{
			return (int)Module.NewtonCreateRagDoll( (NewtonWorld*)world );
		}

		unsafe public static void DestroyRagDoll( int world, int ragdoll )
		{
			Module.NewtonDestroyRagDoll( (NewtonWorld*)world, (NewtonRagDoll*)ragdoll );
		}

		unsafe public static void RagDollBegin( int ragdoll )
		{
			Module.NewtonRagDollBegin( (NewtonRagDoll*)ragdoll );
		}

		unsafe public static void RagDollEnd( int ragdoll )
		{
			Module.NewtonRagDollEnd( (NewtonRagDoll*)ragdoll );
		}

		/// <summary>
		/// matrix is 16 floats, row by row with the position in the last row, relative to the parent
		/// bone (0: none); size is 3 floats. The engine adds bones only between RagDollBegin and
		/// RagDollEnd and answers 0 otherwise.
		/// </summary>
		unsafe public static int RagDollAddBone( int ragdoll, int parentBone, int userData, float mass, float[] matrix, int boneCollision, float[] size )
		{
			// The matrix takes 64 bytes and size takes 12 bytes; both are freed right after the
			// engine call.
			float* _matrix = NewS2U( matrix );
			float* _size = NewS2U( size );
			// A parentBone of 0 becomes a null bone pointer. userData travels as void* and is read
			// back by RagDollBoneGetUserData.
			int res = (int)Module.NewtonRagDollAddBone( (NewtonRagDoll*)ragdoll, (NewtonRagDollBone*)parentBone, (void*)userData, mass, _matrix, (NewtonCollision*)boneCollision, _size );
			Module.free( _matrix );
			Module.free( _size );
			return res;
		}

		unsafe public static int RagDollBoneGetUserData( int bone )
		{
			return (int)Module.NewtonRagDollBoneGetUserData( (NewtonRagDollBone*)bone );
		}

		unsafe public static void RagDollBoneSetID( int bone, int id )
		{
			// RagDollFindBone looks bones up by an int id of this same kind.
			Module.NewtonRagDollBoneSetID( (NewtonRagDollBone*)bone, id );
		}

		unsafe public static int RagDollFindBone( int ragdoll, int id )
		{
			return (int)Module.NewtonRagDollFindBone( (NewtonRagDoll*)ragdoll, id );
		}

		unsafe public static int RagDollBoneGetBody( int bone )
		{
			// The bone's body comes back as an int handle that the Body methods accept.
			return (int)Module.NewtonRagDollBoneGetBody( (NewtonRagDollBone*)bone );
		}

		/// <summary>
		/// Replaces only the user-data and set-transform tables with empty ones. The force,
		/// contact, vehicle and rag-doll tables keep their entries, the counter keeps counting, and
		/// no engine object is touched.
		/// </summary>
		public static void ResetWrapper() {
			hashUserData = new Hashtable();
			hashSetTransform = new Hashtable();
		}

		/// <summary>
		/// Managed callback signatures: handles arrive as ints, and vectors or matrices arrive as
		/// float arrays.
		/// </summary>
		public delegate void ApplyForceAndTorque( int body );
		public delegate void SetTransform( int body, float[] matrix );
		public delegate int ContactBegin( int material, int body0, int body1 );
		public delegate int ContactProcess( int material, int contact );
		public delegate void ContactEnd( int material );
		public delegate void VehicleTireUpdate( int vehicle );
		public delegate void SetRagDollTransform( int bone );
		public delegate float WorldRayFilterCallback( int body, float[] normal, int collisionID, int userData, float intersectParam );
		
		/// <summary>
		/// Counter behind getUniqueNum. ResetWrapper does not reset it, so contact keys stay
		/// distinct across resets.
		/// </summary>
		private static int uniqueNum = 0;
		/// <summary>
		/// Store behind the body and joint user-data methods, keyed by the boxed int handle.
		/// </summary>
		private static Hashtable hashUserData = new Hashtable();
		public static Hashtable hashForceAndTorque = new Hashtable();
		public static Hashtable hashSetTransform = new Hashtable();
		/// <summary>
		/// Keyed by the counter value that MaterialSetCollisionCallback passes to the engine. Each
		/// registration adds one entry under the same key to each of the three contact tables.
		/// </summary>
		public static Hashtable hashContactBegin = new Hashtable();
		public static Hashtable hashContactProcess = new Hashtable();
		public static Hashtable hashContactEnd = new Hashtable();
		private static WorldRayFilterCallback ManagedFunc;
		public static Hashtable hashVehicleTireUpdate = new Hashtable();
		public static Hashtable hashSetRagDollTransform = new Hashtable();
		public static Hashtable hashRagDollForceAndTorque = new Hashtable();
	}
}
