using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace ETModel
{
}
