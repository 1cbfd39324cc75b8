using ETModel;
using Xunit;

namespace Tests
{
	public class NetworkTests
	{
		[Fact]
		public void LoginRequestRoundTripsThroughItsSerializerAndReplacesData()
		{
			var sent = new C2L_Login { RpcId = 7, DistId = 3, Account = "abc", Version = "1.0", Client = 2, Reconnect = true, Data = new byte[] { 1, 2, 3 } };
			byte[] bytes = ProtobufHelper.ToBytes(sent);

			var got = new C2L_Login { Data = new byte[] { 9 } };
			ProtobufHelper.FromBytes(got, bytes, 0, bytes.Length);

			Assert.Equal((7, 3, "abc", "1.0", 2, true), (got.RpcId, got.DistId, got.Account, got.Version, got.Client, got.Reconnect));
			Assert.Equal(new byte[] { 1, 2, 3 }, got.Data);
		}
	}
}
