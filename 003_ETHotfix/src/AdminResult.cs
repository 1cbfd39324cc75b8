/*
 * Builds and reads the DData replies that admin operations return. Each reply carries an integer
 * "code", where Code.Success (0) means success, plus an optional "msg" string or "data" payload.
 * Code holds the numeric result codes. The Error and Success factories create new replies. The Set
 * methods write the same keys into a DData the caller already holds. IsSuccess, GetCode and
 * GetSuccess read those keys back.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class AdminResult
	{
		/// <summary>
		/// Codes are grouped by their leading digit: 1xxx for general request failures, 2xxx for
		/// user, mail, name and party checks, 4xxx for argument values, 5xxx for roles and 6xxx for
		/// orders.
		/// </summary>
		public class Code
		{
			public const int Success = 0;
			public const int Argument = 1001;
			public const int NotSupport = 1002;
			public const int Privilege = 1003;
			public const int Frequency = 1004;
			public const int Exception = 1005;
			public const int ServerError = 1006;
			public const int DBFailure = 1007;
			public const int Failure = 1008;
			public const int Duplicate = 1009;

			public const int UserInvalidOper = 2001;
			public const int UserNotFound = 2002;
			public const int UserWrongPassword = 2003;
			public const int UserBadAccount = 2004;
			public const int UserBadPassword = 2005;
			public const int UserBadPrivilege = 2006;
			public const int UserExisted = 2007;

			public const int MailTypeError = 2101;
			public const int MailEmptyTitle = 2102;
			public const int MailEmptyContent = 2103;
			public const int MailEmptyTarget = 2104;
			public const int MailEmptyAttach = 2105;
			public const int MailBadTraget = 2106;
			public const int MailBadAttach = 2107;
			public const int MailBadDist = 2107;
			public const int MailBadConfig = 2108;
			public const int BadFilterWord = 2301;
			public const int BadNameVerify = 2302;
			public const int BadNameRepeat = 2303;
			public const int BadNoticeVerify = 2304;
			public const int BadSloganVerify = 2305;
			public const int PartyGuidEmpty = 2306;
			public const int PartyNoExist = 2307;
			public const int HornEmptyContent = 2308;
			public const int BadTaskInterval = 2309;
            public const int BadTaskLimit = 2310;
			public const int PartyMemberNoExist = 2311;
			public const int PartySetPostSubEmpty = 2312;
			public const int PartyPostUpper = 2313;
			public const int PartyPostLeader = 2314;

			public const int BadDistValue = 4001;
			public const int BadTimeValue = 4002;
			public const int TargetEmpty = 4003;
			public const int TargetsEmpty = 4004;
			public const int BadIpFormat = 4005;
			public const int BadArgFormat = 4006;
			public const int DistListEmpty = 4007;
			public const int BadValueRange = 4008;
			public const int ArgsListEmpty = 4009;

			public const int RoleGuidEmpty = 5001;
			public const int RoleListEmpty = 5002;
			public const int RoleAccountEmpty = 5003;
			public const int RoleNotExist = 5004;
			public const int RoleNameEmpty = 5005;
			public const int RoleNameNotMatch = 5006;
			public const int RoleGuidInvalid = 5007;

			public const int OrderEmpty = 6001;
			public const int OrderNotExist = 6002;
			public const int OrderConsumed = 6003;
			public const int OrderBadState = 6004;
			public const int OrderUpdateFail = 6005;
		}

		public static DData Error(int code, string msg)
		{
			return new DData { { "code", code }, { "msg", msg } };
		}

		/// <summary>
		/// Puts a structured failure payload under "data" rather than a text message under "msg".
		/// </summary>
		public static DData Error(int code, DData failure)
		{
			return new DData { { "code", code }, { "data", failure } };
		}

		public static DData Error(int code)
		{
			return new DData { { "code", code } };
		}

		/// <summary>
		/// Only the exception's Message is kept, as msg under the Exception code. The stack trace
		/// is not included.
		/// </summary>
		public static DData Exception(Exception ex)
		{
		    return Error(Code.Exception, ex.Message);
		}

		/// <summary>
		/// Each of these properties returns one shared DData created once, so a caller must not
		/// change the returned object. Any key written into it would appear in every later use.
		/// </summary>
		public static DData Argument { get; } = Error(Code.Argument);
		public static DData NotSupport { get; } = Error(Code.NotSupport);
		public static DData Privilege { get; } = Error(Code.Privilege);
		public static DData Frequency { get; } = Error(Code.Frequency);
		public static DData Duplicate { get; } = Error(Code.Duplicate);

		public static DData Success(DData data)
		{
			return new DData { { "code", Code.Success }, { "data", data } };
		}

		public static DData Success()
		{
			return new DData { { "code", Code.Success } };
		}

		/// <summary>
		/// Used where the reply object already exists, such as the result passed into a
		/// PlayerSystem.Run callback, so the reply is filled in place rather than replaced.
		/// </summary>
		public static void SetError(DData result, int code, string msg)
		{
			result.Set("code", code);
			result.Set("msg", msg);
		}
		public static void SetError(DData result, int code)
		{
			result.Set("code", code);
		}

		public static void SetSuccess(DData result)
		{
			result.Set("code", Code.Success);
		}

		public static void SetSuccess(DData resut, DData data)
		{
			resut.Set("code", Code.Success);
			resut.Set("data", data);
		}

		/// <summary>
		/// Returns only the "data" payload, not the code, so callers should check IsSuccess first.
		/// </summary>
		public static DData GetSuccess(DData result)
		{
			return result.QueryData("data");
		}

		public static bool IsSuccess(DData data)
		{
			return data.QueryInt("code") == Code.Success;
		}

		public static int GetCode(DData data)
		{
			return data.QueryInt("code");
		}
	}
}
