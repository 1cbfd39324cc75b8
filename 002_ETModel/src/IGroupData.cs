using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Rows of a table gathered under one group id.
    /// </summary>
    public interface IGroupData<T>
    {
        int Id { get; }

        List<T> Datas { get; }
    }
}
