using System.Runtime.InteropServices;

/// <summary>
/// Opaque native handle types of the engine. The managed side only passes pointers to them on and
/// never reads what they point to.
/// </summary>
public struct NewtonWorld {}
public struct NewtonBody {}
public struct NewtonCollision {}
public struct NewtonJoint {}
public struct NewtonMaterial {}
public struct NewtonContact {}
public struct NewtonRagDoll {}
public struct NewtonRagDollBone {}

/// <summary>
/// The native slider update descriptor, read field by field by NewtonHingeSliderUpdate.FromUnmanaged.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NewtonHingeSliderUpdateDescTag
{
	public float	m_accel;
	public float	m_minFriction;
	public float	m_maxFriction;
	public float	m_timestep;
}
