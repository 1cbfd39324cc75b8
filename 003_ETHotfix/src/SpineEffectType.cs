namespace ETHotfix
{
    /// <summary>
    /// Effect placement kinds stored in SpineEffectConfig.Type; values 5 to 8 are not defined here.
    /// </summary>
    public class SpineEffectType
    {
        /// <summary>
        /// SpineEffectView 内部类
        /// Anim 编辑器内类
        /// </summary>
        public const int Bind = 0;//指定锚点朝向创建
        public const int Atk = 1;//攻击时创建 附加到模型最开始
        public const int Skill = 2;//技能释放创建
        public const int Other = 3;//指定坐标系创建
        public const int ShootStart = 4;//指定锚点创建 角色无关
        public const int Anim = 9; //绑定整个动画, 放入动画Anim中，无论创建模型， 行走， 攻击等只要播放Anim如果挂在模型上方便播放
    }
}
