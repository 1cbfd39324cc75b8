/*
 * Converts between GameChannel values and short channel names, and builds or splits account
 * strings of the form account@channel. Two static dictionaries cache the conversions in each
 * direction. They start with the two names that differ from the enum names and gain an entry for
 * each other value the first time it is converted.
 */
using System.Collections.Generic;

namespace ETModel
{
    public static class ChannelHelper
    {
        private static readonly Dictionary<GameChannel, string> s_Type2Name = new Dictionary<GameChannel, string>()
        {
            {GameChannel.DorneTra, "qq"},
            {GameChannel.Custom_1, "cs1"},
        };

        private static readonly Dictionary<string, GameChannel> s_Name2Type = new Dictionary<string, GameChannel>()
        {
            {"qq", GameChannel.DorneTra},
            {"cs1", GameChannel.Custom_1},
        };

        public static GameChannel Parse(string channel)
        {
            // Names that are not cached go to a case-insensitive Enum.Parse, which throws on
            // unknown text. Each result is cached under the exact text passed in.
            if (!s_Name2Type.TryGetValue(channel, out var _channel))
            {
                _channel = (GameChannel) System.Enum.Parse(typeof(GameChannel), channel, true);
                s_Name2Type[channel] = _channel;
            }

            return _channel;
        }

        /// <summary>
        /// Custom_1 gives "cs1"; a member with no entry gives its lowercased enum name, which is
        /// then cached.
        /// </summary>
        public static string Foramt(this GameChannel channel)
        {
            if (!s_Type2Name.TryGetValue(channel, out var _channel))
            {
                _channel = channel.ToString().ToLower();
                s_Type2Name[channel] = _channel;
            }

            return _channel;
        }

        /// <summary>
        /// An account that already has a channel suffix is returned unchanged. For example,
        /// "abc@qq" stays as it is, and "abc" with DorneTra becomes "abc@qq".
        /// </summary>
        public static string FormatAccount(this string account, GameChannel channel)
        {
            return HasChannel(account)
                ? account
                : BuildAccount(account, channel);
        }

        public static string FormatAccount(this string account, string channel)
        {
            return HasChannel(account)
                ? account
                : BuildAccount(account, channel);
        }

        public static string GetChannel(string gameAccount)
        {
            // Uses the last '@', so "a@b@qq" yields channel "qq" while GetAccount yields "a@b".
            var idx = gameAccount.LastIndexOf("@");
            if (idx == -1)
                throw new System.Exception("Invalid channel account format, expected account@channel");

            return gameAccount.Substring(idx + 1);
        }

        public static string GetAccount(string gameAccount)
        {
            var idx = gameAccount.LastIndexOf('@');
            if (idx == -1)
                return gameAccount;

            return gameAccount.Substring(0, idx);
        }

        public static GameChannel GetChannelType(this string gameAccount)
        {
            return Parse(GetChannel(gameAccount));
        }

        public static string BuildAccount(string account, string channel)
        {
            return account + "@" + channel;
        }

        public static string BuildAccount(string account, GameChannel channel)
        {
            return account + "@" + channel.Foramt();
        }

        public static bool HasChannel(string account)
        {
            // An '@' at position 0 does not count, so "@qq" is treated as having no channel.
            return account.LastIndexOf('@') > 0;
        }
    }
}
