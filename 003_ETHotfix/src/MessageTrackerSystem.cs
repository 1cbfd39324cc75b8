using ETModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ETHotfix
{
    public static class MessageTrackerSystem
    {
        public const string FileName = "MTrack.bytes";

        public static void Load(this MessageTrackerComponent self)
        {
#if ENABLE_TDANALYTICS
            self.Scanner?.Set(self.Scan);
#endif
        }

        private static void Scan(this MessageTrackerComponent self)
        {
            if (self.Count > 0)
            {
                foreach (var appId in self.Datas.Keys.ToArray())
                {
                    self.Resend(appId);
                }
            }
        }

        public static async ETTask Init(this MessageTrackerComponent self)
        {
#if ENABLE_TDANALYTICS
            string file = App.Options.GetLogFile(FileName);
            if (File.Exists(file))
            {
                var bytes = await File.ReadAllBytesAsync(file);
                Dictionary<int, DData[]> records = Serializer.JsonBinary.Deserialize(bytes) as Dictionary<int, DData[]>;
                File.Delete(file);

                self.Datas = new Dictionary<int, List<KeyValuePair<int, DData>>>(records.Count);
                int request = 1;
                foreach (var kv in records)
                {
                    if (kv.Value.Length > 0)
                    {
                        var list = new List<KeyValuePair<int, DData>>();
                        foreach (DData data in kv.Value)
                        {
                            int type = data.QueryInt("_id", 0);
                            data.Remove("_id");
                            list.Add(new KeyValuePair<int, DData>(type, data));
                        }
                        self.Datas.Add(kv.Key, list);

                        ++request;
                        self.Count += kv.Value.Length;

                        EntityRef<MessageTrackerComponent> refSelf = self;
                        Api.Tracker.HealthCheck(kv.Key, (status, message) =>
                        {
                            if (refSelf == null) { return; }
                            self = (MessageTrackerComponent)refSelf;
                            if (status == (int)Api.OnlineStatus.ONLINE)
                            {
                                self.Resend(kv.Key);
                            }
                            else
                            {
                                Log.Error($"8205|检测SA[{kv.Key}]连接状态异常:{status}-{message}");
                            }
                            --request;
                        });
                    }
                }
                --request;
                while (request > 0)
                {
                    await Task.Delay(1);
                }
            }

            self.Scanner = Scheduler.RegisterCoroutine(self.Scan, Time.SECOND << 3, Time.SECOND << 2);
#endif
        }

        public static async ETTask Unload(this MessageTrackerComponent self)
        {
#if ENABLE_TDANALYTICS
            self.Scanner?.Dispose();
            Log.EventYellow("等待消息数据全部保存。");
            if (self.Count > 0)
            {
                var dict = new Dictionary<int, DData[]>();
                foreach (var kv in self.Datas)
                {
                    var list = kv.Value;
                    var array = new DData[list.Count];
                    for (int i = 0; i < list.Count; ++i)
                    {
                        var data = list[i].Value;
                        data.Set("_id", list[i].Key);
                        array[i] = data;
                    }
                    dict.Add(kv.Key, array);
                }

                await File.WriteAllBytesAsync(App.Options.GetLogFile(FileName), Serializer.JsonBinary.Serialize(dict));
            }
            Log.EventYellow("消息数据已全部保存完毕。");
#endif
        }

        public static void Record(this MessageTrackerComponent self, TrackerMessage type, int appId, DData data, bool log = true)
        {
#if ENABLE_TDANALYTICS
            if (log)
            {
                Log.EventYellow($"[TrackerMessage] {type}|{appId}|{data}");
            }
            if (!self.Datas.TryGetValue(appId, out List<KeyValuePair<int, DData>> list))
            {
                list = new List<KeyValuePair<int, DData>>();
                self.Datas[appId] = list;
            }
            list.Add(new KeyValuePair<int, DData>((int)type, data));
            ++self.Count;
#endif
        }

        public static void Resend(this MessageTrackerComponent self, int appId)
        {
#if ENABLE_TDANALYTICS
            if (self.Datas.TryGetValue(appId, out var list))
            {
                self.Datas.Remove(appId);
                self.Count -= list.Count;
                foreach (var kv in list)
                {
                    Resend(appId, kv.Key, kv.Value);
                }
            }
#endif
        }

        private static void Resend(int appId, int type, DData data)
        {
            switch ((TrackerMessage)type)
            {
                case TrackerMessage.PushRole:
                    Api.Tracker.SendMessage(TrackerMessage.PushRole, appId, 7016, data);
                    break;
                case TrackerMessage.SendMail:
                    Api.Tracker.SendMessage(TrackerMessage.SendMail, appId, 7033, data);
                    break;
                default:
                    Log.Error($"Not support {nameof(TrackerMessage)} of type {type}");
                    break;
            }
        }
    }
}
