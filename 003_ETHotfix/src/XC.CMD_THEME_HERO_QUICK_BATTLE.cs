/*
 * Passes message 1460 with its role and arguments to
 * ThemeComponentSystem.CMD_THEME_HERO_QUICK_BATTLE on the ThemeComponent singleton, returning that
 * task without awaiting it here.
 */
using ETModel;
namespace ETHotfix 
{
    /// <summary>
    /// 快速挑战主题英雄
    /// </summary>
    public class CMD_THEME_HERO_QUICK_BATTLE : RoleCommand 
    {
        public override ushort GetMsgID()
        {
            return 1460;
        }
        
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_THEME_HERO_QUICK_BATTLE(ThemeComponent.Instance, role, args);
        }
    }
}
