/*
 * Holds the process-wide server state code. Whenever the code changes, it publishes an AppState
 * event and logs the new state's description.
 */
namespace ETModel
{
    public class ServerStateComponent: SingleComponent<ServerStateComponent>
    {
        public int State;
        public bool IsNormal => ServerState.IsNormal(State);
        public bool IsMaintain => ServerState.IsMaintain(State);

        public bool CheckState(int state)
        {
            return State == state;
        }

        public int GetState()
        {
            return State;
        }

        public ETTask SetState(int state)
        {
            return TrySetState(state);
        }

        private async ETTask TrySetState(int state)
        {
            // Setting the current state again does nothing: no event is published and nothing is
            // logged.
            if (state != State)
            {
                // State is assigned before listeners are awaited, so handlers that read it see the
                // new value.
                State = state;
                await AsyncEvent.AppState.Publish(state);
                Log.Event("********* 服务器状态变更为->" + ServerState.GetDesc(state) + " *********");
            }
        }
    }
}
