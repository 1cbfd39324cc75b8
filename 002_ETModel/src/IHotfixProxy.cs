using System;

namespace ETModel
{
	/// <summary>
	/// A hotfix-side object that model components hold and dispose when the hotfix reloads.
	/// </summary>
	public interface IHotfixProxy : IDisposable
	{
	}
}
