using NewtonWrapper;

static class Shapes
{
	/// <summary>
	/// A tree collision of the six faces of the box from min to max, added face by face: the top face
	/// (largest y) takes attribute, the bottom attribute + 1, then the two x faces and the two z faces.
	/// </summary>
	public static int Cube( int world, float[] min, float[] max, int attribute )
	{
		int tree = Newton.CreateTreeCollision( world, 0 );
		Newton.TreeCollisionBeginBuild( tree );
		for( int face = 0; face < 6; ++face )
		{
			int axis = ( face / 2 + 1 ) % 3, u = ( axis + 1 ) % 3, v = ( axis + 2 ) % 3;
			float[] vertex = new float[12];
			for( int i = 0; i < 4; ++i )
			{
				vertex[i * 3 + axis] = face % 2 == 0 ? max[axis] : min[axis];
				vertex[i * 3 + u] = i == 1 || i == 2 ? max[u] : min[u];
				vertex[i * 3 + v] = i >= 2 ? max[v] : min[v];
			}
			Newton.TreeCollisionAddFace( tree, 4, vertex, 12, attribute + face );
		}
		Newton.TreeCollisionEndBuild( tree, true );
		return tree;
	}

	/// <summary>
	/// A body of the given mass on a new cube shape, which only the body then holds.
	/// </summary>
	public static int Body( int world, float[] min, float[] max, int attribute, float mass )
	{
		int shape = Cube( world, min, max, attribute );
		int body = Newton.CreateBody( world, shape );
		Newton.ReleaseCollision( world, shape );
		Newton.BodySetMassMatrix( body, mass, mass, mass, mass );
		return body;
	}
}
