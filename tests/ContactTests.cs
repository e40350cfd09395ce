/*
 * Checks how the collision handlers registered for a pair of material groups are called while a
 * world steps: which of begin, process and end run, in what order and how often, and what the
 * contact queries return inside process. Bodies are built with Shapes, so a face's collision ID is
 * the attribute passed there plus the face's index; the top face is +0 and the bottom face +1.
 * Each test writes to the shared calls log, and a later MaterialSetCollisionCallback for the same
 * pair makes its new handlers run.
 */
using System.Collections.Generic;
using NewtonWrapper;
using Xunit;

public class ContactTests
{
	/// <summary>
	/// The floor is a flat 20 by 20 square at y = 0, so its top and bottom faces lie in the same
	/// plane.
	/// </summary>
	static readonly float[] floorMin = { -10, 0, -10 }, floorMax = { 10, 0, 10 };
	/// <summary>
	/// Handler calls in the order they happen; xUnit makes a new instance for each test, so each
	/// test starts with an empty log.
	/// </summary>
	List<string> calls = new List<string>();

	/// <summary>
	/// Registers handlers for the pair that log each call; begin answers beginResult.
	/// </summary>
	void Listen( int world, int id0, int id1, int beginResult )
	{
		// The begin handler logs body0 and body1 as handles so a test can check which body the
		// engine passes first.
		Newton.MaterialSetCollisionCallback( world, id0, id1,
			( material, body0, body1 ) => { calls.Add( "begin " + body0 + " " + body1 ); return beginResult; },
			( material, contact ) => { calls.Add( "process" ); return 1; },
			material => calls.Add( "end" ) );
	}

	[Fact]
	public void WorldStepsInSubstepsUntilItsBodiesAreDestroyed()
	{
		int world = Newton.Create( 0, 0 );
		int floor = Shapes.Body( world, floorMin, floorMax, 1, 0 );
		int box = Shapes.Body( world, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 }, 1, 1 );
		Listen( world, 0, 0, 1 );
		// One step at the default rate gives one begin, process and end, with the floor as body0.
		Newton.Update( world, 1 / 60f );
		Assert.Equal( new[] { "begin " + floor + " " + box, "process", "end" }, calls );
		calls.Clear();
		// With a minimum frame rate of 100, a 0.05 s update is split into 0.05 × 100 = 5 substeps,
		// and each substep has its own begin.
		Newton.SetMinimumFrameRate( world, 100 );
		Newton.Update( world, 0.05f );
		Assert.Equal( 5, calls.FindAll( call => call.StartsWith( "begin" ) ).Count );
		Newton.DestroyAllBodies( world );
		Newton.Update( world, 0.05f );
		// The expected 15 is five substeps of begin, process and end; the update after
		// DestroyAllBodies adds nothing.
		Assert.Equal( 15, calls.Count );
		Newton.Destroy( world );
	}

	[Fact]
	unsafe public void CompoundAndTreeMeetWhereTheirFacesSay()
	{
		int world = Newton.Create( 0, 0 );
		int[] children = new int[4];
		// Each child is a flat cube 1 wide along x, and child i's top face takes attribute 10 × (i
		// + 1).
		for( int i = 0; i < 4; ++i )
			children[i] = Shapes.Cube( world, new float[] { i, 0, 0 }, new float[] { i + 1, 0, 1 }, 10 * ( i + 1 ) );
		int compound = Newton.CreateCompoundCollision( world, 4, children );
		foreach( int child in children )
			Newton.ReleaseCollision( world, child );
		int ground = Newton.CreateBody( world, compound );
		Newton.ReleaseCollision( world, compound );
		// The box spans x 2.2 to 2.8 and z 0.2 to 0.8, so it lies over child 2, which spans x 2 to
		// 3.
		int box = Shapes.Body( world, new float[] { 2.2f, 0, 0.2f }, new float[] { 2.8f, 0.5f, 0.8f }, 1, 1 );
		float[] position = new float[3], normal = new float[3];
		uint[] ids = new uint[2];
		Newton.MaterialSetCollisionCallback( world, 0, 0, ( material, body0, body1 ) => 1, ( material, contact ) =>
		{
			fixed( float* p = position, n = normal )
				Newton.MaterialGetContactPositionAndNormal( material, p, n );
			ids[0] = Newton.MaterialGetBodyCollisionID( material, ground );
			ids[1] = Newton.MaterialGetBodyCollisionID( material, box );
			return 1;
		}, material => {} );
		Newton.Update( world, 1 / 60f );
		// The contact lies at the centre of the box's footprint: (2.2 + 2.8) / 2 = 2.5 and (0.2 +
		// 0.8) / 2 = 0.5.
		Assert.Equal( new float[] { 2.5f, 0, 0.5f }, position );
		// 30 is the top face of child 2 (10 × 3 + 0), and 2 is the box's bottom face (attribute 1
		// + 1).
		Assert.Equal( new uint[] { 30, 2 }, ids );
		// A face whose vertices lie 16 bytes apart, each padded with a fourth float.
		int padded = Newton.CreateTreeCollision( world, 0 );
		Newton.TreeCollisionBeginBuild( padded );
		// A stride of 16 leaves the fourth float of each vertex unread; the square spans x 2 to 3
		// and z 0 to 1, under the box.
		Newton.TreeCollisionAddFace( padded, 4, new float[] { 2, 0, 0, 1, 3, 0, 0, 1, 3, 0, 1, 1, 2, 0, 1, 1 }, 16, 50 );
		Newton.TreeCollisionEndBuild( padded, true );
		Newton.DestroyBody( world, ground );
		ground = Newton.CreateBody( world, padded );
		Newton.Update( world, 1 / 60f );
		// The ground's ID is now the face's 50, so the padded vertices were read with their
		// stride.
		Assert.Equal( new uint[] { 50, 2 }, ids );
		Newton.Destroy( world );
	}

	[Fact]
	public void PairSetNotCollidableGetsNoCallback()
	{
		int world = Newton.Create( 0, 0 );
		int wood = Newton.MaterialCreateGroupID( world ), metal = Newton.MaterialCreateGroupID( world );
		// Group IDs count up from the default 0, so wood is 1 and metal is 2.
		Assert.Equal( new[] { 0, 1, 2 }, new[] { Newton.MaterialGetDefaultGroupID( world ), wood, metal } );
		int floor = Shapes.Body( world, floorMin, floorMax, 1, 0 );
		int box = Shapes.Body( world, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 }, 1, 1 );
		Newton.BodySetMaterialGroupID( floor, wood );
		Newton.BodySetMaterialGroupID( box, metal );
		Assert.Equal( metal, Newton.BodyGetMaterialGroupID( box ) );
		Listen( world, wood, metal, 1 );
		Newton.MaterialSetDefaultFriction( world, metal, wood, 0.8f, 0.5f );
		Newton.MaterialSetDefaultElasticity( world, metal, wood, 0.3f );
		Newton.MaterialSetDefaultSoftness( world, metal, wood, 0.1f );
		// Collidable is set with the groups in the opposite order from Listen, yet the update
		// makes no calls, so a pair is the same either way round.
		Newton.MaterialSetDefaultCollidable( world, metal, wood, false );
		Newton.Update( world, 1 / 60f );
		Assert.Empty( calls );
		Newton.MaterialSetDefaultCollidable( world, wood, metal, true );
		Newton.Update( world, 1 / 60f );
		// Turning the pair back on, in the other order again, gives one begin, process and end.
		Assert.Equal( 3, calls.Count );
		Newton.MaterialDestroyAllGroupID( world );
		Newton.Update( world, 1 / 60f );
		// After MaterialDestroyAllGroupID the update makes no more calls, and the next group ID
		// created starts again at 1.
		Assert.Equal( 3, calls.Count );
		Assert.Equal( 1, Newton.MaterialCreateGroupID( world ) );
		Newton.Destroy( world );
	}

	[Fact]
	unsafe public void BeginThatAnswersZeroKeepsProcessAwayAndProcessReadsTheContact()
	{
		int world = Newton.Create( 0, 0 );
		int floor = Shapes.Body( world, floorMin, floorMax, 1, 0 );
		int box = Shapes.Body( world, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 }, 7, 1 );
		Listen( world, 0, 0, 0 );
		Newton.Update( world, 1 / 60f );
		// Begin answering 0 keeps process from running, but end still follows it.
		Assert.Equal( new[] { "begin " + floor + " " + box, "end" }, calls );
		float[] position = new float[3], normal = new float[3], dir0 = new float[3], dir1 = new float[3], speeds = null;
		uint id = 0;
		// Begin now answers 1, so this process handler runs and can read the contact.
		Newton.MaterialSetCollisionCallback( world, 0, 0, ( material, body0, body1 ) => 1, ( material, contact ) =>
		{
			fixed( float* p = position, n = normal, d0 = dir0, d1 = dir1 )
			{
				Newton.MaterialGetContactPositionAndNormal( material, p, n );
				Newton.MaterialGetContactTangentDirections( material, d0, d1 );
			}
			speeds = new float[] { Newton.MaterialGetContactNormalSpeed( material, contact ), Newton.MaterialGetContactTangentSpeed( material, contact, 0 ), Newton.MaterialGetContactTangentSpeed( material, contact, 1 ) };
			id = Newton.MaterialGetBodyCollisionID( material, box );
			Newton.MaterialDisableContact( material );
			return 1;
		}, material => {} );
		Newton.Update( world, 1 / 60f );
		// The contact lies at the centre of the box's bottom face, (0.5, 0, 0.5), with normal −y
		// and tangents +z and +x.
		Assert.Equal( new float[] { 0.5f, 0, 0.5f }, position );
		Assert.Equal( new float[] { 0, -1, 0 }, normal );
		Assert.Equal( new float[] { 0, 0, 1 }, dir0 );
		Assert.Equal( new float[] { 1, 0, 0 }, dir1 );
		// The box starts at rest, so its normal speed and both tangent speeds are 0.
		Assert.Equal( new float[] { 0, 0, 0 }, speeds );
		// 8 is the box's bottom face: attribute 7 + 1.
		Assert.Equal( 8u, id );
		Newton.Destroy( world );
	}
}
