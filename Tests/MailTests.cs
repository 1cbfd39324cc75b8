/*
 * Writes a personal mail into a Redis hash mailbox, reads it back as MailData, marks its
 * attachment claimed and reads it again. Two more tests check expiry and the attribute bits of a
 * mail for everyone, without Redis.
 */
using System;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Mails built with Mail.Personal / Mail.Everyone, stored in a role's mailbox (the hash store the
	/// MailComponent uses) on the redis-server at 127.0.0.1:6379, database 9, and read back as MailData.
	/// </summary>
	[Collection("MainLoop")]
	public class MailTests
	{
		/// <summary>
		/// Prefixes the role key, so each run writes a fresh mailbox in the shared database.
		/// </summary>
		private static readonly string Run = Guid.NewGuid().ToString("N");

		static MailTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Redis.Register("Test", new RedisConfig { Type = "Test", Host = "127.0.0.1", Port = 6379, DbNo = 9, PoolSize = 4 });
		}

		[Fact]
		public async Task AMailSentToARoleMailboxReadsBackAndItsAttachmentIsClaimedOnce()
		{
			var box = ComponentFactory.Create<RedisHashMailComponent, string, string>("Test", "m");
			string role = Run + ":role";
			DData sent = Mail.Personal.Create(Mail.Localize("Mail_T"), Mail.Localize("Mail_C", 3))
				.SetAttach(new[] { BonusInfo.Build(1002, 100, 0, 0) }, "shop").Export();

			// WriteAsync returns the version the mail is stored under; as a string, that version
			// keys read.Datas and serves as the index for later reads.
			long version = await box.WriteAsync(role, MailData.Restore(sent).Export().ToRedis());
			RedisMailData read = await box.ReadRangeAsync(role);
			MailData mail = MailData.Restore(version.ToString(), read.Datas[version.ToString()]);
			// Localize with an argument stores the key and the argument as "$Mail_C|3".
			Assert.Equal("$Mail_C|3", mail.Content);
			Assert.Equal("shop", mail.LogFrom);
			Assert.Equal(100, BonusInfo.Restore(mail.Attach)[0].Amount);
			Assert.False(mail.IsAttachRead);
			Assert.False(mail.IsTimeout);

			mail.SetAttachRead();
			// The claim is saved with UpdateAsync under the mail's Index; reading it again shows
			// that claiming also marks the mail read.
			await box.UpdateAsync(role, mail.Index, mail.Export().ToRedis());
			MailData again = MailData.Restore(version, await box.ReadAsync(role, version));
			Assert.True(again.IsAttachRead);
			Assert.True(again.IsRead);
		}

		[Fact]
		public void AnAttachmentKeepsAMailThirtyDaysAndATextMailSeven()
		{
			long eightDaysAgo = DateMgr.Game.Now - 8 * DateMgr.SecondsADay;
			var text = MailData.Restore(Mail.Personal.Create("t", "c").SetAttach(new DData[0], "x").SetSendTime(eightDaysAgo).Export());
			var attached = MailData.Restore(Mail.Personal.Create("t", "c").SetAttach(new[] { BonusInfo.Export(1002, 1) }, "x").SetSendTime(eightDaysAgo).Export());
			var unset = MailData.Restore(Mail.Personal.Create("t", "c").SetSendTime(0).Export());

			// At eight days old, the mail is past the seven days of a text-only mail but within
			// the thirty of a mail with an attachment; a send time of 0 never times out.
			Assert.True(text.IsTimeout);
			Assert.False(text.HasAttach);
			Assert.False(attached.IsTimeout);
			Assert.False(unset.IsTimeout);
		}

		[Fact]
		public void AMailForEveryoneCarriesOnlyTheFiltersSetOnIt()
		{
			var mail = MailData.Restore(Mail.Everyone.Create("t", "c").SetType(MailType.Admin).KeepSendTime().SetVipLevel(3).Export());
			// HasAttrib takes the bits by ref, so they are copied into a local first.
			int attrib = mail.Attrib;

			Assert.True(Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.Duration));
			Assert.True(Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.VipLevel));
			Assert.False(Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.CreateTime));
			Assert.Equal(3, mail.VipLevel);
			Assert.True(mail.IsImportant);
		}
	}
}
