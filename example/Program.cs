using System;
using NewtonWrapper;

/// <summary>
/// Makes a world with a floor and a box, both built from tree faces, prints each contact between them
/// while the world steps, and cleans up.
/// </summary>
class Program
{
	static int floor, box;

	/// <summary>
	/// A tree collision of the given quads, four vertices each; face i takes attribute i + 1.
	/// </summary>
	static int Tree( int world, float[][] quads )
	{
		int tree = Newton.CreateTreeCollision( world, 0 );
		Newton.TreeCollisionBeginBuild( tree );
		for( int i = 0; i < quads.Length; ++i )
			Newton.TreeCollisionAddFace( tree, 4, quads[i], 12, i + 1 );
		Newton.TreeCollisionEndBuild( tree, true );
		return tree;
	}

	unsafe static int Process( int material, int contact )
	{
		float* position = stackalloc float[3];
		float* normal = stackalloc float[3];
		Newton.MaterialGetContactPositionAndNormal( material, position, normal );
		Console.WriteLine( "contact: floor {0} and box {1} at ({2}, {3}, {4}), normal ({5}, {6}, {7}), floor face {8}, box face {9}",
			floor, box, position[0], position[1], position[2], normal[0], normal[1], normal[2],
			Newton.MaterialGetBodyCollisionID( material, floor ), Newton.MaterialGetBodyCollisionID( material, box ) );
		return 1;
	}

	static void Main()
	{
		int world = Newton.Create( 0, 0 );
		int floorShape = Tree( world, new float[][] { new float[] { -5, 0, -5, 5, 0, -5, 5, 0, 5, -5, 0, 5 } } );
		int boxShape = Tree( world, new float[][] {
			new float[] { 0, 1, 0, 1, 1, 0, 1, 1, 1, 0, 1, 1 },
			new float[] { 0, 0, 0, 1, 0, 0, 1, 0, 1, 0, 0, 1 },
			new float[] { 0, 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1 },
			new float[] { 1, 0, 0, 1, 1, 0, 1, 1, 1, 1, 0, 1 },
			new float[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 },
			new float[] { 0, 0, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1 } } );
		floor = Newton.CreateBody( world, floorShape );
		box = Newton.CreateBody( world, boxShape );
		Newton.ReleaseCollision( world, floorShape );
		Newton.ReleaseCollision( world, boxShape );
		Newton.BodySetMassMatrix( box, 1, 1, 1, 1 );

		int id = Newton.MaterialGetDefaultGroupID( world );
		Newton.MaterialSetCollisionCallback( world, id, id, ( material, body0, body1 ) => 1, Process, material => {} );
		for( int step = 0; step < 3; ++step )
		{
			Console.WriteLine( "step {0}", step + 1 );
			Newton.Update( world, 1 / 60f );
		}
		Newton.DestroyAllBodies( world );
		Newton.Destroy( world );
	}
}
