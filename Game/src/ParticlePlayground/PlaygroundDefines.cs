/*
 * Declares the option enums for particle transitions, velocity bending, turbulence, target
 * sorting, value selection, threading and tracking, each numbered from zero in declared order.
 */
namespace ParticlePlayground
{
	public enum TRANSITIONTYPEC		{ Linear, EaseIn, EaseOut }
	public enum VELOCITYBENDINGTYPEC{ SourcePosition, ParticleDeltaPosition }
	public enum TURBULENCETYPE		  { None, Simplex, Perlin }
	public enum TARGETSORTINGC		  { Scrambled, Linear, Reversed }

	public enum VALUEMETHOD		{ Constant, RandomBetweenTwoValues }

	public enum ThreadMethod
	{
		NoThreads,
		OnePerSystem,
		OneForAll,
		Automatic
	}

	public enum ThreadMethodComponent
	{
		InsideParticleCalculation,
		OnePerSystem,
		OneForAll
	}

	/// <summary>
	/// OnePerSystem is 2 here but 1 in the other two thread enums, so casting between them by
	/// integer value does not match names.
	/// </summary>
	public enum ThreadMethodLocal
	{
		Inherit,
		NoThreads,
		OnePerSystem,
		OneForAll
	}

	public enum TrackingMethod
	{
		ManipulatorId,
		ParticleId
	}
}
