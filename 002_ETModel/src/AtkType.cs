namespace ETModel
{
    public enum AtkType
    {
        None,
        Physics, //物理
        Magic, //魔法
        Mix, //混合
    }
}
