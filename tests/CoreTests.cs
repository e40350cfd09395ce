/*
 * Checks values that go into the wrapper and come back out unchanged: a body's mass matrix and
 * linear damping, user data kept for bodies and joints, and the slider descriptor copied into its
 * managed form.
 */
using NewtonWrapper;
using NewtonWrapper.Structures;
using Xunit;

public class CoreTests
{
	[Fact]
	unsafe public void RigidBodyKeepsMassMatrixAndDamping()
	{
		int world = Newton.Create( 0, 0 );
		int body = Shapes.Body( world, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 }, 1, 1 );
		Newton.BodySetMassMatrix( body, 2, 3, 4, 5 );
		Newton.BodySetLinearDamping( body, 0.25f );
		// Continuous collision mode, auto freeze and a freeze and unfreeze between setting and
		// reading must leave the mass matrix and damping as they were set.
		Newton.BodySetContinuousCollisionMode( body, true );
		Newton.BodySetAutoFreeze( body, 1 );
		Newton.WorldFreezeBody( world, body );
		Newton.WorldUnfreezeBody( world, body );
		float mass, ixx, iyy, izz;
		// BodyGetMassMatrix writes through four pointers, so the locals are passed by address.
		Newton.BodyGetMassMatrix( body, &mass, &ixx, &iyy, &izz );
		Assert.Equal( new float[] { 2, 3, 4, 5 }, new float[] { mass, ixx, iyy, izz } );
		Assert.Equal( 0.25f, Newton.BodyGetLinearDamping( body ) );
		Newton.DestroyBody( world, body );
		Newton.Destroy( world );
	}

	[Fact]
	public void UserDataIsReplacedAndResetForgetsIt()
	{
		int world = Newton.Create( 0, 0 );
		int body = Shapes.Body( world, new float[] { 0, 0, 0 }, new float[] { 1, 1, 1 }, 1, 0 );
		int joint = Newton.ConstraintCreateHinge( world, new float[] { 0, 0, 0 }, new float[] { 0, 0, 1 }, body, 0 );
		Newton.BodySetUserData( body, "first" );
		// A second BodySetUserData replaces the first value; the read below gives "second".
		Newton.BodySetUserData( body, "second" );
		Newton.JointSetUserData( joint, "joint" );
		Assert.Equal( "second", Newton.BodyGetUserData( body ) );
		Assert.Equal( "joint", Newton.JointGetUserData( joint ) );
		// ResetWrapper drops the stored user data while the body still exists, so the next read
		// gives null.
		Newton.ResetWrapper();
		Assert.Null( Newton.BodyGetUserData( body ) );
		Newton.Destroy( world );
	}

	[Fact]
	unsafe public void SliderDescriptorIsCopiedFieldByField()
	{
		NewtonHingeSliderUpdateDescTag desc;
		desc.m_accel = 1;
		desc.m_minFriction = 2;
		desc.m_maxFriction = 3;
		desc.m_timestep = 4;
		NewtonHingeSliderUpdate update = new NewtonHingeSliderUpdate();
		// FromUnmanaged reads through a pointer to the native struct, and each field must land in
		// the managed member of the same name.
		update.FromUnmanaged( &desc );
		Assert.Equal( new float[] { 1, 2, 3, 4 }, new float[] { update.m_accel, update.m_minFriction, update.m_maxFriction, update.m_timestep } );
	}
}
