using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 角色头像数据属性定义
    /// </summary>
    public class FigureType
    {
        /// <summary>
        /// 角色名字
        /// </summary>
        public const string Name = "n";

        /// <summary>
        /// 角色等级
        /// </summary>
        public const string Level = "lv";

        /// <summary>
        /// 角色头像
        /// </summary>
        public const string Icon = "ic";

        /// <summary>
        /// 角色历史最大战力
        /// </summary>
        public const string MaxPower = "mpw";

        /// <summary>
        /// 角色模型
        /// </summary>
        public const string Shape = "sp";

        /// <summary>
        /// 角色头像框
        /// </summary>
        public const string Frame = "hf";

        /// <summary>
        /// 角色法宝展示
        /// </summary>
        public const string Artifacts = "af";

        /// <summary>
        /// 角色创建时间
        /// </summary>
        public const string CreateTime = "ct";

        /// <summary>
        /// 上次上线
        /// </summary>
        public const string Online = "lont";

        /// <summary>
        /// 上次下线
        /// </summary>
        public const string Offline = "loft";

        /// <summary>
        /// 今日在线
        /// </summary>
        public const string DailyOnline = "dont";

        /// <summary>
        /// 总共在线
        /// </summary>
        public const string TotalOnline = "tont";

        /// <summary>
        /// 展示阵容
        /// </summary>
        public const string Relics = "re";

        /// <summary>
        /// 服务器ID
        /// </summary>
        public const string Dist = "dist";

        /// <summary>
        /// 称号
        /// </summary>
        public const string Title = "tl";

        /// <summary>
        /// 称号等级
        /// </summary>
        public const string TitleLevel = "tlv";

        /// <summary>
        /// 主英雄
        /// </summary>
        public const string ZoneHero = "hero";

        /********************** 冠军(Champion) **********************/
        /// <summary>
        /// 幸运英雄
        /// <para>主键格式：lucky_date， 例如：2020_02_23</para>
        /// </summary>
        public const string LuckHeros = "l";

        /// <summary>
        /// 一周幸运英雄
        /// <para>主键格式：week_home 例如： 2020_10_1</para>
        /// </summary>
        public const string LuckWeekHeros = "w";

        /********************** 跨服战(Pvp) **********************/
        /// <summary>
        /// PVP阵容战力
        /// </summary>
        public const string PvpPower = "pvp";

        /// <summary>
        /// 种族主英雄类型
        /// <para>索引0固定留空</para>
        /// <para>1人族，2兽族，3冥族，4螃蟹族，5仙族，6圣使族</para>
        /// </summary>
        public static readonly string[] RaceHeros = { null, "p1", "p2", "p3", "p4", "p5", "p6" };

        /// <summary>
        /// 军团用到的属性列表
        /// </summary>
        public static readonly HashSet<string> LegionMemberFigures = new HashSet<string>
        {
            Name, Level, MaxPower, PvpPower, Icon, Frame, Online, Offline
        };
    }

    /// <summary>
    /// 角色头像数据属性定义
    /// </summary>
    public class LegionFigureType
    {
        /// <summary>
        /// These keys are full words, unlike the short keys in FigureType.
        /// </summary>
        public const string Name = "name";
        public const string Icon = "icon";
        public const string Level = "level";
        public const string Dist = "dist";
        public static readonly HashSet<string> BasicTypes = new HashSet<string>
        {
            Name, Icon, Dist, Level
        };
    }

    /// <summary>
    /// 军团战数据属性定义
    /// </summary>
    public class LegionWarType
    {
        /// <summary>
        /// 据点ID
        /// </summary>
        public const string PointId = "p1";

        /// <summary>
        /// 战斗力
        /// </summary>
        public const string Power = "p2";

        /// <summary>
        /// 星星状态
        /// </summary>
        public const string Star = "p3";

        /// <summary>
        /// 是否是机器人 
        /// </summary>
        public const string IsRobot = "p4";

        /// <summary>
        /// 征服成功次数
        /// </summary>
        public const string MopUpTimes = "p5";

        /// <summary>
        /// 防守成功次数
        /// </summary>
        public const string DefSuccessTimes = "p6";

        /// <summary>
        /// 更新时间
        /// </summary>
        public const string UpdateTime = "p7";

        /// <summary>
        /// 积分缓存
        /// </summary>
        public const string Score = "p8";

        /// <summary>
        /// 进攻据点次数
        /// </summary>
        public const string AtkPointTimes = "p9";

        /// <summary>
        /// 超级军团guid
        /// </summary>
        public const string LegionGuid = "p10";

        /// <summary>
        /// PVP阵容战力
        /// </summary>
        public const string PvpPower = "p11";
    }
}
