/*
 * Checks a vehicle joint and its tires: walking the tire list, driving, steering, braking, load
 * balancing and reset, and the tire states read as bools. Each test builds its world and car with
 * Car, then sets tire values, steps the world with Newton.Update and reads the results. Values set
 * before an update take effect in that update, so the order of these calls matters.
 */
using System;
using System.Collections.Generic;
using NewtonWrapper;
using Xunit;

public class VehicleTests
{
	/// <summary>
	/// place is the 4 × 4 identity matrix; pin is the z axis.
	/// </summary>
	static readonly float[] place = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }, pin = { 0, 0, 1 };

	/// <summary>
	/// A world stepped at 60 substeps a second, with a car of mass 1000 on it.
	/// </summary>
	static int Car( out int world )
	{
		world = Newton.Create( 0, 0 );
		// The car body is a 2 × 1 × 4 box of mass 1000; the vector passed with it is +y.
		int body = Shapes.Body( world, new float[] { -1, 0, -2 }, new float[] { 1, 1, 2 }, 1, 1000 );
		return Newton.ConstraintCreateVehicle( world, new float[] { 0, 1, 0 }, body );
	}

	[Fact]
	public void TiresAreWalkedDrivenBalancedBrakedAndReset()
	{
		int world, car = Car( out world );
		int[] added = new int[4];
		for( int i = 0; i < 4; ++i )
			added[i] = Newton.VehicleAddTire( car, place, pin, 10, 0.3f, 0.5f, 1, 1, 0.2f, 100 + i, i );
		Newton.VehicleRemoveTire( car, added[3] );
		List<int> walked = new List<int>();
		// First and Next walk the tires in the order they were added, skipping the removed one,
		// and 0 ends the walk.
		for( int tire = Newton.VehicleGetFirstTireID( car ); tire != 0; tire = Newton.VehicleGetNextTireID( car, tire ) )
			walked.Add( tire );
		Assert.Equal( new[] { added[0], added[1], added[2] }, walked );
		// The argument 100 + i comes back as the tire's user data: 102 for tire 2.
		Assert.Equal( 102, Newton.VehicleGetTireUserData( car, added[2] ) );

		int driven = added[0];
		// Before any update the maximum brake acceleration is 0.
		Assert.Equal( 0f, Newton.VehicleTireCalculateMaxBrakeAcceleration( car, driven ) );
		Newton.VehicleSetTireTorque( car, driven, 25 );
		Newton.VehicleSetTireSteerAngle( car, driven, 0.5f );
		Newton.Update( world, 0.05f );
		Assert.Equal( 0.5f, Newton.VehicleGetTireSteerAngle( car, driven ) );
		Assert.Equal( 1, Newton.VehicleGetTireOmega( car, driven ), 4 );
		// Only the tire given torque spins.
		Assert.Equal( 0, Newton.VehicleGetTireOmega( car, added[1] ), 4 );
		// Its surface speed, omega 1 times 0.5, is split by the 0.5 rad steer angle into a cos
		// part and a sin part.
		Assert.Equal( 0.5 * Math.Cos( 0.5 ), Newton.VehicleGetTireLongitudinalSpeed( car, driven ), 4 );
		Assert.Equal( 0.5 * Math.Sin( 0.5 ), Newton.VehicleGetTireLateralSpeed( car, driven ), 4 );
		Assert.Equal( 60, Newton.VehicleTireCalculateMaxBrakeAcceleration( car, driven ), 2 );

		Newton.VehicleBalanceTires( car, 9.8f );
		// Balancing with gravity 9.8 shares the car's weight equally over the three tires: 1000 ×
		// 9.8 / 3 ≈ 3266.67.
		Assert.Equal( 1000 * 9.8 / 3, Newton.VehicleGetTireNormalLoad( car, added[1] ), 2 );

		Newton.VehicleSetTireTorque( car, driven, 0 );
		Newton.VehicleTireSetBrakeAcceleration( car, driven, 10, 100 );
		Newton.Update( world, 0.05f );
		// Braking at 10 for 0.05 s takes omega from 1 down to 1 − 10 × 0.05 = 0.5.
		Assert.Equal( 0.5, Newton.VehicleGetTireOmega( car, driven ), 4 );
		Newton.Update( world, 0.1f );
		// Another 0.1 s of braking would take off 1, but omega stops at 0 rather than going
		// negative.
		Assert.Equal( 0f, Newton.VehicleGetTireOmega( car, driven ) );

		Newton.VehicleSetTireTorque( car, driven, 25 );
		Newton.Update( world, 0.05f );
		Newton.VehicleReset( car );
		Newton.Update( world, 0.05f );
		// The update after VehicleReset leaves omega at 0, although torque 25 was set before the
		// reset.
		Assert.Equal( 0f, Newton.VehicleGetTireOmega( car, driven ) );
		Newton.Destroy( world );
	}

	[Fact]
	public void TireStatesMapNonZeroToTrue()
	{
		int world, car = Car( out world );
		int tire = Newton.VehicleAddTire( car, place, pin, 10, 0.3f, 0.5f, 1, 1, 0.2f, 0, 0 );
		// The tire state queries are instance methods, so they are called on a Newton object.
		Newton newton = new Newton();
		Newton.VehicleSetTireTorque( car, tire, 25 );
		Newton.VehicleSetTireSteerAngle( car, tire, 0.5f );
		Newton.Update( world, 0.05f );
		Newton.VehicleSetTireMaxSideSleepSpeed( car, tire, 1 );
		Newton.VehicleSetTireSideSleepCoeficient( car, tire, 0.5f );
		Newton.VehicleSetTireMaxLongitudinalSlideSpeed( car, tire, 1 );
		Newton.VehicleSetTireLongitudinalSlideCoeficient( car, tire, 0.5f );
		// Before VehicleBalanceTires the tire reads as airborne, with side grip and traction kept.
		Assert.Equal( new[] { true, false, false }, new[] { newton.VehicleTireIsAirBorne( car, tire ), newton.VehicleTireLostSideGrip( car, tire ), newton.VehicleTireLostTraction( car, tire ) } );
		Newton.VehicleBalanceTires( car, 9.8f );
		Newton.VehicleSetTireMaxSideSleepSpeed( car, tire, 0.1f );
		Newton.VehicleSetTireMaxLongitudinalSlideSpeed( car, tire, 0.1f );
		// After balancing, the tire is no longer airborne; with both maximum slide speeds cut to
		// 0.1 it reads as having lost side grip and traction.
		Assert.Equal( new[] { false, true, true }, new[] { newton.VehicleTireIsAirBorne( car, tire ), newton.VehicleTireLostSideGrip( car, tire ), newton.VehicleTireLostTraction( car, tire ) } );
		Newton.Destroy( world );
	}
}
