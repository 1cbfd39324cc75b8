/*
 * Process returns no DData, because this is a one-way message. It hands the report to
 * ManagerServerSystem with the single ManagerServerComponent.
 */
using ETModel;


namespace ETHotfix {
	public class MSG_A2M_REPORT_STATE : AInnerMessage {
		public override ushort MsgID { get { return IMSGID.MSG_A2M_REPORT_STATE; } }

		protected override ETTask Process(DData args) {
			return ManagerServerSystem.MSG_REPORT_STATE(SingleComponent<ManagerServerComponent>.Instance, args);
		}
	}
}
