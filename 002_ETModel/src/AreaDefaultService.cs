/*
 * Play service that carries only its id and no other state.
 */
namespace ETModel
{
    public class AreaDefaultService:IPlayService
    {
        public int Id { get; init; }

    }
}
