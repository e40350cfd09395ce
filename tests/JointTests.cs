/*
 * Checks hinges and ragdolls: a hinge's angle between two ragdoll bone bodies and to the world,
 * and the ragdoll build order. Bones are added between RagDollBegin and RagDollEnd and get their
 * bodies only at RagDollEnd. Bone matrices come from Turn, which gives a rotation about z and then
 * a translation.
 */
using System;
using NewtonWrapper;
using Xunit;

public class JointTests
{
	static readonly float[] size = { 1, 1, 1 };

	/// <summary>
	/// A matrix, row by row, that turns by angle about z and then moves to (x, y, z).
	/// </summary>
	static float[] Turn( float angle, float x, float y, float z )
	{
		float c = (float)Math.Cos( angle ), s = (float)Math.Sin( angle );
		// The first three rows hold the turned axes and the last row holds the translation, with 1
		// in the corner; an angle of 0 gives the identity moved to (x, y, z).
		return new float[] { c, s, 0, 0, -s, c, 0, 0, 0, 0, 1, 0, x, y, z, 1 };
	}

	[Fact]
	public void HingeReadsTheTurnBetweenItsBodies()
	{
		int world = Newton.Create( 0, 0 );
		int shape = Shapes.Cube( world, new float[] { 0, 0, 0 }, size, 1 );
		int ragdoll = Newton.CreateRagDoll( world );
		Newton.RagDollBegin( ragdoll );
		int upper = Newton.RagDollAddBone( ragdoll, 0, 0, 1, Turn( 0.3f, 0, 2, 0 ), shape, size );
		int lower = Newton.RagDollAddBone( ragdoll, upper, 0, 1, Turn( 0.5f, 0, -1, 0 ), shape, size );
		Newton.RagDollEnd( ragdoll );
		Newton.ReleaseCollision( world, shape );
		float[] pivot = { 0, 1, 0 }, pin = { 0, 0, 2 };
		int hinge = Newton.ConstraintCreateHinge( world, pivot, pin, Newton.RagDollBoneGetBody( lower ), Newton.RagDollBoneGetBody( upper ) );
		int toWorld = Newton.ConstraintCreateHinge( world, pivot, pin, Newton.RagDollBoneGetBody( lower ), 0 );
		// The hinge between lower and upper reads only lower's own 0.5 rad turn, while the hinge
		// to the world (body 0) reads 0.3 + 0.5 = 0.8, so a bone's matrix is taken relative to its
		// parent.
		Assert.Equal( 0.5, Newton.HingeGetJointAngle( hinge ), 4 );
		Assert.Equal( 0.8, Newton.HingeGetJointAngle( toWorld ), 4 );
		// No update has run yet, so the hinge has no angular speed.
		Assert.Equal( 0f, Newton.HingeGetJointOmega( hinge ) );
		Newton.Destroy( world );
	}

	[Fact]
	public void RagdollBonesAreFoundByIdAndGetBodiesAtTheEnd()
	{
		int world = Newton.Create( 0, 0 );
		int shape = Shapes.Cube( world, new float[] { 0, 0, 0 }, size, 1 );
		int ragdoll = Newton.CreateRagDoll( world );
		// A bone added before RagDollBegin returns 0.
		Assert.Equal( 0, Newton.RagDollAddBone( ragdoll, 0, 7, 2, Turn( 0, 0, 0, 0 ), shape, size ) );
		Newton.RagDollBegin( ragdoll );
		int root = Newton.RagDollAddBone( ragdoll, 0, 7, 2, Turn( 0, 0, 0, 0 ), shape, size );
		int arm = Newton.RagDollAddBone( ragdoll, root, 8, 3, Turn( 0, 1, 0, 0 ), shape, size );
		Newton.RagDollBoneSetID( root, 1 );
		Newton.RagDollBoneSetID( arm, 2 );
		// RagDollFindBone finds bones by the ID set with RagDollBoneSetID: 2 finds arm, while 3,
		// which was passed to RagDollAddBone for arm, finds nothing.
		Assert.Equal( new[] { arm, 0 }, new[] { Newton.RagDollFindBone( ragdoll, 2 ), Newton.RagDollFindBone( ragdoll, 3 ) } );
		// A bone has no body until RagDollEnd.
		Assert.Equal( 0, Newton.RagDollBoneGetBody( arm ) );
		Newton.RagDollEnd( ragdoll );
		// After RagDollEnd, adding a bone gives 0 again.
		Assert.Equal( 0, Newton.RagDollAddBone( ragdoll, root, 9, 1, Turn( 0, 0, 0, 0 ), shape, size ) );
		Assert.NotEqual( 0, Newton.RagDollBoneGetBody( arm ) );
		Assert.NotEqual( Newton.RagDollBoneGetBody( root ), Newton.RagDollBoneGetBody( arm ) );
		// 8, the third argument of arm's RagDollAddBone, comes back as its user data.
		Assert.Equal( 8, Newton.RagDollBoneGetUserData( arm ) );
		Newton.DestroyRagDoll( world, ragdoll );
		Newton.ReleaseCollision( world, shape );
		Newton.Destroy( world );
	}
}
