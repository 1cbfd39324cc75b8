/*
 * Handles charge callbacks under /charge/ on the charge server; the class is marked obsolete in
 * favour of HttpChargeService. Each route accepts GET or POST and passes its own name as the store
 * key. VerifyOrder looks that store up in StoreComponent and reads the request into DData. It
 * optionally logs the data and returns the store's Verify task as the reply.
 */
using System;
using System.Net;
using ETModel;

namespace ETHotfix
{
	[Obsolete("充值回调调整为通过代理服转发，请使用HttpChargeService")]
	[HttpHandler(AppType.ChargeServer, "/charge/")]
	public class HttpChargeServer : AHttpHandler
	{
		[Get("fake"), Post("fake")]
		public ETTask<string> VerifyFake(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "fake", profiler);
		}

		[Get("ys"), Post("ys")]
		public ETTask<string> VerifyYS(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "ys", profiler);
		}

		[Get("qqsy"), Post("qqsy")]
		public ETTask<string> VerifyQQSY(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "qqsy", profiler);
		}

		[Get("qqsy2"), Post("qqsy2")]
		public ETTask<string> VerifyQQSY2(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "qqsy2", profiler);
		}

		[Get("hive"), Post("hive")]
		public ETTask<string> VerifyHive(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "hive", profiler);
		}
		[Get("qqquick"), Post("qqquick")]
		public ETTask<string> VerifyQQQuick(HttpListenerRequest request, CpuProfiler profiler)
		{
			return VerifyOrder(request, "qqquick", profiler);
		}

		protected ETTask<string> VerifyOrder(HttpListenerRequest request, string name, CpuProfiler profiler)
		{
			var store = SingleComponent<StoreComponent>.Instance.Get(name);
			DData data = GetRequestData(request);
			// Logging happens only when the charge tracer enables HTTP tracing. It records the
			// store name and the whole request data.
			if (Tracer.Charge.EnableHttpTrace)
				Log.Info($"{name} {nameof(VerifyOrder)}: {data}");
			return store.Verify(data);
		}
	}
}
