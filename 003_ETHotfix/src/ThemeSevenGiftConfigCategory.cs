/*
 * Registers the seven-gift theme table: the category maps Theme/ThemeSevenGiftConfig to
 * ThemeSevenGiftConfig rows and, once base EndInit has finished, makes itself reachable through
 * the static Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class ThemeSevenGiftConfigCategory: ThemeConfigCategory
    {
        public static ThemeSevenGiftConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeSevenGiftConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeSevenGiftConfig"; }
        }
        public override void EndInit()
        {
            
            base.EndInit();
            Instance = this;
        }
    }
}
