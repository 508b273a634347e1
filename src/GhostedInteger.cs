/// <summary>
/// An int kept in memory only XOR-ed with a key that changes on every write, so the plain number
/// never sits in memory to be found and edited; value and getint() read back what was set.
/// </summary>
public struct GhostedInteger
{
	private static System.Random s_KeySource = new System.Random();

	private int m_iKey;
	private int m_iGhost;

	public int value
	{
		get { return m_iGhost ^ m_iKey; }
		set
		{
			m_iKey = s_KeySource.Next(int.MinValue, int.MaxValue);
			m_iGhost = value ^ m_iKey;
		}
	}

	public int getint()
	{
		return value;
	}
}
