/*
 * Defines the tutorial identifiers and the serializable data shapes that describe tutorials, with
 * no logic of their own. TutorialType holds string constants. TutorialData groups a list of
 * TutorialNode steps under one type string. TutorialTypeData lists TutorialTypeNode entries that
 * tie a type to follow-up types and to a check. The data classes store types as plain strings, so
 * the link between a node and a TutorialType constant is a string match, not a compile-time
 * reference.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// The constants are strings rather than an enum, so a stored type is whatever text the
    /// constant holds. Renaming an identifier changes nothing in data, but changing a value breaks
    /// any TutorialData.Type or TutorialTypeNode.Type string that still holds the old text.
    /// </summary>
    public class TutorialType
    {
        /// <summary>
        /// The trailing numbers are a running count kept in the comments only; the constant values
        /// are the strings themselves. The count stops after Arena at 40, and later entries carry
        /// no number.
        /// </summary>
        public const string None = "None";//无, 0
        public const string Name = "Name";//取名字, 1
        public const string StartBattle = "StartBattle";//布阵挑战, 2
        public const string ReleaseSkill = "ReleaseSkill";//释放技能, 3
        public const string TakeOnSecondHero = "TakeOnSecondHero";//登场第二个英雄, 4
        public const string ReleaseAreaSkill = "ReleaseAreaSkill";//AOE技能教学, 5
        public const string Promotion = "Promotion";//进阶教学, 6
        public const string BattleSpeed = "BattleSpeed";//调速教学, 7
        public const string Explore = "Explore";//布阵探索, 8
        public const string DollyAfter = "DollyAfter";//探索后的镜头移动, 9
        public const string TakeOnThirdHero = "TakeOnThirdHero";//3个及其以上英雄出战, 10
        public const string BossBattle = "BossBattle";//boss战, 11
        public const string Narcissus = "Narcissus";//水仙, 12
        public const string AutoBattle = "AutoBattle";//自动战斗, 13
        public const string NarcissusLeave = "NarcissusLeave";//水仙离去, 14
        public const string Equip = "Equip";//装备, 15
        public const string Base = "Base";//主基地, 16
        public const string Tower = "Tower";//通天塔, 17
        public const string Evolution = "Evolution";//突破, 18
        public const string Draw = "Draw";//抽卡, 19
        public const string StarUp = "StarUp";//升星, 20
        public const string MonsterBook = "MonsterBook";//图鉴, 21
        public const string SecretMap = "SecretMap";//宝藏地图, 22
        public const string Ladder = "Ladder";//天梯, 23
        public const string StarDisk = "StarDisk";//星盘, 24
        public const string Artifact = "Artifact";//神器, 25
        public const string DailyBoss = "DailyBoss";//每日Boss, 26
        public const string Reinforcement = "Reinforcement";//增援, 27
        public const string Adventure = "Adventure";//探险者俱乐部, 28
        public const string TakeOnComp = "TakeOnComp";//可合成英雄替换, 29
        public const string TakeOnArmor = "TakeOnArmor";//可穿戴装备, 30
        public const string WorkShop = "WorkShop";//铁匠铺, 31
        public const string Abyss = "Abyss";//深渊, 32
        public const string ArkLab = "ArkLab";//艾希莉亚工坊, 33
        public const string Award = "Award";//领取, 34
        public const string MagicMine = "MagicMine";//魔晶矿, 35
        /// <summary>
        /// Unlike the other constants, this value does not equal its identifier. Any data that
        /// means this entry must hold "Guide_Spine", not "SpineName".
        /// </summary>
        public const string SpineName = "Guide_Spine";//骨骼动画, 36
        public const string BattleHalo = "BattleHalo";//战场光环, 37
        public const string Study = "Study";//君王学者, 38
        public const string Drill = "Drill";//演武场, 39
        public const string Arena = "Arena";//竞技场 40
        public const string EndSite = "EndSite";//尽头
        public const string PromotionHero = "PromotionHero";//晋升英雄
        public const string TakeHero = "TakeHero";//塔罗出战
        public const string ShowFirstCharge = "ShowFirstCharge";//来自塔罗的礼物
        public const string CompositeHero = "CompositeHero";//合成英雄
        public const string TakeOnFour = "TakeOnFour";//英雄出战 //艾希莉亚
        public const string DrawTen = "DrawTen";//十连抽爬塔之后
        public const string AfterTenDraw = "AfterTenDraw";//十连抽卡之后
        public const string HerosNotes = "HerosNotes";//游戏内成就（英雄旅程)
        public const string Atlas = "Atlas";//游戏内攻略图鉴
        public const string HandBookTaskDone = "HandBookTaskDone";//领取了图鉴的所有任务奖励
        public const string SecondBook = "SecondBook";//任务完成后，完成另一个图鉴任务
        public const string Trial = "Trial";//试炼之地
        public const string Zodiac = "Zodiac";//星座
        public const string Legion = "Legion";//英雄诗篇
        public const string LegionHall = "LegionHall";//英雄诗篇-荣耀大厅
        public const string MagicMineBoss = "MagicMineBoss";//矿山遗迹
        public const string Probation = "Probation";//代币商城
        public const string DrawSenior = "DrawSenior";//挑战高级抽卡池时的提示
        public const string PowerModule = "PowerModule";//天赋系统
        public const string TotemFail = "TotemFail";//图腾战争-失败的帅哥.
        public const string FirstFail = "FirstFail";//首次战斗失败
        public const string Compose = "Compose";//万象天成
        public const string Wilds = "Wilds";
        public const string MagicProps = "MagicProps";//魔术道具
        public const string Peak = "Peak";//巅峰对决
        public const string FortCamp = "FortCamp";//神器要塞的引导
        public const string BlackTideAward = "BlackTideAward";//黑潮终局
        public const string FireWorks = "FireWorks";//巨星少女的绽放
        public const string EnduranceRace = "EnduranceRace";//持久赛
        public const string StartJourney = "StartJourney";//热度较高的任务之后提示参加联盟活动
        public const string TryTower = "TryTower";//轮回之塔首次布阵引导
        public const string TryTowerSolo = "TryTowerSolo";//轮回之塔首次单人进入
        public const string JumpGame = "JumpGame";		//所有活动界面内有跳转贴纸的都加该key
        public const string WuKong = "WuKong";//悟空返回
        public const string Food = "Food";//美食节
        public const string Lobster = "Lobster";//美食节龙虾
        public const string LunarLight = "LunarLight";//月光笔夹
        public const string TakeStarTower = "TakeStarTower";//星塔勇士脱骨行装后展示
        public const string LunarLightTree = "LunarLightTree";//月光许愿树
        public const string WorldTree = "WorldTree";//世界树使用
        public const string FastExplore = "FastExplore";//快速探险
        public const string DodgeBall = "DodgeBall";//躲避球停药引导
        public const string PaperKite = "PaperKite";//新增放纸鹞活动指引
        public const string SpringFestival = "SpringFestival";//新增春节活动指引
        public const string SpringDraw = "SpringDraw";//春节活动第二次抽到第二英雄
        public const string HeroPoetry = "HeroPoetry";//每一个时刻有不同的样子
        public const string Fish = "Fish";//鱼--嘤语跳舞的
        public const string HeroSpirit = "HeroSpirit";//英雄光灵
        public const string DailyUnitUpGiftPack = "DailyUnitUpGiftPack";//塔罗牌科技-每日一高结算捡了一把金币颗粒
        public const string JumpMapGame = "JumpMapGame";//蹦蹦球
        public const string VoidClashTutorial = "VoidClashTutorial";//虚空碎决教学
    }

    /// <summary>
    /// Marked serializable, so its public fields are the data format itself. Renaming or retyping a
    /// field changes what serialized tutorial data must look like. Type is meant to hold one of the
    /// TutorialType strings.
    /// </summary>
    [System.Serializable]
    public class TutorialData
    {
        public string Type;
        /// <summary>
        /// Steps are kept in list order. The No field on each node is separate, and nothing here
        /// forces it to match the node's list position.
        /// </summary>
        public List<TutorialNode> Nodes;
    }

    [System.Serializable]
    public class TutorialNode
    {
        /// <summary>
        /// Because this is an int field, a node whose data omits it gets 0.
        /// </summary>
        public int No; //节点索引
        public string Style;//引导类型
        public string SubStyle;//引导子类型，例如click；drag
        public string Name;//节点标题
        public string Content;//节点内容
        public string PlayerContent;//这一步中主角说的话
        public int Anchor;//气泡位置索引
        public UnityEngine.Vector2 ModelOffset;//模型偏移
        public UnityEngine.Vector2 ContentOffset;//气泡偏移
        public bool HasPlayer;//是否主角
        public float Second;//动画持续时长
        /// <summary>
        /// Pos is a Vector3 while Size and Drag are Vector2, so the highlight position carries a
        /// depth component and the size does not.
        /// </summary>
        public UnityEngine.Vector3 Pos;// 新手引导圈的位置
        public UnityEngine.Vector2 Size;// 新手引导圈的大小
        public UnityEngine.Vector2 Drag;// 拖拽方向
        public int UnitID;//单位id
        /// <summary>
        /// Flag, IntArg, IntArg2, FloatArg and ToggleList have no fixed meaning in this file. What
        /// they hold depends on how the reader of a node interprets it.
        /// </summary>
        public bool Flag;//是否有标志性数据(专用)
        public int IntArg;
        public int IntArg2;
        public float FloatArg;
        public List<bool> ToggleList;
        public bool IsRound;//是否是圆形的指引区域
        public string Path;//区域锁定路径,有则覆盖Type锁定
        public bool CantJump;//是否强制要求进入这个界面--不允许点击关闭按钮,直接跳转
        public bool AutoWidth;
        public string JumpWindow;//关闭后会返回到这个界面
        public int Condition;//0隐藏角色；1显示角色；2保持原样 （不传默认0）
    }

    /// <summary>
    /// A wrapper holding only a list, so that a whole table of TutorialTypeNode entries can be
    /// serialized as one object.
    /// </summary>
    [System.Serializable]
    public class TutorialTypeData
    {
        public List<TutorialTypeNode> Nodes;
    }


    [System.Serializable]
    public class TutorialTypeNode
    {
        /// <summary>
        /// Type, NextType and DoneType all hold tutorial type strings, so entries refer to each
        /// other by name. A typo in any of them fails only as a string mismatch.
        /// </summary>
        public string Type;//引导类型
        public string NextType;//下一个引导类型
        public string DoneType;//教学已完成后另一个教学
        public string Desc;//描述
        /// <summary>
        /// CheckType names what is checked and CheckValue is the integer used with it. The pair
        /// only has meaning together.
        /// </summary>
        public string CheckType;//检查的类型
        public int CheckValue;//检查的值
        public bool IsForce;//是否强制引导
        public bool IsContinue;//是否继续下一个头像引导
        public int Place;//播放位置
        public int Key;//开关
        /// <summary>
        /// Disable has no comment of its own. As a bool field it defaults to false, so an entry
        /// counts as enabled unless its data sets this.
        /// </summary>
        public bool Disable;
    }
}
