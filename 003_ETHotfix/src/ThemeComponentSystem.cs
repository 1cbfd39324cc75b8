/*
 * Declares the client commands for several themed events, each a RoleCommand that pairs a fixed
 * message id with one static handler on ThemeComponentSystem. Every ProcessCommand passes three
 * things to the handler of the same name: the shared ThemeComponent instance from SingleComponent,
 * the calling Role and the raw DData arguments. It returns the handler's task without awaiting or
 * inspecting it. None of these classes reads arguments, checks state or holds fields, so all
 * validation, cost and reward logic sits in the handlers. Under this pattern, a new command needs
 * an unused id, a new class and a matching handler.
 */
using System;
using System.Security.Cryptography;
using ETModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using static System.String;
using Formatting = Newtonsoft.Json.Formatting;


namespace ETHotfix
{
    /// <summary>
    /// Message 8930; the eight spring-outing commands take the consecutive ids 8930 to 8937 in
    /// declaration order.
    /// </summary>
    public class CMD_SPRINGOUTING_VIP_REC : RoleCommand
    {
        public override ushort GetMsgID() => 8930;

        /// <summary>
        /// Takes a Role rather than the Player used by the throne commands, and is not async: the
        /// handler's ETTask is handed back as is.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_VIP_REC(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8931, routed to CMD_SPRINGOUTING_DRAW; no argument is read here.
    /// </summary>
    public class CMD_SPRINGOUTING_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => 8931;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8932; args reach CMD_SPRINGOUTING_DRAW_CHANGE untouched, so every field it needs has
    /// to come from the request.
    /// </summary>
    public class CMD_SPRINGOUTING_DRAW_CHANGE : RoleCommand
    {
        public override ushort GetMsgID() => 8932;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_DRAW_CHANGE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8933, forwarded to CMD_SPRINGOUTING_WISH_SELECT.
    /// </summary>
    public class CMD_SPRINGOUTING_WISH_SELECT : RoleCommand
    {
        public override ushort GetMsgID() => 8933;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_WISH_SELECT(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8934, forwarded to CMD_SPRINGOUTING_PAPERKITE_START.
    /// </summary>
    public class CMD_SPRINGOUTING_PAPERKITE_START : RoleCommand
    {
        public override ushort GetMsgID() => 8934;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_PAPERKITE_START(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8935, forwarded to CMD_SPRINGOUTING_PAPERKITE_BALANCE.
    /// </summary>
    public class CMD_SPRINGOUTING_PAPERKITE_BALANCE : RoleCommand
    {
        public override ushort GetMsgID() => 8935;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_PAPERKITE_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8936, forwarded to CMD_SPRINGOUTING_PAPERKITE_BUY.
    /// </summary>
    public class CMD_SPRINGOUTING_PAPERKITE_BUY : RoleCommand
    {
        public override ushort GetMsgID() => 8936;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_PAPERKITE_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 8937, the last spring-outing id, forwarded to CMD_SPRINGOUTING_PAPERKITE_AUTO.
    /// </summary>
    public class CMD_SPRINGOUTING_PAPERKITE_AUTO : RoleCommand
    {
        public override ushort GetMsgID() => 8937;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRINGOUTING_PAPERKITE_AUTO(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1910, forwarded to CMD_REDPACKETRAIN_REWARD; it is declared before the class holding
    /// 1909, so ids here are not in declaration order.
    /// </summary>
    public class CMD_REDPACKETRAIN_REWARD : RoleCommand
    {
        public override ushort GetMsgID() => 1910;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_REDPACKETRAIN_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1909, forwarded to CMD_CUSTOMGIFT_SET.
    /// </summary>
    public class CMD_CUSTOMGIFT_SET : RoleCommand
    {
        public override ushort GetMsgID() => 1909;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_CUSTOMGIFT_SET(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1905; the four valentine-question commands use 1905 to 1908 in declaration order,
    /// just below the 1909 and 1910 above.
    /// </summary>
    public class CMD_VALENTINE_QUESTION_START : RoleCommand
    {
        public override ushort GetMsgID() => 1905;
    
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VALENTINE_QUESTION_START(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1906, forwarded to CMD_VALENTINE_QUESTION_VERIFY.
    /// </summary>
    public class CMD_VALENTINE_QUESTION_VERIFY : RoleCommand
    {
        public override ushort GetMsgID() => 1906;
    
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VALENTINE_QUESTION_VERIFY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Message 1907, forwarded to CMD_VALENTINE_QUESTION_BALANCE.
    /// </summary>
    public class CMD_VALENTINE_QUESTION_BALANCE : RoleCommand
    {
        public override ushort GetMsgID() => 1907;
    
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VALENTINE_QUESTION_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1908, forwarded to CMD_VALENTINE_QUESTION_BUY_TIMES.
    /// </summary>
    public class CMD_VALENTINE_QUESTION_BUY_TIMES : RoleCommand
    {
        public override ushort GetMsgID() => 1908;
    
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VALENTINE_QUESTION_BUY_TIMES(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 万圣节主题活动 ////////////////////////////////////////
    
    public class CMD_HALLOWEEN_DIVINATION : RoleCommand
    {
        /// <summary>
        /// Message 1930 for CMD_HALLOWEEN_DIVINATION; the halloween block spans 1930 to 1936.
        /// </summary>
        public override ushort GetMsgID() => 1930;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_DIVINATION(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1931, forwarded to CMD_HALLOWEEN_DRAW.
    /// </summary>
    public class CMD_HALLOWEEN_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => 1931;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1932, forwarded to CMD_HALLOWEEN_DRAW_RANK.
    /// </summary>
    public class CMD_HALLOWEEN_DRAW_RANK : RoleCommand
    {
        public override ushort GetMsgID() => 1932;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_DRAW_RANK(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Message 1936; the four bubble commands count down from 1936 to 1933 as they are declared,
    /// the reverse of the class order.
    /// </summary>
    public class CMD_HALLOWEEN_BUBBLE_START : RoleCommand
    {
        public override ushort GetMsgID() => 1936;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_BUBBLE_START(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1935, forwarded to CMD_HALLOWEEN_BUBBLE_BALANCE.
    /// </summary>
    public class CMD_HALLOWEEN_BUBBLE_BALANCE : RoleCommand
    {
        public override ushort GetMsgID() => 1935;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_BUBBLE_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1934, forwarded to CMD_HALLOWEEN_BUBBLE_BUY.
    /// </summary>
    public class CMD_HALLOWEEN_BUBBLE_BUY : RoleCommand
    {
        public override ushort GetMsgID() => 1934;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_BUBBLE_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1933, the lowest bubble id, forwarded to CMD_HALLOWEEN_BUBBLE_STAR_REWARD.
    /// </summary>
    public class CMD_HALLOWEEN_BUBBLE_STAR_REWARD : RoleCommand
    {
        public override ushort GetMsgID() => 1933;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_HALLOWEEN_BUBBLE_STAR_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 主题BOSS接力赛 ////////////////////////////////////////
    
    public class CMD_THEME_BOSS_RELAY_BUY : RoleCommand
    {
        /// <summary>
        /// Message 1937 for CMD_THEME_BOSS_RELAY_BUY, right after the halloween ids; the relay
        /// block holds 1937 to 1940 in declaration order.
        /// </summary>
        public override ushort GetMsgID() => 1937;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_THEME_BOSS_RELAY_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1938, forwarded to CMD_THEME_BOSS_RELAY_START.
    /// </summary>
    public class CMD_THEME_BOSS_RELAY_START : RoleCommand
    {
        public override ushort GetMsgID() => 1938;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_THEME_BOSS_RELAY_START(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1939, forwarded to CMD_THEME_BOSS_RELAY_JUMP.
    /// </summary>
    public class CMD_THEME_BOSS_RELAY_JUMP : RoleCommand
    {
        public override ushort GetMsgID() => 1939;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_THEME_BOSS_RELAY_JUMP(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    /// <summary>
    /// Message 1940, forwarded to CMD_THEME_BOSS_RELAY_BALANCE.
    /// </summary>
    public class CMD_THEME_BOSS_RELAY_BALANCE : RoleCommand
    {
        public override ushort GetMsgID() => 1940;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_THEME_BOSS_RELAY_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 回归风暴活动 ////////////////////////////////////////
    
    public class CMD_WELCOMEBACK_FIRST_REWARD : RoleCommand
    {
        /// <summary>
        /// Message 9550 for CMD_WELCOMEBACK_FIRST_REWARD; the three welcome-back commands use 9550
        /// to 9552.
        /// </summary>
        public override ushort GetMsgID() => 9550;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_WELCOMEBACK_FIRST_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }

    public class CMD_WELCOMEBACK_SIGN_REWARD : RoleCommand
    {
        /// <summary>
        /// Message 9551, forwarded to CMD_WELCOMEBACK_SIGN_REWARD.
        /// </summary>
        public override ushort GetMsgID() => 9551;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_WELCOMEBACK_SIGN_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }

    public class CMD_WELCOMEBACK_DAILY_REWARD : RoleCommand
    {
        /// <summary>
        /// Message 9552, forwarded to CMD_WELCOMEBACK_DAILY_REWARD.
        /// </summary>
        public override ushort GetMsgID() => 9552;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_WELCOMEBACK_DAILY_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }

    //////////////////////////////////////// 跳图赛季活动 ////////////////////////////////////////
    
    public class CMD_JUMPMAPGAME_START : RoleCommand
    {
        /// <summary>
        /// Message 1803 for CMD_JUMPMAPGAME_START. The first four jump-map commands count down from
        /// 1803 to 1800, and the last two take 1807 and 1808, since 1804 to 1806 belong to the sign
        /// and exchange commands below.
        /// </summary>
        public override ushort GetMsgID() => 1803;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_START(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_JUMPMAPGAME_BALANCE : RoleCommand
    {
        /// <summary>
        /// Message 1802, forwarded to CMD_JUMPMAPGAME_BALANCE.
        /// </summary>
        public override ushort GetMsgID() => 1802;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_JUMPMAPGAME_BUY : RoleCommand
    {
        /// <summary>
        /// Message 1801, forwarded to CMD_JUMPMAPGAME_BUY.
        /// </summary>
        public override ushort GetMsgID() => 1801;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_JUMPMAPGAME_STAR_REWARD : RoleCommand
    {
        /// <summary>
        /// Message 1800, the lowest jump-map id, forwarded to CMD_JUMPMAPGAME_STAR_REWARD.
        /// </summary>
        public override ushort GetMsgID() => 1800;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_STAR_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_JUMPMAPGAME_REVIVE : RoleCommand
    {
        /// <summary>
        /// Message 1807, forwarded to CMD_JUMPMAPGAME_REVIVE.
        /// </summary>
        public override ushort GetMsgID() => 1807;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_REVIVE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_JUMPMAPGAME_AUTO : RoleCommand
    {
        /// <summary>
        /// Message 1808, forwarded to CMD_JUMPMAPGAME_AUTO.
        /// </summary>
        public override ushort GetMsgID() => 1808;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_JUMPMAPGAME_AUTO(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 小更新弹签 ////////////////////////////////////////
    
    public class CMD_NEWSPRINGSIGN_DAILY : RoleCommand
    {
        /// <summary>
        /// Message 1804 for CMD_NEWSPRINGSIGN_DAILY, filling the gap between the jump-map ids.
        /// </summary>
        public override ushort GetMsgID() => 1804;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_NEWSPRINGSIGN_DAILY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_NEWSPRINGSIGN_STEP : RoleCommand
    {
        /// <summary>
        /// Message 1805, forwarded to CMD_NEWSPRINGSIGN_STEP.
        /// </summary>
        public override ushort GetMsgID() => 1805;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_NEWSPRINGSIGN_STEP(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_SPRING_EXCHANGE : RoleCommand
    {
        /// <summary>
        /// Message 1806, forwarded to CMD_SPRING_EXCHANGE.
        /// </summary>
        public override ushort GetMsgID() => 1806;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRING_EXCHANGE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_SPRING_EXCHANGE_BUY : RoleCommand
    {
        /// <summary>
        /// Message 1809, the highest 18xx id here, forwarded to CMD_SPRING_EXCHANGE_BUY.
        /// </summary>
        public override ushort GetMsgID() => 1809;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_SPRING_EXCHANGE_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 彩蛋合成 ////////////////////////////////////////
    public class CMD_YUMMY_SYNTHESIS_AUTO : RoleCommand
    {
        /// <summary>
        /// Message 1519 for CMD_YUMMY_SYNTHESIS_AUTO, the lowest id in this file and the only
        /// command under its section.
        /// </summary>
        public override ushort GetMsgID() => 1519;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_YUMMY_SYNTHESIS_AUTO(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    //////////////////////////////////////// 虚空之战 ////////////////////////////////////////
    
    public class CMD_VOIDCLASH_START_BATTLE : RoleCommand
    {
        /// <summary>
        /// Message 9680 for CMD_VOIDCLASH_START_BATTLE. The void-clash block uses 9680 to 9687, but
        /// BATTLE_OVER below takes 9682 and BATTLE_JUMP takes 9681, the reverse of their
        /// declaration order.
        /// </summary>
        public override ushort GetMsgID() => 9680;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_START_BATTLE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_BATTLE_OVER : RoleCommand
    {
        /// <summary>
        /// Message 9682, forwarded to CMD_VOIDCLASH_BATTLE_OVER.
        /// </summary>
        public override ushort GetMsgID() => 9682;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_BATTLE_OVER(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_BATTLE_JUMP : RoleCommand
    {
        /// <summary>
        /// Message 9681, forwarded to CMD_VOIDCLASH_BATTLE_JUMP.
        /// </summary>
        public override ushort GetMsgID() => 9681;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_BATTLE_JUMP(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_SHOP : RoleCommand
    {
        /// <summary>
        /// Message 9683, forwarded to CMD_VOIDCLASH_SHOP.
        /// </summary>
        public override ushort GetMsgID() => 9683;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_SHOP(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_REWORE : RoleCommand
    {
        /// <summary>
        /// Message 9684, forwarded to CMD_VOIDCLASH_REWORE.
        /// </summary>
        public override ushort GetMsgID() => 9684;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_REWORE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_LOOK_SCORE : RoleCommand
    {
        /// <summary>
        /// Message 9685, forwarded to CMD_VOIDCLASH_LOOK_SCORE.
        /// </summary>
        public override ushort GetMsgID() => 9685;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_LOOK_SCORE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_LOOK_RESET : RoleCommand
    {
        /// <summary>
        /// Message 9686, forwarded to CMD_VOIDCLASH_LOOK_RESET.
        /// </summary>
        public override ushort GetMsgID() => 9686;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_LOOK_RESET(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_VOIDCLASH_LOOK_AUTO : RoleCommand
    {
        /// <summary>
        /// Message 9687, the last void-clash id, forwarded to CMD_VOIDCLASH_LOOK_AUTO; like every
        /// command here it adds no checks of its own.
        /// </summary>
        public override ushort GetMsgID() => 9687;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_VOIDCLASH_LOOK_AUTO(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
}
