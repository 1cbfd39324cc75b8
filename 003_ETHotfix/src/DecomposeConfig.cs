/*
 * Declares the decompose row shape: DItem and DItemNum are virtual with protected setters, so
 * subclasses can supply or load them.
 */
using System.Numerics;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

/// <summary>
/// <para>分解</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 分解配置
    /// </summary>
    public class DecomposeConfig : IConfig
    {
        public virtual int DItem
        {
            get;
            protected set;
        }
        public virtual int DItemNum
        {
            get;
            protected set;
        }
    }
}
