/*
 * PayMode holds integer payment-mode constants, and PayReceipt carries the details of one payment.
 * ToMail and FromMail convert a receipt to and from a DData keyed p1 to p6 for delivery by mail.
 */
namespace ETModel
{
    public class PayMode //付费方式
    {
        public const int Common = 0;  //普通充值
        public const int Emall = 1;  //商城充值
        public const int Consume = 2;  //扣除
    }
    public struct PayReceipt //付费收据
    {
        public string Store;  //商店id
        public string Product;  //产品类型
        public string GiftType;  //物品类型
        public int GiftId;  //物品编号
        public string BillNo; //订单号
        public string OrderId; //订单id
        public bool IsFakePay; //伪支付
        public bool HideMagic; //隐藏通知
        public bool ShipViaMail;  //使用邮件发货

        //发货邮件序列化 
        public DData ToMail()
        {
            // Only six fields are written, and ToMail and FromMail must keep the same key mapping.
            // IsFakePay, HideMagic and ShipViaMail are not stored, so FromMail leaves them false.
            DData data = new DData(6);
            data.Set("p1", Product);
            data.Set("p2", GiftType);
            data.Set("p3", GiftId);
            data.Set("p4", BillNo);
            data.Set("p5", OrderId);
            data.Set("p6", Store);
            return data;
        }
        //发货邮件反序列化
        public static PayReceipt FromMail(DData data)
        {
            return new PayReceipt
            {
                Product = data.QueryString("p1"),
                GiftType = data.QueryString("p2"),
                GiftId = data.QueryInt("p3"),
                BillNo = data.QueryString("p4"),
                OrderId = data.QueryString("p5"),
                Store = data.QueryString("p6"),
            };
        }
    }
}
