/*
 * Inner message 7033 goes to MailComponentSystem's send handler, taking MailComponent from
 * SingleEntity rather than SingleComponent.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 发送邮件
    /// </summary>
    public class MSG_G2G_SEND_MAIL : AInnerMessage
    {
        public override ushort MsgID => 7033;

        protected override ETTask Process(DData args) => MailComponentSystem.MSG_G2G_SEND_MAIL(SingleEntity<MailComponent>.Instance, args);
    }
}
