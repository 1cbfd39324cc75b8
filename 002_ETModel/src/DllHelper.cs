/*
 * Loads Hotfix.dll and its symbols into a new collectible AssemblyLoadContext on each call,
 * keeping only a weak reference to the previous context. Call UnloadHotfixAssembly after a reload
 * to unload that older context. GetLastContext returns it only while the collector has not yet
 * reclaimed it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace ETModel
{
	public static class DllHelper
	{
		public static readonly string HotfixFile = Path.GetFullPath("./Hotfix.dll");

		private static WeakReference<AssemblyLoadContext> lastContextWeakRef;

		private static AssemblyLoadContext assemblyLoadContext;

		public static Assembly LoadHotfixAssembly()
		{
			if (assemblyLoadContext != null)
			{
				// 新dll加载前留个弱引用记录旧dll
				lastContextWeakRef = new WeakReference<AssemblyLoadContext>(assemblyLoadContext);
			}
			// The bytes are read into memory first, so the loaded assembly does not hold the file
			// open and the file can be replaced before the next load.
			byte[] assStream = File.ReadAllBytes("./Hotfix.dll");
			byte[] pdbStream = File.ReadAllBytes("./Hotfix.pdb");
            // The true argument makes the context collectible, which Unload requires.
            assemblyLoadContext = new AssemblyLoadContext("Hotfix", true);
			return assemblyLoadContext.LoadFromStream(new MemoryStream(assStream), new MemoryStream(pdbStream));
		}

		public static void UnloadHotfixAssembly()
		{
			if (lastContextWeakRef != null && lastContextWeakRef.TryGetTarget(out AssemblyLoadContext lastContext))
			{
				// 卸载旧dll
				lastContextWeakRef = null;
				lastContext?.Unload();
				// Unload only starts the unload; the context is released once a collection finds
				// no remaining references into it.
				GC.Collect();
			}
		}

		public static AssemblyLoadContext GetLastContext()
        {
			if (lastContextWeakRef == null || !lastContextWeakRef.TryGetTarget(out var lastContext))
            {
				return null;
            }
			return lastContext;
		}
	}
}
