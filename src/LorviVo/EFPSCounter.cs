/*
 * Measures frame rate and frame time from Unity's real-time clock, and reports managed-heap sizes
 * in megabytes through IGCTools implementations. EFPSCounter must have Update called once per
 * frame: it counts calls and publishes an integer FPS each time a measurement period passes.
 */
using UnityEngine;

namespace LorviVo {
	public class EFPSCounter {

		private int FPSAccumulator ;

		private float FPSNextPeriod;

		public float FPSMeasurePeriod = 1f;

		public float deltaTime;

		private float lastUpdateTime;

		public int currentFPS = 60;

		protected EFPSCounter(float period) {
			FPSMeasurePeriod = period;
			FPSNextPeriod = Time.realtimeSinceStartup + period;
		}

		public static EFPSCounter Create(float period) {
			return new EFPSCounter(period);
		}

		public void Update()
		{
			FPSAccumulator++;
            // Milliseconds since the previous Update; the first call measures from zero because
            // lastUpdateTime starts unset.
            deltaTime = ( Time.realtimeSinceStartup - lastUpdateTime) * 1000.0f;
            lastUpdateTime = Time.realtimeSinceStartup;

			if ( Time.realtimeSinceStartup > FPSNextPeriod)
			{
				// Float division, then truncation: 30 calls over a 0.5 period gives 60.
				currentFPS		=	(int)(FPSAccumulator / FPSMeasurePeriod);
				FPSAccumulator	=	0 ;
				// Steps from the old deadline rather than from now, so periods don't drift.
				FPSNextPeriod	+=	FPSMeasurePeriod ;
			}
		}

	}

	public class GCProfiler : IGCTools
	{
		public GCProfiler()
		{
			
		}

		public long get_heap_size()
		{
			// Integer division truncates to whole megabytes, so 1.9 MB reports 1.
			return UnityEngine.Profiling.Profiler.GetMonoHeapSizeLong() / 1024 / 1024;
		}
		public long get_used_size()
		{
			return UnityEngine.Profiling.Profiler.GetMonoUsedSizeLong() / 1024 / 1024;
		}
	}


	public partial class GCIL2CPP : IGCTools
	{
		const string DLL_IMPORT_SYMBOL = "il2cpp";

		[System.Runtime.InteropServices.DllImport(DLL_IMPORT_SYMBOL, EntryPoint="mono_gc_get_used_size")]
		public static extern long mono_gc_get_used_size();

		[System.Runtime.InteropServices.DllImport(DLL_IMPORT_SYMBOL, EntryPoint="mono_gc_get_heap_size")]
		public static extern long mono_gc_get_heap_size();

		public GCIL2CPP()
		{

		}
	}

	public partial class GCMono : IGCTools
	{
		const string DLL_IMPORT_SYMBOL = "Mono";


		public GCMono()
		{

		}
	}

} // namespace
