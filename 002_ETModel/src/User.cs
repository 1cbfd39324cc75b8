namespace ETModel
{
    public class User : DDirtyObject
    {
        protected User(string index, DData data, bool markAsDirty) : base(index, data, markAsDirty) { }

        public static User Restore(string index, DData data, bool markAsDirty)
        {
            return new User(index, data, markAsDirty);
        }
    }
}
