namespace ETModel
{
    public enum ChipType
    {
    	None,
        UnitChip,//英雄碎片(馋)
        ArtifactChip, //神器碎片
        BoxChip,//宝箱碎片
        MateriaChip,//材料碎片
        UniversalArtifactChip,//神器碎片(通用)----作用同神器碎片,只是为了配置表分开方便看
        ThroneChip,//王座碎片
        ShapeChip,//神器模型碎片
        EquipChip,//装备碎片
        EquipRare,//装备碎片(通用)
        Weapon,
        Common,
    }
}
