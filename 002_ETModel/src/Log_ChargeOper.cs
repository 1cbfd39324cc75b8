namespace ETModel
{
	/// <summary>
	/// 充值订单操作日志: an operation on a role's order that the charge server refused (Oper is the
	/// operation code, e.g. 502 for a consumption it was not told of), with the error it gave.
	/// </summary>
	public class Log_ChargeOper : LogBase<Log_ChargeOper>
	{
		public int Oper { get; set; }
		public string BillNo { get; set; }
		public string OrderId { get; set; }
		public string Error { get; set; }

		public static void Track(Role role, int oper, string billNo, string orderId, string error)
		{
			var log = Create();
			log.Oper = oper;
			log.BillNo = billNo;
			log.OrderId = orderId;
			log.Error = error;
			log.Log(role);
		}
	}
}
