/*
 * Tests a persistence layer in which a domain loads its parts from nested DData, tracks which
 * parts were written, and exports either a full save or an update of the dirty parts only. Bag is
 * a small domain of one object and one container. Each test builds it from the same nested data
 * through Load, then writes, flushes and exports to check dirty tracking, read-only saves, child
 * add and remove, and flushes that overlap writes. Two tests stand alone: one on the write counter
 * of DDirtyObject, one on chains of modifiers over a value.
 */
using System;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	public class DDataTests
	{
		// A domain of one object ("profile") and one container ("items"), as Role builds its parts.
		private class Bag : DDomain
		{
			public readonly Profile Profile;
			public readonly Items Items;

			public Bag(DData data) : base("bag")
			{
				// The dirty list exists before any part is added; DirtyCount reads its size, and
				// writes to either part show up there, so the capacity of 2 covers both parts.
				m_DirtyObjects = ArrayX<ISyncableObject>.Create(2, false);
				Profile = AddDObject(new Profile(this, data));
				Items = AddDContainer(new Items(this, data));
				Init();
			}

			public int DirtyCount => m_DirtyObjects.Count;

			/// <summary>
			/// Saves every registered part under its key, as a read-only view rather than a copy,
			/// so setting a field on the result throws NotSupportedException.
			/// </summary>
			public override DData ExportToDbase()
			{
				var data = new DData();
				foreach (var kv in m_AllSyncableDatas)
				{
					data.Set(kv.Key, kv.Value.GetReadOnlyData());
				}
				return data;
			}

			/// <summary>
			/// Only parts written since the last flush are exported, each giving its own update
			/// data.
			/// </summary>
			public override DData ExportToUpdate()
			{
				var data = new DData();
				foreach (var part in m_DirtyObjects)
				{
					data.Set(part.DataKey, part.ExportToUpdate());
				}
				return data;
			}
		}

		private class Profile : DObject
		{
			public override string DataKey => "profile";
			public Profile(DDomain domain, DData db) : base(domain, db) { }

			// When set, a flush waits on it as on a slow save.
			public ETTask Saving;

			/// <summary>
			/// A flush of this part stays pending until Saving completes, so a test can hold the
			/// save open and write in the meantime.
			/// </summary>
			protected override async ETTask OnFlushAsync()
			{
				if (Saving != null)
					await Saving;
			}
		}

		private class Items : DContainer
		{
			public override string DataKey => "items";
			public Items(DDomain domain, DData db) : base(domain, db, true, true) { }

			protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
			{
				return new Item(this, index, entityDB, isDirty);
			}
		}

		private class Item : DEntity
		{
			public Item(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
		}

		private class Record : DDirtyObject
		{
			public Record(string index, DData data, bool markAsDirty) : base(index, data, markAsDirty) { }
		}

		/// <summary>
		/// Gold is stored as a long, while child "1" holds two int fields, n = 2 and m = 1.
		/// </summary>
		private static Bag Load()
		{
			return new Bag(new DData(
				"profile", new DData("gold", 5L),
				"items", new DData("1", new DData("n", 2, "m", 1))));
		}

		[Fact]
		public void ADomainLoadsCleanAndSavesBackToTheSameData()
		{
			var bag = Load();
			Assert.False(bag.IsDirty);
			Assert.True(bag.Items.Query("1").IsInit);

			var saved = bag.ExportToDbase();
			Assert.Equal(5L, saved.QueryData("profile").QueryLong("gold"));
			Assert.Equal(2, saved.QueryData("items").QueryData("1").QueryInt("n"));
			// The saved parts are read-only views of the live data.
			Assert.Throws<NotSupportedException>(() => saved.QueryData("profile").Set("gold", 6L));

			var again = new Bag(saved);
			Assert.Equal(5L, again.Profile.GetLong("gold"));
			Assert.Equal(1, again.Items.Query("1").GetInt("m"));
		}

		[Fact]
		public async Task WritesDirtyTheirPartOnceUntilTheDomainFlushes()
		{
			var bag = Load();
			// Two writes to the profile and one to the item leave two dirty parts, because a part
			// enters the dirty list once however often it is written.
			bag.Profile.SetLong("gold", 7);
			bag.Profile.SetLong("gold", 8);
			bag.Items.Query("1").SetInt("m", 0);
			Assert.Equal(2, bag.DirtyCount);

			var update = bag.ExportToUpdate();
			Assert.Equal(8L, update.QueryData("profile").QueryLong("gold"));
			// Zero is stored as an absent key and sent as null.
			var item = update.QueryData("items").QueryData("1");
			Assert.True(item.ContainsKey("m"));
			Assert.Null(item["m"]);

			// After the flush nothing is pending, so the profile's sync export is null; a later
			// write makes it dirty again, and the count is 1.
			await bag.FlushAsync();
			Assert.False(bag.IsDirty);
			Assert.Null(bag.Profile.ExportToSync());

			bag.Profile.SetLong("gold", 9);
			Assert.Equal(1, bag.DirtyCount);
		}

		[Fact]
		public void AWriteMadeWhileItsPartSavesIsKeptForTheNextFlush()
		{
			var bag = Load();
			// The flush waits on Saving, and the write of 8 lands during it; SetResult completes
			// the flush at once, yet the domain stays dirty and the next update carries 8.
			bag.Profile.Saving = ETTask.Create();
			bag.Profile.SetLong("gold", 7);
			var flush = bag.FlushAsync();
			bag.Profile.SetLong("gold", 8);
			bag.Profile.Saving.SetResult();
			Assert.True(flush.IsCompleted);

			Assert.True(bag.IsDirty);
			Assert.Equal(8L, bag.ExportToUpdate().QueryData("profile").QueryLong("gold"));
		}

		[Fact]
		public void NewAndRemovedChildrenAreExportedWholeOrAsNull()
		{
			var bag = Load();
			// Adding child "2" and removing child "1" dirty only the one container, and its sync
			// sends the new child whole and the removed one as a null value.
			var added = bag.Items.New("2", new DData("n", 3));
			Assert.True(added.IsInit);
			bag.Items.Remove("1");
			Assert.Null(bag.Items.Query("1"));
			Assert.Equal(1, bag.DirtyCount);

			var sync = bag.Items.ExportToSync();
			Assert.Equal(3, sync.QueryData("2").QueryInt("n"));
			Assert.True(sync.ContainsKey("1"));
			Assert.Null(sync["1"]);
		}

		[Fact]
		public void AChildRemovedAndAddedAgainClearsTheOldFields()
		{
			var bag = Load();
			bag.Items.Remove("1");
			bag.Items.New("1", new DData("n", 4));

			// The child is saved whole, so the stored one loses the old field.
			var sync = bag.Items.ExportToSync().QueryData("1");
			Assert.Equal(4, sync.QueryInt("n"));
			Assert.False(sync.ContainsKey("m"));
		}

		[Fact]
		public void ADirtyObjectCountsWritesUntilExported()
		{
			// A record built with markAsDirty false, and then refreshed, stays clean; SetInt and a
			// Remove of the absent key "b" each count as a write, so DirtyTimes reaches 2, and
			// Export resets it to 0.
			var restored = new Record("r", new DData("a", 1), false);
			Assert.False(restored.IsDirty);
			restored.Refresh(new DData("a", 2));
			Assert.False(restored.IsDirty);

			restored.SetInt("a", 3);
			restored.Remove("b");
			Assert.True(restored.IsDirty);
			Assert.Equal(2, restored.DirtyTimes);

			Assert.Equal(3, restored.Export().QueryInt("a"));
			Assert.False(restored.IsDirty);
			Assert.Equal(0, restored.DirtyTimes);

			Assert.True(new Record("n", new DData(), true).IsDirty);
		}

		[Fact]
		public void ModifiersApplyInOrderAndFollowTheirInputs()
		{
			// (10 + 5) * 2 = 30; with the input at 20, (20 + 5) * 2 = 50; with plus disabled, 20 *
			// 2 = 40. Removing the disabled plus keeps 40, yet each of the five steps raised
			// PropertyChanged once.
			var initial = PropertyValue.Create(10, false);
			var value = Modifiable.Create(initial, true, false);
			var changes = 0;
			value.PropertyChanged += (s, e) => changes++;

			var plus = Modifier.Plus(5);
			value.Modifiers.Add(plus);
			value.Modifiers.Add(Modifier.Times(2));
			Assert.Equal(30, value.Value.int_value);

			initial.Value = 20;
			Assert.Equal(50, value.Value.int_value);

			((ContextModifier<IReadOnlyValue>)plus).Enabled = false;
			Assert.Equal(40, value.Value.int_value);

			value.Modifiers.Remove(plus);
			Assert.Equal(40, value.Value.int_value);
			Assert.Equal(5, changes);
		}
	}
}
