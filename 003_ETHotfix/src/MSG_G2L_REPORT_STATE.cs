/*
 * Forwards the DData of this state report to LoginServerComponentSystem with the single
 * LoginServerComponent and returns no reply value.
 */
using ETModel;


namespace ETHotfix {
	public class MSG_G2L_REPORT_STATE : AInnerMessage {
		public override ushort MsgID { get { return IMSGID.MSG_G2L_REPORT_STATE; } }

		protected override ETTask Process(DData args) {
			return LoginServerComponentSystem.MSG_G2L_REPORT_STATE(SingleComponent<LoginServerComponent>.Instance, args);
		}
	}
}
