/*
 * On receiving InnerAuthed, which InnerAuthHandler sends after a successful check, removes this
 * side's AuthComponent from the session.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.AllServer)]
    public class InnerAuthedHandler: AMHandler<InnerAuthed>
    {
        protected override async ETTask Run(Session session, InnerAuthed message)
        {
            session.RemoveComponent<AuthComponent>();
            await ETTask.CompletedTask;
        }
    }
}
