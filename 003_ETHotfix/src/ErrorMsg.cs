/*
 * Gathers several hundred public string constants in one static class, sorted by #region blocks
 * and blank lines into families that share a name prefix such as Server_, User_, Emblem_ or
 * GodRegion_. Almost every value is produced by nameof, so each string equals its own field's
 * identifier. A few families write that same text as a literal instead, and two fields hold
 * underscore-ended literals that differ from their names. Nothing here runs or holds state, and no
 * call order matters: callers only read the fields as compile-time constants. Every identifier in
 * a class is unique, so every value is distinct, but many values are prefixes of others.
 */
namespace ETHotfix
{
    /// <summary>
    /// A static class cannot be instantiated, and const fields are implicitly static, so every
    /// value is read as ErrorMsg.Name. C# copies const values into each referencing assembly when
    /// that assembly compiles. Changing a value here therefore reaches callers in another assembly
    /// only after they are rebuilt.
    /// </summary>
    public static class ErrorMsg
    {
        /// <summary>
        /// nameof yields only the simple identifier, so this value is exactly
        /// "Server_Connect_Fail", not "ErrorMsg.Server_Connect_Fail". Renaming the field through a
        /// refactoring tool changes both the name and the string at once. Any stored or external
        /// text that holds the old string will then stop matching, even though the code still
        /// compiles.
        /// </summary>
        public const string Server_Connect_Fail = nameof(Server_Connect_Fail);
        public const string Server_Connect_Lost = nameof(Server_Connect_Lost);
        public const string Server_Reconnect_Fail = nameof(Server_Reconnect_Fail);
        public const string Server_Error = nameof(Server_Error); 
        public const string Server_Mongo_Error = nameof(Server_Mongo_Error);
        public const string Server_Zone_Error = nameof(Server_Zone_Error);
        public const string Server_Area_Error = nameof(Server_Area_Error);
        public const string Server_Join_Area_Error = nameof(Server_Join_Area_Error);
        public const string Server_Area_Service_Error = nameof(Server_Area_Service_Error);
        public const string Server_Game_Service_Error = nameof(Server_Game_Service_Error);
        /// <summary>
        /// Eleven values in this block begin with "Server_Dist_", and Server_Dist_Load_Fail further
        /// down begins with it too. A prefix test therefore groups all twelve, whatever their
        /// declaration order. Server_Disable_Register sits among them but does not carry that
        /// prefix, so the test excludes it.
        /// </summary>
        public const string Server_Dist_Null = nameof(Server_Dist_Null);
        public const string Server_Dist_Error = nameof(Server_Dist_Error);
        public const string Server_Dist_Lost = nameof(Server_Dist_Lost);
        public const string Server_Disable_Register = nameof(Server_Disable_Register);
        public const string Server_Dist_Comming = nameof(Server_Dist_Comming);
        public const string Server_Dist_Maintain = nameof(Server_Dist_Maintain);
        public const string Server_Dist_Shutdown = nameof(Server_Dist_Shutdown);
        public const string Server_Dist_Full = nameof(Server_Dist_Full);
        public const string Server_Dist_Disable = nameof(Server_Dist_Disable);
        public const string Server_Dist_CheckFailed = nameof(Server_Dist_CheckFailed);
        public const string Server_Dist_Version_Error = nameof(Server_Dist_Version_Error);
        public const string Server_Login_OverTime = nameof(Server_Login_OverTime);
        public const string Server_Login_CheckFailed = nameof(Server_Login_CheckFailed);
        /// <summary>
        /// "Server_Maintain_Kick" begins with the text of Server_Maintain on the next line, so
        /// StartsWith(Server_Maintain) is true for both. Only an equality comparison tells the two
        /// apart.
        /// </summary>
        public const string Server_Maintain_Kick = nameof(Server_Maintain_Kick);
        /// <summary>
        /// Server_Maintain and Battle_Maintain are different strings. Code that compares against
        /// one will not react to the other, even though both names end in Maintain.
        /// </summary>
        public const string Server_Maintain = nameof(Server_Maintain);
        public const string Server_Command_Missing = nameof(Server_Command_Missing);
        public const string Server_Login_Bad_Channel = nameof(Server_Login_Bad_Channel);
        public const string Server_Connect_Over = nameof(Server_Connect_Over);
        public const string Server_Version_Update = nameof(Server_Version_Update);
        public const string Server_Version_Tips = nameof(Server_Version_Tips);
        public const string Server_Version_Option = nameof(Server_Version_Option);
        /// <summary>
        /// This value also begins with "Server_Dist_", so it belongs to the Server_Dist_ prefix
        /// family although it is declared apart from that block.
        /// </summary>
        public const string Server_Dist_Load_Fail = nameof(Server_Dist_Load_Fail);
        public const string Server_Role_Load_Fail = nameof(Server_Role_Load_Fail);
        public const string Server_Announcement_Fail = nameof(Server_Announcement_Fail);

        /// <summary>
        /// Network_Fail is a prefix of Network_Fail_Reconnect. Network_Exception and
        /// Network_Reconnect_If_Exception share no prefix beyond "Network_", so only a full-string
        /// comparison keeps these five values apart reliably.
        /// </summary>
        public const string Network_Fail = nameof(Network_Fail);
        public const string Network_Fail_Reconnect = nameof(Network_Fail_Reconnect);
        public const string Network_Reconnect_If_Fail = nameof(Network_Reconnect_If_Fail);
        public const string Network_Exception = nameof(Network_Exception);
        public const string Network_Reconnect_If_Exception = nameof(Network_Reconnect_If_Exception);

        /// <summary>
        /// Only these two values begin with "App_", so a prefix test on "App_" matches exactly
        /// these two.
        /// </summary>
        public const string App_System_Exception = nameof(App_System_Exception);
        public const string App_Permission_Denied = nameof(App_Permission_Denied);

        /// <summary>
        /// Names in this block mostly begin with "User_", but the string itself carries nothing
        /// that marks it as a failure or a success. User_Register_Success sits among failure-style
        /// names and is distinguished only by its text.
        /// </summary>
        public const string User_Register_Success = nameof(User_Register_Success);
        public const string User_Account_Null = nameof(User_Account_Null);
        public const string User_Password_Wrong = nameof(User_Password_Wrong);
        public const string User_Create_Wrongful = nameof(User_Create_Wrongful);
        public const string User_Password_NotSame = nameof(User_Password_NotSame);
        public const string User_Account_Registed = nameof(User_Account_Registed);
        public const string User_Wrong_UserId = nameof(User_Wrong_UserId);
        public const string User_Wrong_Token = nameof(User_Wrong_Token);
        public const string User_Login_Blocked = nameof(User_Login_Blocked);
        public const string User_Role_Blocked = nameof(User_Role_Blocked);
        public const string User_Login_Bad_Ticket = nameof(User_Login_Bad_Ticket);
        public const string User_Login_Replace = nameof(User_Login_Replace);
        public const string User_Login_Role_Not_Exist = nameof(User_Login_Role_Not_Exist);
        public const string User_Limit_Full = nameof(User_Limit_Full);

        /// <summary>
        /// "User_Login_Blocked_Detail" begins with the full value of User_Login_Blocked, and
        /// User_Role_Blocked_Detail on the next line begins with User_Role_Blocked. A StartsWith
        /// test on the shorter value therefore also matches the _Detail variant.
        /// </summary>
        public const string User_Login_Blocked_Detail = nameof(User_Login_Blocked_Detail);
        public const string User_Role_Blocked_Detail = nameof(User_Role_Blocked_Detail);
        public const string User_Ip_Blocked = nameof(User_Ip_Blocked);
        public const string User_Role_Not_Match = nameof(User_Role_Not_Match);
        public const string User_Role_Regiested = nameof(User_Role_Regiested);
        public const string User_Transfer_Success = nameof(User_Transfer_Success);
        public const string User_Bind_Success = nameof(User_Bind_Success);
        public const string User_Player_Not_Found = nameof(User_Player_Not_Found);
        /// <summary>
        /// Delete_Failed, Delete_Success, Bind_Success and DisBind_Success have no "User_" prefix
        /// although they sit in this block. A "User_" prefix test skips them. Bind_Success and
        /// User_Bind_Success are two distinct strings.
        /// </summary>
        public const string Delete_Failed = nameof(Delete_Failed);
        public const string Delete_Success = nameof(Delete_Success);
        public const string Bind_Success = nameof(Bind_Success);
        public const string DisBind_Success = nameof(DisBind_Success);
        /// <summary>
        /// The next five values all begin with "User_Bind_". User_Bind_Success, declared earlier,
        /// also matches that prefix, so a prefix test covers six values here.
        /// </summary>
        public const string User_Bind_Binded = nameof(User_Bind_Binded);
        public const string User_Bind_Failed = nameof(User_Bind_Failed);
        public const string User_Bind_NoProviderType = nameof(User_Bind_NoProviderType);
        public const string User_Bind_ConflictPlayer = nameof(User_Bind_ConflictPlayer);
        public const string User_Bind_DisbindFail = nameof(User_Bind_DisbindFail);
        public const string User_Guest_CantLogout = nameof(User_Guest_CantLogout);

        #region Resource
        /// <summary>
        /// Region directives only fold text in the editor and have no effect at run time. Several
        /// values outside this region also begin with "NotEnough_": NotEnough_Item, NotEnough_Item2
        /// and NotEnough_HeroDust.
        /// </summary>
        public const string NotEnough_Gold = nameof(NotEnough_Gold);
        public const string NotEnough_Diamond = nameof(NotEnough_Diamond);

        public const string NotEnough_Voucher = nameof(NotEnough_Voucher);
        public const string NotEnough_Material = nameof(NotEnough_Material);
        public const string NotEnough_UnitExp = nameof(NotEnough_UnitExp);
        public const string NotEnough_Refresh = nameof(NotEnough_Refresh);
        public const string NotEnough_Bait = nameof(NotEnough_Bait);
        #endregion

        /// <summary>
        /// These values stand outside any region and share no common prefix, so nothing groups them
        /// except where they are declared.
        /// </summary>
        public const string NotOpen = nameof(NotOpen);
        public const string MaxQuickTip = nameof(MaxQuickTip);
        public const string Copy_Success = nameof(Copy_Success);
        public const string Save_Success = nameof(Save_Success);
        public const string Unknow_Error = nameof(Unknow_Error);
        /// <summary>
        /// Data_Error, Data_Expired and Data_Failed share the prefix "Data_". Team_Data_Expired and
        /// Battle_Data_Expired end in "Data_Expired" but begin differently.
        /// </summary>
        public const string Data_Error = nameof(Data_Error);
        public const string Use_Time_Fail = nameof(Use_Time_Fail);
        public const string Reward_Received = nameof(Reward_Received);
        public const string Reward_NotRecord = nameof(Reward_NotRecord);
        public const string CantViewInBattle = nameof(CantViewInBattle);
        public const string CantViewMyself = nameof(CantViewMyself);
        public const string Data_Expired = nameof(Data_Expired);
        public const string Data_Failed = nameof(Data_Failed);

        #region Decoration
        /// <summary>
        /// The first four values end in "_Unlock". Change_Success shares no part of their names, so
        /// grouping them by suffix leaves it out.
        /// </summary>
        public const string Head_Icon_Unlock = nameof(Head_Icon_Unlock);
        public const string Head_Frame_Unlock = nameof(Head_Frame_Unlock);
        public const string Chat_Frame_Unlock = nameof(Chat_Frame_Unlock);
        public const string Appellation_Unlock = nameof(Appellation_Unlock);
        public const string Change_Success = nameof(Change_Success);
        #endregion
        /// <summary>
        /// This value sits between two regions and belongs to neither. Moving it into a region
        /// changes nothing at run time.
        /// </summary>
        public const string CantOperInBattle = nameof(CantOperInBattle);

        #region CommonUI
        /// <summary>
        /// All nine values in this region end in "_Success" except Apply_Sent. Transfer_Success
        /// here and User_Transfer_Success earlier are separate strings, so a handler keyed on one
        /// does not see the other.
        /// </summary>
        public const string Apply_Sent = nameof(Apply_Sent);
        public const string Set_Success = nameof(Set_Success);
        public const string Modify_Success = nameof(Modify_Success);
        public const string Send_Success = nameof(Send_Success);
        public const string Join_Success = nameof(Join_Success);
        public const string Oper_Success = nameof(Oper_Success);
        public const string Transfer_Success = nameof(Transfer_Success);
        public const string Create_Success = nameof(Create_Success);
        public const string Receive_Success = nameof(Receive_Success);
        #endregion

        #region CommonEvent
        /// <summary>
        /// Use_Time_Diamond and Use_Time_Fail share the prefix "Use_Time_" although they are
        /// declared in different places.
        /// </summary>
        public const string Use_Time_Diamond = nameof(Use_Time_Diamond);
        /// <summary>
        /// This value is written as a literal and does not equal the field name, because
        /// "CantAssign_Empty_" has an underscore where the identifier has none and ends with a
        /// trailing underscore. Renaming the field leaves the value unchanged. Text appended to it
        /// is joined after that underscore: for example, appending "X" gives "CantAssign_Empty_X".
        /// </summary>
        public const string CantAssignEmptyTip = "CantAssign_Empty_";
        /// <summary>
        /// "CantAssign_" is a prefix of both neighbouring values.
        /// "CantAssign_Empty_".StartsWith("CantAssign_") and
        /// "CantAssign_Assigning".StartsWith("CantAssign_") are both true, so a prefix test on this
        /// field alone cannot separate the three families. To tell them apart, test the longer
        /// CantAssignEmptyTip prefix first.
        /// </summary>
        public const string CantAssignTip = "CantAssign_";
        /// <summary>
        /// Unlike the two fields above it, this one comes from nameof and equals its own name. It
        /// begins with CantAssignTip's value but not with CantAssignEmptyTip's, so in the
        /// longest-prefix-first order it falls to the shorter prefix.
        /// </summary>
        public const string CantAssign_Assigning = nameof(CantAssign_Assigning);
        #endregion

        #region Common

        /// <summary>
        /// This is the only field in the Common region. Like the others, its value is its
        /// identifier.
        /// </summary>
        public const string Copy_Role_Id_Success = nameof(Copy_Role_Id_Success);
        #endregion

        #region Name
        /// <summary>
        /// Of the thirteen values in this region, Content_Illegal lacks the "Name_" prefix, so a
        /// "Name_" test skips it. "Name_NotRequire" and "Name_Require" both end in "Require", but
        /// neither begins with the other.
        /// </summary>
        public const string Name_NotNull = nameof(Name_NotNull);
        public const string Name_NotRequire = nameof(Name_NotRequire);
        public const string Name_Require = nameof(Name_Require);
        public const string Name_SpecialSymbols = nameof(Name_SpecialSymbols);
        public const string Name_WhiteSpace = nameof(Name_WhiteSpace);
        public const string Name_TooShort = nameof(Name_TooShort);
        public const string Name_TooLong = nameof(Name_TooLong);
        public const string Name_Same = nameof(Name_Same);
        public const string Name_Repeat = nameof(Name_Repeat);
        public const string Name_Ban = nameof(Name_Ban);
        public const string Content_Illegal = nameof(Content_Illegal);
        public const string Name_System = nameof(Name_System);
        /// <summary>
        /// Several values end in "NotEnough_Diamond": this one, NotEnough_Diamond,
        /// Unlock_NotEnough_Diamond, Draw_BuyToken_NotEnough_Diamond and
        /// Remnant_BuyToken_NotEnough_Diamond. An EndsWith test on that suffix matches all five.
        /// </summary>
        public const string Name_NotEnough_Diamond = nameof(Name_NotEnough_Diamond);
        #endregion

        #region UnlockFuntion
        /// <summary>
        /// Ten values begin with "Unlock_". Eight of them begin with "Unlock_NotEnough_".
        /// Unlock_Function and Unlock_Pass_MapLevel fall outside that narrower prefix.
        /// </summary>
        public const string Unlock_Function = nameof(Unlock_Function);
        public const string Unlock_NotEnough_Gold = nameof(Unlock_NotEnough_Gold);
        public const string Unlock_NotEnough_Diamond = nameof(Unlock_NotEnough_Diamond);
        public const string Unlock_NotEnough_Level = nameof(Unlock_NotEnough_Level);
        public const string Unlock_NotEnough_MapLevel = nameof(Unlock_NotEnough_MapLevel);
        public const string Unlock_NotEnough_TowerLevel = nameof(Unlock_NotEnough_TowerLevel);
        public const string Unlock_NotEnough_Chapter = nameof(Unlock_NotEnough_Chapter);
        public const string Unlock_NotEnough_CastleLevel = nameof(Unlock_NotEnough_CastleLevel);
        public const string Unlock_NotEnough_LadderGrade = nameof(Unlock_NotEnough_LadderGrade);
        public const string Unlock_Pass_MapLevel = nameof(Unlock_Pass_MapLevel);
        #endregion
        #region Item
        /// <summary>
        /// NotEnough_Item is a prefix of NotEnough_Item2 on the line after it. Treat the trailing
        /// digit as part of a separate key that only an equality test distinguishes.
        /// </summary>
        public const string Item_BagExtendMax = nameof(Item_BagExtendMax);
        public const string NotEnough_Item = nameof(NotEnough_Item);
        public const string NotEnough_Item2 = nameof(NotEnough_Item2);
        public const string ItemUse_NotHero = nameof(ItemUse_NotHero);
        public const string Item_NoExist = nameof(Item_NoExist);
        public const string Item_BoxChip_NoEnough = nameof(Item_BoxChip_NoEnough);
        #endregion

        //EquipSys
        #region name
        public const string Equip_None = nameof(Equip_None);
        /// <summary>
        /// Equip_None, declared just above, and the values below share the "Equip_" prefix.
        /// EquipReplaceSuccess, EquipTakeOnSuccess, EquipGroupSuccess, EquipResetTip and the
        /// EquipStep2Tip pair have no underscore after "Equip", so a prefix test on "Equip_"
        /// excludes them.
        /// </summary>
        public const string Equip_Equiped = nameof(Equip_Equiped);
        public const string Equip_MaxLevel = nameof(Equip_MaxLevel);
        public const string Equip_Success = nameof(Equip_Success);
        public const string Equip_NoCompose = nameof(Equip_NoCompose);
        public const string Equip_NoReplace = nameof(Equip_NoReplace);
        public const string Equip_NoEquip = nameof(Equip_NoEquip);
        public const string Equip_NeedTakeOff = nameof(Equip_NeedTakeOff);
        public const string Equip_Locked = nameof(Equip_Locked);
        /// <summary>
        /// Equip_NoStrength, Equip_StrengthEnough and the "Equip_Strength_" pair are spelled
        /// differently around "Strength". Only the last two share the prefix "Equip_Strength_".
        /// </summary>
        public const string Equip_NoStrength = nameof(Equip_NoStrength);
        public const string Equip_StrengthEnough = nameof(Equip_StrengthEnough);
        public const string Equip_Strength_Limit = nameof(Equip_Strength_Limit);
        public const string Equip_Strength_Empty = nameof(Equip_Strength_Empty);
        /// <summary>
        /// "Equip_Awake_LimitLevel" further down begins with this value, so a StartsWith check on
        /// Equip_Awake_Limit also matches it.
        /// </summary>
        public const string Equip_Awake_Limit = nameof(Equip_Awake_Limit);
        public const string Equip_Refine_Limit = nameof(Equip_Refine_Limit);
        public const string Equip_Refine_Max = nameof(Equip_Refine_Max);
        public const string Equip_Star_Max = nameof(Equip_Star_Max);
        public const string Equip_Awake_Max = nameof(Equip_Awake_Max);
        public const string Equip_Awake_LimitLevel = nameof(Equip_Awake_LimitLevel);
        public const string Equip_Select_Limit = nameof(Equip_Select_Limit);
        public const string Equip_AllSelect_Limit = nameof(Equip_AllSelect_Limit);
        public const string Equip_Awake_Empty = nameof(Equip_Awake_Empty);
        public const string Equip_Awake_NoMat = nameof(Equip_Awake_NoMat);
        /// <summary>
        /// EquipStep2Tip is a prefix of EquipStep2Tip2, so these two can only be distinguished by
        /// equality.
        /// </summary>
        public const string EquipStep2Tip = nameof(EquipStep2Tip);
        public const string EquipStep2Tip2 = nameof(EquipStep2Tip2);
        #endregion

        //Shop
        #region  Shop
        public const string Shop_Item_NoEnough = nameof(Shop_Item_NoEnough);
        /// <summary>
        /// Item_Disable sits in the Shop region but begins with "Item_". Shop_Item_Zero,
        /// Shop_MaxRefreshCount and Shop_NoRefreshCount begin with "Shop_" but are declared outside
        /// this region.
        /// </summary>
        public const string Shop_Item_NoExist = nameof(Shop_Item_NoExist);
        /// <summary>
        /// "Shop_NoRefreshCount" begins with the text of Shop_NoRefresh, so
        /// StartsWith(Shop_NoRefresh) returns true for both values.
        /// </summary>
        public const string Shop_NoRefresh = nameof(Shop_NoRefresh);
        public const string Item_Disable = nameof(Item_Disable);
        #endregion

        #region Challenge
        /// <summary>
        /// Item_Use_Limit is filed under Challenge although its name begins with "Item_".
        /// EndsWith("Challenge_NoEnough") matches Challenge_NoEnough, Ladder_Challenge_NoEnough and
        /// Arena_Challenge_NoEnough.
        /// </summary>
        public const string Item_Use_Limit = nameof(Item_Use_Limit);
        public const string Challenge_NoEnough = nameof(Challenge_NoEnough);
        public const string Challenge_AddTimes = nameof(Challenge_AddTimes);
        #endregion

        #region Bag
        /// <summary>
        /// EndsWith("Bag_Full") matches Bag_Full and Item_And_Hero_Bag_Full. It does not match
        /// Mail_BagFull or Unit_HeroBagFull, which have no underscore between Bag and Full.
        /// </summary>
        public const string Bag_Full = nameof(Bag_Full);
        public const string Item_And_Hero_Bag_Full = nameof(Item_And_Hero_Bag_Full);

        #endregion

        #region QuickUseBox

        /// <summary>
        /// The two values differ only in their last word, Item versus Unit, so both share the
        /// prefix "Not_Enough_All_Use_".
        /// </summary>
        public const string Not_Enough_All_Use_Item = nameof(Not_Enough_All_Use_Item);
        public const string Not_Enough_All_Use_Unit = nameof(Not_Enough_All_Use_Unit);
        #endregion

        public const string Shop_Item_Zero = nameof(Shop_Item_Zero);
        public const string Compose_Item_Zero = nameof(Compose_Item_Zero);

        /// <summary>
        /// These four values end in "_NoEnough" with no underscore between No and Enough.
        /// RemnantCoin_NoEnough does not begin with "Remnant_", so it stays apart from the Remnant_
        /// values declared later.
        /// </summary>
        public const string DismissCoin_NoEnough = nameof(DismissCoin_NoEnough);
        public const string LegionCoin_NoEnough = nameof(LegionCoin_NoEnough);
        public const string TrialPrint_NoEnough = nameof(TrialPrint_NoEnough);
        public const string RemnantCoin_NoEnough = nameof(RemnantCoin_NoEnough);

        public const string Item_NoSelect = nameof(Item_NoSelect);

        /// <summary>
        /// Shop_MaxRefreshCount and Shop_NoRefreshCount both end in "RefreshCount".
        /// Shop_NoRefreshCount also begins with Shop_NoRefresh.
        /// </summary>
        public const string Shop_MaxRefreshCount = nameof(Shop_MaxRefreshCount);
        public const string Shop_NoRefreshCount = nameof(Shop_NoRefreshCount);
        /// <summary>
        /// ItemUse_CastleLevel and ItemUse_BookLevel share "ItemUse_" with ItemUse_NotHero.
        /// Item_Use_Limit, which has an extra underscore, does not share that prefix.
        /// </summary>
        public const string ItemUse_CastleLevel = nameof(ItemUse_CastleLevel);
        public const string ItemUse_BookLevel = nameof(ItemUse_BookLevel);

        /// <summary>
        /// These names run "Equip" straight into the next word, so their strings are unaffected by
        /// any "Equip_" prefix grouping.
        /// </summary>
        public const string EquipReplaceSuccess = nameof(EquipReplaceSuccess);
        public const string EquipTakeOnSuccess = nameof(EquipTakeOnSuccess);
        public const string EquipGroupSuccess = nameof(EquipGroupSuccess);
        public const string EquipResetTip = nameof(EquipResetTip);

        #region emblem
        /// <summary>
        /// All twenty-eight values in this region begin with "Emblem_". Three pairs nest:
        /// Emblem_Cant_CostLock inside Emblem_Cant_CostLockHoly, Emblem_Reset_QualityLimit inside
        /// Emblem_Reset_QualityLimitRare, and Emblem_Cant_Equip inside Emblem_Cant_Equip2. In each
        /// pair a StartsWith test on the shorter value also matches the longer one.
        /// </summary>
        public const string Emblem_Equiped = nameof(Emblem_Equiped);
        public const string Emblem_Locked = nameof(Emblem_Locked);
        public const string Emblem_Cant_CostLock = nameof(Emblem_Cant_CostLock);
        public const string Emblem_Reset_QualityLimit = nameof(Emblem_Reset_QualityLimit);
        public const string Emblem_Reset_QualityLimitRare = nameof(Emblem_Reset_QualityLimitRare);
        public const string Emblem_Reset_Empty = nameof(Emblem_Reset_Empty);
        /// <summary>
        /// Emblem_Compose_OnlySame, Emblem_Compose_NotSame, Emblem_Compose_MaxCount and
        /// Emblem_Compose_NotEnough begin with "Emblem_Compose_". Emblem_Cant_Compose and
        /// Emblem_NoEnough_Compose put Compose last, so that prefix does not cover them.
        /// </summary>
        public const string Emblem_Compose_OnlySame = nameof(Emblem_Compose_OnlySame);
        public const string Emblem_Compose_MaxCount = nameof(Emblem_Compose_MaxCount);
        public const string Emblem_Compose_NotEnough = nameof(Emblem_Compose_NotEnough);
        public const string Emblem_Reset_NotSelecte = nameof(Emblem_Reset_NotSelecte);
        public const string Emblem_Reset_NotEnoughStone = nameof(Emblem_Reset_NotEnoughStone);
        public const string Emblem_Reset_NoResetSlot = nameof(Emblem_Reset_NoResetSlot);
        public const string Emblem_Refine_NoRed = nameof(Emblem_Refine_NoRed);
        public const string Emblem_Refine_QualityLimit = nameof(Emblem_Refine_QualityLimit);
        public const string Emblem_Refine_MaxLevel = nameof(Emblem_Refine_MaxLevel);
        public const string Emblem_NotEnough_Lucky = nameof(Emblem_NotEnough_Lucky);
        public const string Emblem_Cant_Decompose = nameof(Emblem_Cant_Decompose);
        public const string Emblem_Replace_NotSelecte = nameof(Emblem_Replace_NotSelecte);
        public const string Emblem_Replace_NotEnough = nameof(Emblem_Replace_NotEnough);
        public const string Emblem_Compose_NotSame = nameof(Emblem_Compose_NotSame);
        public const string Emblem_Cant_Back = nameof(Emblem_Cant_Back); //不能退回强化前的状态 old
        public const string Emblem_NotSelected = nameof(Emblem_NotSelected);
        public const string Emblem_MaxStar = nameof(Emblem_MaxStar);
        public const string Emblem_Cant_CostLockHoly = nameof(Emblem_Cant_CostLockHoly);
        public const string Emblem_Cant_Equip = nameof(Emblem_Cant_Equip);
        public const string Emblem_Cant_Equip2 = nameof(Emblem_Cant_Equip2);
        public const string Emblem_Cant_Compose = nameof(Emblem_Cant_Compose);
        public const string Emblem_NoEnough_Compose = nameof(Emblem_NoEnough_Compose);
        #endregion

        #region board
        /// <summary>
        /// BoardPoints_Full does not begin with "RewardBoard_", so it is not grouped with the
        /// RewardBoard_ values.
        /// </summary>
        public const string BoardPoints_Full = nameof(BoardPoints_Full); 
        #endregion

        #region Anti

        /// <summary>
        /// All twelve values in this region begin with "Anti_". Compared as strings, the _16D and
        /// _16M values order before _8D and _8M because the character '1' precedes '8'. Sorting
        /// these keys does not follow the numeric order of their suffixes.
        /// </summary>
        public const string Anti_IDCard_CheckFailed = nameof(Anti_IDCard_CheckFailed);
        public const string Anti_Name_CheckFailed = nameof(Anti_Name_CheckFailed);
        public const string Anti_IDCard_Wrongful = nameof(Anti_IDCard_Wrongful);
        public const string Anti_ForbidTime_CheckFailed = nameof(Anti_ForbidTime_CheckFailed);
        public const string Anti_GameTime_Overload_W = nameof(Anti_GameTime_Overload_W);
        public const string Anti_GameTime_Overload_H = nameof(Anti_GameTime_Overload_H);
        public const string Anti_Recharge_AgeLimit = nameof(Anti_Recharge_AgeLimit);
        public const string Anti_Tourist_TimeLimit = nameof(Anti_Tourist_TimeLimit);
        public const string Anti_Recharge_CountLimit_8D = nameof(Anti_Recharge_CountLimit_8D);
        public const string Anti_Recharge_CountLimit_8M = nameof(Anti_Recharge_CountLimit_8M);
        public const string Anti_Recharge_CountLimit_16D = nameof(Anti_Recharge_CountLimit_16D);
        public const string Anti_Recharge_CountLimit_16M = nameof(Anti_Recharge_CountLimit_16M);
        #endregion

        #region Mine

        /// <summary>
        /// The region mixes Mine_ and Lode_ prefixes. A test on "Mine_" finds three values and one
        /// on "Lode_" finds two.
        /// </summary>
        public const string Mine_Max_Level = nameof(Mine_Max_Level);
        public const string Mine_No_Produce = nameof(Mine_No_Produce);
        public const string Mine_Level_Limit = nameof(Mine_Level_Limit);
        public const string Lode_Buy_Limit = nameof(Lode_Buy_Limit);
        public const string Lode_Challage_AmountEmpty = nameof(Lode_Challage_AmountEmpty); 
        #endregion
        /// <summary>
        /// These three Draw_ values stand outside any region. With the race block below, eleven
        /// values begin with "Draw_".
        /// </summary>
        public const string Draw_BuyToken_NotEnough_Diamond = nameof(Draw_BuyToken_NotEnough_Diamond);
        public const string Draw_BuyToken_Limit = nameof(Draw_BuyToken_Limit);
        /// <summary>
        /// Draw_NotEnough_Token, Draw_NotEnough_RaceToken and Wish_NotEnough_Token are three
        /// distinct strings. Only the first two share the "Draw_NotEnough_" prefix.
        /// </summary>
        public const string Draw_NotEnough_Token = nameof(Draw_NotEnough_Token);

        //种族
        public const string Draw_RaceLock = nameof(Draw_RaceLock);
        public const string Draw_RaceRefresh = nameof(Draw_RaceRefresh);
        public const string Draw_RaceUnlock = nameof(Draw_RaceUnlock);
        public const string Draw_RaceNoSelect = nameof(Draw_RaceNoSelect);
        public const string Draw_NotEnough_RaceToken = nameof(Draw_NotEnough_RaceToken);
        public const string Draw_ShapeDraw_Limit = nameof(Draw_ShapeDraw_Limit);
        /// <summary>
        /// Draw_DrawAccu_Cost and Draw_RaceDrawAccu_Cost both end in "DrawAccu_Cost", but neither
        /// begins with the other.
        /// </summary>
        public const string Draw_DrawAccu_Cost = nameof(Draw_DrawAccu_Cost);
        public const string Draw_RaceDrawAccu_Cost = nameof(Draw_RaceDrawAccu_Cost);



        /// <summary>
        /// "ArkLab_" begins sixteen values in this block and the next groups. Ark_Score_NoEnough,
        /// Shape_NoOwned, Shape_Not_Selected and Throne_NoOwned sit among them without that prefix,
        /// so a prefix test skips those four.
        /// </summary>
        public const string ArkLab_Max_Level = nameof(ArkLab_Max_Level);
        public const string ArkLab_Exp_NoEnough = nameof(ArkLab_Exp_NoEnough);
        public const string ArkLab_Lock = nameof(ArkLab_Lock);
        public const string ArkLab_SkillLock = nameof(ArkLab_SkillLock);
        public const string ArkLab_Slot_Lock = nameof(ArkLab_Slot_Lock);
        public const string ArkLab_Slot_Mutex = nameof(ArkLab_Slot_Mutex);
        public const string ArkLab_Slot_Limit = nameof(ArkLab_Slot_Limit);
        public const string ArkLab_Slot_Empty = nameof(ArkLab_Slot_Empty);
        public const string ArkLab_ShapeChip_NoEnough = nameof(ArkLab_ShapeChip_NoEnough);
        public const string ArkLab_MaxStar = nameof(ArkLab_MaxStar);
        public const string Ark_Score_NoEnough = nameof(Ark_Score_NoEnough);
        public const string Shape_NoOwned = nameof(Shape_NoOwned);
        public const string Shape_Not_Selected = nameof(Shape_Not_Selected);
        public const string Throne_NoOwned = nameof(Throne_NoOwned);
        public const string ArkLab_Shape_NoActive = nameof(ArkLab_Shape_NoActive);
        public const string ArkLab_Shape_NoUpgrade = nameof(ArkLab_Shape_NoUpgrade);

        /// <summary>
        /// Replacing "ArkLab_" with "Collection_" turns ArkLab_SkillLock, ArkLab_Slot_Lock,
        /// ArkLab_Slot_Limit and ArkLab_Slot_Mutex into these four values. ArkLab_Slot_Empty has no
        /// Collection_ counterpart, so that substitution yields a string that no field here holds.
        /// </summary>
        public const string Collection_SkillLock = nameof(Collection_SkillLock);
        public const string Collection_Slot_Lock = nameof(Collection_Slot_Lock);
        public const string Collection_Slot_Limit = nameof(Collection_Slot_Limit);
        public const string Collection_Slot_Mutex = nameof(Collection_Slot_Mutex);

        /// <summary>
        /// ArkLab_Shape_NotSelected and Shape_Not_Selected differ in both prefix and underscores. A
        /// comparison against one never matches the other.
        /// </summary>
        public const string ArkLab_Shape_NotSelected = nameof(ArkLab_Shape_NotSelected);
        public const string ArkLab_Shape_NotFull = nameof(ArkLab_Shape_NotFull);
        public const string ArkLab_Shape_NoWish = nameof(ArkLab_Shape_NoWish);
        public const string ArkLab_Shape_Wished = nameof(ArkLab_Shape_Wished);
        public const string ArkLab_Shape_QualityLimit = nameof(ArkLab_Shape_QualityLimit);

        /// <summary>
        /// Campsite_Reinforcement_Lock and Wish_NotEnough_Token each form a prefix family of one.
        /// </summary>
        public const string Campsite_Reinforcement_Lock = nameof(Campsite_Reinforcement_Lock);
        public const string Wish_NotEnough_Token = nameof(Wish_NotEnough_Token);




        #region SecretMap
        /// <summary>
        /// SecretMap_ and DiceMap_ share the suffixes Lock, CantArrive and Arrived. The two
        /// families differ only in prefix, so code that picks a key by map type must keep the
        /// prefix right.
        /// </summary>
        public const string SecretMap_Lock = nameof(SecretMap_Lock);
        public const string SecretMap_CantArrive = nameof(SecretMap_CantArrive);
        public const string SecretMap_Arrived = nameof(SecretMap_Arrived);
        public const string SecretMap_Toggle_Moved = nameof(SecretMap_Toggle_Moved);
        public const string SecretMap_GamePoint_Fail = nameof(SecretMap_GamePoint_Fail);
        #endregion
        #region DiceMap
        /// <summary>
        /// Fifteen values begin with "DiceMap_", including DiceMap_Auto after the comment below.
        /// </summary>
        public const string DiceMap_Lock = nameof(DiceMap_Lock);
        public const string DiceMap_CantArrive = nameof(DiceMap_CantArrive);
        public const string DiceMap_Arrived = nameof(DiceMap_Arrived);
        public const string DiceMap_Shop_Expired = nameof(DiceMap_Shop_Expired);
        public const string DiceMap_Node_Error = nameof(DiceMap_Node_Error);
        public const string DiceMap_Can_Upgrade = nameof(DiceMap_Can_Upgrade);
        public const string DiceMap_No_Event = nameof(DiceMap_No_Event);
        /// <summary>
        /// StartsWith("DiceMap_Event_") matches DiceMap_Event_IsDone, DiceMap_Event_Upgrade_Error
        /// and DiceMap_Event_Stop_NotEnough. It does not match DiceMap_No_Event.
        /// </summary>
        public const string DiceMap_Event_IsDone = nameof(DiceMap_Event_IsDone);
        public const string DiceMap_Event_Upgrade_Error = nameof(DiceMap_Event_Upgrade_Error);
        public const string DiceMap_Score_NotEnough = nameof(DiceMap_Score_NotEnough);
        public const string DiceMap_Buy_Times_NotEnough = nameof(DiceMap_Buy_Times_NotEnough);
        public const string DiceMap_Event_Stop_NotEnough = nameof(DiceMap_Event_Stop_NotEnough);

        public const string DiceMap_IsMoveing = nameof(DiceMap_IsMoveing);
        //auto
        public const string DiceMap_Auto = nameof(DiceMap_Auto);
        #endregion

        #region Unit

        /// <summary>
        /// NotEnough_HeroDust sits in the Unit region without the "Unit_" prefix. Unit_Max_Level,
        /// Unit_Max_Bless_Level and Unit_Resonate_Max_Level are three separate strings.
        /// </summary>
        public const string Unit_NoFound = nameof(Unit_NoFound);
        public const string Unit_NoHave = nameof(Unit_NoHave);
        public const string Unit_Full = nameof(Unit_Full);
        public const string Unit_Max_Level = nameof(Unit_Max_Level);
        public const string Unit_Need_Resonate = nameof(Unit_Need_Resonate);
        public const string Unit_Level_QualityUp = nameof(Unit_Level_QualityUp);
        public const string Unit_LevelExp_Empty = nameof(Unit_LevelExp_Empty);
        public const string Unit_UnitExpNotEnough = nameof(Unit_UnitExpNotEnough);
        public const string NotEnough_HeroDust = nameof(NotEnough_HeroDust);
        public const string Unit_HeroBagFull = nameof(Unit_HeroBagFull);


        /// <summary>
        /// A prefix test on "Unit_Up" matches Unit_Upper, Unit_UpMulti, Unit_Up_Same,
        /// Unit_Up_SameConfig and Unit_Up_Full, because nothing follows Up in the prefix.
        /// Unit_Up_Same is itself a prefix of Unit_Up_SameConfig.
        /// </summary>
        public const string Unit_GuardRequire = nameof(Unit_GuardRequire);
        public const string Unit_Upper = nameof(Unit_Upper);
        public const string Unit_UpMulti = nameof(Unit_UpMulti);
        #endregion

        #region Link
        /// <summary>
        /// Unit_Locked and Unit_Unlock share only "Unit_". Link_Only_One lacks the "Unit_" prefix
        /// used by the rest of this region.
        /// </summary>
        public const string Unit_Locked = nameof(Unit_Locked);
        public const string Unit_Unlock = nameof(Unit_Unlock);

        public const string Unit_Not_Selected = nameof(Unit_Not_Selected);

        public const string Unit_Team_UnFinish = nameof(Unit_Team_UnFinish);
        public const string Unit_Not_Linked = nameof(Unit_Not_Linked);
        /// <summary>
        /// StartsWith("Unit_Link") matches Unit_Link_Other, Unit_Linked, Unit_Link_Dwon,
        /// Unit_LinkTip, Unit_Link_Rebirth and Unit_Link_Resonate. It does not match Unit_UnLink,
        /// Unit_Not_Linked, Unit_Cost_Linked or the Unit_DisLink_ values.
        /// </summary>
        public const string Unit_Link_Other = nameof(Unit_Link_Other);
        public const string Unit_Linked = nameof(Unit_Linked);
        public const string Unit_Cost_Linked = nameof(Unit_Cost_Linked);
        public const string Unit_Link_Dwon = nameof(Unit_Link_Dwon);
        public const string Link_Only_One = nameof(Link_Only_One);
        public const string Unit_DisLink_Cost = nameof(Unit_DisLink_Cost);
        public const string Unit_LinkTip = nameof(Unit_LinkTip);
        public const string Unit_UnLink = nameof(Unit_UnLink);
        public const string Unit_Link_Rebirth = nameof(Unit_Link_Rebirth);
        public const string Unit_Link_Resonate = nameof(Unit_Link_Resonate);
        public const string Unit_DisLink_Succ = nameof(Unit_DisLink_Succ);

        /// <summary>
        /// Unit_ResonateTip has no underscore after Resonate, so a "Unit_Resonate_" prefix test
        /// excludes it. That test does match Unit_Resonate_Rebirth on the next line. Army_Up_Same
        /// shares the suffix "_Up_Same" with Unit_Up_Same but not the prefix.
        /// </summary>
        public const string Unit_ResonateTip = nameof(Unit_ResonateTip);
        public const string Unit_Resonate_Rebirth = nameof(Unit_Resonate_Rebirth);
        public const string Unit_Max_Bless_Level = nameof(Unit_Max_Bless_Level);
        public const string Unit_Up_Same = nameof(Unit_Up_Same);
        public const string Army_Up_Same = nameof(Army_Up_Same);

        public const string Unit_Up_SameConfig = nameof(Unit_Up_SameConfig);
        public const string Unit_Up_Full = nameof(Unit_Up_Full);

        /// <summary>
        /// EndsWith("Slot_Lock") matches this value and also ArkLab_Slot_Lock, Collection_Slot_Lock
        /// and Throne_Slot_Lock, so a suffix test alone cannot say which feature a value comes
        /// from.
        /// </summary>
        public const string Unit_Slot_Lock = nameof(Unit_Slot_Lock);
        public const string Unit_Bad_Slot_Type = nameof(Unit_Bad_Slot_Type);
        public const string Unit_Land_Lock = nameof(Unit_Land_Lock);
        public const string Unit_Army_Lock = nameof(Unit_Army_Lock);
        public const string Unit_MiddleComp_Lock = nameof(Unit_MiddleComp_Lock);
        public const string Unit_BottomComp_Lock = nameof(Unit_BottomComp_Lock);
        public const string Unit_TD_Lock = nameof(Unit_TD_Lock);
        /// <summary>
        /// These two values share "Unit_Arena_" and differ only in the word before "Same".
        /// </summary>
        public const string Unit_Arena_UnitSame = nameof(Unit_Arena_UnitSame);
        public const string Unit_Arena_SahpeSame = nameof(Unit_Arena_SahpeSame);

        /// <summary>
        /// Unit_Cant_Assign does not begin with "CantAssign_", so prefix logic built on
        /// CantAssignTip never matches it.
        /// </summary>
        public const string Unit_Cant_TakeOn = nameof(Unit_Cant_TakeOn);
        public const string Unit_Cant_TakeOff = nameof(Unit_Cant_TakeOff);
        public const string Unit_Cant_Assign = nameof(Unit_Cant_Assign);
        #endregion

        #region Team
        /// <summary>
        /// EndsWith("Data_Expired") matches Team_Data_Expired, Data_Expired and
        /// Battle_Data_Expired. StartsWith("Team_View_Unlock_") matches the three values below and
        /// Team_View_Unlock_Zodiac, which is declared in the Throne region.
        /// </summary>
        public const string Team_Data_Expired = nameof(Team_Data_Expired);
        public const string Team_Check_Reset = nameof(Team_Check_Reset);
        public const string Team_Reset_Empty = nameof(Team_Reset_Empty);
        public const string Team_View_Unlock_Shape = nameof(Team_View_Unlock_Shape);
        public const string Team_View_Unlock_Collection = nameof(Team_View_Unlock_Collection);
        public const string Team_View_Unlock_Relic = nameof(Team_View_Unlock_Relic);
        public const string Team_View_Not_Found = nameof(Team_View_Not_Found);
        public const string Team_No_Locked = nameof(Team_No_Locked);
        public const string Team_Favour_Succ = nameof(Team_Favour_Succ);

        /// <summary>
        /// Team_Cant_Empty and Team_Lock share only "Team_" with Team_No_Locked above. Team_Lock is
        /// not a prefix of Team_No_Locked.
        /// </summary>
        public const string Team_Cant_Empty = nameof(Team_Cant_Empty);
        public const string Team_Lock = nameof(Team_Lock);

        public const string Team_Query_Null = nameof(Team_Query_Null);


        /// <summary>
        /// The two Team_Reinforcements_ values differ only in their last word.
        /// </summary>
        public const string Team_Reinforcements_NoGuard = nameof(Team_Reinforcements_NoGuard);
        public const string Team_Reinforcements_NoLeader = nameof(Team_Reinforcements_NoLeader);
        #endregion

        #region QualityUp
        /// <summary>
        /// Ten values begin with "Unit_QualityUp_". Unit_QualityUp_Lock and Unit_QualityUp_IsLock
        /// are separate strings, and neither is a prefix of the other.
        /// </summary>
        public const string Unit_QualityUp_Main = nameof(Unit_QualityUp_Main);
        public const string Unit_QualityUp_Require = nameof(Unit_QualityUp_Require);
        public const string Unit_QualityUp_Lock = nameof(Unit_QualityUp_Lock);
        public const string Unit_QualityUp_IsLock = nameof(Unit_QualityUp_IsLock);
        public const string Unit_QualityUp_Self = nameof(Unit_QualityUp_Self);
        public const string Unit_QualityUp_Race = nameof(Unit_QualityUp_Race);
        public const string Unit_QualityUp_Any = nameof(Unit_QualityUp_Any);
        public const string Unit_QualityUp_Done = nameof(Unit_QualityUp_Done);
        public const string Unit_QualityUp_UnAvailable = nameof(Unit_QualityUp_UnAvailable);
        public const string Unit_QualityUp_NoUnit = nameof(Unit_QualityUp_NoUnit);

        /// <summary>
        /// Unit_RiseQuality_MaxLevel and Unit_RiseQuality_NotEnough do not share the
        /// "Unit_QualityUp_" prefix, although they sit in this region.
        /// </summary>
        public const string Unit_RiseQuality_MaxLevel = nameof(Unit_RiseQuality_MaxLevel);
        public const string Unit_RiseQuality_NotEnough = nameof(Unit_RiseQuality_NotEnough);
        public const string Unit_LevelCount_NotEnough = nameof(Unit_LevelCount_NotEnough);

        #endregion

        #region Resonate
        /// <summary>
        /// StartsWith("Unit_Resonate_") spans this region, the Holy and EngineTalent regions, and
        /// Unit_Resonate_Rebirth in the Link region. Unit_Resonate_Cool is a prefix of
        /// Unit_Resonate_CoolFinish, and Unit_Resonate_Max_Level is a prefix of
        /// Unit_Resonate_Max_Level2.
        /// </summary>
        public const string Unit_Resonate_UnlockFront = nameof(Unit_Resonate_UnlockFront);
        public const string Unit_Resonate_Lock = nameof(Unit_Resonate_Lock);
        public const string Unit_Resonate_Unlocked = nameof(Unit_Resonate_Unlocked);

        public const string Unit_Resonate_CoolFinish = nameof(Unit_Resonate_CoolFinish);
        public const string Unit_Resonate_Cool = nameof(Unit_Resonate_Cool);
        public const string Unit_Resonate_HasUnit = nameof(Unit_Resonate_HasUnit);
        public const string Unit_Resonate_NoUnit = nameof(Unit_Resonate_NoUnit);
        public const string Unit_Resonate_UnitOnSlot = nameof(Unit_Resonate_UnitOnSlot);
        public const string Unit_Resonate_WaitLeader = nameof(Unit_Resonate_WaitLeader);
        public const string Unit_Resonate_BreakThroughLv = nameof(Unit_Resonate_BreakThroughLv);
        public const string Unit_Resonate_ErrorUnitType = nameof(Unit_Resonate_ErrorUnitType);
        public const string Unit_Resonate_Max_Level = nameof(Unit_Resonate_Max_Level);
        public const string Unit_Resonate_Max_Level2 = nameof(Unit_Resonate_Max_Level2);
        #endregion


        #region Holy
        /// <summary>
        /// All five Holy values begin with "Unit_Resonate_". They also share "Holy" in the middle,
        /// but not at one fixed position, so no single prefix beyond "Unit_Resonate_" groups them.
        /// </summary>
        public const string Unit_Resonate_HolyCore_Lock = nameof(Unit_Resonate_HolyCore_Lock);
        public const string Unit_Resonate_NoHoly = nameof(Unit_Resonate_NoHoly);
        public const string Unit_Resonate_HolyOnSlot = nameof(Unit_Resonate_HolyOnSlot);
        public const string Unit_Resonate_Holy_CantOn = nameof(Unit_Resonate_Holy_CantOn);
        public const string Unit_Resonate_NotHoly_Selected = nameof(Unit_Resonate_NotHoly_Selected);
        #endregion


        #region EngineTalent
        /// <summary>
        /// This region is named EngineTalent, yet its values begin with "Unit_Resonate_". The
        /// EngineTalent_ values are declared later, outside it.
        /// </summary>
        public const string Unit_Resonate_EquipGroup_Empty = nameof(Unit_Resonate_EquipGroup_Empty);

        public const string Unit_Resonate_EquipGroup_Lock = nameof(Unit_Resonate_EquipGroup_Lock);
        public const string Unit_Resonate_Holy_Lock = nameof(Unit_Resonate_Holy_Lock);
        public const string Unit_Resonate_LimitLevel = nameof(Unit_Resonate_LimitLevel);
        public const string Unit_Resonate_HolyCore_LevelLock = nameof(Unit_Resonate_HolyCore_LevelLock);
        #endregion
        #region Use
        /// <summary>
        /// The two Unit_Inherite_ values and Unit_Rebirth_NoUnit all end in "NoUnit" or
        /// "NoMaterialUnit". Unit_Rebirth_NoUnit has its own prefix.
        /// </summary>
        public const string Unit_Inherite_NoUnit = nameof(Unit_Inherite_NoUnit);
        public const string Unit_Inherite_NoMaterialUnit = nameof(Unit_Inherite_NoMaterialUnit);

        public const string Unit_Rebirth_NoUnit = nameof(Unit_Rebirth_NoUnit);
        #endregion

        #region  Dismiss
        /// <summary>
        /// The Dismiss_ and Rollback_ families share the suffixes NoSelect, Full and Remain.
        /// Rollback adds Locked and Resonate, so swapping the prefix is valid only for those three
        /// suffixes.
        /// </summary>
        public const string Dismiss_NoSelect = nameof(Dismiss_NoSelect);
        public const string Dismiss_Full = nameof(Dismiss_Full);
        public const string Dismiss_Remain = nameof(Dismiss_Remain); 
        #endregion

        #region RollBack
        public const string Rollback_NoSelect = nameof(Rollback_NoSelect);
        public const string Rollback_Full = nameof(Rollback_Full);
        public const string Rollback_Remain = nameof(Rollback_Remain);
        public const string Rollback_Locked = nameof(Rollback_Locked);
        public const string Rollback_Resonate = nameof(Rollback_Resonate);
        #endregion

        #region Atlas
        /// <summary>
        /// Atlas_Monster_Unlock and Fishing_Atlas_Unlock both end in "Atlas_Unlock" or "_Unlock"
        /// but begin differently.
        /// </summary>
        public const string Atlas_HasReceived = nameof(Atlas_HasReceived);
        public const string Atlas_Monster_Unlock = nameof(Atlas_Monster_Unlock);
        #endregion


        #region Battles
        /// <summary>
        /// Twenty-four values in this region are split by blank lines. Castle_LevelLimit is the
        /// only one without the "Battle_" prefix.
        /// </summary>
        public const string Battle_NotMatch = nameof(Battle_NotMatch);
        public const string Battle_MaxLevel = nameof(Battle_MaxLevel);
        public const string Battle_CastleSkill = nameof(Battle_CastleSkill);
        public const string Castle_LevelLimit = nameof(Castle_LevelLimit);

        public const string Battle_Error = nameof(Battle_Error);
        public const string Battle_ChapterPass = nameof(Battle_ChapterPass);
        public const string Battle_Record_Empty = nameof(Battle_Record_Empty);
        public const string Battle_Record_Version = nameof(Battle_Record_Version);

        /// <summary>
        /// Battle_Jump_Wait is a prefix of Battle_Jump_WaitEnd. Battle_JumpHang, declared later,
        /// lacks the underscore after Jump, so StartsWith("Battle_Jump_") matches the four values
        /// here but not it.
        /// </summary>
        public const string Battle_Jump_Ready = nameof(Battle_Jump_Ready);
        public const string Battle_Jump_Tutorial = nameof(Battle_Jump_Tutorial);
        public const string Battle_Jump_Wait = nameof(Battle_Jump_Wait);
        public const string Battle_Jump_WaitEnd = nameof(Battle_Jump_WaitEnd);

        public const string Battle_Check_Error = nameof(Battle_Check_Error);
        public const string Battle_Check_Version = nameof(Battle_Check_Version);
        public const string Battle_Maintain = nameof(Battle_Maintain);
        public const string Battle_TimeOut = nameof(Battle_TimeOut);

        /// <summary>
        /// Battle_Exists_Mine and Battle_Exists_Other differ only in their last word.
        /// </summary>
        public const string Battle_Exists_Mine = nameof(Battle_Exists_Mine);
        public const string Battle_Exists_Other = nameof(Battle_Exists_Other);
        public const string Battle_Load_Enemy_Fail = nameof(Battle_Load_Enemy_Fail);
        public const string Battle_Data_Expired = nameof(Battle_Data_Expired);
        public const string Battle_Match_Expired = nameof(Battle_Match_Expired);

        public const string Battle_No_Times = nameof(Battle_No_Times);
        public const string Battle_No_Season = nameof(Battle_No_Season);
        public const string Battle_JumpHang = nameof(Battle_JumpHang);
        #endregion

        #region Ladder
        /// <summary>
        /// Ladder_Fight_NotFinished and Ladder_Team_Empty are two of the eight values that begin
        /// with "Ladder_". The rest are in the Ranking region.
        /// </summary>
        public const string Ladder_Fight_NotFinished = nameof(Ladder_Fight_NotFinished);
        public const string Ladder_Team_Empty = nameof(Ladder_Team_Empty);
        #endregion
        #region Arena
        /// <summary>
        /// The NoFull and Empty values carry the same digit suffixes 3, 2 and 1, so six strings
        /// differ only by those last characters plus the NoFull or Empty word.
        /// </summary>
        public const string Arena_Team_HeroLimit = nameof(Arena_Team_HeroLimit);
        public const string Arena_Team_NoFull3 = nameof(Arena_Team_NoFull3);
        public const string Arena_Team_NoFull2 = nameof(Arena_Team_NoFull2);
        public const string Arena_Team_NoFull1 = nameof(Arena_Team_NoFull1);
        public const string Arena_Team_Empty3 = nameof(Arena_Team_Empty3);
        public const string Arena_Team_Empty2 = nameof(Arena_Team_Empty2);
        public const string Arena_Team_Empty1 = nameof(Arena_Team_Empty1);
        #endregion

        #region Ranking

        /// <summary>
        /// ArenaScore_Error has no underscore after Arena, so StartsWith("Arena_") excludes it.
        /// That test matches Arena_Gold_NoEnough, Arena_Gold_MaxLimit, Arena_Challenge_NoEnough,
        /// Arena_Season_Over and the seven Arena_Team_ values.
        /// </summary>
        public const string Ladder_Data_Error = nameof(Ladder_Data_Error);
        public const string Ladder_Match_Error = nameof(Ladder_Match_Error);
        public const string Ladder_Match_AmountEmpty = nameof(Ladder_Match_AmountEmpty);
        public const string Ladder_Match_TimeCool = nameof(Ladder_Match_TimeCool);
        public const string Ladder_Gold_NoEnough = nameof(Ladder_Gold_NoEnough);
        public const string Arena_Gold_NoEnough = nameof(Arena_Gold_NoEnough);
        public const string Arena_Gold_MaxLimit = nameof(Arena_Gold_MaxLimit);
        public const string Ladder_Challenge_NoEnough = nameof(Ladder_Challenge_NoEnough);
        public const string Arena_Challenge_NoEnough = nameof(Arena_Challenge_NoEnough);
        public const string ArenaScore_Error = nameof(ArenaScore_Error);
        public const string Arena_Season_Over = nameof(Arena_Season_Over);


        #endregion

        #region Recommend
        /// <summary>
        /// Hero_Bonus_Time shares the "Hero_" prefix with the four Hero_Comment_ values declared
        /// far below, in a different region.
        /// </summary>
        public const string Recommend_Kind_Lock = nameof(Recommend_Kind_Lock);
        public const string Hero_Bonus_Time = nameof(Hero_Bonus_Time);
        #endregion

        #region Boss
        /// <summary>
        /// All five values begin with "Daily_Boss_". Legion_Boss_ values do not share that prefix.
        /// </summary>
        public const string Daily_Boss_Challenged = nameof(Daily_Boss_Challenged);
        public const string Daily_Boss_NoOpen = nameof(Daily_Boss_NoOpen);
        public const string Daily_Boss_Finish = nameof(Daily_Boss_Finish);
        public const string Daily_Boss_BuyLimit = nameof(Daily_Boss_BuyLimit);
        public const string Daily_Boss_CantSweep = nameof(Daily_Boss_CantSweep);

        #endregion
        #region RaceTower
        /// <summary>
        /// The four RaceTower_ values share no further prefix after "RaceTower_".
        /// </summary>
        public const string RaceTower_Over = nameof(RaceTower_Over);
        public const string RaceTower_Finish = nameof(RaceTower_Finish);
        public const string RaceTower_Floor = nameof(RaceTower_Floor);
        public const string RaceTower_HeroNum = nameof(RaceTower_HeroNum);
        #endregion


        #region Tasks
        /// <summary>
        /// Task_NotFinish and Title_Task_NoFinish, declared later, are different strings with
        /// different wording.
        /// </summary>
        public const string Task_NotFinish = nameof(Task_NotFinish);
        public const string Task_NotActive = nameof(Task_NotActive);
        public const string Task_Finished = nameof(Task_Finished);

        #endregion

        #region RewardBoard
        /// <summary>
        /// Six values begin with "RewardBoard_". RewardBoard_Not_Exist and
        /// RewardBoard_Accept_CantAssign are separated by a blank line but share that prefix.
        /// </summary>
        public const string RewardBoard_NoEnoughPoints = nameof(RewardBoard_NoEnoughPoints);
        public const string RewardBoard_NoStart = nameof(RewardBoard_NoStart);
        public const string RewardBoard_Working = nameof(RewardBoard_Working);
        public const string RewardBoard_Finish = nameof(RewardBoard_Finish);

        public const string RewardBoard_Not_Exist = nameof(RewardBoard_Not_Exist);
        public const string RewardBoard_Accept_CantAssign = nameof(RewardBoard_Accept_CantAssign);
        #endregion

        #region Collection

        /// <summary>
        /// Collection_Max_Level, Collection_Limit_Level and Collection_Max_Star share only
        /// "Collection_". Collection_Level_NoMat and Collection_Star_NoMat mirror Level and Star in
        /// the middle word.
        /// </summary>
        public const string Collection_Max_Level = nameof(Collection_Max_Level);
        public const string Collection_Limit_Level = nameof(Collection_Limit_Level);

        public const string Collection_Max_Star = nameof(Collection_Max_Star);

        public const string Collection_Level_NoMat = nameof(Collection_Level_NoMat);
        public const string Collection_Star_NoMat = nameof(Collection_Star_NoMat);

        public const string Collection_Bless_NoEnough = nameof(Collection_Bless_NoEnough);

        public const string Collection_InActive = nameof(Collection_InActive);
        public const string Collection_Actived = nameof(Collection_Actived);
        public const string Collection_CantCompound = nameof(Collection_CantCompound);
        public const string Collection_Attr_Actived = nameof(Collection_Attr_Actived);
        public const string Collection_CollectValue_NoEnough = nameof(Collection_CollectValue_NoEnough);

        /// <summary>
        /// The three Collection_Pool_ values share that prefix and differ in their last word.
        /// </summary>
        public const string Collection_Pool_Selected = nameof(Collection_Pool_Selected);
        public const string Collection_Pool_NoSelect = nameof(Collection_Pool_NoSelect);
        public const string Collection_Pool_NoChange = nameof(Collection_Pool_NoChange);


        #endregion
        #region  Stele

        /// <summary>
        /// These five Collection_Stele_ suffixes, Lock, EmptyNode, NodeActived, FrontLock and
        /// ResetCool, are the same five that follow "OriginAltar_" further down. Only the
        /// declaration order differs.
        /// </summary>
        public const string Collection_Stele_Lock = nameof(Collection_Stele_Lock);
        public const string Collection_Stele_EmptyNode = nameof(Collection_Stele_EmptyNode);
        public const string Collection_Stele_NodeActived = nameof(Collection_Stele_NodeActived);
        public const string Collection_Stele_FrontLock = nameof(Collection_Stele_FrontLock);
        public const string Collection_Stele_ResetCool = nameof(Collection_Stele_ResetCool);
        #endregion

        #region Mail
        /// <summary>
        /// StartsWith("Mail_Attach") matches Mail_Attach_Readed, Mail_Attach_Empty,
        /// Mail_Attachs_Empty and Mail_Attachs_Expired. It does not match Mail_Attack_Amount_Null,
        /// whose fourth-from-last letter of that word differs.
        /// </summary>
        public const string Mail_Title_Null = nameof(Mail_Title_Null);
        public const string Mail_Content_Null = nameof(Mail_Content_Null);
        public const string Mail_Attack_Amount_Null = nameof(Mail_Attack_Amount_Null);
        public const string Mail_Reciver_Success = nameof(Mail_Reciver_Success);
        public const string Mail_ReciverID_Null = nameof(Mail_ReciverID_Null);
        public const string Mail_Reciver_Repeat = nameof(Mail_Reciver_Repeat);

        public const string Mail_SendAll_Faild = nameof(Mail_SendAll_Faild);
        public const string Mail_Data_Error = nameof(Mail_Data_Error);

        public const string Mail_No_Reciver = nameof(Mail_No_Reciver);

        /// <summary>
        /// Mail_Target_Error is not a prefix of Mail_TargetUser_Error, because the underscore after
        /// Target breaks the match.
        /// </summary>
        public const string Mail_Target_Error = nameof(Mail_Target_Error);
        // part2
        public const string Mail_TargetUser_Error = nameof(Mail_TargetUser_Error);
        public const string Mail_Not_Existence = nameof(Mail_Not_Existence);
        public const string Mail_Attach_Readed = nameof(Mail_Attach_Readed);
        public const string Mail_Attach_Empty = nameof(Mail_Attach_Empty);
        public const string Mail_Refresh_Newest = nameof(Mail_Refresh_Newest);
        /// <summary>
        /// Mail_Delete_Success and Mail_Delete_Failed are distinct from Delete_Success and
        /// Delete_Failed. Mail_Deletes_Empty and Mail_Delete_Confirm also begin with "Mail_Delete".
        /// </summary>
        public const string Mail_Delete_Success = nameof(Mail_Delete_Success);
        public const string Mail_Delete_Failed = nameof(Mail_Delete_Failed);
        public const string Mail_Deletes_Empty = nameof(Mail_Deletes_Empty);
        public const string Mail_Attachs_Empty = nameof(Mail_Attachs_Empty);
        public const string Mail_Attachs_Expired = nameof(Mail_Attachs_Expired);
        public const string Mail_Delete_Confirm = nameof(Mail_Delete_Confirm);

        /// <summary>
        /// Mail_BagFull has no underscore between Bag and Full, so EndsWith("Bag_Full") does not
        /// match it.
        /// </summary>
        public const string Mail_BagFull = nameof(Mail_BagFull);



        #endregion

        #region GiftCode
        /// <summary>
        /// All eleven values begin with "Code_". Code_Type_Exchanged and Code_Exchange_Success are
        /// separate strings.
        /// </summary>
        public const string Code_FormatInvalid = nameof(Code_FormatInvalid);
        public const string Code_Empty = nameof(Code_Empty);
        public const string Code_Invalid = nameof(Code_Invalid);
        public const string Code_Other_Used = nameof(Code_Other_Used);
        public const string Code_Exchange_Success = nameof(Code_Exchange_Success);
        public const string Code_Type_Exchanged = nameof(Code_Type_Exchanged);
        public const string Code_Type_Times_Limit = nameof(Code_Type_Times_Limit);
        public const string Code_OutDate = nameof(Code_OutDate);
        public const string Code_No_Begin = nameof(Code_No_Begin);
        public const string Code_Unavailable = nameof(Code_Unavailable);
        public const string Code_Channel_Invalid = nameof(Code_Channel_Invalid);
        #endregion

        #region Charges

        /// <summary>
        /// Twenty values in this region begin with "Charge_". Charge_RepeatBuy is a prefix of
        /// Charge_RepeatBuy_PCard, Charge_RepeatBuy_Gift and Charge_RepeatBuy_EWCard, so
        /// StartsWith(Charge_RepeatBuy) matches four values.
        /// </summary>
        public const string Charge_BadStore = nameof(Charge_BadStore);
        public const string Charge_BadMethod = nameof(Charge_BadMethod);
        public const string Charge_BadProduct = nameof(Charge_BadProduct);
        public const string Charge_BadGiftType = nameof(Charge_BadGiftType);
        public const string Charge_BadPrice = nameof(Charge_BadPrice);

        public const string Charge_RepeatBuy = nameof(Charge_RepeatBuy);
        public const string Charge_RepeatBuy_PCard = nameof(Charge_RepeatBuy_PCard);
        public const string Charge_RepeatBuy_Gift = nameof(Charge_RepeatBuy_Gift);
        public const string Charge_Sellout = nameof(Charge_Sellout);

        /// <summary>
        /// Charge_CostVoucher and Charge_UseVoucher share the suffix "Voucher". NotEnough_Voucher,
        /// declared earlier, is a separate string.
        /// </summary>
        public const string Charge_CostVoucher = nameof(Charge_CostVoucher);
        public const string Charge_UseVoucher = nameof(Charge_UseVoucher);

        /// <summary>
        /// Charge_OrderNoExist and Charge_OrderBadState share "Charge_Order" with no further
        /// underscore.
        /// </summary>
        public const string Charge_OrderNoExist = nameof(Charge_OrderNoExist);
        public const string Charge_OrderBadState = nameof(Charge_OrderBadState);
        public const string Charge_RepeatBuy_EWCard = nameof(Charge_RepeatBuy_EWCard);
        public const string Charge_NotBuy = nameof(Charge_NotBuy);

        public const string Charge_Emall_Repeat = nameof(Charge_Emall_Repeat);
        public const string Charge_Finish = nameof(Charge_Finish);
        public const string Charge_UnRefund = nameof(Charge_UnRefund);
        public const string Charge_Confirm_Receipt = nameof(Charge_Confirm_Receipt);
        public const string Charge_Mail_Receive = nameof(Charge_Mail_Receive);
        #endregion

        #region Activity
        /// <summary>
        /// Forty-seven values in this region begin with "Activity_". Activity_NoVip is a prefix of
        /// Activity_NoVip2. StartsWith("Activity_Shop") matches Activity_Shopout,
        /// Activity_ShopLimit and Activity_ShopLevel.
        /// </summary>
        public const string Activity_NoOpen = nameof(Activity_NoOpen);
        public const string Activity_InPreview = nameof(Activity_InPreview);
        public const string Activity_Expired = nameof(Activity_Expired);
        public const string Activity_Over = nameof(Activity_Over);
        public const string Activity_RepeatVip = nameof(Activity_RepeatVip);
        public const string Activity_RepeatMail = nameof(Activity_RepeatMail);
        public const string Activity_NoVip = nameof(Activity_NoVip);
        public const string Activity_NoVip2 = nameof(Activity_NoVip2);
        public const string Activity_Sellout = nameof(Activity_Sellout);
        public const string Activity_LackDrawTimes = nameof(Activity_LackDrawTimes);
        /// <summary>
        /// EndsWith("Bonused") matches Activity_Bonused, Activity_AllBonused, Activity_DailyBonused
        /// and Activity_MonthBonused, and also Theme_AllBonused and Theme_Favor_Pass_Bonused from
        /// the Theme region.
        /// </summary>
        public const string Activity_Bonused = nameof(Activity_Bonused);
        public const string Activity_NotFinish = nameof(Activity_NotFinish);
        public const string Activity_AllBonused = nameof(Activity_AllBonused);
        public const string Activity_NoBonus = nameof(Activity_NoBonus);
        public const string Activity_Shopout = nameof(Activity_Shopout);
        public const string Activity_ShopLimit = nameof(Activity_ShopLimit);
        public const string Activity_SalesSingle = nameof(Activity_SalesSingle);
        public const string Activity_AdsNotLoaded = nameof(Activity_AdsNotLoaded);
        public const string Activity_AdsNotComplete = nameof(Activity_AdsNotComplete);
        public const string Activity_AdvLevelLimit = nameof(Activity_AdvLevelLimit);
        public const string Activity_DrawFinish = nameof(Activity_DrawFinish);
        /// <summary>
        /// Activity_DrawSelected and Activity_UnDrawSelected both end in "DrawSelected", but
        /// neither begins with the other.
        /// </summary>
        public const string Activity_DrawSelected = nameof(Activity_DrawSelected);
        public const string Activity_UnDrawSelected = nameof(Activity_UnDrawSelected);
        public const string Activity_NoDrawTime = nameof(Activity_NoDrawTime);
        public const string Activity_ReceiveTomorrow = nameof(Activity_ReceiveTomorrow);
        public const string Activity_Unlocked = nameof(Activity_Unlocked);
        public const string Activity_RushNone = nameof(Activity_RushNone);

        /// <summary>
        /// The blank line above splits the region visually only. The values below still begin with
        /// "Activity_".
        /// </summary>
        public const string Activity_NoLoginDay = nameof(Activity_NoLoginDay);
        public const string Activity_DailyBonused = nameof(Activity_DailyBonused);
        public const string Activity_MonthBonused = nameof(Activity_MonthBonused);
        public const string Activity_GiftLocked = nameof(Activity_GiftLocked);
        public const string Activity_DiamondDraw = nameof(Activity_DiamondDraw);
        public const string Activity_PreChapter = nameof(Activity_PreChapter);
        public const string Activity_NoRepeatChapter = nameof(Activity_NoRepeatChapter);
        public const string Activity_ChapterDay = nameof(Activity_ChapterDay);
        public const string Activity_CompleteAll = nameof(Activity_CompleteAll);
        public const string Activity_Locked = nameof(Activity_Locked);
        public const string Activity_NoProduct = nameof(Activity_NoProduct);
        public const string Activity_NoTimes = nameof(Activity_NoTimes);
        public const string Activity_NoBuyTimes = nameof(Activity_NoBuyTimes);
        public const string Activity_OutTime = nameof(Activity_OutTime);
        public const string Activity_Purchased = nameof(Activity_Purchased);
        public const string Activity_MaxLimit = nameof(Activity_MaxLimit);
        public const string Activity_Refreshed = nameof(Activity_Refreshed);
        public const string Activity_ShopLevel = nameof(Activity_ShopLevel);
        public const string Activity_Supply_Buyed = nameof(Activity_Supply_Buyed);
        public const string Activity_UnlockDay = nameof(Activity_UnlockDay);
        #endregion

        #region Rally
        /// <summary>
        /// Twelve values begin with "Rally_": one Rally_Draw_, seven Rally_Rush_ and four
        /// Rally_Match_. Rally_Rush_NoMatch belongs to the Rush prefix, not the Match one.
        /// </summary>
        public const string Rally_Draw_Empty = nameof(Rally_Draw_Empty);
        public const string Rally_Rush_Bet_Limit = nameof(Rally_Rush_Bet_Limit);
        public const string Rally_Rush_Easy_Unlock = nameof(Rally_Rush_Easy_Unlock);
        public const string Rally_Rush_Coin_NotEnough = nameof(Rally_Rush_Coin_NotEnough);
        public const string Rally_Rush_Expired = nameof(Rally_Rush_Expired);
        public const string Rally_Rush_Timeout = nameof(Rally_Rush_Timeout);
        public const string Rally_Rush_AllDone = nameof(Rally_Rush_AllDone);
        public const string Rally_Rush_NoMatch = nameof(Rally_Rush_NoMatch);
        public const string Rally_Match_Finished = nameof(Rally_Match_Finished);
        public const string Rally_Match_Defeated = nameof(Rally_Match_Defeated);
        public const string Rally_Match_AttackSelf = nameof(Rally_Match_AttackSelf);
        public const string Rally_Match_Weaken = nameof(Rally_Match_Weaken);
        #endregion

        #region ThemeActivity
        /// <summary>
        /// Thirty-three values begin with "Theme_". The sub-prefix Theme_IceSnow_ covers eight of
        /// them, and Theme_IceSnow_House_ narrows that to two. Theme_Bonus_CantChange shares
        /// "Theme_Bonus_" with the first two values although it is declared further down.
        /// </summary>
        public const string Theme_Bonus_Selected = nameof(Theme_Bonus_Selected);
        public const string Theme_Bonus_NoSelected = nameof(Theme_Bonus_NoSelected);
        public const string Theme_AllBonused = nameof(Theme_AllBonused);
        public const string Theme_TrainPoint_NotEnough = nameof(Theme_TrainPoint_NotEnough);
        public const string Theme_TohnoTower_NoCount = nameof(Theme_TohnoTower_NoCount);
        public const string Theme_TohnoTower_NoFullStar = nameof(Theme_TohnoTower_NoFullStar);
        public const string Theme_TohnoTower_NoBattleCount = nameof(Theme_TohnoTower_NoBattleCount);
        public const string Theme_RedPacket_OutTime = nameof(Theme_RedPacket_OutTime);
        public const string Theme_Bonus_CantChange = nameof(Theme_Bonus_CantChange);
        public const string Theme_YummyDraw_CountLimit = nameof(Theme_YummyDraw_CountLimit);
        public const string Theme_MarketDraw_Empty = nameof(Theme_MarketDraw_Empty);
        public const string Theme_MarketDraw_LockJump = nameof(Theme_MarketDraw_LockJump);
        public const string Theme_MarketDraw_CountLimit = nameof(Theme_MarketDraw_CountLimit);
        public const string Theme_IceSnow_NoSelectCount = nameof(Theme_IceSnow_NoSelectCount);
        public const string Theme_IceSnow_ChargeUnlock = nameof(Theme_IceSnow_ChargeUnlock);
        public const string Theme_IceSnow_CantCancel = nameof(Theme_IceSnow_CantCancel);
        public const string Theme_IceSnow_NoSelectPool = nameof(Theme_IceSnow_NoSelectPool);
        public const string Theme_IceSnow_House_Lock = nameof(Theme_IceSnow_House_Lock);
        public const string Theme_IceSnow_House_Empty = nameof(Theme_IceSnow_House_Empty);
        public const string Theme_IceSnow_Game_Select = nameof(Theme_IceSnow_Game_Select);
        public const string Theme_IceSnow_Vip_Empty = nameof(Theme_IceSnow_Vip_Empty);
        /// <summary>
        /// The three Theme_Gift_ values and the two Theme_Hero_Boost_ values form separate
        /// sub-prefixes under "Theme_".
        /// </summary>
        public const string Theme_Gift_NoSelected = nameof(Theme_Gift_NoSelected);
        public const string Theme_Gift_FrontLock = nameof(Theme_Gift_FrontLock);
        public const string Theme_Gift_GroupSelected = nameof(Theme_Gift_GroupSelected);
        public const string Theme_Hero_Boost_FrontLock = nameof(Theme_Hero_Boost_FrontLock);
        public const string Theme_Hero_Boost_Level = nameof(Theme_Hero_Boost_Level);
        public const string Theme_Question_Day_Ended = nameof(Theme_Question_Day_Ended);
        public const string Theme_Favor_Pass_Bonused = nameof(Theme_Favor_Pass_Bonused);
        public const string Theme_Check_Favor_Pass = nameof(Theme_Check_Favor_Pass);
        public const string Theme_Buy_LevelVip = nameof(Theme_Buy_LevelVip);
        public const string Theme_LuckyCode_Expired = nameof(Theme_LuckyCode_Expired);
        public const string Theme_LuckyCode_Limit = nameof(Theme_LuckyCode_Limit);
        public const string Theme_SpringLamp_Empty = nameof(Theme_SpringLamp_Empty);
        #endregion

        #region Friend

        /// <summary>
        /// Thirty values begin with "Friend_". Friend_Num_limit_Other has a lowercase l where
        /// Friend_Num_Limit has an uppercase one, so a case-sensitive StartsWith(Friend_Num_Limit)
        /// does not match it.
        /// </summary>
        public const string Friend_Num_Limit = nameof(Friend_Num_Limit);
        public const string Friend_Num_limit_Other = nameof(Friend_Num_limit_Other);
        public const string Friend_Binded = nameof(Friend_Binded);
        public const string Friend_NoBind = nameof(Friend_NoBind);
        /// <summary>
        /// Friend_Applied does not begin with "Friend_Apply_", because the prefix diverges at the
        /// letter after Appl. The four Friend_Apply_ values below do match it.
        /// </summary>
        public const string Friend_Applied = nameof(Friend_Applied);
        public const string Friend_Apply_None = nameof(Friend_Apply_None);
        public const string Friend_Apply_Miss = nameof(Friend_Apply_Miss);
        public const string Friend_Apply_Limit = nameof(Friend_Apply_Limit);
        public const string Friend_Apply_Black = nameof(Friend_Apply_Black);
        public const string Friend_Black_Limit = nameof(Friend_Black_Limit);
        public const string Friend_Agree_Succ = nameof(Friend_Agree_Succ);
        public const string Friend_Agree_None = nameof(Friend_Agree_None);
        public const string Friend_Lock_Limit = nameof(Friend_Lock_Limit);
        /// <summary>
        /// Six values begin with "Friend_Point_". Friend_Point_All is a prefix of
        /// Friend_Point_All_Succ.
        /// </summary>
        public const string Friend_Point_Sended = nameof(Friend_Point_Sended);
        public const string Friend_Point_Limit = nameof(Friend_Point_Limit);
        public const string Friend_Point_Recv = nameof(Friend_Point_Recv);
        public const string Friend_Point_None = nameof(Friend_Point_None);
        public const string Friend_Point_All = nameof(Friend_Point_All);
        public const string Friend_Point_All_Succ = nameof(Friend_Point_All_Succ);
        public const string Friend_Delete_Num = nameof(Friend_Delete_Num);
        public const string Friend_Find_Nobody = nameof(Friend_Find_Nobody);
        public const string Friend_Report_Empty = nameof(Friend_Report_Empty);
        public const string Friend_Report_Succ = nameof(Friend_Report_Succ);
        public const string Friend_Chat_Num = nameof(Friend_Chat_Num);
        public const string Friend_NoAppoint = nameof(Friend_NoAppoint);
        public const string Friend_NotMe = nameof(Friend_NotMe);
        public const string Friend_Empty = nameof(Friend_Empty);
        public const string Friend_In_Black = nameof(Friend_In_Black);
        public const string Friend_Locked = nameof(Friend_Locked);
        public const string Friend_Report_TooLong = nameof(Friend_Report_TooLong);





        #endregion

        #region Legion

        /// <summary>
        /// Regions nest here. LegionBoss, LegionSupport, LegionWar and LegionRedPacket all sit
        /// inside this Legion region, which closes after LegionRedPacket. StartsWith("Legion_")
        /// also matches the Legion_WildRoar_ values declared outside it.
        /// </summary>
        public const string Legion_NoExist = nameof(Legion_NoExist);
        public const string Legion_LoadFailed = nameof(Legion_LoadFailed);

        public const string Legion_Create_Joined = nameof(Legion_Create_Joined);
        public const string Legion_Joined = nameof(Legion_Joined);
        public const string Legion_NotJoin = nameof(Legion_NotJoin);
        public const string Legion_OtherNotJoin = nameof(Legion_OtherNotJoin);
        public const string Legion_Applied = nameof(Legion_Applied);
        public const string Legion_Apply_Expired = nameof(Legion_Apply_Expired);

        /// <summary>
        /// Legion_Join_Span_Limit is a prefix of Legion_Join_Span_Limit2 below.
        /// </summary>
        public const string Legion_Num_Limit = nameof(Legion_Num_Limit);
        public const string Legion_Ban_Time = nameof(Legion_Ban_Time);
        public const string Legion_Joined_Other = nameof(Legion_Joined_Other);
        public const string Legion_Joined_Ours = nameof(Legion_Joined_Ours);
        public const string Legion_Join_Auth = nameof(Legion_Join_Auth);
        public const string Legion_Power_Limit = nameof(Legion_Power_Limit);
        public const string Legion_Join_Fail = nameof(Legion_Join_Fail);
        public const string Legion_Create_Vip_Limit = nameof(Legion_Create_Vip_Limit);
        public const string Legion_Join_Span_Limit = nameof(Legion_Join_Span_Limit);
        public const string Legion_Join_Span_Limit2 = nameof(Legion_Join_Span_Limit2);
        public const string Legion_Privilege_Limit = nameof(Legion_Privilege_Limit);

        public const string Legion_Post_Upper = nameof(Legion_Post_Upper);


        /// <summary>
        /// The Legion_Slogan_ values cover TooLong, TooShort, Ban and Time_Limit. Legion_Notice_
        /// covers TooLong and Ban only.
        /// </summary>
        public const string Legion_Notice_TooLong = nameof(Legion_Notice_TooLong);
        public const string Legion_Notice_Ban = nameof(Legion_Notice_Ban);
        public const string Legion_Slogan_TooLong = nameof(Legion_Slogan_TooLong);
        public const string Legion_Slogan_TooShort = nameof(Legion_Slogan_TooShort);
        public const string Legion_Slogan_Ban = nameof(Legion_Slogan_Ban);
        public const string Legion_Rename_Time_Limit = nameof(Legion_Rename_Time_Limit);
        public const string Legion_Slogan_Time_Limit = nameof(Legion_Slogan_Time_Limit);
        public const string Legion_Icon_Unlock = nameof(Legion_Icon_Unlock);
        public const string Legion_Impeach_Limit = nameof(Legion_Impeach_Limit);



        #region LegionBoss
        /// <summary>
        /// Legion_Boss_No_Times, Legion_Boss_No_Buy_Times and Legion_Boss_Treasure_No_Times all end
        /// in "No_Times" or "_Times". StartsWith("Legion_Boss_No_") matches the first three values
        /// of this region.
        /// </summary>
        public const string Legion_Boss_Finish = nameof(Legion_Boss_Finish);
        public const string Legion_Boss_No_Times = nameof(Legion_Boss_No_Times);
        public const string Legion_Boss_No_Buy_Times = nameof(Legion_Boss_No_Buy_Times);
        public const string Legion_Boss_No_Yesterday = nameof(Legion_Boss_No_Yesterday);

        public const string Legion_Boss_Treasure_Error = nameof(Legion_Boss_Treasure_Error);
        public const string Legion_Boss_Treasure_OutTime = nameof(Legion_Boss_Treasure_OutTime);
        public const string Legion_Boss_Treasure_No_Times = nameof(Legion_Boss_Treasure_No_Times);
        public const string Legion_Boss_Treasure_No_Active = nameof(Legion_Boss_Treasure_No_Active);
        #endregion

        #region LegionSupport
        /// <summary>
        /// Legion_Aid_Chat_Time_Limit and Legion_Bargain_Failed share only "Legion_".
        /// </summary>
        public const string Legion_Aid_Chat_Time_Limit = nameof(Legion_Aid_Chat_Time_Limit);
        public const string Legion_Bargain_Failed = nameof(Legion_Bargain_Failed);
        #endregion

        #region LegionWar
        /// <summary>
        /// Seventeen values begin with "Legion_War_". Legion_War_In_Battle is a prefix of
        /// Legion_War_In_Battle_Error, and Legion_War_No_Time_Atk is a prefix of
        /// Legion_War_No_Time_Atk2.
        /// </summary>
        public const string Legion_War_Data_Error = nameof(Legion_War_Data_Error);
        public const string Legion_War_Raid_Data_Error = nameof(Legion_War_Raid_Data_Error);
        public const string Legion_War_In_Battle_Error = nameof(Legion_War_In_Battle_Error);
        public const string Legion_War_In_Prepare = nameof(Legion_War_In_Prepare);
        public const string Legion_War_Is_Over = nameof(Legion_War_Is_Over);
        public const string Legion_War_Is_Bye = nameof(Legion_War_Is_Bye);
        public const string Legion_War_Out_Def_Team_Time = nameof(Legion_War_Out_Def_Team_Time);
        /// <summary>
        /// Legion_War_Out_Get_Balance_Box_Time and Legion_War_Get_Balance_Box share "Balance_Box",
        /// but neither begins with the other.
        /// </summary>
        public const string Legion_War_Out_Get_Balance_Box_Time = nameof(Legion_War_Out_Get_Balance_Box_Time);
        public const string Legion_War_Get_Balance_Box = nameof(Legion_War_Get_Balance_Box);
        public const string Legion_War_Balance_Box_Used = nameof(Legion_War_Balance_Box_Used);
        public const string Legion_War_No_Join = nameof(Legion_War_No_Join);
        public const string Legion_War_No_Time_Atk = nameof(Legion_War_No_Time_Atk);
        public const string Legion_War_No_Time_Atk2 = nameof(Legion_War_No_Time_Atk2);
        public const string Legion_War_Atk_No_Times = nameof(Legion_War_Atk_No_Times);
        public const string Legion_War_Mop_Up_No_Times = nameof(Legion_War_Mop_Up_No_Times);
        public const string Legion_War_No_Star = nameof(Legion_War_No_Star);
        public const string Legion_War_In_Battle = nameof(Legion_War_In_Battle);
        #endregion

        #region LegionRedPacket
        /// <summary>
        /// The two #endregion lines after these values close LegionRedPacket and then the enclosing
        /// Legion region, in that order.
        /// </summary>
        public const string Legion_RedPacketDailyCountFull = nameof(Legion_RedPacketDailyCountFull);
        public const string Legion_RedPacketPlayerFull = nameof(Legion_RedPacketPlayerFull);
        #endregion
        #endregion

        #region GiftPacke
        /// <summary>
        /// All five values in this region begin with "GiftPack_".
        /// </summary>
        public const string GiftPack_Expired = nameof(GiftPack_Expired);
        public const string GiftPack_Sellout = nameof(GiftPack_Sellout);
        public const string GiftPack_InValid = nameof(GiftPack_InValid);
        public const string GiftPack_NotCustom = nameof(GiftPack_NotCustom);
        public const string GiftPack_LackCustom = nameof(GiftPack_LackCustom);
        #endregion

        #region Chat
        /// <summary>
        /// Eleven values begin with "Chat_". Chat_Frame_Unlock, in the Decoration region, also
        /// begins with "Chat_", so a prefix test on "Chat_" matches twelve.
        /// </summary>
        public const string Chat_BadChannel = nameof(Chat_BadChannel);
        public const string Chat_Frequently = nameof(Chat_Frequently);
        public const string Chat_Banned = nameof(Chat_Banned);
        public const string Chat_Empty = nameof(Chat_Empty);
        public const string Chat_TooLong = nameof(Chat_TooLong);
        public const string Chat_Sensitive = nameof(Chat_Sensitive);
        public const string Chat_ShareSuccess = nameof(Chat_ShareSuccess);
        public const string Chat_ShareDrawTimes = nameof(Chat_ShareDrawTimes);
        public const string Chat_SharedTheirs = nameof(Chat_SharedTheirs);
        public const string Chat_WorldLimit = nameof(Chat_WorldLimit);
        public const string Chat_CrossLimit = nameof(Chat_CrossLimit);

        #endregion

        #region Relic
        /// <summary>
        /// EndsWith("_NoOwned") matches Relic_NoOwned, Shape_NoOwned and Throne_NoOwned.
        /// </summary>
        public const string Relic_MaxLevel = nameof(Relic_MaxLevel);
        public const string Relic_NoEnergy = nameof(Relic_NoEnergy);
        public const string Relic_DrawToken = nameof(Relic_DrawToken);
        public const string Relic_NeedAddUseCount = nameof(Relic_NeedAddUseCount);
        public const string Relic_NoOwned = nameof(Relic_NoOwned);

        #endregion

        #region Rank
        /// <summary>
        /// The two Rank_ values share only that prefix.
        /// </summary>
        public const string Rank_Worshiped_Players = nameof(Rank_Worshiped_Players);
        public const string Rank_ArchieveBonus_Empty = nameof(Rank_ArchieveBonus_Empty);  
        #endregion

        /// <summary>
        /// These three values begin with "Remnant_". RemnantCoin_NoEnough has no underscore after
        /// Remnant and does not match that prefix.
        /// </summary>
        public const string Remnant_RemnantPass_NoEnough = nameof(Remnant_RemnantPass_NoEnough);
        public const string Remnant_BuyToken_NotEnough_Diamond = nameof(Remnant_BuyToken_NotEnough_Diamond);
        public const string Remnant_BuyToken_Limit = nameof(Remnant_BuyToken_Limit);


        #region Holy Item
        /// <summary>
        /// HolyItem_, Throne_ and Zodiac_ share the suffixes UpgradeItem_Deficiency, MaxLevel and
        /// UnLock. HolyItem_ and Throne_ both also have NotAvailable, but Zodiac_ does not.
        /// </summary>
        public const string HolyItem_UpgradeItem_Deficiency = nameof(HolyItem_UpgradeItem_Deficiency);
        public const string HolyItem_MaxLevel = nameof(HolyItem_MaxLevel);
        public const string HolyItem_UnLock = nameof(HolyItem_UnLock);
        public const string HolyItem_NotAvailable = nameof(HolyItem_NotAvailable);
        #endregion

        // The pop-up text of a unit slot unlock; its value comes from its name like the others.
        public const string slot_unlock = nameof(slot_unlock);

        #region Throne
        /// <summary>
        /// Throne_ values here join Throne_NoOwned, declared earlier, under the same prefix.
        /// </summary>
        public const string Throne_UpgradeItem_Deficiency = nameof(Throne_UpgradeItem_Deficiency);
        public const string Throne_Chip_NoEnough = nameof(Throne_Chip_NoEnough);
        public const string Throne_MaxLevel = nameof(Throne_MaxLevel);
        public const string Throne_MaxStar = nameof(Throne_MaxStar);
        /// <summary>
        /// Throne_UnLock has an uppercase L. A case-sensitive StartsWith(Throne_UnLock) matches
        /// Throne_UnLock_Tip but not Throne_Unlocked, where the L is lowercase.
        /// </summary>
        public const string Throne_UnLock = nameof(Throne_UnLock);
        public const string Throne_Min_Level = nameof(Throne_Min_Level);
        public const string Throne_Unlocked = nameof(Throne_Unlocked);
        public const string Throne_Slot_Lock = nameof(Throne_Slot_Lock);

        public const string Throne_NotEquip = nameof(Throne_NotEquip);

        public const string Throne_NotSlot = nameof(Throne_NotSlot);
        public const string Throne_UnLock_Tip = nameof(Throne_UnLock_Tip);
        public const string Throne_NotAvailable = nameof(Throne_NotAvailable);

        /// <summary>
        /// Throne_NotSelected and Throne_Not_Selected differ by one underscore. Both exist, and an
        /// equality check against one never matches the other.
        /// </summary>
        public const string Throne_NotSelected = nameof(Throne_NotSelected);
        public const string Throne_Not_Selected = nameof(Throne_Not_Selected);

        /// <summary>
        /// The Zodiac_ values sit inside the Throne region. Zodiac_Stele_MaxLevel and
        /// Zodiac_MaxLevel are distinct, and neither is a prefix of the other.
        /// </summary>
        public const string Zodiac_UpgradeItem_Deficiency = nameof(Zodiac_UpgradeItem_Deficiency);
        public const string Zodiac_MaxLevel = nameof(Zodiac_MaxLevel);
        public const string Zodiac_Stele_MaxLevel = nameof(Zodiac_Stele_MaxLevel);
        public const string Zodiac_UnLock = nameof(Zodiac_UnLock);
        public const string Zodiac_Cond_DisArrived = nameof(Zodiac_Cond_DisArrived);
        public const string Zodiac_UnActive = nameof(Zodiac_UnActive);
        public const string Zodiac_Limit_Upgrade = nameof(Zodiac_Limit_Upgrade);
        public const string Team_View_Unlock_Zodiac = nameof(Team_View_Unlock_Zodiac);

        #endregion


        /// <summary>
        /// StartsWith("Trial_") matches these five values only. TrialTower_ and TrialPrint_ values
        /// have no underscore after Trial.
        /// </summary>
        public const string Trial_Unreachable = nameof(Trial_Unreachable);
        public const string Trial_Camp_Over = nameof(Trial_Camp_Over);
        public const string Trial_Altar_Over = nameof(Trial_Altar_Over);
        public const string Trial_In_Shop = nameof(Trial_In_Shop);
        public const string Trial_No_Rewains = nameof(Trial_No_Rewains);

        /// <summary>
        /// Part_NeedNotHave and the two Awaken_ values stand outside any region.
        /// </summary>
        public const string Part_NeedNotHave = nameof(Part_NeedNotHave);
        public const string Awaken_NeedNotHero = nameof(Awaken_NeedNotHero);
        public const string Awaken_NotCanAwaken = nameof(Awaken_NotCanAwaken);

        #region CastlePeakBattle
        /// <summary>
        /// Only these three values begin with "CastlePeak_". Castle_LevelLimit and the
        /// CastleTrainCamp_ values have other prefixes.
        /// </summary>
        public const string CastlePeak_No_Worship = nameof(CastlePeak_No_Worship);
        public const string CastlePeak_Data_Error = nameof(CastlePeak_Data_Error);
        public const string CastlePeak_No_Time = nameof(CastlePeak_No_Time);
        #endregion

        #region CrossGodRegion
        /// <summary>
        /// Twenty-six values begin with "GodRegion_". GodRegion_Max_Prayer and GodRegion_Prayer_Max
        /// contain the same words in swapped order and are distinct strings. GodRegion_In_Battle
        /// and GodRegion_You_InBattle also differ.
        /// </summary>
        public const string GodRegion_No_Join = nameof(GodRegion_No_Join);
        public const string GodRegion_Data_Error = nameof(GodRegion_Data_Error);
        public const string GodRegion_In_Battle = nameof(GodRegion_In_Battle);
        public const string GodRegion_You_InBattle = nameof(GodRegion_You_InBattle);
        public const string GodRegion_No_Battle = nameof(GodRegion_No_Battle);
        public const string GodRegion_No_Season = nameof(GodRegion_No_Season);
        public const string GodRegion_No_HostData = nameof(GodRegion_No_HostData);
        public const string GodRegion_In_Guard = nameof(GodRegion_In_Guard);
        public const string GodRegion_Max_Guard = nameof(GodRegion_Max_Guard);
        public const string GodRegion_In_Host = nameof(GodRegion_In_Host);
        public const string GodRegion_Max_Prayer  = nameof(GodRegion_Max_Prayer);
        /// <summary>
        /// GodRegion_No_Prayer is a prefix of GodRegion_No_Prayer_Cd, GodRegion_No_Prayer_Condition
        /// and GodRegion_No_Prayer_Limit, so StartsWith on it matches four values.
        /// </summary>
        public const string GodRegion_No_Prayer = nameof(GodRegion_No_Prayer);
        public const string GodRegion_Prayer_Exist = nameof(GodRegion_Prayer_Exist);

        public const string GodRegion_Prayer_Max = nameof(GodRegion_Prayer_Max);

        public const string GodRegion_Prayer_Level = nameof(GodRegion_Prayer_Level);
        public const string GodRegion_In_Prayer = nameof(GodRegion_In_Prayer);
        public const string GodRegion_No_Agree = nameof(GodRegion_No_Agree);
        public const string GodRegion_No_Requests = nameof(GodRegion_No_Requests);
        public const string GodRegion_No_Blessing = nameof(GodRegion_No_Blessing);
        public const string GodRegion_No_Host = nameof(GodRegion_No_Host);
        public const string GodRegion_No_Prayer_Cd = nameof(GodRegion_No_Prayer_Cd);
        public const string GodRegion_No_Prayer_Condition = nameof(GodRegion_No_Prayer_Condition);
        public const string GodRegion_No_Prayer_Limit = nameof(GodRegion_No_Prayer_Limit);
        public const string GodRegion_No_HostReward = nameof(GodRegion_No_HostReward);
        public const string GodRegion_Prayer_List_Max = nameof(GodRegion_Prayer_List_Max);
        public const string GodRegion_Lock = nameof(GodRegion_Lock);

        #endregion

        #region CastleTrainCamp
        /// <summary>
        /// All eleven values begin with "CastleTrainCamp_".
        /// </summary>
        public const string CastleTrainCamp_HavePlayer = nameof(CastleTrainCamp_HavePlayer);
        public const string CastleTrainCamp_NoCamp = nameof(CastleTrainCamp_NoCamp);
        public const string CastleTrainCamp_NoRoom = nameof(CastleTrainCamp_NoRoom);
        public const string CastleTrainCamp_NoEnemy = nameof(CastleTrainCamp_NoEnemy);
        public const string CastleTrainCamp_NoJoin = nameof(CastleTrainCamp_NoJoin);
        public const string CastleTrainCamp_NoConfig = nameof(CastleTrainCamp_NoConfig);
        public const string CastleTrainCamp_InBattle = nameof(CastleTrainCamp_InBattle);
        public const string CastleTrainCamp_NoToCamp = nameof(CastleTrainCamp_NoToCamp);
        public const string CastleTrainCamp_CampMax = nameof(CastleTrainCamp_CampMax);
        public const string CastleTrainCamp_DontInSeason = nameof(CastleTrainCamp_DontInSeason);
        public const string CastleTrainCamp_Protect = nameof(CastleTrainCamp_Protect);

        #endregion
        #region Dam

        /// <summary>
        /// ZoneDam_No_Time is the only value in this region.
        /// </summary>
        public const string ZoneDam_No_Time = nameof(ZoneDam_No_Time);

        #endregion

        #region ZoneCup

        /// <summary>
        /// The ZoneCup_ and ZoneLegionCup_ families each hold six values with identical suffixes.
        /// StartsWith("ZoneCup_") does not match ZoneLegionCup_ values, because the text diverges
        /// right after "Zone".
        /// </summary>
        public const string ZoneCup_Vote_Expired = nameof(ZoneCup_Vote_Expired);
        public const string ZoneCup_Voted = nameof(ZoneCup_Voted);
        public const string ZoneCup_Lack_VoteItem = nameof(ZoneCup_Lack_VoteItem);
        public const string ZoneCup_Team_Expired = nameof(ZoneCup_Team_Expired);
        public const string ZoneCup_Lack_VoteMatch = nameof(ZoneCup_Lack_VoteMatch);
        public const string ZoneCup_Round_Over = nameof(ZoneCup_Round_Over);
        #endregion

        #region ZoneLegionCup

        /// <summary>
        /// Replacing "ZoneLegionCup_" with "ZoneCup_" maps each value here onto a value in the
        /// block above.
        /// </summary>
        public const string ZoneLegionCup_Vote_Expired = nameof(ZoneLegionCup_Vote_Expired);
        public const string ZoneLegionCup_Voted = nameof(ZoneLegionCup_Voted);
        public const string ZoneLegionCup_Lack_VoteItem = nameof(ZoneLegionCup_Lack_VoteItem);
        public const string ZoneLegionCup_Team_Expired = nameof(ZoneLegionCup_Team_Expired);
        public const string ZoneLegionCup_Lack_VoteMatch = nameof(ZoneLegionCup_Lack_VoteMatch);
        public const string ZoneLegionCup_Round_Over = nameof(ZoneLegionCup_Round_Over);
        #endregion
        #region HomeGuard
        /// <summary>
        /// The three HomeGuard_ values share only that prefix.
        /// </summary>
        public const string HomeGuard_NoTimes = nameof(HomeGuard_NoTimes);
        public const string HomeGuard_Team_Max = nameof(HomeGuard_Team_Max);
        public const string HomeGuard_Battle_Lock = nameof(HomeGuard_Battle_Lock);
        #endregion

        #region TrialTower
        /// <summary>
        /// All four values begin with "TrialTower_". TrialTower_OneHeroNoChange ends in "NoChange",
        /// like TrialTower_NoChange.
        /// </summary>
        public const string TrialTower_OneHeroNoChange = nameof(TrialTower_OneHeroNoChange);
        public const string TrialTower_NoChange = nameof(TrialTower_NoChange);
        public const string TrialTower_NeedOneHero = nameof(TrialTower_NeedOneHero);
        public const string TrialTower_DailyChange = nameof(TrialTower_DailyChange);
        #endregion



        #region GloryJourney
        /// <summary>
        /// Seven values begin with "GloryJourney_". GloryJourney_Assist and ChallengeDungeon_Assist
        /// share only their last word.
        /// </summary>
        public const string GloryJourney_Challenge_NoTimes = nameof(GloryJourney_Challenge_NoTimes);
        public const string GloryJourney_Reset_NoTimes = nameof(GloryJourney_Reset_NoTimes);
        public const string GloryJourney_Sneak_Done = nameof(GloryJourney_Sneak_Done);
        public const string GloryJourney_Sneak_Limit = nameof(GloryJourney_Sneak_Limit);
        public const string GloryJourney_Crush_Cond = nameof(GloryJourney_Crush_Cond);
        public const string GloryJourney_CantQuick = nameof(GloryJourney_CantQuick);
        public const string GloryJourney_Assist = nameof(GloryJourney_Assist);
        #endregion

        #region ShapeGuide
        /// <summary>
        /// The three ShapeGuide_ values share only that prefix.
        /// </summary>
        public const string ShapeGuide_Lock = nameof(ShapeGuide_Lock);
        public const string ShapeGuide_Runing = nameof(ShapeGuide_Runing);
        public const string ShapeGuide_NoItem = nameof(ShapeGuide_NoItem);
        #endregion

        #region Fishing
        /// <summary>
        /// Nine values begin with "Fishing_", including Fishing_NotReached_Time after the blank
        /// line. Fishing_RodMaxLevel and Fishing_Fish_MaxLevel both end in "MaxLevel".
        /// </summary>
        public const string Fishing_NotBuyCount = nameof(Fishing_NotBuyCount);
        public const string Fishing_RodMaxLevel = nameof(Fishing_RodMaxLevel);
        public const string Fishing_RodMaxStar = nameof(Fishing_RodMaxStar);
        public const string Fishing_Atlas_Unlock = nameof(Fishing_Atlas_Unlock);
        public const string Fishing_Exp_NoEnough = nameof(Fishing_Exp_NoEnough);
        public const string Fishing_Fish_MaxLevel = nameof(Fishing_Fish_MaxLevel);
        public const string Fishing_Farm_Unlock = nameof(Fishing_Farm_Unlock);
        public const string Fishing_Flv_Lock = nameof(Fishing_Flv_Lock);

        public const string Fishing_NotReached_Time = nameof(Fishing_NotReached_Time);
        #endregion

        #region TitleTask

        /// <summary>
        /// From here the values are written as literals that match their identifiers. Renaming such
        /// a field leaves its string unchanged, unlike the nameof fields, where a rename changes
        /// the value. Title_Task_NoFinish and Task_NotFinish are different strings.
        /// </summary>
        public const string Title_Task_NoFinish = "Title_Task_NoFinish";
        /// <summary>
        /// The two Abyss_ values sit in the TitleTask region but share only "Abyss_" with each
        /// other.
        /// </summary>
        public const string Abyss_Reset_NoTimes = "Abyss_Reset_NoTimes";
        public const string Abyss_Refresh_NoTimes = "Abyss_Refresh_NoTimes";

        #endregion

        #region ChallengeDungeon
        /// <summary>
        /// These four literals equal their field names, so the strings cannot be told apart from
        /// nameof values. They still do not follow a rename of the field.
        /// </summary>
        public const string ChallengeDungeon_Lock = "ChallengeDungeon_Lock";
        public const string ChallengeDungeon_Complete = "ChallengeDungeon_Complete";
        public const string ChallengeDungeon_NoTimes = "ChallengeDungeon_NoTimes";
        public const string ChallengeDungeon_Assist= "ChallengeDungeon_Assist";
        #endregion

        #region HeroSpirit
        /// <summary>
        /// Eleven values begin with "HeroSpirit_". HeroSpirit_Reset_Null is a prefix of
        /// HeroSpirit_Reset_NullAwake, which in turn is a prefix of HeroSpirit_Reset_NullAwake2.
        /// HeroSpirit_ResetCoolDown is a prefix of HeroSpirit_ResetCoolDown2.
        /// </summary>
        public const string HeroSpirit_Need_Comp = nameof(HeroSpirit_Need_Comp);
        public const string HeroSpirit_Need_Shop = nameof(HeroSpirit_Need_Shop);
        public const string HeroSpirit_Max_Star = nameof(HeroSpirit_Max_Star);
        public const string HeroSpirit_Awake_NoEnough = nameof(HeroSpirit_Awake_NoEnough);
        public const string HeroSpirit_Awake_NoEnoughItem = nameof(HeroSpirit_Awake_NoEnoughItem);
        public const string HeroSpirit_Reset_NullAwake = nameof(HeroSpirit_Reset_NullAwake);
        public const string HeroSpirit_Reset_NullAwake2 = nameof(HeroSpirit_Reset_NullAwake2);
        public const string HeroSpirit_Reset_Null = nameof(HeroSpirit_Reset_Null);
        public const string HeroSpirit_ResetCoolDown = nameof(HeroSpirit_ResetCoolDown);
        public const string HeroSpirit_ResetCoolDown2 = nameof(HeroSpirit_ResetCoolDown2);
        public const string HeroSpirit_Refresh_Null = nameof(HeroSpirit_Refresh_Null);
        #endregion

        /// <summary>
        /// Decompose_NotSelected and Emblem_Cant_Decompose share no prefix.
        /// </summary>
        public const string Decompose_NotSelected = nameof(Decompose_NotSelected);

        /// <summary>
        /// These three EngineTalent_ values stand outside the EngineTalent region above, which
        /// holds Unit_Resonate_ values.
        /// </summary>
        public const string EngineTalent_NoFrontLevel = nameof(EngineTalent_NoFrontLevel);
        public const string EngineTalent_NoAllLevel = nameof(EngineTalent_NoAllLevel);
        public const string EngineTalent_MaxLevel = nameof(EngineTalent_MaxLevel);

        #region LegionWildRaid

        /// <summary>
        /// Twelve values begin with "Legion_WildRoar_". Legion_WildRoar_In_Battle_Error is a
        /// separate string from Legion_War_In_Battle_Error.
        /// </summary>
        public const string Legion_WildRoar_In_Battle_Error = nameof(Legion_WildRoar_In_Battle_Error);
        public const string Legion_WildRoar_Stage_No_Time = nameof(Legion_WildRoar_Stage_No_Time);
        public const string Legion_WildRoar_Join_No_Time = nameof(Legion_WildRoar_Join_No_Time);
        public const string Legion_WildRoar_In_Join = nameof(Legion_WildRoar_In_Join);
        public const string Legion_WildRoar_Join_No_JoinPlayer = nameof(Legion_WildRoar_Join_No_JoinPlayer);

        public const string Legion_WildRoar_No_Qualifying = nameof(Legion_WildRoar_No_Qualifying);
        public const string Legion_WildRoar_Target_Chagne = nameof(Legion_WildRoar_Target_Chagne);
        public const string Legion_WildRoar_No_Target = nameof(Legion_WildRoar_No_Target);

        public const string Legion_WildRoar_Use_Limitation = nameof(Legion_WildRoar_Use_Limitation);
        /// <summary>
        /// StartsWith("Legion_WildRoar_Join_") matches Legion_WildRoar_Join_No_Time,
        /// Legion_WildRoar_Join_No_JoinPlayer and the three values from here down. It does not
        /// match Legion_WildRoar_In_Join.
        /// </summary>
        public const string Legion_WildRoar_Join_Active = nameof(Legion_WildRoar_Join_Active);
        public const string Legion_WildRoar_Join_Power = nameof(Legion_WildRoar_Join_Power);
        public const string Legion_WildRoar_Join_NotItem = nameof(Legion_WildRoar_Join_NotItem);

        #endregion

        #region HeroComment

        /// <summary>
        /// All four values begin with "Hero_Comment_". Hero_Bonus_Time shares only "Hero_".
        /// </summary>
        public const string Hero_Comment_TooLong = nameof(Hero_Comment_TooLong);
        public const string Hero_Comment_Ban = nameof(Hero_Comment_Ban);
        public const string Hero_Comment_Quality = nameof(Hero_Comment_Quality);
        public const string Hero_Comment_Only_One = nameof(Hero_Comment_Only_One);
        #endregion

        #region DestinyArena
        /// <summary>
        /// The two DestinyArena_ values differ only in Enemy versus My.
        /// </summary>
        public const string DestinyArena_Enemy_In_Battle = nameof(DestinyArena_Enemy_In_Battle);
        public const string DestinyArena_My_In_Battle = nameof(DestinyArena_My_In_Battle);
        #endregion

        #region OriginAltar
        /// <summary>
        /// The five OriginAltar_ values use the same suffixes as the Collection_Stele_ values.
        /// </summary>
        public const string OriginAltar_Lock = nameof(OriginAltar_Lock);
        public const string OriginAltar_NodeActived = nameof(OriginAltar_NodeActived);
        public const string OriginAltar_EmptyNode = nameof(OriginAltar_EmptyNode);
        public const string OriginAltar_FrontLock = nameof(OriginAltar_FrontLock);
        public const string OriginAltar_ResetCool = nameof(OriginAltar_ResetCool);
        #endregion

        #region Vip
        /// <summary>
        /// VipCardUnlockCanBuy has no underscores, so no prefix test on a "Vip_" family would match
        /// it.
        /// </summary>
        public const string VipCardUnlockCanBuy = nameof(VipCardUnlockCanBuy);
        #endregion

        #region HeroHpLow
        /// <summary>
        /// The constant shares its name with its region. The region name has no effect on the
        /// value.
        /// </summary>
        public const string HeroHpLow = nameof(HeroHpLow);
        #endregion

        #region Maze
        /// <summary>
        /// MazeTimeOver is the only value in the Maze region and contains no underscores.
        /// </summary>
        public const string MazeTimeOver = nameof(MazeTimeOver);
        #endregion

        #region WelcomeBack
        /// <summary>
        /// NoWelcomeBack and WelcomeBackSignExpired both contain "WelcomeBack" but at different
        /// positions.
        /// </summary>
        public const string NoWelcomeBack = nameof(NoWelcomeBack);
        public const string WelcomeBackSignExpired = nameof(WelcomeBackSignExpired);
        #endregion

        #region JobTrial
        /// <summary>
        /// These four are literals matching their identifiers. They share "JobTrial_" with no
        /// further common prefix.
        /// </summary>
        public const string JobTrial_HeroSame = "JobTrial_HeroSame";
        public const string JobTrial_PartSame = "JobTrial_PartSame";
        public const string JobTrial_ShapeSame = "JobTrial_ShapeSame";
        public const string JobTrial_BattleChange = "JobTrial_BattleChange";
        #endregion

        #region 虚空裂隙
        /// <summary>
        /// VoidClash_Unit is the last constant and the only value in its region.
        /// </summary>
        public const string VoidClash_Unit = nameof(VoidClash_Unit);
        #endregion
    }
}
