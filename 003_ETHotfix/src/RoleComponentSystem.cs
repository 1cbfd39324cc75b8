using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
	public class RoleComponentAwakeSystem : AwakeSystem<RoleComponent>
	{
		/// <summary>
		/// Awake also calls Load so the proxies are bound on first creation, not only after a
		/// reload.
		/// </summary>
		public override void Awake(RoleComponent self)
		{
			RoleComponentSystem.Awake(self);
			RoleComponentSystem.Load(self);
		}
	}
	
	[ObjectSystem]
	public class RoleComponentLoadSystem : LoadSystem<RoleComponent>
	{
		public override void Load(RoleComponent self)
		{
			RoleComponentSystem.Load(self);
		}
	}

    public static class RoleComponentSystem
    {
        public static void Awake(this RoleComponent self)
        {
        }

        /// <summary>
        /// Static proxies point into this module; rebinding on each load replaces them with the
        /// current code's delegates.
        /// </summary>
        public static void Load(this RoleComponent self)
        {
            Role.Updater = Update;
            ItemContainer.BindProxy = ItemContainerExtension.Bind;
            UnitContainer.BindProxy = UnitContainerExtension.Bind;
            UnitEns.BeforeRefreshProxy = UnitContainerExtension.BeforeEnsRefresh;
            UnitEns.AfterRefreshProxy = UnitContainerExtension.AfterEnsRefresh;
            TeamContainer.BindProxy = TeamContainerExtension.Bind;
            SpecialUnitContainer.BindProxy = SpecialUnitContainerExtension.Bind;
            HeroSpiritContainer.BindProxy = HeroSpiritContainerExtension.Bind;
            HeroSpiritEns.AfterEnsRefresh = HeroSpiritEnsExtension.AfterEnsRefresh;
            // A hero's power queues its unit for the team's flush, and the team's power raises
            // the role's max power (which the power board and a legion member's power read); a
            // role whose team is not made yet (while loading) is left to the team's refresh.
            PowerModifiableValue.s_ChangeUnitAction = (role, iid) => { if (role.Team.Team != null) role.Team.ChainUnitPower(iid); };
            PowerModifiableValue.s_ChangeAction = role => { if (role.Team.Team != null) role.SetMaxPower(role.Team.TotalPower.Power); };
        }

        /// <summary>
        /// Reads the game clock once so daily, weekly and monthly refreshes all see the same time.
        /// </summary>
        private static void Update(Role role)
        {
            var now = DateMgr.Game.Now;
            role.UpdateDaily(now);
            role.UpdateWeekly(now);
            role.UpdateMonthly(now);
        }
    }
}
