/*
 * Reports the managed heap's total size and used size in whole megabytes through the runtime's
 * mono_gc functions. Each figure is divided by 1024 twice with integer division, so part megabytes
 * are dropped: 5,767,168 bytes gives 5.
 */
namespace LorviVo {
	/// <summary>
	/// The managed heap's size and used part, in megabytes.
	/// </summary>
	public interface IGCTools
	{
		long get_heap_size();
		long get_used_size();
	}

	public partial class GCIL2CPP
	{
		public long get_heap_size()
		{
			return mono_gc_get_heap_size() / 1024 / 1024;
		}
		public long get_used_size()
		{
			return mono_gc_get_used_size() / 1024 / 1024;
		}
	}

	public partial class GCMono
	{
		[System.Runtime.InteropServices.DllImport(DLL_IMPORT_SYMBOL, EntryPoint="mono_gc_get_used_size")]
		public static extern long mono_gc_get_used_size();

		[System.Runtime.InteropServices.DllImport(DLL_IMPORT_SYMBOL, EntryPoint="mono_gc_get_heap_size")]
		public static extern long mono_gc_get_heap_size();

		public long get_heap_size()
		{
			return mono_gc_get_heap_size() / 1024 / 1024;
		}
		public long get_used_size()
		{
			return mono_gc_get_used_size() / 1024 / 1024;
		}
	}

} // namespace
