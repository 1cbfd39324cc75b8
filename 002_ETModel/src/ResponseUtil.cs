/*
 * Builds DData response payloads. Success is an empty payload. Errors carry "_err" = 3 with a
 * message and, depending on the overload, a code, an argument array or a single argument. The byte
 * variants serialize these payloads with ToProtoBytes for sending as raw bytes.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
	/// <summary>
	/// 异常工具
	/// </summary>
	public static class ResponseUtil
	{
		/// <summary>
		/// 成功时返回的数据
		/// </summary>
		public static DData Success => new DData();

		/// <summary>
		/// Awaits an already completed task and returns Success, so it can be used where an ETTask
		/// result is expected.
		/// </summary>
		public static async ETTask<DData> SuccessTask()
		{
			await ETTask.CompletedTask;
			return ResponseUtil.Success;
		}

		/// <summary>
		/// Every CommonError overload sets the same "_err" value 3. They differ only in the extra
		/// key ("_code", "_args" or "_arg") set beside "_msg". The number passed to DData equals
		/// the number of keys set.
		/// </summary>
		public static DData CommonError(string msg = "") => new DData(2)
		                                               {
				                                               ["_err"] = 3,
				                                               ["_msg"] = msg,
		                                               };

		public static DData CommonError(string msg, int code) => new DData(3)
		                                                     {
				                                                     ["_err"] = 3,
				                                                     ["_msg"] = msg,
				                                                     ["_code"] = code,
		                                                     };

		public static DData CommonError(string msg, string[] args) => new DData(3)
		                                                             {
				                                                             ["_err"] = 3,
				                                                             ["_msg"] = msg,
				                                                             ["_args"] = args,
		                                                             };
		
		public static DData CommonError(string msg, string arg) => new DData(3)
		                                                           {
				                                                           ["_err"] = 3,
				                                                           ["_msg"] = msg,
				                                                           ["_arg"] = arg,
		                                                           };

		public static byte[] CommonErrorBytes(string msg = "") => CommonError(msg).ToProtoBytes();

		/// <summary>
		/// Null and Maintain are serialized once, when the class is initialized, and the same
		/// arrays are returned on every access. Success, by contrast, builds a new DData on each
		/// read.
		/// </summary>
		public static byte[] Null { get; } = new DData().ToProtoBytes();
		public static byte[] Maintain { get; } = CommonErrorBytes("Server_Maintain");
	}
}
