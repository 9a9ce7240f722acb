/*
 * Reads the remote top record bounds as two ';'-separated integers, such as 60;80; anything after
 * the second is ignored.
 */
using System;
using UnityEngine;

public class TopRecordBounds
{
	private const int DEFAULT_LOWER_BOUND = 60;
	private const int DEFAULT_UPPER_BOUND = 80;

	public int LowerBound { get; private set; }
	public int UpperBound { get; private set; }

	public TopRecordBounds()
	{
		string data = GTMParameters.TopRecordValues;
		ParseData(data);
	}

	private void ParseData(string data)
	{
		string[] boundsData = data.Split(';');
		try
		{
			LowerBound = Int32.Parse(boundsData[0]);
			UpperBound = Int32.Parse(boundsData[1]);
		}
		catch (Exception)
		{
			Debug.LogError("Error when parsing remote top record bounds!");
			// Both bounds are reset together, so a lower bound parsed before the failure is also
			// replaced by its default.
			UpperBound = DEFAULT_UPPER_BOUND;
			LowerBound = DEFAULT_LOWER_BOUND;
		}
	}
}
