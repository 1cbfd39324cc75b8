/*
 * Role entity holding two integers, Type under "type" and Time under "time", with the dirty flag
 * chosen by the caller at construction.
 */
namespace ETModel
{
    public class AppellationEns : IRoleEntity
    {
        public int Type
        {
            get => this.GetInt("type");
            set => this.SetInt("type", value);
        }

        public int Time
        {
            get => this.GetInt("time");
            set => this.SetInt("time", value);
        }

        public AppellationEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {

        }
    }
}
