/*
 * Plain data: a circuit id and its list of grid nodes, each holding X, Y, Wire and State values.
 */
using System.Collections.Generic;

namespace ETModel
{
public class CircuitInfo
{
	public int Id;
	public List<CircuitNodeInfo> Infos = new List<CircuitNodeInfo>();
}

public class CircuitNodeInfo
{
	public int X;
	public int Y;
	public int Wire;
	public int State;
}
}
