using System.Collections.Generic;

/// <summary>
/// Keeps the last few drag samples; their average is the release momentum.
/// </summary>
public class CDragHistory
{
	const int SIZE = 5;
	
	Queue<float> m_Samples = new Queue<float>();
	
	public void Add(float sample)
	{
		m_Samples.Enqueue(sample);
		
		if (m_Samples.Count > SIZE)
		{
			m_Samples.Dequeue();
		}
	}
	
	public float GetAverage()
	{
		if (m_Samples.Count == 0)
		{
			return 0;
		}
		
		float sum = 0;
		
		foreach (float sample in m_Samples)
		{
			sum += sample;
		}
		
		return sum / m_Samples.Count;
	}
	
	public void Clear()
	{
		m_Samples.Clear();
	}
}
