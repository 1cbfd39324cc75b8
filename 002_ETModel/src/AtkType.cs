namespace ETModel
{
    public enum AtkType
    {
        None,
        Physics, //物理
        Magic, //魔法
        Mix, //混合
        // Names the battle code gives the two kinds (a skill attack is a magic one).
        PhysicsAtk = Physics,
        PhyAtk = Physics,
        Physical = Physics,
        MagicAtk = Magic,
        SkillAtk = Magic,
    }
}
