/*
 * Single component keeping server configs by string key, plus a scanner.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ManagerServerComponent : SingleComponent<ManagerServerComponent>
    {

        // Server
        public Dictionary<string, ServerCfg> Servers = new Dictionary<string, ServerCfg>();
        public Scanner Scanner;
    }
}
