namespace ETModel
{
    /// <summary>
    /// Marker component that holds no state.
    /// </summary>
    public class AccountServerComponent: SingleComponent<AccountServerComponent>
    {
    }
}
