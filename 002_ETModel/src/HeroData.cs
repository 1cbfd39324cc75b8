/*
 * Bundles one hero's attributes, attribute groups, power and two scores. Init creates the groups
 * so that every group change is passed to Attr.Refresh. Dispose tears all of these down.
 */
namespace ETModel
{
    public class HeroData : Pool<HeroData>
    {
        public Charater Attr;
        public AttrGroups Groups;
        public UnitEns Unit;

        public PowerModifiableValue Power;
        public PropertyValue AtnScore;
        public PropertyValue IntScore;

        public void Init(bool isPool)
        {
            // Attr is not created here; it must be assigned before any group raises OnGroupChange,
            // because the callback calls Attr.Refresh directly.
            Groups = AttrGroups.Create(OnGroupChange, isPool);
            Power = PowerModifiableValue.Create(isPool);
            AtnScore = PropertyValue.Create(0, isPool);
            IntScore = PropertyValue.Create(0, isPool);
        }

        protected void OnGroupChange(string attr, PropertyValue value)
        {
            Attr.Refresh(attr, value);
        }

        public override void Dispose()
        {
            Unit = null;
            // Power, Attr and Groups are disposed without null checks, so Init and the Attr
            // assignment must come before Dispose.
            Power.Dispose();
            Power = null;
            Attr.Dispose();
            Attr = null;
            Groups.Dispose();
            Groups = null;
            AtnScore?.Dispose();
            AtnScore = null;
            IntScore?.Dispose();
            IntScore = null;
            base.Dispose();
        }
    }


    public class PowerData : Pool<PowerData>
    {
        public long IID;
        public IModifier<IReadOnlyValue> Modifier;

        public static PowerData Create(long unitIID, IModifier<IReadOnlyValue> modifier)
        {
            // Pairs a unit IID with the modifier that carries that unit's power.
            var data = new PowerData();
            data.IID = unitIID;
            data.Modifier = modifier;
            return data;
        }
    }
}
