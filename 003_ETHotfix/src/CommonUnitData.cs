/*
 * Unit data kept outside any battle team: it always reports itself as not a team unit, uses the
 * common data-mode type, subscribes to no events, and returns its stored team or null.
 */
using ETModel;

namespace ETHotfix
{
    public class CommonUnitData : UnitData
    {
        public override TeamData TeamData
        {
            get
            {
                if (m_TeamData != null)
                {
                    return m_TeamData;
                }
                // The IsDomain value is thrown away; only its getter runs before null is returned.
                _ = IsDomain;
                return null;
            }
        }

        public override int DataType
        {
            get { return DataModeType.UnitData_Common; }
        }

        public override bool IsTeamUnit
        {
            get
            {
                return false;
            }
        }
        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
        }

        protected override void DoRefresh(bool team = false)
        {
            base.DoRefresh(team);
        }

        protected override void RegisterEvents()
        {
        }
    }
}
