/*
 * Reads the tutorial type table once, in Awake, and keeps the enabled entries in a dictionary
 * keyed by type name. The lookups return that node, its Key, or the whole dictionary.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class TutorialMgrAwakeSystem : AwakeSystem<TutorialMgr>
    {
        public override void Awake(TutorialMgr self)
        {
            self.Awake();
        }
    }

    public class TutorialMgr : Component
    {
        public static TutorialMgr Instance;

        Dictionary<string, TutorialTypeNode> m_TypeNodes;


        public void Awake()
        {
            Instance = this;

            m_TypeNodes = new Dictionary<string, TutorialTypeNode>();
            string tutorialTypeCon = ConfigHelper.GetText("Tutorial/TutorialTypeDatas", ".txt");
            // If the text is empty the dictionary stays empty and the count is not logged.
            if (string.IsNullOrEmpty(tutorialTypeCon))
                return;
            TutorialTypeData tutorialTypeData = JsonHelper.FromJson<TutorialTypeData>(tutorialTypeCon);
            if (tutorialTypeData != null && tutorialTypeData.Nodes != null)
            {
                for (int i = 0; i < tutorialTypeData.Nodes.Count; i++)
                {
                    TutorialTypeNode node = tutorialTypeData.Nodes[i];
                    // Disabled nodes are never stored. If two enabled nodes share a Type, the
                    // later one replaces the earlier.
                    if (node.Disable)
                        continue;
                    m_TypeNodes[node.Type] = node;
                }
            }

            Log.Info($"引导类型获取成功：{m_TypeNodes.Count}");
        }

        public TutorialTypeNode GetTypeNode(string type)
        {
            if (m_TypeNodes.ContainsKey(type))
            {
                return m_TypeNodes[type];
            }
            return null;
        }

        /// <summary>
        /// It returns 0 for an unknown type, so a real Key of 0 looks the same as a type that is
        /// not found.
        /// </summary>
        public int GetTypeKey(string type)
        {
            if (m_TypeNodes.ContainsKey(type))
            {
                return m_TypeNodes[type].Key;
            }
            return 0;
        }

        /// <summary>
        /// This returns the live dictionary, so any change a caller makes alters the stored table.
        /// </summary>
        public Dictionary<string, TutorialTypeNode> GetAllType()
        {
            return m_TypeNodes;
        }
    }
}
