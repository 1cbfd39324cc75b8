using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IStore
	{
		void BonusMall(Role role, in PayReceipt receipt);
		bool CheckAvailable(Role role);
		ETTask<DData> ClientNotify(Role role, DData args);
		void ConsumeMall(Role role, in PayReceipt receipt);
		List<DData> GetMallProducts(Role role, DData args);
		void RefundMall(Role role, in PayReceipt receipt);
		ETTask<DData> Register(Role role, string currency, string product, int price, string giftType, int giftId);
		ETTask<DData> RegisterMall(Role role, DData args);
		ETTask<string> Verify(DData args);
	}
}
