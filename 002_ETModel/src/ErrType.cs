namespace ETModel
{
	/// <summary>
	/// 方法不同异常仅作记录&分析使用，客户端请注意忽略该字段
	/// </summary>
	public class ErrType
	{
		/// <summary>
		/// 正常发送成功
		/// </summary>
		public const int SUCCESS = 0;

		/// <summary>
		/// 超时
		/// </summary>
		public const int TIMEOUT = 1;

		/// <summary>
		/// 网络异常
		/// </summary>
		public const int NETWORK_EXCEPTION = 2;

		/// <summary>
		/// 错误码类型的错误，跟协议机制所绑定，属于报错。
		/// </summary>
		public const int COMMON_ERR = 3;

		/// <summary>
		/// 指令已被执行，并已反馈准确信息，属于成功打击。
		/// 
		/// 特例：幂等类指令不会下行错误码.
		/// </summary>
		public const int COMMAND_HAS_DONE_SUCC = 4;

		/// <summary>
		/// 指令已被执行，但并不会反馈准确信息(返回异常了)，属于业务流程错误码但不返回：
		/// 这种情况下就暂时先不下行状态码，目的是客户端可以继续重试拿到服务器返回消息.
		/// 
		/// 特例：幂等类指令不会下行错误码.
		/// </summary>
		public const int COMMAND_HAS_DONE_COMMON_ERR = 5;
		
		/// <summary>
		/// 模拟断线
		/// </summary>
		public const int SIMU_DISCONNECT = 6;

		// Error keys that callers pass as the message of CommonError; each value is its own name.
		public const string Data_Error = "Data_Error";
		public const string Activity_Over = "Activity_Over";
		public const string Activity_Bonused = "Activity_Bonused";
		public const string Battle_NotMatch = "Battle_NotMatch";
		public const string NotEnough_Item = "NotEnough_Item";
		public const string Unit_NoFound = "Unit_NoFound";
		public const string Unit_UnLink = "Unit_UnLink";
		public const string UnitInLinkCannotTakeOn = "UnitInLinkCannotTakeOn";
		public const string LockedFunctionForPlayer = "LockedFunctionForPlayer";
		
		/// <summary>
		/// 成功
		/// </summary>
		public static bool IsSuccess(int code) => code == ErrType.SUCCESS || ErrType.COMMAND_HAS_DONE_SUCC == code;
		
		/// <summary>
		/// 获取返回码
		/// </summary>
		public static int GetCode(DData data) => data.QueryInt("_code", 0);

		/// <summary>
		/// 成功
		/// </summary>
		public static bool IsSuccess(DData data) => IsSuccess(GetError(data));

		/// <summary>
		/// 获取错误方式
		/// </summary>	
		public static int GetError(DData data) => data.QueryInt("_err", 0);
		
		/// <summary>
		/// 设置错误方式
		/// </summary>	
		public static void SetError(DData data, int type) => data.Set("_err", type);

		/// <summary>
		/// 获取错误信息
		/// </summary>
		public static string GetErrorDesc(DData data) => data.QueryString("_msg", null);

		/// <summary>
		/// 获取额外信息
		/// </summary>
		public static string GetErrorArg(DData data) => data.QueryString("_arg", null);
		
		/// <summary>
		/// 获取额外信息
		/// </summary>
		public static string[] GetErrorArgs(DData data) => data.QueryStringArray("_args", false);

		/// <summary>
		/// 快速创建通用错误的返回值
		/// </summary>
		public static DData CommonError(string msg = "") => new DData(2)
		{
			["_err"] = ErrType.COMMON_ERR,
			["_msg"] = msg
		};

		/// <summary>
		/// 快速创建通用错误的返回值
		/// </summary>
		public static DData CommonError(string msg, int code) => new DData(3)
		{
			["_err"] = ErrType.COMMON_ERR,
			["_msg"] = msg,
			["_code"] = code
		};

		/// <summary>
		/// 快速创建通用错误的返回值
		/// </summary>
		public static DData CommonError(string msg, string[] args) => new DData(3)
		{
			["_err"] = ErrType.COMMON_ERR,
			["_msg"] = msg,
			["_args"] = args
		};

		/// <summary>
		/// 快速创建通用错误的返回值
		/// </summary>
		public static DData CommonError(string msg, string arg) => new DData(3)
		{
			["_err"] = ErrType.COMMON_ERR,
			["_msg"] = msg,
			["_arg"] = arg
		};
	}
}
